/*
 * Pairs an amount editor shown in currency format with a unit drop-down whose list comes from the
 * lookup chosen by RateType. Value and RateUnit read and write the two child controls directly.
 * Valid requires both children to be valid, while IsEmpty looks only at the amount. For
 * C1FlexGrid, the control's Text ("amount unit") is what the grid gets back. C1EditorInitialize
 * splits that same form at its first space to restore Value and RateUnit.
 */
using Zenvedex.UI.Controls.Tools;
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Text;
using C1.Win.C1FlexGrid;
using C1.Win.C1FlexGrid.Util;

namespace Zenvedex.UI.Controls.Initial
{
    [ToolboxBitmap(typeof(Money), "Resources.Money.bmp")]
    public class Rate : System.Windows.Forms.UserControl, INumericDeltaField, IZenvedexControl, IC1EmbeddedEditor
    {
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Holds the last value passed to the Value setter or cleared on validation; the Value
        /// getter reads the amount editor instead.
        /// </summary>
        private decimal? amount = null;
        private Zenvedex.Data.DeltaField deltaFieldInfo = null;
        private int deltaFieldId = 0;
        protected Decimal decimalRate;
        protected ComboBox zenveDexComboBoxRateUnit;
        private bool enteringUntilKeyPressed = false;
        private bool overrideSystemCurrencyDecimalDigits = false;

        /// <summary>
        /// Currency format "c" is applied after InitializeComponent so it replaces the designer
        /// settings; updatevalue starts false and OnEnter turns it on.
        /// </summary>
        public Rate()
        {
            InitializeComponent();
            this.decimalRate.Format = "c";
            this.enteringUntilKeyPressed = false;
            this.decimalRate.updatevalue = false;
            
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            Initialise();
        }

        #region INumericDeltaField Members

        [Description("Maps the control to an entry the DeltaField table")]
        [DefaultValue(0)]
        [Category("INumericDeltaField")]
        [Browsable(true)]
        public int FieldId
        {
            get { return this.deltaFieldId; }
            set { this.deltaFieldId = value; }
        }

        [Browsable(false)]
        public int FieldSize
        {
            // deltaFieldInfo is null until Initialise has loaded it.
            get { return this.deltaFieldInfo.FieldSize; }
        }

        public int DecimalPlaces
        {
            get { return this.decimalRate.DecimalPlaces; }
        }

        /// <summary>
        /// Write-only: sets the amount editor's decimal places and records that the system currency
        /// digits are overridden.
        /// </summary>
        public int SetDecimalPlacesToOverrideSystemCurrencyDecimalDigits
        {
            set
            {
                this.decimalRate.DecimalPlaces = value;
                this.OverrideSystemCurrencyDecimalDigits = true;
            }
        }

        public bool OverrideSystemCurrencyDecimalDigits
        {
            get { return this.overrideSystemCurrencyDecimalDigits;  }
            set { this.overrideSystemCurrencyDecimalDigits = value;  }
        }

        #endregion

        #region IZenvedexControl Members

        [Browsable(false)]
        public int HelpContext
        {
            get
            {
                return 0; // not implemented
            }
        }

        [Browsable(false)]
        public bool IsEmpty
        {
            // Only the amount text counts; the unit is ignored.
            get { return this.decimalRate.Text.Trim().Length == 0; }

        }

        [Category("Behaviour")]
        [Description("Can the control be empty?")]
        [DefaultValue(true)]
        public bool EmptyAllowed
        {
            get { return this.decimalRate.EmptyAllowed; }
            set { this.decimalRate.EmptyAllowed = value; }
        }

        /// <summary>
        /// Runs only once logon is established and FieldId is non-zero; it passes the field id and
        /// size to the amount editor and reapplies currency format.
        /// </summary>
        public void Initialise()
        {
            if (Zenvedex.Database.Logon.Logon.Established && FieldId != 0)
            {
                deltaFieldInfo = new Zenvedex.Data.DeltaField(FieldId);
                deltaFieldId = FieldId;
                this.decimalRate.FieldId = FieldId;
                this.decimalRate.MaxLength = FieldSize;
                this.decimalRate.Format = "c";
            }
        }

        [Browsable(false)]
        public bool Valid
        {
            get { return this.decimalRate.Valid && this.zenveDexComboBoxRateUnit.Valid; }
        }

        /// <summary>
        /// Each entry into the control turns the amount editor's updatevalue on; decimalMoney_Enter
        /// turns it off when the amount editor itself gains focus.
        /// </summary>
        protected override void OnEnter(EventArgs e)
        {
            base.OnEnter(e);
            this.enteringUntilKeyPressed = true;
            this.decimalRate.updatevalue = true;
        }

