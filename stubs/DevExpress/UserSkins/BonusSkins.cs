// Stand-in for DevExpress (DevExpress.UserSkins), written from this project's callers; not DevExpress code.
namespace DevExpress.UserSkins
{
    /// <summary>The additional skins. Skin names only are kept by the stand-in, so there is nothing to register.</summary>
    public static class BonusSkins
    {
        public static void Register()
        {
        }
    }
}
