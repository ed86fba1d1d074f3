/*
 * Holds paired captions and item names for the framework's default bars; each caption's matching
 * BarName constant is that item's Name.
 */
namespace Zenvedex.nTier.Framework.Client.UI.Common
{
    /// <summary>
    /// Captions and names of the default tool bar and menu bar items.
    /// </summary>
    public static class BarManagerConstants
    {
        /// <summary>
        /// In a caption a single ampersand underlines the next letter as its access key and a
        /// doubled one shows a literal ampersand, so this reads as Save &amp; Close.
        /// </summary>
        public const string SaveClose = "Save && Close";
        public const string SaveCloseBarName = "barItemSaveClose";
        /// <summary>
        /// BarManager.GetBarItemByCaption compares captions exactly, so a search must use these
        /// strings with their ampersands included.
        /// </summary>
        public const string Save = "&Save";
        public const string SaveBarName = "barItemSave";
        public const string Close = "&Close";
        public const string CloseBarName = "barItemClose";
        public const string Exit = "E&xit";
        public const string ExitBarName = "barMenuBarExit";
        public const string File = "&File";
        public const string FileBarName = "barFile";
        public const string Edit = "&Edit";
        public const string EditBarName = "barEdit";
        public const string View = "&View";
        public const string ViewBarName = "barView";
        public const string Refresh = "&Refresh";
        public const string RefreshBarName = "barMenuBarRefresh";
        public const string ViewHelp = "View &Help";
        public const string ViewHelpBarName = "barButtonViewHelp";
        public const string About = "&About";
        public const string AboutBarName = "barButtonAbout";
        public const string Help = "&Help";
        public const string HelpBarName = "barHelp";
    }
}
