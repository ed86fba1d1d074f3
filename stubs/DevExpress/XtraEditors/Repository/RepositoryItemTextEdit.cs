// Stand-in for DevExpress (DevExpress.XtraEditors.Repository), written from this project's callers; not DevExpress code.
using DevExpress.Utils;
using DevExpress.XtraEditors.Mask;

namespace DevExpress.XtraEditors.Repository
{
    /// <summary>Settings of a TextEdit.</summary>
    public class RepositoryItemTextEdit : RepositoryItem
    {
        private readonly MaskProperties mask = new MaskProperties();
        private readonly FormatInfo displayFormat = new FormatInfo();
        private readonly FormatInfo editFormat = new FormatInfo();
        private int maxLength;
        private char passwordChar;

        public RepositoryItemTextEdit()
        {
        }

        public override string EditorTypeName
        {
            get { return "TextEdit"; }
        }

        /// <summary>Maximum number of characters; 0 means no limit.</summary>
        public int MaxLength
        {
            get { return maxLength; }
            set
            {
                maxLength = value < 0 ? 0 : value;
                OnPropertiesChanged();
            }
        }

        public char PasswordChar
        {
            get { return passwordChar; }
            set
            {
                passwordChar = value;
                OnPropertiesChanged();
            }
        }

        public MaskProperties Mask
        {
            get { return mask; }
        }

        public FormatInfo DisplayFormat
        {
            get { return displayFormat; }
        }

        public FormatInfo EditFormat
        {
            get { return editFormat; }
        }

        public override string GetDisplayText(object editValue)
        {
            if (editValue is string)
            {
                return (string)editValue;
            }
            return displayFormat.GetDisplayText(editValue);
        }

        public override void Assign(RepositoryItem item)
        {
            BeginUpdate();
            try
            {
                base.Assign(item);
                RepositoryItemTextEdit source = item as RepositoryItemTextEdit;
                if (source != null)
                {
                    maxLength = source.maxLength;
                    passwordChar = source.passwordChar;
                    mask.Assign(source.mask);
                    displayFormat.Assign(source.displayFormat);
                    editFormat.Assign(source.editFormat);
                }
            }
            finally
            {
                EndUpdate();
            }
        }
    }
}
