// Stand-in for DevExpress (DevExpress.Utils), written from this project's callers; not DevExpress code.
using System;

namespace DevExpress.Utils
{
    /// <summary>Display/edit format of a value: format string, kind and provider.</summary>
    public class FormatInfo
    {
        public string FormatString { get; set; } = string.Empty;

        public FormatType FormatType { get; set; } = FormatType.None;

        public IFormatProvider Format { get; set; }

        /// <summary>Formats a value with FormatString (plain ToString when no format applies).</summary>
        public string GetDisplayText(object value)
        {
            if (value == null || value is DBNull)
            {
                return string.Empty;
            }
            IFormattable formattable = value as IFormattable;
            if (FormatType != FormatType.None && !string.IsNullOrEmpty(FormatString))
            {
                try
                {
                    if (FormatString.Contains("{"))
                    {
                        return string.Format(Format, FormatString, value);
                    }
                    if (formattable != null)
                    {
                        return formattable.ToString(FormatString, Format);
                    }
                }
                catch (FormatException)
                {
                }
            }
            return formattable != null ? formattable.ToString(null, Format) : value.ToString();
        }

        public void Assign(FormatInfo source)
        {
            if (source == null)
            {
                return;
            }
            FormatString = source.FormatString;
            FormatType = source.FormatType;
            Format = source.Format;
        }
    }
}
