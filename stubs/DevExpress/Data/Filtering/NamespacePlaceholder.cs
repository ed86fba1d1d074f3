// Stand-in for DevExpress (DevExpress.Data.Filtering), written from this project's callers; not DevExpress code.
namespace DevExpress.Data.Filtering
{
    /// <summary>Only here so that 'using DevExpress.Data.Filtering;' compiles; the project uses no type of this namespace.</summary>
    public static class FilteringNamespacePlaceholder
    {
    }
}
