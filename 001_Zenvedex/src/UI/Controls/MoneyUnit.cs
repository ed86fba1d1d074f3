/*
 * A user control that edits an amount with its currency (the Money editor) together with a unit
 * picked from an editable combo, and exposes them separately and as one MoneyValueUnit. Changes in
 * either child are reported through one ValueChanged event. Every property setter sets lockEvents
 * while it writes, so programmatic changes stay silent. It also acts as an editor embedded in a
 * C1FlexGrid cell: it takes the cell text, finishes on Tab, Enter or Escape, and returns
 * MoneyValueUnit.ToString(). Setting FieldId creates a DeltaField that supplies the mandatory flag
 * and the field size.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using Zenvedex.UI.Controls.Tools;
using Zenvedex.Data;
using C1.Win.C1FlexGrid;

namespace Zenvedex.UI.Controls
{
    public partial class MoneyUnit : UserControl
        ,IDeltaField, IZenvedexControl,IC1EmbeddedEditor

    {
        private int deltaFieldID;
        private DeltaField deltaField;
        private bool emptyAllowed = true;

        /// <summary>
        /// Cached result of MoneyValueUnit. It is rebuilt on first read after the setter nulls it,
        /// and otherwise refreshed in place on each read.
        /// </summary>
        private Zenvedex.Data.Types.MoneyValueUnit valObject = null;
        /// <summary>
        /// Cached result of MoneyValue, refreshed from the money editor on every get, so callers
        /// holding it see later edits only after reading again.
        /// </summary>
        private Zenvedex.Data.Types.MoneyValue moneyValue = null; 

        public event EventHandler ValueChanged;

        private bool lockEvents = false;

        
        public Zenvedex.Data.Types.MoneyValueUnit MoneyValueUnit
        {
            get
            {
                UpdateValueUnit();
                return valObject;
            }
            set
            {
                // Each inner setter also sets lockEvents and clears it when it finishes. The later
                // Unit assignment sets the flag again, so both writes stay silent.
                lockEvents = true;
                valObject = null ;
                MoneyValue = value.MoneyValue;
                Unit = value.Unit;
                lockEvents = false;
            }
        }

        /// <summary>
        /// Creates the object on first use and afterwards overwrites its two parts. Repeated reads
        /// return the same instance.
        /// </summary>
        private void UpdateValueUnit()
        {
            if (valObject == null)
            {
                valObject = new Zenvedex.Data.Types.MoneyValueUnit(MoneyValue, Unit);
            }
            else
            {
                valObject.MoneyValue = MoneyValue;
                valObject.Unit = Unit;
            }
        }

        public Zenvedex.Data.Types.MoneyValue MoneyValue
        {
            get
            {
                if (moneyValue == null)
                {
                    moneyValue = new Zenvedex.Data.Types.MoneyValue(money.Value, money.Currency);
                }
                else
                {
                    moneyValue.Currency = money.Currency;
                    moneyValue.Value = money.Value;
 
                }
                return moneyValue;
            }
            set
            {
                lockEvents = true;
                moneyValue = null;
                if (value != null)
                {
                    money.Currency = value.Currency;
                    money.Value = value.Value;
                }
                else
                {
                    // Null is shown as an empty currency and no amount.
                    money.Currency = "";
                    money.Value = null;
                }
                lockEvents = false;
            }
        }



        public bool UnitComboEnabled
        {
            get
            {
                return comboUnit.Enabled;
            }
            set
            {
                // Disabling the unit combo also blanks the control's Text. Enabling it leaves Text
                // unchanged.
                if (!value)
                {
                    this.Text = "";
                }
                comboUnit.Enabled = value;
            }
        }

        public enum RateLookup
        {
            None = 0,
            DryVessel = 136,
            TankVessel = 460,
            GasVessel = 461
        }

        public string Unit
        {
            get
            {
                if (comboUnit.SelectedItem != null)
                    return comboUnit.SelectedItem.ToString();
                return "";
            }
            set
            {
                lockEvents = true;
                if (value == null)
                {
                    comboUnit.Text = "";
                    comboUnit.SelectedIndex = -1;
                    
                }
                else
                {
                    // A unit missing from the list is added first, so any assigned unit can be
                    // selected. Each new value grows the list for the lifetime of the control.
                    if (comboUnit.Items.Contains(value))
                    {
                        comboUnit.SelectedItem = value;
                    }
                    else
                    {
                        comboUnit.Items.Add(value);
                        comboUnit.SelectedItem = value;
                     }
                    
                }
                lockEvents = false;
            }

        }


        /// <summary>
        /// The money editor's value changes and both selection and text changes of the unit combo
        /// all go through one handler, so any of them raises ValueChanged.
        /// </summary>
        public MoneyUnit()
        {
            InitializeComponent();
            money.ValueChanged += moneyUnit_ValueChanged;
            money.KeyDown += money_KeyDown;

            comboUnit.SelectedIndexChanged += moneyUnit_ValueChanged;
            comboUnit.TextChanged += moneyUnit_ValueChanged;
            comboUnit.PreviewKeyDown += comboUnit_PreviewKeyDown;

        }

        /// <summary>
        /// Keys from the money editor reach the host only while the unit combo is disabled.
        /// Otherwise the unit combo is the last part, and its preview handler forwards the
        /// finishing keys.
        /// </summary>
        void money_KeyDown(object sender, KeyEventArgs e)
        {
            if (comboUnit.Enabled == false)
                OnKeyDown(e);
        }

        private void moneyUnit_ValueChanged(object sender, EventArgs e)
        {
            if (ValueChanged != null && !lockEvents)
                ValueChanged(this, new EventArgs());
        }

        /// <summary>
        /// Escape, Tab, and Enter or Return while the list is closed are raised as this control's
        /// KeyDown. While the list is open, Enter stays with the combo to pick an item.
        /// </summary>
        private void comboUnit_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            if (e.KeyData == Keys.Escape ||
                (((e.KeyData == Keys.Enter) || (e.KeyData == Keys.Return))
                //ha nem lenyitott és Entert/Returnt nyom...
                 && ((!comboUnit.DroppedDown))
                ) ||
                e.KeyData == Keys.Tab)
            {
                KeyEventArgs keyevent = new KeyEventArgs(e.KeyData);
                OnKeyDown(keyevent);
            }

        }


        public void ResetAndPrefill()
        {
            money.ResetAndPrefill();
            comboUnit.ResetAndPrefill();
        }

        #region IC1EmbeddedEditor Members

        public int UnitLookupRef
        {
            get
            {
                return comboUnit.LookupRef;
            }
            set
            {
                comboUnit.LookupRef = value;
            }
        }



        public int HelpContext
        {
            get { return 0; }
        }

        /// <summary>
        /// Empty when either the amount or the unit is empty.
        /// </summary>
        public bool IsEmpty
        {
            get { return money.IsEmpty || comboUnit.IsEmpty; }
        }

        public bool EmptyAllowed
        {
            // A DeltaField, created when FieldId is set to a positive value, can make it mandatory.
            get { return emptyAllowed && (deltaField == null || !deltaField.Mandatory); }
            set { emptyAllowed = value; }
        }


        public void Initialise()
        {
            money.Initialise();
            comboUnit.Initialise();
        }

        public bool Valid
        {
            get { return ((money.Valid && comboUnit.Valid) ? true : false); }
        }

        #endregion

        #region IZenvedexControl Members

        /// <summary>
        /// A value of zero or less stores the ID but keeps any DeltaField created earlier.
        /// </summary>
        public int FieldId
        {
            get
            {
                return deltaFieldID;
            }
            set
            {
                deltaFieldID = value;
                if (value > 0)
                {
                    deltaField = new DeltaField(deltaFieldID);
                }
            }
        }

        /// <summary>
        /// -1 means no DeltaField has been created.
        /// </summary>
        public int FieldSize
        {
            get
            {
                if (deltaField == null)
                    return -1;
                else
                    return deltaField.FieldSize;
            }
        }

        #endregion

        public string C1EditorFormat(object value, string mask)
        {
            return (string)value;
        }

        /// <summary>
        /// A drop-down style is reported only while the money editor's currency list is open.
        /// </summary>
        public UITypeEditorEditStyle C1EditorGetStyle()
        {
            if (money.CurrencyCombo.DroppedDown)
                return UITypeEditorEditStyle.DropDown;
           else
            return UITypeEditorEditStyle.None;
        }

        public object C1EditorGetValue()
        {
            return this.MoneyValueUnit.ToString();
        }

        /// <summary>
        /// Text is set before ResetAndPrefill, so the reset runs on each child after the cell value
        /// has been applied.
        /// </summary>
        public void C1EditorInitialize(object value, System.Collections.IDictionary editorAttributes)
        {
            this.Text = Convert.ToString(value);

            this.ResetAndPrefill();

        }

        /// <summary>
        /// Tab ends editing only from the last part: the unit combo when a unit lookup is set,
        /// otherwise the money editor's decimal field. Enter ends editing unless the currency list
        /// is open, and Escape always ends it.
        /// </summary>
        public bool C1EditorKeyDownFinishEdit(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Tab
                &&
                ((comboUnit.ContainsFocus && this.UnitLookupRef != 0)
                ||
                (money.DecimalMoney.ContainsFocus && this.UnitLookupRef == 0))
            )
            {
                return true;
            }

            if ((e.KeyCode == Keys.Enter) || (e.KeyCode == Keys.Return))
            {
              if  (!money.CurrencyCombo.DroppedDown) //ha nem lenyitott és Entert/Returnt
                {
                    return true;
                }
            }

            if (e.KeyCode == Keys.Escape)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Places the control exactly over the grid cell rectangle it is given.
        /// </summary>
        public void C1EditorUpdateBounds(Rectangle rc)
        {
            this.Top = rc.Top;
            this.Left = rc.Left;
            this.Height = rc.Height;
            this.Width = rc.Width;
        }

        public bool C1EditorValueIsValid()
        {
            return true;
        }

    }
}
