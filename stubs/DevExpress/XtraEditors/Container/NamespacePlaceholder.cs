// Stand-in for DevExpress (DevExpress.XtraEditors.Container), written from this project's callers; not DevExpress code.
namespace DevExpress.XtraEditors.Container
{
    /// <summary>Only here so that 'using DevExpress.XtraEditors.Container;' compiles; the project uses no type of this namespace.</summary>
    public static class ContainerNamespacePlaceholder
    {
    }
}
