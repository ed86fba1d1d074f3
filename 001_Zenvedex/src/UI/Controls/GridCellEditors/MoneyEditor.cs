/*
 * Wraps a Money control in a DevExpress BaseEdit for use as a grid cell editor. Setting EditValue
 * stores a new MoneyValue built from the incoming value and copies its currency and amount into
 * the control. When the control raises ValueChanged, a differing amount or currency is stored as a
 * new MoneyValue and the editor is marked modified. Key presses are forwarded, and focus moves on
 * to the inner control.
 */
using System;
using DevExpress.XtraEditors;
using Zenvedex.UI.Controls;
using System.Windows.Forms;
using Zenvedex.Data.Types;
using Zenvedex.Logging;
using Zenvedex.Database.Logon;

namespace Zenvedex.UI.Controls.GridCellEditors
{
    public class MoneyEditor : BaseEdit
    {
        private Money money;

        private ILogger logger;

        static MoneyEditor()
        {
            RepositoryItemMoneyEditor.Register();
        }

        public MoneyEditor() {
            money = new Money();
            
            money.Dock = DockStyle.Fill;

            money.KeyDown += new KeyEventHandler(money_KeyDown);
            money.ValueChanged += new EventHandler(money_ValueChanged);

            base.Controls.Clear();
            base.Controls.Add(money);

            // Before a database logon exists, the control is reset and prefilled; once a logon is
            // established this step is skipped.
            if (!Logon.Established)
            {
                money.ResetAndPrefill();
            }

            logger = LoggerFactory.Instance.CreateLogger();
        }

        private void money_ValueChanged(object sender, EventArgs e)
        {
            ReadFromMoney();

            IsModified = true;
        }

        protected override System.Windows.Forms.Control InnerControl
        {
            get
            {
                return money;
            }
        }

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);

            money.Focus();
        }

        private void money_KeyDown(object sender, KeyEventArgs e)
        {
            OnKeyDown(e);
        }

        /// <summary>
        /// A null on either side makes the values count as different; otherwise MoneyValue's Equals
        /// decides.
        /// </summary>
        protected override bool CompareEditValue(object val1, object val2, bool parse) {
            if (val1 == null || val2 == null)
                return false;
            return val1.Equals(val2);
        }

        public override object EditValue
        {
            get
            {
                return base.EditValue;
            }

            set
            {
                MoneyValue val = value as MoneyValue;

                // Null or a non-MoneyValue input becomes a default MoneyValue, so this setter
                // never stores null.
                if (val == null)
                {
                    base.EditValue = new MoneyValue();
                }
                else
                {
                    base.EditValue = new MoneyValue(val.Value, val.Currency);
                }
                WriteToMoney();
            }
        }

        public MoneyValue MoneyValue { get { return base.EditValue as MoneyValue; } }

        private void WriteToMoney() {
            if (MoneyValue != null) 
            {
                money.Currency = MoneyValue.Currency;
                money.Value = MoneyValue.Value;
            }
        }

        private void ReadFromMoney() {
            if (MoneyValue != null) 
            {
                // Only a real difference in currency or amount replaces the stored value. It is
                // written to the field rather than through EditValue, so nothing is pushed back
                // into the control.
                if (MoneyValue.Currency != money.Currency || MoneyValue.Value != money.Value)
                {
                    fEditValue = new MoneyValue(money.Value, money.Currency);
                }
            }
        }

        public override string EditorTypeName
        {
            get { return "MoneyEditor"; }
        }

        [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
        public RepositoryItemMoneyEditor Properties
        {
            get { return base.Properties as RepositoryItemMoneyEditor; }
        }

    }
}
