// Stand-in for DevExpress (DevExpress.XtraDataLayout), written from this project's callers; not DevExpress code.
namespace DevExpress.XtraDataLayout
{
    /// <summary>Only here so that 'using DevExpress.XtraDataLayout;' compiles; the project uses no type of this namespace.</summary>
    public static class XtraDataLayoutNamespacePlaceholder
    {
    }
}
