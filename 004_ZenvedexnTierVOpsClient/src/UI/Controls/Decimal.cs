/*
 * A numeric text box that keeps a nullable decimal value alongside its text. Typing goes through
 * OnKeyPress, which drops characters that are not part of a number, then OnTextChanged, which
 * parses the text into the value and sets the valid flag. OnValidating turns the parsed value back
 * into formatted text. The Value, Format and DecimalPlaces setters write the text themselves with
 * updatevalue raised, so OnTextChanged does not parse their output. The display always comes from
 * the private NumberFormatInfo copy, whose digit counts DecimalPlaces changes.
 */
namespace Zenvedex.nTier.VOps.Client.UI.Controls {
  using System.ComponentModel;
  using System;
  using System.Drawing;
  using System.Linq;
  using System.Globalization;
  using System.Windows.Forms;
  using Tools;
  [ToolboxBitmap(typeof(Decimal), "Resources.Decimal.bmp")] 
  public class Decimal : TextEdit, INumericDeltaField {

    private decimal? decvalue;
    /// <summary>
    /// Re-entry guard: while true, OnTextChanged skips parsing and OnValidating skips reformatting,
    /// so text the code writes itself is not read back as input.
    /// </summary>
    internal bool updatevalue;
    /// <summary>
    /// The last value formatted with format and numinfo, or empty when there is no value.
    /// </summary>
    internal string dectext;

    private string decdisplay;
    private int generalFormatDecimalPlaces;
    private bool valid;
    private NumberFormatInfo numinfo;
    private string format;
    private bool isInt32;

    
    /// <summary>
    /// Default Constructor for this control sets it to valid.
    /// </summary>
    public Decimal() {
      // A clone, so the digit counts changed here and through DecimalPlaces do not affect the
      // shared culture object.
      this.numinfo = (System.Globalization.NumberFormatInfo)System.Globalization.NumberFormatInfo.CurrentInfo.Clone();
      this.numinfo.CurrencySymbol = "";
      this.numinfo.CurrencyDecimalDigits = 2;
      this.numinfo.NumberDecimalDigits = 6;
      this.generalFormatDecimalPlaces = 0;
      this.format = "n";
      valid = true;
      // Right-aligns the text, as is usual for numbers.
      this.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
      this.Properties.Appearance.Options.UseTextOptions = true;
    }

    /// <summary>
    /// Separators come from the current culture, not from numinfo; only a format of "c" in either
    /// case uses the currency separators.
    /// </summary>
    protected override void OnKeyPress(KeyPressEventArgs e) {
      if(string.Compare(this.format, "c", true, System.Globalization.CultureInfo.InvariantCulture) != 0) {
        // Blocks a digit typed after the separator once the decimals are full. For example, with 6
        // places, "1.123456" has length 8 and the separator at 1, so 8 - 1 = 7 > 6 blocks a
        // seventh digit. A selection lets the digit through so it can replace the selected text.
        if (e.KeyChar >= '0' && e.KeyChar <= '9' && this.Text.Contains(NumberFormatInfo.CurrentInfo.NumberDecimalSeparator) 
          && this.SelectionStart >this.Text.IndexOf(NumberFormatInfo.CurrentInfo.NumberDecimalSeparator[0])
          && this.Text.Length - this.Text.IndexOf(NumberFormatInfo.CurrentInfo.NumberDecimalSeparator[0]) > DecimalPlaces
          && this.SelectionLength == 0) {
          e.Handled = true;
        } else if (e.KeyChar != NumberFormatInfo.CurrentInfo.NumberDecimalSeparator[0]
          && e.KeyChar != NumberFormatInfo.CurrentInfo.NumberGroupSeparator[0]
          && e.KeyChar != '+' && e.KeyChar != '-' && (e.KeyChar< '0' || e.KeyChar>'9') && e.KeyChar != (char)8) {
          e.Handled = true;
        }
      } else {
        if (e.KeyChar >= '0' && e.KeyChar <= '9' && this.Text.Contains(NumberFormatInfo.CurrentInfo.CurrencyDecimalSeparator) 
          && this.SelectionStart >this.Text.IndexOf(NumberFormatInfo.CurrentInfo.CurrencyDecimalSeparator[0])
          && this.Text.Length - this.Text.IndexOf(NumberFormatInfo.CurrentInfo.CurrencyDecimalSeparator[0]) > DecimalPlaces
          && this.SelectionLength == 0) {
          e.Handled = true;
        } else if (e.KeyChar != NumberFormatInfo.CurrentInfo.CurrencyDecimalSeparator[0]
          && e.KeyChar != NumberFormatInfo.CurrentInfo.CurrencyGroupSeparator[0]
          && e.KeyChar != '+' && e.KeyChar != '-' && (e.KeyChar < '0' || e.KeyChar > '9') && e.KeyChar != (char)8) {
          e.Handled = true;
        }
      }
      base.OnKeyPress(e);
    }

