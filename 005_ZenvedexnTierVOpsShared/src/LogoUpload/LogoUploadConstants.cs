using System;

namespace Zenvedex.nTier.VOps.Shared.LogoUpload
{
    /// <summary>
    /// Helper class defines constants used for the logo upload.
    /// </summary>
    public static class LogoUploadConstants
    {

        // Constants used for Help
        public static String HelpFileName = "LogoManager.chm";
        /// <summary>
        /// This must match PooManagerConstants.Help.HelpFileFolder, because both help files are
        /// kept in the same folder.
        /// </summary>
        public static String HelpFileFolder = "Q-Cards & Help Fields";
    }
}