        #endregion
        [DefaultValue("0")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Description("Value part of the control.")]
        [Category("Misc")]
        public decimal? Value
        {
            get {  return this.decimalRate.Value;   }
            set { 
                this.amount = value;
                this.decimalRate.Value = this.amount;
                }
        }

        public string RateUnit
        {
            get { return this.zenveDexComboBoxRateUnit.Text;  }
            set
            {
                // Items.IndexOf returns -1 for a unit that is not in the list, which clears the
                // selection.
                this.zenveDexComboBoxRateUnit.SelectedIndex = this.zenveDexComboBoxRateUnit.Items.IndexOf(value);
            }
        }

        public enum RateLookup
        {
            None = 0,
            [Description("Dry")]
            Dry = 136,
            [Description("Tanker")]
            Tank = 460,
            [Description("Gas")]
            Gas = 461,
        }

        /// <summary>
        /// The getter casts the lookup reference back, so a reference outside the enum gives an
        /// unnamed RateLookup value. The setter maps Dry, Tank and Gas to their own numbers and
        /// anything else to None, then always reloads the list.
        /// </summary>
        public RateLookup RateType
        {
                get { return (RateLookup)this.zenveDexComboBoxRateUnit.LookupRef; }
                set

            {
                if (value == RateLookup.Dry)
                {
                    this.zenveDexComboBoxRateUnit.LookupRef = (int)RateLookup.Dry;
                }
                else if (value == RateLookup.Tank)
                {
                    this.zenveDexComboBoxRateUnit.LookupRef = (int)RateLookup.Tank;
                }
                else if (value == RateLookup.Gas)
                {
                    this.zenveDexComboBoxRateUnit.LookupRef = (int)RateLookup.Gas;
                }
                else
                {
                    this.zenveDexComboBoxRateUnit.LookupRef = (int)RateLookup.None;
                }
                ResetAndPrefill();
            }
        }

        /// <summary>
        /// Reloads the unit list only once logon is established and a rate type other than None is
        /// set.
        /// </summary>
        public void ResetAndPrefill()
        {
            if (Zenvedex.Database.Logon.Logon.Established && (int)this.RateType != (int)RateLookup.None)
            {
                this.zenveDexComboBoxRateUnit.ResetAndPrefill();
            }
        }

        /// <summary>
        /// A cleared amount becomes null rather than zero.
        /// </summary>
        private void decimalMoney_Validating(object sender, CancelEventArgs e)
        {
            if (this.decimalRate.IsEmpty)
            {
                this.amount = null;
                this.decimalRate.Value = null;
            }

        }

        private void decimalMoney_Enter(object sender, EventArgs e)
        {
            this.decimalRate.updatevalue = false;
        }

        /// <summary>
        /// Joins the amount editor's text and the unit with one space, e.g. "12.50" and "U" give
        /// "12.50 U"; with no unit a trailing space remains.
        /// </summary>
        public override string Text
        {
            get
            {
                StringBuilder str = new StringBuilder(this.decimalRate.dectext);
                str.Append(" ");
                str.Append(this.zenveDexComboBoxRateUnit.Text);
                return str.ToString();
            }
        }

        #region C1FlexGridHelpers
        /// <summary>
        /// Used to format a value depending on the mask presented.
        /// </summary>
        public string C1EditorFormat(object value, string mask)
        {
            return (string)value;
        }

        /// <summary>
        /// Returns the UITypeEditorEditStyle depending on the style we want the current editor to be.
        /// We are interested in DropDown Editors in our current implementation
        /// </summary>
        public System.Drawing.Design.UITypeEditorEditStyle C1EditorGetStyle()
        {
            // The grid sees a drop-down editor only while the unit list is open.
            if (this.zenveDexComboBoxRateUnit.DroppedDown)
            {
                return System.Drawing.Design.UITypeEditorEditStyle.DropDown;
            }
            return System.Drawing.Design.UITypeEditorEditStyle.None;
        }

        /// <summary>
        /// Return the value that we want to display when the content is loaded
        /// </summary>
        public object C1EditorGetValue()
        {
            // Uses the same "amount unit" form that C1EditorInitialize parses.
            return Text;
        }