    /// <summary>
    /// Sets the value for the control.
    /// </summary>
    [Bindable(true)]
    [DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible)]
    [Category("Misc")]
    [DefaultValue(0)]
    [Description("Sets the value for the control.")]
    public decimal? Value {
      get {
        return this.decvalue;
      }
      set {
        // Raised so the Text assignments below do not reparse the text or call base.OnTextChanged.
        this.updatevalue = true;
        if (!value.HasValue) {
          if (this.EmptyAllowed) {
            this.decvalue = null;
            this.decdisplay = string.Empty;
            this.dectext = string.Empty;
            this.Text = string.Empty;
          } else {
            // Without EmptyAllowed, a null value becomes zero, shown formatted.
            this.decvalue = new decimal(0);
            this.decdisplay = this.decvalue.Value.ToString(this.format, numinfo);
            this.dectext = this.decdisplay;
            this.Text = this.decdisplay;
          }
        } else {
          this.decvalue = value;
          this.decdisplay = this.decvalue.Value.ToString(this.format, this.numinfo);
          this.dectext = this.decdisplay;
          this.Text = this.decdisplay;
        }
        valid = true;
        this.updatevalue =false;
      }
    }

    /// <summary>
    ///  Overridden so that the information is refreshed if changed.
    /// </summary>
    protected override void OnHandleCreated(EventArgs e) {
      base.OnHandleCreated(e);
      RefreshFieldInfo();
    }

    internal void InitForMoney() {
      this.OnTextChanged(new System.EventArgs());
    }

    protected override void OnTextChanged(EventArgs e) {
      // Skipped entirely while updatevalue is set, including the base call.
      if (!updatevalue) {
        // Integer parsing is used only for the exact lowercase "g" format with no decimals and a
        // MaxLength of 10 or less.
        isInt32 = format == "g" && generalFormatDecimalPlaces == 0 && this.MaxLength  <= 10;
        valid = false;
        decimal decvale = 0;
        int intvale = 0;
        string tempString = string.Empty;
        // NumberStyles.Any accepts group separators, signs and currency symbols. If parsing fails
        // and no branch below applies, valid stays false and decvalue keeps its last good value.
        if ((!isInt32 && decimal.TryParse(this.Text, System.Globalization.NumberStyles.Any, System.Globalization.NumberFormatInfo.CurrentInfo, out decvale) && !string.IsNullOrEmpty(this.Text)) || (isInt32 && int.TryParse(this.Text, System.Globalization.NumberStyles.Any, System.Globalization.NumberFormatInfo.CurrentInfo, out intvale) && !string.IsNullOrEmpty(this.Text))) {
          if (!isInt32) {
            this.decvalue = decvale;
          } else {
            this.decvalue = intvale;
          }
          valid = true;
        } else if (string.IsNullOrEmpty(this.Text) && this.EmptyAllowed) {
          valid = true;
          this.decvalue = null;
          this.Text = string.Empty;
        } else if (isInt32 && !string.IsNullOrEmpty(this.Text)) {  //to catch overflow
          tempString = this.Text.Substring(0, this.Text.Length - 1);
          if (int.TryParse(tempString, System.Globalization.NumberStyles.Any, System.Globalization.NumberFormatInfo.CurrentInfo, out intvale)) {
            valid = true;
            this.decvalue = intvale;
            this.Text = tempString;
            // Moves the caret to the end after the text is trimmed.
            this.SelectionStart = this.Text.Length;
            this.SelectionLength = 0;
          } else {
            valid = false;
          }
        }
        if (!decvalue.HasValue) {
          this.dectext = string.Empty;
        } else {
          this.dectext = decvalue.Value.ToString(this.format, numinfo);  
        }
        base.OnTextChanged(e);
      }
    }


    protected override void OnValidating(CancelEventArgs e) {
      // On leaving the control, a valid value is written back in its full format. For example,
      // "1234.5" with format "n" and 6 places becomes "1,234.500000" under a culture that uses ","
      // and ".".
      if (!e.Cancel && valid && !updatevalue) {
        this.updatevalue = true;
        string newText;
        if (!decvalue.HasValue) {
          newText = string.Empty;
        } else {
          newText = this.decvalue.Value.ToString(this.format, this.numinfo);
        }
        this.dectext = newText;
        this.Text = newText;
        this.updatevalue = false;
        base.OnValidating(e);
      } else if (!valid && !this.EmptyAllowed) {
        e.Cancel = true;
        base.OnValidating(e);
      }
    }

