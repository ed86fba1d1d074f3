// Stand-in for ComponentOne C1FlexGrid, written from this project's callers; not ComponentOne code.
namespace C1.Win.C1FlexGrid.Util
{
    /// <summary>Only here so that 'using C1.Win.C1FlexGrid.Util;' compiles; the project uses no type of this namespace.</summary>
    public static class UtilNamespacePlaceholder
    {
    }
}
