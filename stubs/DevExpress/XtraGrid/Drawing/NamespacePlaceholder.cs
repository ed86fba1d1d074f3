// Stand-in for DevExpress (DevExpress.XtraGrid.Drawing), written from this project's callers; not DevExpress code.
namespace DevExpress.XtraGrid.Drawing
{
    /// <summary>Only here so that 'using DevExpress.XtraGrid.Drawing;' compiles; the project uses no type of this namespace.</summary>
    public static class DrawingNamespacePlaceholder
    {
    }
}
