/*
 * Combines a currency combo box and a numeric amount editor into one money-entry control, which
 * also serves as an embedded editor for a C1FlexGrid cell. The Text property exchanges both parts
 * as one string of three currency characters, a space and the amount, while Currency and Value set
 * each part on its own. Once the handle exists, Initialise loads field limits from DeltaField if a
 * logon is established and FieldId is nonzero. The focus and key handlers share curr and
 * enteringUntilKeyPressed. Entering the control arms forwarding, so the first digit typed in the
 * combo goes into the amount editor and the currency is filled in if missing.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Configuration;
using System.ComponentModel.Design;
using System.Collections.Generic;
using System.Text;

using Zenvedex.nTier.VOps.Client.UI.Controls.Tools;
using Zenvedex.nTier.VOps.Client.Data;
using Zenvedex.nTier.VOps.Client.Data.Types;
using Zenvedex.nTier.VOps.Client.Database.Logon;
using Defaults = Zenvedex.nTier.VOps.Client.Config.Obsolete.Configuration.Global.Defaults;
using LookupTypes = Zenvedex.Gui.LookupTypes;

namespace Zenvedex.nTier.VOps.Client.UI.Controls.Initial
{
	[ToolboxItem(false), System.Drawing.ToolboxBitmap(typeof(Money), "Resources.Money.bmp")]
    internal partial class Money : System.Windows.Forms.UserControl, INumericDeltaField, C1.Win.C1FlexGrid.IC1EmbeddedEditor
	{
        /// <summary>
        /// Raised through value_changed when either the combo's selection or the amount text
        /// changes, and only while lockEvents is false.
        /// </summary>
        public event System.EventHandler ValueChanged;

        protected ComboBox    comboboxCurrency;
        protected Decimal    decimalMoney;

        /// <summary>
        /// Last trimmed currency code taken from Currency, Text or combo validation;
        /// ResetAndPrefill writes it back into the combo.
        /// </summary>
        private string curr;
        private decimal? amount;
        /// <summary>
        /// Assigned only in Initialise, so FieldSize can be read only after Initialise has run with
        /// a logon and a nonzero FieldId.
        /// </summary>
        DeltaField deltaFieldInfo;
        private int deltaFieldId;
        /// <summary>
        /// Set true by OnEnter. Cleared when the amount editor gets focus or when the first digit
        /// has been forwarded.
        /// </summary>
        private bool enteringUntilKeyPressed;
        /// <summary>
        /// When true, the Currency setter leaves DecimalPlaces alone instead of taking the
        /// currency's digit count.
        /// </summary>
        private bool overrideSystemCurrencyDecimalDigits;

        /// <summary>
        ///Constructor
        /// </summary>
        public Money()
        {
            // Must run first because the lines below configure the child controls it creates.
            InitializeComponent();
            deltaFieldId = 0;
            decimalMoney.Format = "c";
            
            comboboxCurrency.ValidateAgainstList = true;
            comboboxCurrency.LookupRef = LookupTypes.Currency;
            enteringUntilKeyPressed = false;
            decimalMoney.updatevalue = false;

            // Both child events share one handler, so a change to either part raises ValueChanged.
            comboboxCurrency.SelectedIndexChanged += value_changed;
            decimalMoney.TextChanged += value_changed;
            this.KeyPress += Money_KeyPress;
            decimalMoney.KeyDown += decimalMoney_KeyDown;
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            // Running here rather than in the constructor means a FieldId assigned after
            // construction is already in place.
            Initialise();
        }
        [Category("INumericDeltaField"),
        Description("Maps the control to an entry the DeltaField table"),
		Browsable(true),
        DefaultValue(0)]
        public int FieldId
        {
            get { return deltaFieldId;}
            set { deltaFieldId= value;}
        }


        [Browsable (false),]
        public int FieldSize
        {
            get { return deltaFieldInfo.FieldSize;}
        }

        public int DecimalPlaces
        {
            get { return decimalMoney.DecimalPlaces;}
        }

        /// <summary>
        /// Write-only. Setting 4, for example, fixes the amount at four places and sets the
        /// override, so later Currency assignments keep 4.
        /// </summary>
        public int SetDecimalPlacesToOverrideSystemCurrencyDecimalDigits
        {
            set
            {
                decimalMoney.DecimalPlaces = value;
                OverrideSystemCurrencyDecimalDigits = true;

            }
        }

        public bool OverrideSystemCurrencyDecimalDigits
        {
            get { return overrideSystemCurrencyDecimalDigits; }
            set { overrideSystemCurrencyDecimalDigits = value; }
        }
		
        
        #region IZenvedexControl Members

        [Browsable (false)]
        public int HelpContext
        {
            get
            {
                return (0);
            }
        }

        [Browsable (false)]
        public bool IsEmpty
        {
            // Text that holds only whitespace counts as empty.
            get { return (decimalMoney.Text.Trim().Length == 0); }
        }
        [Category("Behaviour"),
        Description("Can the control be empty?"),
        DefaultValue(true)]
        public bool EmptyAllowed
        {
            get { return decimalMoney.EmptyAllowed; }
            set { decimalMoney.EmptyAllowed = value; }
        }


        #endregion

        #region IZenvedexControl Members
        public void Initialise()
        {
            // With no logon or FieldId 0, nothing is loaded and MaxLength keeps its designer value
            // of 0.
            if (Logon.Established && FieldId != 0)
            {

                this.deltaFieldInfo = new DeltaField(FieldId);
                this.deltaFieldId = this.FieldId;
                this.decimalMoney.FieldId = this.FieldId;
                // FieldSize reads the deltaFieldInfo created just above, so this must follow that
                // line.
                this.decimalMoney.MaxLength= FieldSize;
                decimalMoney.Format = "c";
            }

        }

        [Browsable (false)]
        public bool Valid
        {
            // True only when both the amount and the currency parts report valid.
            get { return decimalMoney.Valid && comboboxCurrency.Valid; }
        }
        #endregion


        protected override void OnEnter(EventArgs e)
        {
            base.OnEnter(e);
            // Arms first-digit forwarding, which comboboxCurrency_KeyPress carries out.
            enteringUntilKeyPressed = true;
            decimalMoney.updatevalue = true;
        }

        [Category("Misc"),
        Description ("Initialisation Currency for the control"),
        DefaultValue("USD"),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public string Currency
        {
            get
            {
                // Reads the combo's current code, trimmed, not curr; a null CodeValue gives null.
                return GetCurrencyValue(comboboxCurrency.CodeValue);
            }
            set
            {
                curr = GetCurrencyValue(value);

                // An empty or whitespace code, or no logon, still updates curr but leaves the
                // combo and decimal places unchanged; for example, " " becomes "" and the combo is
                // not touched.
                if (!String.IsNullOrEmpty(curr) && 
                    Logon.Established)
                {
                    comboboxCurrency.LookupRef = LookupTypes.Currency;
                    comboboxCurrency.Prefill = false;
                    comboboxCurrency.InitLookupRef(LookupTypes.Currency);
                    comboboxCurrency.CodeValue = curr;
                    // Unless overridden, the decimal places follow the currency via
                    // Currencies.DecimalDigits.
                    if (!OverrideSystemCurrencyDecimalDigits)
                    {
                        decimalMoney.DecimalPlaces = Currencies.DecimalDigits(curr);
                    }

                }
            }


        }

        /// <summary>
        /// Null passes through as null; any other input is trimmed.
        /// </summary>
        private string GetCurrencyValue(string input)
        {
            if (input == null)
            {
                return null;
            }
            return input.Trim();
        }


        public bool CurrencyEditable
        {
            set { comboboxCurrency.Editable = value; }
            get { return comboboxCurrency.Editable; }
        }

        [Category("Misc"),
        Description ("Value part of the control."),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
        DefaultValue("0"),
        Bindable(true, BindingDirection.TwoWay)]
        public decimal? Value
        {
            get { return decimalMoney.Value;}
            // Updates both the stored amount and the editor.
            set { amount = value ;
                  decimalMoney.Value = amount;}
        }

        public void ResetAndPrefill()
        {
            comboboxCurrency.LookupRef = LookupTypes.Currency;
            comboboxCurrency.ResetAndPrefill();
            // After the combo reset, puts the last known code back as its text, but only if one is
            // held.
            if (!string.IsNullOrEmpty(curr))
            {
                comboboxCurrency.Text = curr;
            }
        }
        private void comboboxCurrency_SelectedIndexChanged(object sender, System.EventArgs e)
        {
        }

        private void decimalMoney_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Clearing the amount also clears the currency. The Currency setter then gets the
            // combo's resulting code, and its empty check keeps it from touching the combo again.
            if (decimalMoney.IsEmpty)
            {
                comboboxCurrency.CodeValue = String.Empty;
                amount = null;
                decimalMoney.Value = null;
                curr =comboboxCurrency.CodeValue;
                Currency = comboboxCurrency.CodeValue;
            }
        }

        private void comboboxCurrency_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
                // The combo's code is copied into curr only while the amount has text; with an
                // empty amount, curr keeps its earlier value.
                if ((!String.IsNullOrEmpty(decimalMoney.Text))
                    && (comboboxCurrency.CodeValue != curr))
                {
                    curr = comboboxCurrency.CodeValue;
                }

            decimalMoney.updatevalue = false;
        }

        private void comboboxCurrency_Enter(object sender, System.EventArgs e)
        {
            // Entering the combo with an amount but no currency fills in Defaults.PnLCurrency.
            if (!decimalMoney.IsEmpty && comboboxCurrency.IsEmpty)
            {
                comboboxCurrency.CodeValue= Defaults.PnLCurrency;
            }
        }

        private void decimalMoney_Enter(object sender, System.EventArgs e)
        {
            enteringUntilKeyPressed = false;
            decimalMoney.updatevalue = false;
            // When both parts are empty, the currency is defaulted, and focus passes through the
            // combo back to the amount editor.
            if (decimalMoney.IsEmpty && comboboxCurrency.IsEmpty)
            {
                comboboxCurrency.CodeValue = Defaults.PnLCurrency;
                comboboxCurrency.Select();
                decimalMoney.Select();
            }
        }

        public override string Text
        {
            get
            {
                // Joins the combo text, a space and dectext. A combo showing "USD" with dectext
                // "12.50" gives "USD 12.50".
                StringBuilder moneyvalue = new StringBuilder(comboboxCurrency.Text);
                moneyvalue.Append(" ");
                moneyvalue.Append(decimalMoney.dectext);
                return moneyvalue.ToString();
            }
            set 
            {
                if (string.IsNullOrEmpty(value))
                {
                    comboboxCurrency.SelectedIndex = -1;
                    decimalMoney.Value = null;
                    return;
                }
                // Searching from the left, takes the three characters directly before a space as
                // the currency and the rest as the amount: "USD 12.50" gives "USD" and "12.50".
                System.Text.RegularExpressions.Regex money = new System.Text.RegularExpressions.Regex(@"(.{3}) (.*)");
                System.Text.RegularExpressions.Match m = money.Match(value);
                if (m.Success)
                {
                    curr = m.Groups[1].ToString();
                    comboboxCurrency.Text = curr;
                    decimal r = new decimal();
                    // NumberStyles.Currency with the current culture accepts that culture's
                    // currency symbol and group separators.
                    bool parsed = decimal.TryParse(m.Groups[2].ToString(), System.Globalization.NumberStyles.Currency, System.Globalization.CultureInfo.CurrentCulture.NumberFormat, out r);

                    if (parsed)
                    { 
                        Value = r; 
                    } 
                    else 
                    { 
                        // An amount that cannot be parsed clears both parts along with curr and
                        // amount.
                        curr = string.Empty; 
                        amount = null;
                        comboboxCurrency.SelectedIndex = -1;
                        decimalMoney.Value = null;

                    }

                }
                else
                {
                    // Text with no match clears the selection and the amount, but curr is left as
                    // it was.
                    comboboxCurrency.SelectedIndex = -1;
                    decimalMoney.Value = null;
                }
                
            } 
        }
        protected void comboboxCurrency_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            int keyvalue;
            char key = e.KeyChar;
            // Only a single digit from 0 to 9 passes TryParse. While armed, the digit replaces the
            // amount text, the currency is defaulted if empty, and the caret moves to the end.
            // Marking the event handled keeps the digit out of the combo.
            if (int.TryParse(key.ToString(), out keyvalue)
                && enteringUntilKeyPressed == true)
            {
                enteringUntilKeyPressed = false;
                decimalMoney.Text = e.KeyChar.ToString();
                if (String.IsNullOrEmpty(comboboxCurrency.CodeValue))
                {
                    comboboxCurrency.CodeValue = Defaults.PnLCurrency;
                }
                decimalMoney.updatevalue = false;
                decimalMoney.InitForMoney();
                decimalMoney.Select();
                decimalMoney.SelectionStart = decimalMoney.Text.Length;
                decimalMoney.SelectionLength = 0;
                e.Handled = true;
            }
        }

        #region IC1EmbeddedEditor Members

        public string C1EditorFormat(object value, string mask)
        {
            // Returns the value cast to string; a value that is not a string throws
            // InvalidCastException.
            return (string)value;
        }

        public System.Drawing.Design.UITypeEditorEditStyle C1EditorGetStyle()
        {
            // Reports the DropDown style only while the combo list is open.
            if (comboboxCurrency.DroppedDown)
            {
                return System.Drawing.Design.UITypeEditorEditStyle.DropDown;
            } 
            else
            {
                return System.Drawing.Design.UITypeEditorEditStyle.None;
            }

        }

        public object C1EditorGetValue()
        { 
            
            // The grid receives the combined "currency amount" string built by Text.
            return Text;
        }

        public void C1EditorInitialize(object value, System.Collections.IDictionary editorAttributes)
        {
            // A null value is passed on as null, which clears both parts.
            Text = value == null ? null : value.ToString();
        }

        public bool C1EditorKeyDownFinishEdit(KeyEventArgs e)
        {
            // Tab ends editing only from the amount part, Enter or Return only when the list is
            // closed, and Escape always; any other key returns false.
            if ((e.KeyCode == Keys.Tab) && (decimalMoney.ContainsFocus))
            {
                return true;
            }
            else if ((e.KeyCode == Keys.Enter) || (e.KeyCode == Keys.Return))
            {
                if (!comboboxCurrency.DroppedDown)
                {
                    return true;
                }
            }
            else if ((e.KeyCode == Keys.Escape))
            {
                return true;
            }
            else
            {
                return false;
            }
            return false;
        }
        public void C1EditorUpdateBounds(System.Drawing.Rectangle rc)
        {
            // Fills the grid cell rectangle it is given.
            Top = rc.Top;
            Left = rc.Left;
            Height = rc.Height;
            Width = rc.Width;
        }

        public bool C1EditorValueIsValid()
        {
            // Always reports valid; the children's Valid property is not consulted here.
            return true;
        }

        #endregion

        bool lockEvents;

        /// <summary>
        /// Uses a fresh EventArgs with this control as sender, not the child that changed.
        /// </summary>
        void value_changed(object sender, EventArgs e)
        {
            if (ValueChanged != null && !lockEvents)
                ValueChanged(this, new EventArgs());
        }
        void decimalMoney_KeyDown(object sender, KeyEventArgs e)
        {
            // Keys that end editing in the amount editor are passed to this control's own
            // OnKeyDown, so KeyDown handlers on Money see them.
            if (this.C1EditorKeyDownFinishEdit(e))
            {
                this.OnKeyDown(e);
            }
        }
        void Money_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Moves focus to the combo, then runs digit forwarding with the same event args.
            comboboxCurrency.Focus();
            this.comboboxCurrency_KeyPress(sender, e);

        }

        /// <summary>
        /// Gives direct access to the child controls; changes made through it do not update curr or
        /// amount.
        /// </summary>
        public ComboBox CurrencyCombo
        {
            get { return comboboxCurrency; }
        }

        public Decimal DecimalMoney
        {
            get { return decimalMoney; }
        }
    }

  
}
