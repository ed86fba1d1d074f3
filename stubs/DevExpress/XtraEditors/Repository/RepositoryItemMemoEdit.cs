// Stand-in for DevExpress (DevExpress.XtraEditors.Repository), written from this project's callers; not DevExpress code.
namespace DevExpress.XtraEditors.Repository
{
    /// <summary>Settings of a MemoEdit (those of a text editor: MaxLength, formats, ...).</summary>
    public class RepositoryItemMemoEdit : RepositoryItemTextEdit
    {
        public RepositoryItemMemoEdit()
        {
        }

        public override string EditorTypeName
        {
            get { return "MemoEdit"; }
        }
    }
}
