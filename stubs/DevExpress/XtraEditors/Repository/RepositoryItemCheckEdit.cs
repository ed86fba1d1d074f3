// Stand-in for DevExpress (DevExpress.XtraEditors.Repository), written from this project's callers; not DevExpress code.
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors.Repository
{
    /// <summary>Settings of a CheckEdit: caption and glyph options.</summary>
    public class RepositoryItemCheckEdit : RepositoryItem
    {
        private string caption = "Check";
        private HorzAlignment glyphAlignment = HorzAlignment.Default;

        public RepositoryItemCheckEdit()
        {
        }

        public override string EditorTypeName
        {
            get { return "CheckEdit"; }
        }

        public string Caption
        {
            get { return caption; }
            set
            {
                caption = value ?? string.Empty;
                OnPropertiesChanged();
            }
        }

        public CheckStyles CheckStyle { get; set; } = CheckStyles.Standard;

        /// <summary>Where the check box is drawn; Far puts it right of the caption.</summary>
        public HorzAlignment GlyphAlignment
        {
            get { return glyphAlignment; }
            set
            {
                glyphAlignment = value;
                OnPropertiesChanged();
            }
        }

        public StyleIndeterminate NullStyle { get; set; } = StyleIndeterminate.Grayed;

        public bool FullFocusRect { get; set; }

        public override string GetDisplayText(object editValue)
        {
            return caption;
        }

        public override void Assign(RepositoryItem item)
        {
            BeginUpdate();
            try
            {
                base.Assign(item);
                RepositoryItemCheckEdit source = item as RepositoryItemCheckEdit;
                if (source != null)
                {
                    caption = source.caption;
                    CheckStyle = source.CheckStyle;
                    glyphAlignment = source.glyphAlignment;
                    NullStyle = source.NullStyle;
                    FullFocusRect = source.FullFocusRect;
                }
            }
            finally
            {
                EndUpdate();
            }
        }
    }
}
