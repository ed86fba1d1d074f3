/*
 * Reads UI presentation settings from the user's database configuration during application
 * start-up and publishes them into static global settings. When the start-up sequence calls
 * DoInitializeUserConfigSettings with a configuration assigned, that configuration is stored on
 * GlobalSettingsBase and every setting is then read under the AcrossUI module, each read passing
 * its own fallback default. Color strings that contain a comma go through
 * GlobalSettingsBase.GetColorFromRGB; other color strings are resolved as named colors. An empty
 * string leaves the existing global value in place. GlobalSettings adds the extra static fields
 * that this reader fills.
 */
using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Zenvedex.nTier.Framework.Client.Configuration;
using Zenvedex.nTier.Framework.Client.UI.Common;
using Zenvedex.nTier.VOps.Client;
using Zenvedex.nTier.VOps.Client.Configuration;
using Zenvedex.nTier.VOps.Client.Runtime;
using Zenvedex.nTier.VOps.Shared;
using Zenvedex.nTier.Framework.Client.Common;
using SSLUserConfigSetting = Zenvedex.nTier.VOps.Shared.ConfigSettingEnums.SSLUserConfigSetting;
using ConfigModule = Zenvedex.nTier.VOps.Shared.ConfigSettingEnums.ConfigModule;


namespace Zenvedex.nTier.VOps.Client.UIFramework.Common
{
    /// <summary>
    /// Framework base
    /// </summary>
    public class ApplicationStarterUIBase : ApplicationStarterBase
    {
       
        /// <summary>
        /// Must be assigned before the user-config step runs; when it is null, nothing is read and
        /// every global setting keeps its current value.
        /// </summary>
        protected VOpsUserConfigurationBase UserConfiguration { get; set; }

        /// <summary>
        /// Publishes the configuration globally first and then reads from this instance's property,
        /// so both point at the same object once this returns.
        /// </summary>
        protected override void DoInitializeUserConfigSettings()
        {
            if (UserConfiguration != null)
            {
                GlobalSettingsBase.UserConfiguration = UserConfiguration;
                //Read Settings
                ReadDefaultUIFrameworkSettings();
            }
        }

        protected override void DoValidateApplication()
        {
        }



        /// <summary>
        /// Returns null, so no main form is built unless a derived starter overrides this.
        /// </summary>
        protected override System.Windows.Forms.Form DoConstructNewMainForm()
        {
            return null;
        }

        protected override void DoInitializeBeforeLogon()
        {
            //do nothing
        }

        protected override void DoInitializeAfterLogon()
        {
            //do nothing
        }

