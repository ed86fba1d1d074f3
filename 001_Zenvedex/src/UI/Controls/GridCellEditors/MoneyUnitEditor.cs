/*
 * Hosts a MoneyUnit control inside a DevExpress BaseEdit for grid cell editing; the control is set
 * up with the UnitLookupRef passed to the constructor. Setting EditValue stores a new
 * MoneyValueUnit built from the incoming money value and unit, then hands it to the control. When
 * the control changes, its money value and unit are copied into the stored object in place and the
 * editor is marked modified. Keys and focus are passed through to the inner control.
 */
using System;
using DevExpress.XtraEditors;
using System.Windows.Forms;
using Zenvedex.Data.Types;
using Zenvedex.Logging;

namespace Zenvedex.UI.Controls.GridCellEditors
{
    public class MoneyUnitEditor : BaseEdit
    {
        private MoneyUnit moneyUnit;

        private ILogger logger;

        static MoneyUnitEditor()
        {
            RepositoryItemMoneyUnitEditor.Register();
        }

        /// <summary>
        /// Unlike the other cell editors here, this one has no parameterless constructor;
        /// RepositoryItemMoneyUnitEditor.CreateEditor supplies the lookup value.
        /// </summary>
        public MoneyUnitEditor(int UnitLookupRef) {
            moneyUnit = new MoneyUnit();

            moneyUnit.ValueChanged += new EventHandler(moneyUnit_ValueChanged);

            moneyUnit.Dock = DockStyle.Fill;

            moneyUnit.KeyDown += new KeyEventHandler(money_KeyDown);
            moneyUnit.UnitLookupRef = UnitLookupRef;

            base.Controls.Clear();
            base.Controls.Add(moneyUnit);

            // Without an established logon, the control is reset and prefilled.
            if (!Zenvedex.Database.Logon.Logon.Established)
                moneyUnit.ResetAndPrefill();

            logger = LoggerFactory.Instance.CreateLogger();

        }

        void moneyUnit_ValueChanged(object sender, EventArgs e)
        {
            ReadFromMoney();
            base.IsModified = true;
        }

        public bool UnitComboEnabled
        {
            get { return moneyUnit.UnitComboEnabled; }
            set
            {
                moneyUnit.UnitComboEnabled = value;
                // Turning the unit combo off also clears the control's unit, so a disabled combo
                // leaves no unit set; turning it back on does not restore one.
                if (!value)
                {
                    moneyUnit.Unit = null;
                }
            }
        }

        protected override System.Windows.Forms.Control InnerControl
        {
            get
            {
                return moneyUnit;
            }
        }

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);

            moneyUnit.Focus();
        }

        private void money_KeyDown(object sender, KeyEventArgs e)
        {
            OnKeyDown(e);
        }

        /// <summary>
        /// Either side null means not equal; otherwise MoneyValueUnit's Equals decides.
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
                MoneyValueUnit val = value as MoneyValueUnit;

                // A null or non-MoneyValueUnit input becomes a default MoneyValueUnit, so the
                // stored value is never null after a set.
                if (val == null)
                    base.EditValue = new MoneyValueUnit();
                else
                    base.EditValue = new MoneyValueUnit(val.MoneyValue, val.Unit);

                WriteToMoney();
            }
        }

        public MoneyValueUnit MoneyValueUnit { get { return base.EditValue as MoneyValueUnit; } }

        private void WriteToMoney() {
            if (MoneyValueUnit != null) {
                moneyUnit.MoneyValueUnit = MoneyValueUnit;
            }
        }

        private void ReadFromMoney() {
            if (MoneyValueUnit != null) {
                // The stored object is changed in place rather than replaced, so any holder of a
                // reference to it sees the new amount and unit. Unlike MoneyEditor, no difference
                // check is made first.
                MoneyValueUnit.MoneyValue = moneyUnit.MoneyValue;
                MoneyValueUnit.Unit = moneyUnit.Unit;
            }
        }

        public override string EditorTypeName
        {
            get { return "MoneyUnitEditor"; }
        }

        [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
        public RepositoryItemMoneyUnitEditor Properties
        {
            get { return base.Properties as RepositoryItemMoneyUnitEditor; }
        }

    }
}
