// Stand-in for DevExpress (DevExpress.XtraEditors), written from this project's callers; not DevExpress code.
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    /// <summary>
    /// A multi-line text editor: the inner text box shows and edits several lines (Enter starts a
    /// new line, a vertical scroll bar appears as needed); Properties.MaxLength limits the text.
    /// </summary>
    public class MemoEdit : TextEdit
    {
        public MemoEdit()
        {
            System.Windows.Forms.TextBox box = MaskBoxControl;
            box.Multiline = true;
            box.AcceptsReturn = true;
            box.WordWrap = true;
            box.ScrollBars = ScrollBars.Vertical;
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public new RepositoryItemMemoEdit Properties
        {
            get { return base.Properties as RepositoryItemMemoEdit; }
        }

        public override string EditorTypeName
        {
            get { return "MemoEdit"; }
        }

        protected override Size DefaultSize
        {
            get { return new Size(100, 96); }
        }
    }
}
