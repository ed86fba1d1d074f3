namespace Zenvedex.nTier.Framework.Client.UI.Common
{
    public static class StringConstants
    {
        public static class Help
        {
            /// <summary>
            /// Folder of the help files, two levels above the program's folder.
            /// </summary>
            public const string HelpFileFolder = "Help";
        }
    }
}
