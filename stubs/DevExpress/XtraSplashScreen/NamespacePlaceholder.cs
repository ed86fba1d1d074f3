// Stand-in for DevExpress (DevExpress.XtraSplashScreen), written from this project's callers; not DevExpress code.
namespace DevExpress.XtraSplashScreen
{
    /// <summary>Only here so that 'using DevExpress.XtraSplashScreen;' compiles; the project uses no type of this namespace.</summary>
    public static class XtraSplashScreenNamespacePlaceholder
    {
    }
}
