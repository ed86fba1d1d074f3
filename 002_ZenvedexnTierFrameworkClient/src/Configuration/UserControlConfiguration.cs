/*
 * Returns one shared, lazily created instance that holds no other state. For a form name, it opens
 * that form's custom user configuration, writes each control's name and attributes into the
 * matching list entry, and then flushes the configuration once.
 */
using System.Collections.Generic;
using Zenvedex.nTier.Framework.Client.Common;
using Zenvedex.nTier.Framework.Shared.Configuration;

namespace Zenvedex.nTier.Framework.Client.Configuration
{
    /// <summary>
    /// Keeps the settings of a form's user controls (such as a grid's layout file) in the form's own
    /// user configuration file, one "UserControls/UserControl" entry per control name.
    /// </summary>
    public class UserControlConfiguration
    {
        private static UserControlConfiguration instance = null;

        public static class Constants
        {
            public const string UserControlNodeList = "UserControls/UserControl";
            public const string UserControlSubNode = "";
            public const string UserControlNameKey = "Name";
        }

        public static UserControlConfiguration Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new UserControlConfiguration();
                }
                return instance;
            }
        }

        /// <summary>
        /// Merges the settings by control name into the form's configuration and saves it.
        /// </summary>
        public void SetUserControlConfiguration(string formName, List<UserControlSetting> userControlSettings)
        {
            IConfiguration configuration = GlobalSettingsBase.UserConfiguration.CreateUserCustomConfiguration(formName);
            foreach (UserControlSetting setting in userControlSettings)
            {
                // A control whose Name already has an entry reuses that index, so its attributes
                // are overwritten rather than duplicated.
                int index = configuration.GetIndexInList(Constants.UserControlNodeList, Constants.UserControlSubNode, Constants.UserControlNameKey, setting.Name);
                // -1 means no entry has this name; the list count, such as 3 for three entries,
                // then addresses a new entry after the last.
                if (index == -1)
                {
                    index = configuration.GetListCount(Constants.UserControlNodeList);
                }
                // Writing Name first gives a new entry the key that later lookups by name match.
                configuration.SetStringInList(Constants.UserControlNodeList, index, Constants.UserControlSubNode, Constants.UserControlNameKey, setting.Name);
                // A null attribute list writes only the name.
                foreach (AttributeSetting attribute in setting.Attributes ?? new List<AttributeSetting>())
                {
                    configuration.SetStringInList(Constants.UserControlNodeList, index, Constants.UserControlSubNode, attribute.AttributeName, attribute.AttributeValue);
                }
            }
            // Flushed once after the loop, so every control's changes are saved together.
            GlobalSettingsBase.UserConfiguration.FlushUserCustomConfiguration(formName);
        }
    }
}
