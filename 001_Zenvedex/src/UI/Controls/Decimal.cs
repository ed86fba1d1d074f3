/*
 * A numeric text editor that keeps a nullable decimal in step with its text. Typing goes through
 * OnKeyPress, which blocks unwanted characters. OnTextChanged then parses the text into the stored
 * value and marks it valid or not. OnValidating rewrites the text in the current format when focus
 * leaves. The Value, Format and DecimalPlaces setters reformat the text themselves, with the
 * updatevalue flag raised so that OnTextChanged skips its parsing. Formatting uses a private copy
 * of the current culture's number settings, whose decimal digits DecimalPlaces changes.
 */
namespace Zenvedex.UI.Controls {
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using DevExpress.XtraEditors;
    using Tools;
    using System.Globalization;
    using DevExpress.Utils;

    [ToolboxBitmap(typeof(Zenvedex.UI.Controls.Decimal), "Resources.Decimal.bmp")]
    public class Decimal : TextEdit, INumericDeltaField, IDeltaField {
        /// <summary>
        /// Last value that was parsed or assigned; null when empty input is allowed and the box is
        /// blank, or before any value is set.
        /// </summary>
        private decimal? decvalue;
        /// <summary>
        /// Formatted text written only by the Value setter; the other paths keep their formatted
        /// copy in dectext.
        /// </summary>
        private string decdisplay;
        /// <summary>
        /// Decimal places for the "g" format; a value of zero also lets OnTextChanged parse the
        /// text as an Int32.
        /// </summary>
        private int generalFormatDecimalPlaces = 0;

        public Decimal(): base() {
            // Cloned so that changing the digit counts below does not touch the shared culture
            // object, which the other code still reads for separators.
            numinfo = (NumberFormatInfo)NumberFormatInfo.CurrentInfo.Clone();
            // Cleared so that the "c" format shows the currency layout and digits but no symbol.
            numinfo.CurrencySymbol = "";
            numinfo.CurrencyDecimalDigits = 2;
            numinfo.NumberDecimalDigits = 6;
            generalFormatDecimalPlaces = 0;
            this.format="n";
            this.valid=true;
            this.Properties.Appearance.TextOptions.HAlignment = HorzAlignment.Far;
            this.Properties.Appearance.Options.UseTextOptions = true;

        }

        /// <summary>
        /// Runs before the character is inserted; setting Handled drops the key. The "c" branch
        /// differs from the other only in using the currency separators instead of the number ones.
        /// </summary>
        protected override void OnKeyPress(KeyPressEventArgs e) {
            if (String.Compare(format, "c", true, System.Globalization.CultureInfo.InvariantCulture) != 0) {
                // Blocks a digit typed after the decimal separator once the fraction is full. With
                // DecimalPlaces 2, "1.23" gives 4 - 1 = 3 > 2, so the digit is blocked, while
                // "1.2" gives 2, so it is allowed. A non-empty selection bypasses this, so
                // selected digits can still be replaced.
                if (e.KeyChar >= '0' && e.KeyChar <= '9' && this.Text.Contains(NumberFormatInfo.CurrentInfo.NumberDecimalSeparator) && this.SelectionStart > this.Text.IndexOf(NumberFormatInfo.CurrentInfo.NumberDecimalSeparator[0]) && this.Text.Length - this.Text.IndexOf(NumberFormatInfo.CurrentInfo.NumberDecimalSeparator[0]) > DecimalPlaces && SelectionLength == 0) {
                    e.Handled = true;
                } else if (e.KeyChar != NumberFormatInfo.CurrentInfo.NumberDecimalSeparator[0] && e.KeyChar != NumberFormatInfo.CurrentInfo.NumberGroupSeparator[0] && e.KeyChar != '+' && e.KeyChar != '-' && (e.KeyChar < '0' || e.KeyChar > '9') && e.KeyChar != (char)8) {
                    e.Handled = true;
                }
            } else {
                if (e.KeyChar >= '0' && e.KeyChar <= '9' && this.Text.Contains(NumberFormatInfo.CurrentInfo.CurrencyDecimalSeparator) && this.SelectionStart > this.Text.IndexOf(NumberFormatInfo.CurrentInfo.CurrencyDecimalSeparator[0]) && this.Text.Length - this.Text.IndexOf(NumberFormatInfo.CurrentInfo.CurrencyDecimalSeparator[0]) > DecimalPlaces && SelectionLength == 0) {
                    e.Handled = true;
                } else if (e.KeyChar != NumberFormatInfo.CurrentInfo.CurrencyDecimalSeparator[0] && e.KeyChar != NumberFormatInfo.CurrentInfo.CurrencyGroupSeparator[0] && e.KeyChar != '+' && e.KeyChar != '-' && (e.KeyChar < '0' || e.KeyChar > '9') && e.KeyChar != (char)8) {
                    e.Handled = true;
                }
            }

            base.OnKeyPress(e);
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Category("Misc"), Bindable(true), DefaultValue(0), Description("Sets the value for the control.")]
        public decimal? Value
        {
            get { 
                return this.decvalue; 
            }
            set {
                // Raised so that the Text assignments below skip the parsing in OnTextChanged,
                // including its call to the base method.
                this.updatevalue = true;
                if (value == null) {
                    if (this.EmptyAllowed) {
                        this.decvalue = null;
                        this.decdisplay = string.Empty;
                        this.dectext = string.Empty;
                        this.Text=string.Empty;
                    } else {
                        // When empty values are not allowed, null becomes 0 shown in the current
                        // format, for example 0 followed by six decimal zeros under "n".
                        this.decvalue = 0;
                        this.decdisplay = this.decvalue.Value.ToString(this.format, numinfo);
                        this.dectext = this.decdisplay;

                        this.Text=this.decdisplay;
                    }
                } else {
                    this.decvalue = value;
                    this.decdisplay = this.decvalue.Value.ToString(this.format, numinfo);
                    this.dectext = this.decdisplay;

                    this.Text=this.decdisplay;
                }

                this.valid = true;
                this.updatevalue = false;
            }
        }

