/*
 * Pairs a currency lookup combo with a decimal amount editor, for use on a form or as an embedded
 * editor in a C1 FlexGrid cell. Setting Currency trims the code and, once logon is established,
 * selects it in the combo and takes the amount's decimal places from Currencies.DecimalDigits
 * unless overridden. Text writes both parts as "code amount" and parses that same form back, and
 * the grid editor methods pass values through it. Focus and key handlers share
 * enteringUntilKeyPressed and the amount editor's updatevalue flag, and fill in the configured PnL
 * currency when an amount is entered without one.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel;
using System.Windows.Forms;

using Zenvedex.Data;
using Zenvedex.Data.Types;
using Zenvedex.Database.Logon;
using Zenvedex.Gui;

using C1.Win.C1FlexGrid;
using Zenvedex.UI.Controls.Tools;

using System.Data;

namespace Zenvedex.UI.Controls.Initial
{
	/// <summary>
	/// Input control for a currency code and an amount.
	/// </summary>
	[ToolboxBitmap(typeof(Money), "Resources.Money.bmp")]
	public class Money : System.Windows.Forms.UserControl, INumericDeltaField, IC1EmbeddedEditor
	{
		protected ComboBox comboboxCurrency;
		protected Zenvedex.UI.Controls.Decimal decimalMoney;

		/// <summary>
		/// Last currency code taken from Currency, Text or the combo's validation; ResetAndPrefill
		/// puts it back into the combo.
		/// </summary>
		private string curr = null;
		/// <summary>
		/// Written by the Value setter and the clearing paths; the Value getter reads the amount
		/// editor instead.
		/// </summary>
		private decimal? amount = null;

		private DeltaField deltaFieldInfo = null;
		private int deltaFieldId = 0;

		/// <summary>
		/// True from entering the control until the amount editor gets focus or a digit is typed in
		/// the combo; while true, that first digit is moved into the amount editor.
		/// </summary>
		private bool enteringUntilKeyPressed = false;

		/// <summary>
		/// When true, the Currency setter leaves the amount's DecimalPlaces unchanged.
		/// </summary>
		private bool overrideSystemCurrencyDecimalDigits = false;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public Money()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

            // Set the field number
            deltaFieldId = 0;

			decimalMoney.Format = "c";
		    comboboxCurrency.ValidateAgainstList = true;
		    comboboxCurrency.LookupRef = LookupTypes.Currency;
			enteringUntilKeyPressed = false;
			decimalMoney.updatevalue = false;
		}

		protected override void OnHandleCreated(EventArgs e)
		{
			base.OnHandleCreated(e);
			// Runs on handle creation rather than in the constructor, so a FieldId assigned after
			// construction is already in place.
			this.Initialise();
		}

		[Browsable(true)]
		[DefaultValue(0)]
		[Description("Maps the control to an entry the DeltaField table")]
		[Category("INumericDeltaField")]
		public int FieldId
		{
			get { return this.deltaFieldId; }
			set { this.deltaFieldId = value; }
		}

		[Browsable(false)]
		public int FieldSize
		{
			// Throws if Initialise has not yet created deltaFieldInfo, which needs logon and a
			// non-zero FieldId.
			get { return this.deltaFieldInfo.FieldSize; }
		}

		public int DecimalPlaces
		{
			get { return decimalMoney.DecimalPlaces; }
		}

		/// <summary>
		/// Write-only; it also sets the override flag, so a later Currency assignment cannot
		/// replace these places. For example, setting 4 and then a currency with 2 digits keeps 4.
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

		[Browsable(false)]
		public int HelpContext
		{
			get { return 0; }
		}

		[Browsable(false)]
		public bool IsEmpty
		{
			get
			{
				// Text made only of whitespace counts as empty.
				return decimalMoney.Text.Trim().Length == 0;
			}
		}

		[Description("Can the control be empty?")]
		[DefaultValue(true)]
		[Category("Behaviour")]
		public bool EmptyAllowed
		{
			get { return this.decimalMoney.EmptyAllowed; }
			set { this.decimalMoney.EmptyAllowed = value; }
		}

		public void Initialise()
		{
			// Without logon or with FieldId 0, nothing is configured and deltaFieldInfo stays
			// null.
			if (Logon.Established && this.FieldId != 0)
			{
				this.deltaFieldInfo = new DeltaField(this.FieldId);

				this.deltaFieldId = this.FieldId;
                this.decimalMoney.FieldId = this.FieldId;
				// FieldSize reads the DeltaField created above, so that creation must come first.
				this.decimalMoney.MaxLength = this.FieldSize;
				this.decimalMoney.Format = "c";
			}
		}

		[Browsable(false)]
		public new bool Valid
		{
			// Declared with new, so callers that go through the base type get the base Valid
			// instead.
			get { return this.decimalMoney.Valid && this.comboboxCurrency.Valid; }
		}

		protected override void OnEnter(EventArgs e)
		{
			base.OnEnter(e);
			this.enteringUntilKeyPressed = true;
			this.decimalMoney.updatevalue = true;
		}

		[Category("Misc")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[DefaultValue("USD")]
		[Description("Initialisation Currency for the control")]
		public string Currency
		{
			// Reads the combo, not curr, so the result follows what the user picked; a null code
			// gives null.
			get { return this.GetCurrencyValue(this.comboboxCurrency.CodeValue); }
			set
			{
				this.curr = GetCurrencyValue(value);

				// A null code, or one that trims to empty, stores curr but leaves the combo and
				// decimal places alone.
				if (!String.IsNullOrEmpty(this.curr))
				{
                    // Before logon only curr is kept; ResetAndPrefill can apply it later.
                    if (Logon.Established)
                    {
						this.comboboxCurrency.LookupRef = LookupTypes.Currency;
						this.comboboxCurrency.Prefill = false;
						this.comboboxCurrency.InitLookupRef(LookupTypes.Currency);
                        this.comboboxCurrency.CodeValue = this.curr;

                        if (!this.OverrideSystemCurrencyDecimalDigits)
                        {
                            this.decimalMoney.DecimalPlaces = Currencies.DecimalDigits(this.curr);
                        }
                    }

				}
			}
		}

		private string GetCurrencyValue(string input)
		{
            if(input == null)
            {
                return null;
            }

			return input.Trim();
		}

		public bool CurrencyEditable
		{
			get { return this.comboboxCurrency.Editable; }
			set { this.comboboxCurrency.Editable = value; }
		}

		[Description("Value part of the control.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[Category("Misc")]
		[DefaultValue("0")]
		public decimal? Value
		{
			get { return this.decimalMoney.Value; }
			set
			{
				this.amount = value;
				this.decimalMoney.Value = amount;
			}
		}

		public void ResetAndPrefill()
		{
			this.comboboxCurrency.LookupRef = LookupTypes.Currency;
			this.comboboxCurrency.ResetAndPrefill();
			if (!String.IsNullOrEmpty(this.curr))
			{
				// Puts the stored code back after the combo is reset.
				this.comboboxCurrency.Text = this.curr;
			}
		}

		private void comboboxCurrency_SelectedIndexChanged(object sender, EventArgs e)
		{

		}




		private void decimalMoney_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Clearing the amount also clears the currency; the Currency assignment then does
			// nothing further because the code is empty.
			if (this.decimalMoney.IsEmpty)
			{
				this.comboboxCurrency.CodeValue = String.Empty;
				this.amount = null;
				this.decimalMoney.Value = null;
				this.curr = this.comboboxCurrency.CodeValue;
				this.Currency = this.comboboxCurrency.CodeValue;
			}
		}

		private void comboboxCurrency_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// curr follows the combo only while the amount has text.
			if (!String.IsNullOrEmpty(this.decimalMoney.Text) && this.comboboxCurrency.CodeValue != this.curr)
			{
				this.curr = this.comboboxCurrency.CodeValue;
			}

			this.decimalMoney.updatevalue = false;
		}

		private void comboboxCurrency_Enter(object sender, EventArgs e)
		{
			// An amount with no currency gets the configured PnL currency when the combo is
			// entered.
			if (!this.decimalMoney.IsEmpty && this.comboboxCurrency.IsEmpty)
			{
                this.comboboxCurrency.CodeValue = Config.Obsolete.Configuration.Global.Defaults.PnLCurrency;
			}
		}

		private void decimalMoney_Enter(object sender, EventArgs e)
		{
			this.enteringUntilKeyPressed = false;
			this.decimalMoney.updatevalue = false;

			// With both parts empty, the default currency is filled in and focus passes through
			// the combo and back to the amount editor.
			if (this.decimalMoney.IsEmpty && this.comboboxCurrency.IsEmpty)
			{
                this.comboboxCurrency.CodeValue = Config.Obsolete.Configuration.Global.Defaults.PnLCurrency;
				this.comboboxCurrency.Select();
				this.decimalMoney.Select();
			}
		}

		public override string Text
		{
			get
			{

				System.Text.StringBuilder sb = new System.Text.StringBuilder(this.comboboxCurrency.Text);
				sb.Append(" ");
				// Joined with one space, which is the layout the setter's regex expects.
				sb.Append(this.decimalMoney.dectext);
				return sb.ToString();
			}
			set
			{
				if (String.IsNullOrEmpty(value))
				{
					this.comboboxCurrency.SelectedIndex = -1;
					this.decimalMoney.Value = null;
				}
				else
				{
					// Unanchored: the first three characters before a space become the code and
					// the rest the amount. For "EUR 1,234.50" under en-US this gives "EUR" and
					// 1234.50. Decimal places are not updated here because Currency is not
					// assigned.
					System.Text.RegularExpressions.Regex regex =
						new System.Text.RegularExpressions.Regex("(.{3}) (.*)");
					System.Text.RegularExpressions.Match match = regex.Match(value);
					if (match.Success)
					{
						this.curr = match.Groups[1].ToString();
						this.comboboxCurrency.Text = this.curr;
						decimal amount = new decimal(0);
						bool success =
							decimal.TryParse(match.Groups[2].ToString(),
							System.Globalization.NumberStyles.Currency,
							System.Globalization.CultureInfo.CurrentCulture.NumberFormat,
							out amount);
						if (success)
						{
							this.Value = amount;
						}
						else
						{
							// An amount that does not parse clears both parts.
							this.curr = String.Empty;
							this.amount = null;
							this.comboboxCurrency.SelectedIndex = -1;
							this.decimalMoney.Value = null;
						}
					}
					else
					{
						// Text with no space after three characters, such as "EUR", clears both
						// parts.
						this.comboboxCurrency.SelectedIndex = -1;
						this.decimalMoney.Value = null;
					}
				}
			}
		}

		protected void comboboxCurrency_KeyPress(object sender, KeyPressEventArgs e)
		{
			int result;
			char keyChar = e.KeyChar;

			// Only a key that parses as a single digit can move into the amount editor.
			if (int.TryParse(keyChar.ToString(), out result))
			{
				if (this.enteringUntilKeyPressed)
				{
					this.enteringUntilKeyPressed = false;
					this.decimalMoney.Text = e.KeyChar.ToString();

					if (String.IsNullOrEmpty(this.comboboxCurrency.CodeValue))
					{
                        this.comboboxCurrency.CodeValue = Config.Obsolete.Configuration.Global.Defaults.PnLCurrency;
					}
					this.decimalMoney.updatevalue = false;
					this.decimalMoney.InitForMoney();
					this.decimalMoney.Select();
					// The caret is placed after the moved digit so that further typing appends to
					// it.
					this.decimalMoney.SelectionStart = this.decimalMoney.Text.Length;
					this.decimalMoney.SelectionLength = 0;
					// Stops the digit from also being typed into the combo.
					e.Handled = true;
				}
			}
		}

	

	
		#region IC1EmbeddedEditor Members
		
		public string C1EditorFormat(object value, string mask)
		{
			// Any value that is not a string makes this cast throw.
			return (string)value;
		}

		public UITypeEditorEditStyle C1EditorGetStyle()
		{
			if (this.comboboxCurrency.DroppedDown)
				return UITypeEditorEditStyle.DropDown;
			else
				return UITypeEditorEditStyle.None;
		}

		public object C1EditorGetValue()
		{
			return this.Text;
		}

		/// <summary>
		/// The value should be in the form the Text getter writes; null clears both parts.
		/// </summary>
		public void C1EditorInitialize(object value, System.Collections.IDictionary editorAttributes)
		{
			
			// set the value displayed by the editor control
			this.Text = Convert.ToString(value);

		}

		public bool C1EditorKeyDownFinishEdit(System.Windows.Forms.KeyEventArgs e)
		{

			// Tab ends the edit only from the amount editor; from the combo it moves focus to the
			// amount.
			if (e.KeyCode == System.Windows.Forms.Keys.Tab && this.decimalMoney.ContainsFocus)
				{
				 return true;
				}
				
			// finish edit on Return
			if ((e.KeyCode == System.Windows.Forms.Keys.Return || e.KeyCode == System.Windows.Forms.Keys.Return) 
				&& !this.comboboxCurrency.DroppedDown)
				return true;

			// finish edit on Escape
			if (e.KeyCode == System.Windows.Forms.Keys.Escape)
			{
				return true;
			}

			return false; // don't end edit mode
		}

		public void C1EditorUpdateBounds(Rectangle rc)
		{
			this.Top = rc.Top;
			this.Left = rc.Left;
			this.Height = rc.Height;
			this.Width = rc.Width;
		}

		public bool C1EditorValueIsValid()
		{
			// Always true, so the grid accepts any text and the Valid property is not checked
			// here.
			return true;
		}

		#endregion

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Components are released only on an explicit dispose, not when called from a
			// finalizer.
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.comboboxCurrency = new Zenvedex.UI.Controls.ComboBox();
            this.decimalMoney = new Zenvedex.UI.Controls.Decimal();
            ((System.ComponentModel.ISupportInitialize)(this.comboboxCurrency.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.decimalMoney.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // comboboxCurrency
            // 
            this.comboboxCurrency.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDown;
            this.comboboxCurrency.Editable = true;
            this.comboboxCurrency.EmptyAllowed = false;
            this.comboboxCurrency.FormattingEnabled = true;
            this.comboboxCurrency.Location = new System.Drawing.Point(0, 0);
            this.comboboxCurrency.MaxLength = 0;
            this.comboboxCurrency.Name = "comboboxCurrency";
            this.comboboxCurrency.Parameter1 = null;
            this.comboboxCurrency.Parameter2 = null;
            this.comboboxCurrency.Parameter3 = null;
            this.comboboxCurrency.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.comboboxCurrency.Properties.Sorted = true;
            this.comboboxCurrency.Size = new System.Drawing.Size(52, 20);
            this.comboboxCurrency.Sorted = true;
            this.comboboxCurrency.TabIndex = 1;
            this.comboboxCurrency.ValidateAgainstList = true;
            this.comboboxCurrency.Validating += new System.ComponentModel.CancelEventHandler(this.comboboxCurrency_Validating);
            this.comboboxCurrency.Enter += new System.EventHandler(this.comboboxCurrency_Enter);
            this.comboboxCurrency.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.comboboxCurrency_KeyPress);
            // 
            // decimalMoney
            // 
            this.decimalMoney.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.decimalMoney.DecimalPlaces = 0;
            this.decimalMoney.EditValue = "0";
            this.decimalMoney.Location = new System.Drawing.Point(58, 0);
            this.decimalMoney.MaxLength = 0;
            this.decimalMoney.Name = "decimalMoney";
            this.decimalMoney.Size = new System.Drawing.Size(105, 20);
            this.decimalMoney.TabIndex = 2;
            this.decimalMoney.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.decimalMoney.Validating += new System.ComponentModel.CancelEventHandler(this.decimalMoney_Validating);
            this.decimalMoney.Enter += new System.EventHandler(this.decimalMoney_Enter);
            // 
            // Money
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.comboboxCurrency);
            this.Controls.Add(this.decimalMoney);
            this.Name = "Money";
            this.Size = new System.Drawing.Size(163, 21);
            ((System.ComponentModel.ISupportInitialize)(this.comboboxCurrency.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.decimalMoney.Properties)).EndInit();
            this.ResumeLayout(false);

		}


		#endregion
	}
}
