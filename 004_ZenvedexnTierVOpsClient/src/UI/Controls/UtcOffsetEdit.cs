/*
 * A text box for a UTC offset, typed as signed hours with optional minutes after the culture's
 * time separator or a fraction after its decimal separator. Key presses are limited to digits,
 * backspace, one sign and one separator. Validation parses the text with a regex, range-checks it,
 * stores it in utcOffset and records the outcome in valid. The two offset setters go the other
 * way, writing text and marking it valid.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Resources;
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.Text.RegularExpressions;

namespace Zenvedex.nTier.VOps.Client.UI.Controls
{
  public class UtcOffsetEdit : TextEdit
  {
    private TimeSpan utcOffset;
    /// <summary>
    /// Both separators come from the current culture when the control is created, and only their
    /// first character is used by the key filter and the regex.
    /// </summary>
    private string timeSeparator = DateTimeFormatInfo.CurrentInfo.TimeSeparator;
    private string numberDecimalSeparator = System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator;
    private bool valid;

    public UtcOffsetEdit()
    {
      Text = string.Empty;
      utcOffset = new TimeSpan(0, 0, 0);
      // Six characters fit the longest offsets the range check allows, such as "-12:30".
      MaxLength = 6;
    }

    [Category("Behavior"),
    Description("A UTC offset"),
    Browsable(true),
    DefaultValue(0)]
    public TimeSpan UtcOffset
    {
      get
      {
        return utcOffset;
      }
      set
      {
        utcOffset = value;
        // Hours are written without padding after the sign and minutes as an absolute value, so
        // -5:30 appears as "-5:30", -0:30 as "-0:30" and 5:05 as "5:5".
        Text = (utcOffset < TimeSpan.Zero ? "-" : "") + Math.Abs(utcOffset.Hours).ToString(CultureInfo.InvariantCulture) + timeSeparator +
               Math.Abs(utcOffset.Minutes).ToString(CultureInfo.InvariantCulture);
        valid = true;
      }
    }

    [Category("Behavior"),
    Browsable(true),
    Description("A UTC offset"),
    DefaultValue(0)]
    public decimal? UtcOffsetAsDecimal
    {
      get
      {
        // Null when empty; otherwise hours plus minutes over 60, both negative for a negative
        // offset, so -5:30 gives -5 + -30/60 = -5.5.
        if (IsEmpty || string.IsNullOrEmpty(Text))
          return null;

        return new decimal(utcOffset.Hours) + new decimal(utcOffset.Minutes) / 60;
      }
      set
      {
        if (value == null)
        {
          Text = string.Empty;
          // A cleared control counts as valid only when empty input is allowed.
          valid = EmptyAllowed;
        }
        else
        {
          decimal val = value.Value;
          // Whole hours are truncated toward zero and the rest becomes minutes: 5.75 gives 5 and
          // 45, and -5.5 gives -5 and -30, that is -5:30.
          int minutes = (int)((decimal.ToDouble(val) - decimal.ToInt32(val)) * 60);
          utcOffset = new TimeSpan(decimal.ToInt32(val), minutes, 0);
          Text = (utcOffset < TimeSpan.Zero ? "-" : "") + Math.Abs(utcOffset.Hours).ToString(CultureInfo.InvariantCulture) + timeSeparator +
               Math.Abs(utcOffset.Minutes).ToString(CultureInfo.InvariantCulture);
          valid = true;
        }
      }
    }

    [Browsable(false)]
    public override string Text
    {
      get
      {
        return base.Text;
      }
     
    }

    [Browsable(false)]
    public override int MaxLength
    {
      get
      {
        return 6;
      }
    }

    protected override void OnKeyPress(KeyPressEventArgs e)
    {
      // A separator key is swallowed once either separator is in the text, and a sign key once
      // either sign is; backspace (8) passes and any other non-digit is swallowed.
      if (e.KeyChar == timeSeparator[0] ||
        e.KeyChar == numberDecimalSeparator[0])
      {
        if (Text.Contains(timeSeparator) || Text.Contains(numberDecimalSeparator))
          e.Handled = true;
      }
      else if (e.KeyChar == '+' || e.KeyChar == '-')
      {
        if (Text.Contains("+") || Text.Contains("-"))
          e.Handled = true;
      }
      else if (e.KeyChar != 8)
      {
        if (e.KeyChar < '0' || e.KeyChar > '9')
          e.Handled = true;
      }
      else
      {
        e.Handled = false;
      }
      base.OnKeyPress(e);
    }

    protected override void OnValidating(CancelEventArgs e)
    {
      // Each separator is written as a hex escape so the regex matches it literally; ':' becomes
      // \x3A.
      string separatorHex = @"\x" + ((int)timeSeparator[0]).ToString("X", CultureInfo.InvariantCulture);
      string decimalSeparatorHex = @"\x" + ((int)numberDecimalSeparator[0]).ToString("X", CultureInfo.InvariantCulture);
      string sign = "";
      int min = 0;
      // If the event is already cancelled, nothing is parsed and valid keeps its previous value.
      if (!e.Cancel)
      {
        Regex r = new Regex("(?<sign>\\+|-)?(?<hours>\\d{1,2})((?<separator>" + separatorHex + "|" + decimalSeparatorHex + ")(?<minutes>\\d{1,2}))?", RegexOptions.IgnoreCase);
        valid = true;
        if (!EmptyAllowed && IsEmpty)
          valid = false;
        else if (!IsEmpty && r.IsMatch(Text))
        {
          Match m = r.Match(Text);
          // The regex is not anchored, so the match must equal the whole trimmed text; for "5:30x"
          // the match is "5:30" and the text is rejected.
          if (m.Value.Trim() == Text.Trim())
          {
            try
            {
              sign = m.Groups["sign"].ToString();
            }
            catch (FormatException)
            {
              sign = "";
            }
            int hr = Convert.ToInt32(m.Groups["hours"].ToString(), CultureInfo.InvariantCulture);
            try
            {
              min = Convert.ToInt32(m.Groups["minutes"].ToString(), CultureInfo.InvariantCulture);
            }
            catch (FormatException)
            {
              //coming here means the user didnot enter mins ... thats ok.
              min = 0;
            }

            // Hours must be 0 to 12 behind UTC and 0 to 14 ahead of it. A value outside that range
            // is flagged but still stored in the offset below.
            if (hr < 0 || hr > (sign == "-" ? 12 : 14))
            {
              valid = false;
            }

            // Minutes above 59 are rejected only after the time separator; after the decimal
            // separator the digits are a fraction instead.
            if (m.Groups["separator"].ToString() == timeSeparator)
            {
              if (min > 59)
                valid = false;
            }
            if (m.Groups["separator"].ToString() == timeSeparator)
            {
              // A minus sign makes both hours and minutes negative, so "-5:30" becomes minus five
              // and a half hours.
              if (sign == "-")
              {
                utcOffset = TimeSpan.FromHours(-1 * hr);
                utcOffset = utcOffset.Add(TimeSpan.FromMinutes(-1 * min));
              }
              else
              {
                utcOffset = TimeSpan.FromHours(hr);
                utcOffset = utcOffset.Add(TimeSpan.FromMinutes(min));
              }
            }
            else
            {
              // Digits after the decimal separator are read as a fraction of an hour, so with '.'
              // as separator "5.25" gives 0.25, or 15 minutes; with no separator the string is
              // "0." and adds nothing.
              double hourFraction = Convert.ToDouble("0." + m.Groups["minutes"].ToString(), CultureInfo.InvariantCulture);
              if (sign == "-")
              {
                utcOffset = TimeSpan.FromHours(-1 * hr);
                utcOffset = utcOffset.Add(TimeSpan.FromMinutes(-1 * (hourFraction * 60)));
              }
              else
              {
                utcOffset = TimeSpan.FromHours(hr);
                utcOffset = utcOffset.Add(TimeSpan.FromMinutes((hourFraction * 60)));
              }
            }           
          }
          else
          {
            valid = false;
          }
        }
        else if (IsEmpty)
          valid = true;
        else
          valid = false;
      }
      // Validating handlers run after valid is set, so they can read Valid and still cancel.
      base.OnValidating(e);
    }
    
    public object C1EditorGetValue()
    {
      return UtcOffsetAsDecimal;
    }

    public bool C1EditorValueIsValid()
    {
      // Runs the same validation on a new, uncancelled event args; the check leaves its result in
      // Valid, and a Validating handler may still cancel.
      CancelEventArgs e = new CancelEventArgs();
      OnValidating(e);
      return !e.Cancel && valid;
    }

    public bool Valid
    {
      get { return  valid; }
    }
  }
}