    /// <summary>
    /// Gets the validation state of the control.
    /// </summary>
    [Browsable(false)]
    public override bool Valid {
      get {
        return valid;
      }
    }

    /// <summary>
    /// Sets the format for the number display.
    /// </summary>
    [Description("Sets the format for the number display.")]
    [Category("Behaviour")]
    [DefaultValue("n")]
    [DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible)]
    public string Format {
      get {
        return this.format;
      }
      set {
        this.updatevalue = true;
        // The format string is stored as given; ToString below throws on a format that .NET does
        // not accept.
        this.format = value;
        if (this.decvalue.HasValue) {
          //Adjust the display to the format
          this.Text = this.decvalue.Value.ToString(this.format, numinfo);
        } else if (this.EmptyAllowed) {
          //Adjust the display to the format
          this.Text = string.Empty;
        } else {
          // Without EmptyAllowed, a missing value becomes zero.
          this.Text = "0";
          this.decvalue = new decimal(0);
        }
        this.updatevalue = false;
      }
    }

    public NumberFormatInfo FormatInfo {
      get {
        return this.numinfo;
      }
    }

    /// <summary>
    /// Sets the custom format for the control.
    /// 
    /// Required for the C1 Grid.
    /// </summary>
    public string CustomFormat {
      // Builds a grouping pattern from DecimalPlaces. For example, 2 gives "#,##0.00", while 0 or
      // -1 gives "#,##0".
      get {
        string cformat = "#,##0";
        if (DecimalPlaces > 0) {
          cformat += ".";
          for (int i = 0; i < DecimalPlaces; i++) {
            cformat += "0";
          }
        }
        return cformat;
      }
    }

    public override void RefreshFieldInfo() {
      base.RefreshFieldInfo();
      //updates the number of decimal places
      if (Database.Logon.Logon.Established) {
        if (this.deltaFieldInfo != null) {
          this.DecimalPlaces = this.deltaFieldInfo.DecimalPlaces;
        }
      }
    }

    /// <summary>
    /// Manually adjusts the decimal places for the control.
    /// </summary>
    [DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible)]
    [Description("Manually adjusts the decimal places for the control.")]
    [Category("Misc")]
    [DefaultValue(6)]
    public int DecimalPlaces {
      get {
        // Format matching ignores case; any format other than N, C or G reports -1.
        if (string.Compare(this.format, "N", true, System.Globalization.CultureInfo.InvariantCulture) == 0) {
          return this.numinfo.NumberDecimalDigits;
        } else if (string.Compare(this.format, "C", true, System.Globalization.CultureInfo.InvariantCulture) == 0) {
          return this.numinfo.CurrencyDecimalDigits;
        } else if (string.Compare(this.format, "G", true, System.Globalization.CultureInfo.InvariantCulture) == 0) {
          return generalFormatDecimalPlaces;
        } else {
          return -1;
        }
      }
      set {
        // Values outside 0 to 99 are ignored. For a format other than N, C or G nothing is stored,
        // but the text is still rendered again.
        if (value >= 0 && value <= 99) {
          if (string.Compare(this.format, "N", true, System.Globalization.CultureInfo.InvariantCulture) == 0) {
            this.numinfo.NumberDecimalDigits = value;
          } else if (string.Compare(this.format, "C", true, System.Globalization.CultureInfo.InvariantCulture) == 0) {
            this.numinfo.CurrencyDecimalDigits = value;
          } else if (string.Compare(this.format, "G", true, System.Globalization.CultureInfo.InvariantCulture) == 0) {
            generalFormatDecimalPlaces = value;
          }
          this.updatevalue = true;
          if (!decvalue.HasValue) {
            this.Text = string.Empty;
          } else {
            this.Text = decvalue.Value.ToString(this.format, numinfo);
          }
          this.updatevalue = false;
        }
      }
    }

    /// <summary>
    /// Required for the C1 Grid.
    /// </summary>
    public object C1EditorGetValue() {
      // Returns the raw text when the entry did not parse, otherwise the value, which may be null.
      if (this.valid) {
        return this.decvalue;
      } else {
        return this.Text;
      }
    }
    /// <summary>
    /// Required for the C1 Grid.
    /// </summary>
    public bool C1EditorValueIsValid() {
      // Always true, so the grid does not reject entries through this method.
      return true;
    }
  }
}