        /// <summary>
        /// Field settings, such as decimal places, are applied only once the control's handle
        /// exists.
        /// </summary>
        protected override void OnHandleCreated(EventArgs e) {
            base.OnHandleCreated(e);
            this.RefreshFieldInfo();
        }

        /// <summary>
        /// Calling the handler directly forces a parse of whatever text is already present.
        /// </summary>
        internal void InitForMoney() {
            this.OnTextChanged(new EventArgs());
        }

        protected override void OnTextChanged(EventArgs e) {
           if(this.updatevalue==false ) {
                // Integer mode needs a lowercase "g" format, zero general decimal places and a
                // MaxLength of at most 10.
                isInt32 = format == "g" && generalFormatDecimalPlaces == 0 && MaxLength <= 10; // too wild to try this for longer than 10
               
                // Reset first; each branch below that accepts the text sets it back to true.
                this.valid=false;
                decimal tempval=0;
                int tempval32 = 0;

                // NumberStyles.Any lets the parse accept group separators, signs, currency symbols
                // and similar characters from the current culture. An empty string never counts as
                // a parsed value.
                if((!isInt32 && decimal.TryParse(this.Text,NumberStyles.Any,System.Globalization.NumberFormatInfo.CurrentInfo,out tempval) && (!string.IsNullOrEmpty(this.Text))) || (isInt32 && int.TryParse(this.Text, NumberStyles.Any, NumberFormatInfo.CurrentInfo, out tempval32) && !string.IsNullOrEmpty(this.Text))) {
                    if (!isInt32) {
                        this.decvalue = tempval;
                    } else {
                        this.decvalue = tempval32;
                    }
                    this.valid = true;
                } else if (String.IsNullOrEmpty(this.Text) && this.EmptyAllowed == true) {
                    // A blank box counts as valid only when empty values are allowed; the value
                    // becomes null.
                    this.valid = true;
                    this.decvalue = null;
                    this.Text=string.Empty;
                } else if(isInt32 && !string.IsNullOrEmpty(this.Text)) {
                    // In integer mode the last character is dropped and the parse is tried again.
                    // For example, "2147483648" overflows Int32 and becomes "214748364", with the
                    // caret moved to the end.
                    string newText = Text.Substring(0, Text.Length - 1);
                    if (int.TryParse(newText, NumberStyles.Any, NumberFormatInfo.CurrentInfo, out tempval32)) {
                        this.valid = true;
                        this.decvalue = tempval32;
                        this.Text = newText;
                        SelectionStart = this.Text.Length;
                        SelectionLength = 0;
                    } else {
                        // Any other unparsable text leaves decvalue unchanged and valid false.
                        this.valid = false;
                    }
                }

                // dectext always reflects the stored value in the current format, not the raw
                // typed text.
                if (decvalue == null) {
                    this.dectext = string.Empty;
                } else {
                    this.dectext = decvalue.Value.ToString(this.format, numinfo);
                }

                base.OnTextChanged(e);
            } 
        }

