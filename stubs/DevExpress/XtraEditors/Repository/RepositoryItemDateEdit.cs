// Stand-in for DevExpress (DevExpress.XtraEditors.Repository), written from this project's callers; not DevExpress code.
using System;
using System.Globalization;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors.Repository
{
    /// <summary>
    /// Settings of a DateEdit: the null date, the formats (DisplayFormat, EditFormat and Mask are
    /// inherited) and the options of the drop-down calendar.
    /// </summary>
    public class RepositoryItemDateEdit : RepositoryItemPopupBase
    {
        private readonly RepositoryItemTimeEdit vistaTimeProperties = new RepositoryItemTimeEdit();
        private object nullDate;
        private DefaultBoolean allowNullInput = DefaultBoolean.Default;
        private DefaultBoolean vistaEditTime = DefaultBoolean.Default;
        private DefaultBoolean vistaDisplayMode = DefaultBoolean.Default;

        public RepositoryItemDateEdit()
        {
            Buttons.Clear();
            Buttons.AddDefaultButton(new EditorButton(ButtonPredefines.Combo));
            DisplayFormat.FormatType = FormatType.DateTime;
            DisplayFormat.FormatString = "d";
            EditFormat.FormatType = FormatType.DateTime;
            EditFormat.FormatString = "d";
        }

        public override string EditorTypeName
        {
            get { return "DateEdit"; }
        }

        /// <summary>Whether the user may clear the date; False keeps the previous date when the text is emptied.</summary>
        public DefaultBoolean AllowNullInput
        {
            get { return allowNullInput; }
            set { allowNullInput = value; }
        }

        /// <summary>
        /// The date that stands for "no date" and is shown empty. DateTime.MinValue (the default) is
        /// the same as no date at all and reads as null; any other null date reads as the object that
        /// was set, and the editor holds that very object while it is empty, so that
        /// <c>Properties.NullDate == EditValue</c> tells whether the editor is empty.
        /// </summary>
        public object NullDate
        {
            get { return nullDate is DateTime && (DateTime)nullDate != DateTime.MinValue ? nullDate : null; }
            set
            {
                nullDate = value;
                OnPropertiesChanged();
            }
        }

        /// <summary>Whether the time of a date can be edited (the calendar then keeps the time of the value).</summary>
        public DefaultBoolean VistaEditTime
        {
            get { return vistaEditTime; }
            set { vistaEditTime = value; }
        }

        public DefaultBoolean VistaDisplayMode
        {
            get { return vistaDisplayMode; }
            set { vistaDisplayMode = value; }
        }

        /// <summary>Settings of the time part editor.</summary>
        public RepositoryItemTimeEdit VistaTimeProperties
        {
            get { return vistaTimeProperties; }
        }

        /// <summary>The null date as a date (DateTime.MinValue when none is set).</summary>
        internal DateTime NullDateValue
        {
            get { return nullDate is DateTime ? (DateTime)nullDate : DateTime.MinValue; }
        }

        /// <summary>The text of a value: the date in DisplayFormat (EditFormat while the owner editor has the focus).</summary>
        public override string GetDisplayText(object editValue)
        {
            DateEdit owner = OwnerEdit as DateEdit;
            return FormatValue(editValue, owner != null && owner.IsEditingText ? EditFormat : DisplayFormat);
        }

        public override void Assign(RepositoryItem item)
        {
            BeginUpdate();
            try
            {
                base.Assign(item);
                RepositoryItemDateEdit source = item as RepositoryItemDateEdit;
                if (source != null)
                {
                    nullDate = source.nullDate;
                    allowNullInput = source.allowNullInput;
                    vistaEditTime = source.vistaEditTime;
                    vistaDisplayMode = source.vistaDisplayMode;
                    vistaTimeProperties.Assign(source.vistaTimeProperties);
                }
            }
            finally
            {
                EndUpdate();
            }
        }

        /// <summary>Whether a value means "no date": null, DBNull, the null date or DateTime.MinValue.</summary>
        internal bool IsEmptyValue(object value)
        {
            if (value == null || value is DBNull)
            {
                return true;
            }
            if (value is DateTime)
            {
                DateTime date = (DateTime)value;
                return date == DateTime.MinValue || date == NullDateValue;
            }
            return false;
        }

        /// <summary>Reads a date from text: in EditFormat or DisplayFormat first, then any form the culture accepts.</summary>
        internal bool TryParseDate(string text, out DateTime value)
        {
            value = DateTime.MinValue;
            if (string.IsNullOrEmpty(text) || text.Trim().Length == 0)
            {
                return false;
            }
            text = text.Trim();
            IFormatProvider provider = EditFormat.Format ?? DisplayFormat.Format ?? CultureInfo.CurrentCulture;
            foreach (FormatInfo format in new[] { EditFormat, DisplayFormat })
            {
                string pattern = format.FormatString;
                if (string.IsNullOrEmpty(pattern) || pattern.Contains("{"))
                {
                    continue;
                }
                if (DateTime.TryParseExact(text, pattern, format.Format ?? provider, DateTimeStyles.AllowWhiteSpaces, out value))
                {
                    return true;
                }
            }
            return DateTime.TryParse(text, provider, DateTimeStyles.AllowWhiteSpaces, out value)
                || DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces, out value);
        }

        private string FormatValue(object value, FormatInfo format)
        {
            if (IsEmptyValue(value))
            {
                return string.Empty;
            }
            if (value is DateTime)
            {
                return format.GetDisplayText(value);
            }
            return value as string ?? value.ToString();
        }
    }
}
