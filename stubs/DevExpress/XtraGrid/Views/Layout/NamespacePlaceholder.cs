// Stand-in for DevExpress (DevExpress.XtraGrid.Views.Layout), written from this project's callers; not DevExpress code.
namespace DevExpress.XtraGrid.Views.Layout
{
    /// <summary>Only here so that 'using DevExpress.XtraGrid.Views.Layout;' compiles; the project uses no type of this namespace.</summary>
    public static class LayoutNamespacePlaceholder
    {
    }
}
