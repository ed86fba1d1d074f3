// Stand-in for DevExpress (DevExpress.XtraEditors.Repository), written from this project's callers; not DevExpress code.
namespace DevExpress.XtraEditors.Repository
{
    /// <summary>
    /// Settings of the time part of a date editor (RepositoryItemDateEdit.VistaTimeProperties); the
    /// project only sets its buttons. No TimeEdit editor exists in this stand-in.
    /// </summary>
    public class RepositoryItemTimeEdit : RepositoryItemButtonEdit
    {
        public RepositoryItemTimeEdit()
        {
        }

        public override string EditorTypeName
        {
            get { return "TimeEdit"; }
        }
    }
}