        /// <summary>
        /// Reads only when both the configuration and its database part exist. All values are
        /// fetched first and applied afterwards, so a failed read applies nothing, while a failure
        /// while applying leaves the earlier settings already set.
        /// </summary>
        private void ReadDefaultUIFrameworkSettings()
        {
            if (UserConfiguration != null && UserConfiguration.UserDbConfiguration != null)
            {
                string ErrorColorStr = UserConfiguration.UserDbConfiguration.GetString(string.Empty, SSLUserConfigSetting.SSLErrorMsgColor.ToString(),
                    new[] { ConfigModule.AcrossUI.ToString() });

                string WarningColorStr = UserConfiguration.UserDbConfiguration.GetString(string.Empty, SSLUserConfigSetting.SSLWarningMsgColor.ToString(),
                   new[] { ConfigModule.AcrossUI.ToString() });

                string InformationColorStr = UserConfiguration.UserDbConfiguration.GetString(string.Empty, SSLUserConfigSetting.SSLInformationMsgColor.ToString(),
                  new[] { ConfigModule.AcrossUI.ToString() });

                string SuccessColorStr = UserConfiguration.UserDbConfiguration.GetString(string.Empty, SSLUserConfigSetting.SSLSuccessMsgColor.ToString(),
                new[] { ConfigModule.AcrossUI.ToString() });

                string MandatoryColorStr = UserConfiguration.UserDbConfiguration.GetString(string.Empty, SSLUserConfigSetting.SSLMandatoryColor.ToString(),
                new[] { ConfigModule.AcrossUI.ToString() });

                string FilterRowColorStr = UserConfiguration.UserDbConfiguration.GetString(string.Empty, SSLUserConfigSetting.SSLFilterRowColor.ToString(),
              new[] { ConfigModule.AcrossUI.ToString() });


                // Falls back to 5 when the key is absent. The result is an int despite the
                // variable's name, and it is assigned without any emptiness check.
                int MessageLengthStr = UserConfiguration.UserDbConfiguration.GetInt(5, SSLUserConfigSetting.SSLMessageLength.ToString(),
                new[] { ConfigModule.AcrossUI.ToString() });

                string AppThemeStr = UserConfiguration.UserDbConfiguration.GetString(string.Empty, SSLUserConfigSetting.SSLAppThemeColor.ToString(),
                    new[] { ConfigModule.AcrossUI.ToString() });

                string DateTimeFormatStr = UserConfiguration.UserDbConfiguration.GetString(string.Empty, SSLUserConfigSetting.SSLDateTimeFormat.ToString(),
                    new[] { ConfigModule.AcrossUI.ToString() });

                string ToolBarDisplayStr = UserConfiguration.UserDbConfiguration.GetString(string.Empty, SSLUserConfigSetting.SSLMenuDisplayType.ToString(),
                  new[] { ConfigModule.AcrossUI.ToString() });

                // Defaults to true. Because it is assigned unconditionally later, a missing key
                // resets the global flag to true rather than keeping an earlier value.
                bool EllipseEnterFreeText = UserConfiguration.UserDbConfiguration.GetBoolean(true, SSLUserConfigSetting.SSLEllipseEnterFreeText.ToString(),
                  new[] { ConfigModule.AcrossUI.ToString() });

                string EllipseAutoWildCard = UserConfiguration.UserDbConfiguration.GetString(string.Empty, SSLUserConfigSetting.SSLEllipseAutoWildCard.ToString(),
                 new[] { ConfigModule.AcrossUI.ToString() });

                //Error color
                if (!string.IsNullOrEmpty(ErrorColorStr))
                {
                   
                    // A comma selects the RGB path. For example, "255,0,0" goes to GetColorFromRGB
                    // and "Red" goes to Color.FromName. An unknown name does not throw: it yields
                    // a color whose ARGB components are all zero.
                    if (ErrorColorStr.Contains(','))
                    {
                        GlobalSettingsBase.ErrorMessageColor = GlobalSettingsBase.GetColorFromRGB(ErrorColorStr);
                    }
                    else
                    {
                        GlobalSettingsBase.ErrorMessageColor = Color.FromName(ErrorColorStr);
                    }
                }

                //warning
                if (!string.IsNullOrEmpty(WarningColorStr))
                {
                    if (WarningColorStr.Contains(','))
                    {
                        GlobalSettingsBase.WarningMessageColor = GlobalSettingsBase.GetColorFromRGB(WarningColorStr);
                    }
                    else
                    {
                        GlobalSettingsBase.WarningMessageColor = Color.FromName(WarningColorStr);
                    }
                }

                //Information
                if (!string.IsNullOrEmpty(InformationColorStr))
                {
                    if (InformationColorStr.Contains(','))
                    {
                        GlobalSettingsBase.InformationMessageColor = GlobalSettingsBase.GetColorFromRGB(InformationColorStr);
                    }
                    else
                    {
                        GlobalSettingsBase.InformationMessageColor = Color.FromName(InformationColorStr);
                    }
                }

                //Success
                if (!string.IsNullOrEmpty(SuccessColorStr))
                {
                    if (SuccessColorStr.Contains(','))
                    {
                        GlobalSettingsBase.SuccessMessageColor = GlobalSettingsBase.GetColorFromRGB(SuccessColorStr);
                    }
                    else
                    {
                        GlobalSettingsBase.SuccessMessageColor = Color.FromName(SuccessColorStr);
                    }
                }

                //MessageLength
                GlobalSettingsBase.MessageLength = MessageLengthStr;
                // Mandatory Color
                if (!string.IsNullOrEmpty(MandatoryColorStr))
                {
                  
                    if (MandatoryColorStr.Contains(','))
                    {
                        // Written to the derived GlobalSettings rather than GlobalSettingsBase,
                        // even though the base helper parses it.
                        GlobalSettings.MandatoryFieldColor = GlobalSettingsBase.GetColorFromRGB(MandatoryColorStr);
                    }
                    else
                    {
                        GlobalSettings.MandatoryFieldColor = Color.FromName(MandatoryColorStr);
                    }
                }
                // Filter Row Color
                if (!string.IsNullOrEmpty(FilterRowColorStr))
                {
                    if (FilterRowColorStr.Contains(','))
                    {
                        // Same comma rule as the message colors. A color string without a comma
                        // that is not a known name still replaces the existing filter-row color.
                        GlobalSettingsBase.FilterRowColor = GlobalSettingsBase.GetColorFromRGB(FilterRowColorStr);
                    }
                    else
                    {
                        GlobalSettingsBase.FilterRowColor = Color.FromName(FilterRowColorStr);
                    }
                }

                //AppThemeStr
                if (!string.IsNullOrEmpty(AppThemeStr))
                {
                    // Stored as the raw string with no check against any list of themes.
                    GlobalSettingsBase.AppTheme = AppThemeStr;
                }

                //DateTimeFormat
                if (!string.IsNullOrEmpty(DateTimeFormatStr))
                {
                    // Stored as-is. Whether it is a valid format string only shows up later,
                    // wherever it is used for formatting.
                    GlobalSettings.DateTimeFormat = DateTimeFormatStr;
                }

                //Tool Bardisplay type
                if (!string.IsNullOrEmpty(ToolBarDisplayStr))
                {
                    // This Enum.Parse overload is case-sensitive, so "both" does not match a
                    // member named Both, while a numeric string is accepted. A name that fails to
                    // parse throws ArgumentException, so the free-text flag and the wildcard
                    // setting below are never applied.
                    DisplayMenuType type = (DisplayMenuType)Enum.Parse(typeof(DisplayMenuType), ToolBarDisplayStr);
                    GlobalSettings.ToolBarDisplayType = type;
                }


                // Always overwrites the global flag, unlike the string settings, which are skipped
                // when empty.
                GlobalSettings.EllipseEnterFreeText = EllipseEnterFreeText;

                //Ellipse Auto Wildcard
                if (!string.IsNullOrEmpty(EllipseAutoWildCard))
                {
                    // This uses the same parsing rule as the toolbar type, so a name other than
                    // None, Both or Contains throws. Because this is the last step, every earlier
                    // setting has already been applied by then.
                    AutoWildCardType type = (AutoWildCardType)Enum.Parse(typeof(AutoWildCardType), EllipseAutoWildCard);
                    GlobalSettings.EllipseAutoWildCard = type;
                }

            }


        }



     
    }


    /// <summary>
    /// Static fields shared across the whole process. Until ReadDefaultUIFrameworkSettings runs,
    /// they hold default values: an empty Color, a null string, the enums' zero value and false.
    /// </summary>
    public class GlobalSettings : GlobalSettingsBase
    {
        public static Color MandatoryFieldColor;
        public static string DateTimeFormat;
        /// <summary>
        /// Set only when the toolbar setting is non-empty and parses; otherwise it keeps its
        /// previous or default value.
        /// </summary>
        public static DisplayMenuType ToolBarDisplayType;
        /// <summary>
        /// Stays false until the settings are read; after that, a missing key gives true.
        /// </summary>
        public static bool EllipseEnterFreeText;
        /// <summary>
        /// Stays at the enum's zero value unless a non-empty wildcard setting parses successfully.
        /// </summary>
        public static AutoWildCardType EllipseAutoWildCard;

    }

}
