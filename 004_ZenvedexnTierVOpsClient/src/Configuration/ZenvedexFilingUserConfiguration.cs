/*
 * Provides one lazily created per-user settings object for the filing application, built on the
 * shared base class.
 */
using System;
using Zenvedex.nTier.VOps.Shared;

namespace Zenvedex.nTier.VOps.Client.Configuration
{
    public class ZenvedexFilingUserConfiguration : VOpsUserConfigurationBase
    {
        private static ZenvedexFilingUserConfiguration instance;

        /// <summary>
        /// The base receives the session ID and the enum member's name as the application key.
        /// </summary>
        private ZenvedexFilingUserConfiguration() : base(SessionID, VOpsSharedConstants.Enums.Applications.ZenvedexFiling.ToString())
        {
        }

        public static ZenvedexFilingUserConfiguration Instance
        {
            // The first read creates the object, and later reads return that same object.
            get { return instance ?? (instance = new ZenvedexFilingUserConfiguration()); }
        }

        public Boolean Enabled { get; set; }
    }
}
