// Stand-in for DevExpress (DevExpress.Skins), written from this project's callers; not DevExpress code.
namespace DevExpress.Skins
{
    /// <summary>Only here so that 'using DevExpress.Skins;' compiles; the project uses no type of this namespace.</summary>
    public static class SkinsNamespacePlaceholder
    {
    }
}