        protected override void OnValidating(CancelEventArgs e) {
            // When the value is valid, the text is replaced by the formatted value under the
            // update guard, so "1234.5" is shown in the "n" layout. Invalid text with empty values
            // allowed takes neither branch, so the base method is not called.
            if(e.Cancel==false && this.valid==true && this.updatevalue==false) {
                this.updatevalue=true;
                this.dectext = decvalue == null ? string.Empty : decvalue.Value.ToString(this.format, numinfo);

                this.Text= this.dectext;
                this.updatevalue=false;
                base.OnValidating(e);
            } else if(this.valid==false && this.EmptyAllowed==false) {
                // Cancelling keeps focus in the control while the text does not parse.
                e.Cancel=true;
                base.OnValidating(e);
            }
        }

        [Browsable(false)]
        public override bool Valid{
            get {return this.valid;}
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [DefaultValue("n"), Category("Behaviour"), Description("Sets the format for the number display.")]
        public string Format
        {
            get {
                return format;
            }
            set {
                // Guarded so that reformatting under the new format does not re-parse the text.
                this.updatevalue=true;                
                format = value;                
                if (this.decvalue != null) {
                    this.Text = decvalue.Value.ToString(format, numinfo);
                } else {
                    if (EmptyAllowed) {
                        this.Text = string.Empty;
                    } else {
                        // This path writes a plain "0" rather than the formatted zero that the
                        // Value setter produces.
                        this.Text = "0";
                        this.decvalue = 0;
                    }
                }
                this.updatevalue=false;
            }
        }

        public NumberFormatInfo FormatInfo {
            get {return numinfo;}
        }

        public string CustomFormat {
            get 
            {
                // Builds a pattern from DecimalPlaces; for example, 2 gives "#,##0.00", while 0 or
                // -1 gives "#,##0".
                string customFormat = "#,##0";

                if (DecimalPlaces > 0) {
                    customFormat += ".";
                    for (int i = 0; i < DecimalPlaces; i++) {
                        customFormat += "0";
                    }
                }

                return customFormat;
            }
        }

        public override void RefreshFieldInfo() {
            base.RefreshFieldInfo();

            // Takes the decimal places from the field info only when a logon is established and
            // that info exists; the setter below ignores values outside 0 to 99.
            if (Zenvedex.Database.Logon.Logon.Established && this.deltaFieldInfo != null) {
                DecimalPlaces = this.deltaFieldInfo.DecimalPlaces;
            }
        }

        [Description("Manually adjusts the decimal places for the control."),Category("Misc"), DefaultValue(6), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        																	   
        public int DecimalPlaces 
        {
            get {
                // The format letter is compared case-insensitively here, unlike the lowercase "g"
                // check in OnTextChanged.
                if (String.Compare(this.format, "N", true, System.Globalization.CultureInfo.InvariantCulture) == 0) {
                    return this.numinfo.NumberDecimalDigits;
                } else if (String.Compare(this.format, "C", true, System.Globalization.CultureInfo.InvariantCulture) == 0) {
                    return this.numinfo.CurrencyDecimalDigits;
                } else if (String.Compare(this.format, "G", true, System.Globalization.CultureInfo.InvariantCulture) == 0) {
                    return generalFormatDecimalPlaces;
                }

                // Any other format string reports -1. In OnKeyPress that makes any digit after the
                // separator count as exceeding the limit.
                return -1;
            }
            set 
            {
                // Values outside 0 to 99 are ignored completely. For a format other than N, C or G
                // nothing is stored, but the text is still reformatted.
                if (value >= 0 && value <= 99) {
                    if (String.Compare(this.format, "N", true, System.Globalization.CultureInfo.InvariantCulture) == 0) {
                        this.numinfo.NumberDecimalDigits = value;
                    } else if (String.Compare(this.format, "C", true, System.Globalization.CultureInfo.InvariantCulture) == 0) {
                        this.numinfo.CurrencyDecimalDigits = value;
                    } else if (String.Compare(this.format, "G", true, System.Globalization.CultureInfo.InvariantCulture) == 0) {
                        this.generalFormatDecimalPlaces = value;
                    }

                    this.updatevalue = true;
                    if (this.decvalue == null) {
                        this.Text = string.Empty;
                    } else {
                        this.Text = this.decvalue.Value.ToString(this.format, numinfo);
                    }
                    this.updatevalue = false;
                }
            }
        }
        public object C1EditorGetValue() {
            // Returns the decimal when the text parsed, otherwise the raw text.
            return (this.valid ? this.decvalue : (object)this.Text);                
        }
        public bool C1EditorValueIsValid() {
            return (true);        
        }
        private bool valid;
        private NumberFormatInfo numinfo;
        private string format;
        private bool isInt32;


        #region Internal Variables

        /// <summary>
        /// Re-entry guard: while true, OnTextChanged does nothing and OnValidating skips its
        /// reformatting.
        /// </summary>
        internal bool updatevalue;
        /// <summary>
        /// Text of the stored value in the current format, or empty when the value is null.
        /// </summary>
        internal string dectext;
        #endregion

    }
}