        //Sets the initial value of the editor
        public void C1EditorInitialize(object value, System.Collections.IDictionary editorAttributes)
        {
            // A null cell value becomes an empty string.
            string text = value == null ? string.Empty : value.ToString();
            // The Text override has only a getter, so this assignment goes to the inherited setter
            // and does not touch the child editors.
            this.Text = text;
            // The unit list is reloaded before RateUnit is set, so IndexOf can find the unit.
            ResetAndPrefill();
            // Splits at the first space, e.g. "1,250.00 U" gives amount "1,250.00" and unit "U";
            // text with no space is taken entirely as the amount, with an empty unit.
            int split = text.IndexOf(' ');
            string amountText = (split < 0 ? text : text.Substring(0, split)).Trim();
            string unitText = split < 0 ? string.Empty : text.Substring(split + 1).Trim();
            decimal parsed;
            // NumberStyles.Any under the current culture accepts currency symbols and group
            // separators such as those from the "c" format; text that does not parse sets Value to
            // null.
            this.Value = decimal.TryParse(amountText, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.CurrentCulture, out parsed) ? (decimal?)parsed : null;
            this.RateUnit = unitText;
        }

        /// <summary>
        /// Called when the keyboard is used while the DropDown editor is still active and has control.
        /// We are interested in checking whether the TAB key was used. If TAB was used we want
        /// to remove focus from the current editor and advance the focus to the next cell.
        /// </summary>
        public bool C1EditorKeyDownFinishEdit(KeyEventArgs e)
        {
            //TAB key stops the editor
            if ((e.KeyCode == System.Windows.Forms.Keys.Tab && this.zenveDexComboBoxRateUnit.ContainsFocus && this.RateType != RateLookup.None)
                || (e.KeyCode == System.Windows.Forms.Keys.Tab && this.decimalRate.ContainsFocus && this.RateType == RateLookup.None))
            {
                // Tab finishes from the unit box when a rate type is set, or from the amount
                // editor when there is none, so with a unit list Tab in the amount moves on to the
                // unit.
                return true;
            }
            else if (e.KeyCode == System.Windows.Forms.Keys.Escape)
            {
                // Escape always finishes; Enter is not handled here.
                return true;
            }

            return false;
        }

        /// <summary>
        /// Whenever the size changes the method is called and updates accordingly
        /// </summary>
        public void C1EditorUpdateBounds(System.Drawing.Rectangle rc)
        {
            // Makes the control fill the grid cell rectangle it is given.
            this.Top = rc.Top;
            this.Left = rc.Left;
            this.Height = rc.Height;
            this.Width = rc.Width;
        }

        public bool C1EditorValueIsValid()
        {
            // Always accepts the value; Valid is not consulted here.
            return true;
        }
        #endregion

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.zenveDexComboBoxRateUnit = new ComboBox();
            this.decimalRate = new Decimal();
            this.SuspendLayout();
            // 
            // zenveDexComboBoxRateUnit
            // 
            this.zenveDexComboBoxRateUnit.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.zenveDexComboBoxRateUnit.DefaultLookup = DefaultLookupTableFactory.Table.None;
            this.zenveDexComboBoxRateUnit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.zenveDexComboBoxRateUnit.Editable = false;
            this.zenveDexComboBoxRateUnit.Location = new System.Drawing.Point(71, 0);
            this.zenveDexComboBoxRateUnit.Name = "zenveDexComboBoxRateUnit";
            this.zenveDexComboBoxRateUnit.Parameter1 = null;
            this.zenveDexComboBoxRateUnit.Parameter2 = null;
            this.zenveDexComboBoxRateUnit.Parameter3 = null;
            this.zenveDexComboBoxRateUnit.Size = new System.Drawing.Size(63, 21);
            this.zenveDexComboBoxRateUnit.TabIndex = 3;
            this.zenveDexComboBoxRateUnit.ValidateAgainstList = true;
            // 
            // decimalRate
            // 
            this.decimalRate.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.decimalRate.DecimalPlaces = 0;
            this.decimalRate.Location = new System.Drawing.Point(3, 0);
            this.decimalRate.Name = "decimalRate";
            this.decimalRate.Size = new System.Drawing.Size(62, 20);
            this.decimalRate.TabIndex = 2;
            this.decimalRate.Text = "0";
            this.decimalRate.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.decimalRate.Enter += new System.EventHandler(this.decimalMoney_Enter);
            this.decimalRate.Validating += new System.ComponentModel.CancelEventHandler(this.decimalMoney_Validating);
            // 
            // Rate
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.zenveDexComboBoxRateUnit);
            this.Controls.Add(this.decimalRate);
            this.Name = "Rate";
            this.Size = new System.Drawing.Size(137, 21);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
