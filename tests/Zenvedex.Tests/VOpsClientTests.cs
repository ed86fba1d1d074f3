/*
 * Tests of the VOps client layer: the start-up sequence and the global UI settings it publishes
 * from per-session user settings, database-backed user settings, command-line parsing, the logger
 * and its file report, date and money text, WinForms editors, lookups, data controls and dialogs
 * on real forms, and the external-program launcher. Settings are seeded through
 * UserConfigurationServiceProxy under a fresh session ID made by Session, so tests do not see one
 * another's values. Static state a test changes (GlobalSettingsBase values, ValidationList,
 * SessionID, logger system settings, the launch handler) is saved first and put back in a finally
 * block. Controls are laid out on a visible form by ShowAll, then driven through Type, synthetic
 * key events and ValidateChildren, with modal windows handled through the Screen helpers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using DevExpress.XtraEditors;
using Xunit;
using Zenvedex.nTier.Framework.Client.Common;
using Zenvedex.nTier.Framework.Client.UI.Common;
using Zenvedex.nTier.Framework.Shared.Communication;
using Zenvedex.nTier.Framework.Shared.Configuration;
using Zenvedex.nTier.ReferenceData.Client.EntityQuery;
using Zenvedex.nTier.UtilityServices.Client;
using Zenvedex.nTier.VOps.Client.Config;
using Zenvedex.nTier.VOps.Client.Configuration;
using Zenvedex.nTier.VOps.Client.Data.Types;
using Zenvedex.nTier.VOps.Client.Logging;
using Zenvedex.nTier.VOps.Client.Runtime;
using Zenvedex.nTier.VOps.Client.Runtime.Tools;
using Zenvedex.nTier.VOps.Client.UI.Data;
using Zenvedex.nTier.VOps.Client.UI.Dialogs;
using Zenvedex.nTier.VOps.Client.UIFramework.Common;
using Zenvedex.nTier.VOps.Client.UIFramework.Controls;
using Zenvedex.nTier.VOps.Client.UIFramework.Controls.GridCellEditors;
using ConfigModule = Zenvedex.nTier.VOps.Shared.ConfigSettingEnums.ConfigModule;
using Setting = Zenvedex.nTier.VOps.Shared.ConfigSettingEnums.SSLUserConfigSetting;
using V = Zenvedex.nTier.VOps.Client.UI.Controls;

namespace Zenvedex.Tests
{
    /// <summary>004 VOps.Client: start-up settings, user settings, command line, logging, values, editors and dialogs.</summary>
    public class VOpsClientTests
    {
        /// <summary>
        /// Switches the current thread's culture for the action and puts the old one back even if
        /// the action throws, so number and date text in the assertions is fixed; under en-US,
        /// 1234.5 with two places prints as 1,234.50.
        /// </summary>
        internal static void InCulture(string name, Action action)
        {
            CultureInfo saved = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo(name);
            try { action(); }
            finally { Thread.CurrentThread.CurrentCulture = saved; }
        }

        /// <summary>
        /// Stacks the controls with 10 pixels between them on a 600 by 400 form, shows it and calls
        /// Screen.Pump before returning; the caller owns and disposes the form.
        /// </summary>
        internal static Form ShowAll(params Control[] controls)
        {
            Form form = new Form { Width = 600, Height = 400 };
            int top = 0;
            foreach (Control control in controls)
            {
                // Worked example: controls 20 and 30 pixels high get tops 0 and 30.
                control.Top = top;
                top += control.Height + 10;
                form.Controls.Add(control);
            }
            form.Show();
            Screen.Pump();
            return form;
        }

        /// <summary>
        /// Points the user configuration path at a temporary folder only while the action runs; the
        /// folder is deleted afterwards and the path is left pointing at it, so any user files must
        /// be made inside the action.
        /// </summary>
        private static void WithUserFiles(Action action)
        {
            using (TempFolder folder = new TempFolder())
            {
                Zenvedex.nTier.Framework.Shared.FrameworkSharedGlobals.Paths.UserConfigFilePath = folder.Path;
                action();
            }
        }

        /// <summary>Enters text as the user does, through the editor's inner text box.</summary>
        internal static void Type(Control editor, string text)
        {
            // Sets Text on the first TextBox found inside the editor, not on the editor, so the
            // editor's own handling of its inner text is exercised.
            Screen.All<System.Windows.Forms.TextBox>(editor).First().Text = text;
        }

        private class UserSettings : VOpsUserConfigurationBase
        {
            /// <summary>
            /// The application name is fixed, so the session string is the only part that differs
            /// between tests.
            /// </summary>
            public UserSettings(string session) : base(session, "VOpsTests") { }
        }

        /// <summary>
        /// Records each start-up hook in Steps so their order can be checked; the settings and
        /// main-form hooks still call the base, so the base still publishes the UI settings and
        /// builds the main form.
        /// </summary>
        private class Starter : ApplicationStarterUIBase
        {
            public readonly List<string> Steps = new List<string>();

            public Starter(VOpsUserConfigurationBase configuration) { UserConfiguration = configuration; }

            protected override void DoInitializeBeforeLogon() { Steps.Add("before logon"); }
            protected override void DoInitializeAfterLogon() { Steps.Add("after logon"); }
            protected override void DoInitializeUserConfigSettings() { Steps.Add("settings"); base.DoInitializeUserConfigSettings(); }
            protected override void DoValidateApplication() { Steps.Add("validate"); }
            protected override Form DoConstructNewMainForm() { Steps.Add("main form"); return base.DoConstructNewMainForm(); }
        }

        /// <summary>
        /// Makes a unique session and stores each triple of module, setting and value through the
        /// service proxy; the arguments must come in threes with those types, or the casts and
        /// indexing fail. With no arguments it only returns a new session ID.
        /// </summary>
        private static string Session(params object[] moduleSettingValue)
        {
            string session = "vops-" + Guid.NewGuid().ToString("N");
            for (int i = 0; i < moduleSettingValue.Length; i += 3)
            {
                UserConfigurationServiceProxy.Instance.SetUserConfigurationSetting(session, (ConfigModule)moduleSettingValue[i], (Setting)moduleSettingValue[i + 1], (string)moduleSettingValue[i + 2]);
            }
            return session;
        }

        [Fact]
        public void StartUpRunsItsStepsInOrderAndPublishesTheUsersUiSettings()
        {
            // These globals are static and outlive the test, so they are saved here and restored
            // in finally; Pink is set first to show that a colour with no stored setting is left
            // as it was.
            Color information = GlobalSettingsBase.InformationMessageColor, error = GlobalSettingsBase.ErrorMessageColor, warning = GlobalSettingsBase.WarningMessageColor;
            int length = GlobalSettingsBase.MessageLength;
            string theme = GlobalSettingsBase.AppTheme;
            try
            {
                GlobalSettingsBase.InformationMessageColor = Color.Pink;
                string session = Session(ConfigModule.AcrossUI, Setting.SSLErrorMsgColor, "200,10,10", ConfigModule.AcrossUI, Setting.SSLWarningMsgColor, "Orange",
                    ConfigModule.AcrossUI, Setting.SSLMessageLength, "9", ConfigModule.AcrossUI, Setting.SSLAppThemeColor, "Lilian",
                    ConfigModule.AcrossUI, Setting.SSLMandatoryColor, "0,0,255", ConfigModule.AcrossUI, Setting.SSLDateTimeFormat, "ddMMMyy HH:mm",
                    ConfigModule.AcrossUI, Setting.SSLMenuDisplayType, "ContextMenu", ConfigModule.AcrossUI, Setting.SSLEllipseEnterFreeText, "N",
                    // Settings of another module are not read.
                    ConfigModule.VoyageManagement, Setting.SSLSuccessMsgColor, "Green");
                UserSettings settings = null;
                Starter starter = null;
                // The settings object is made inside WithUserFiles so its user files go to a
                // temporary folder, then used after that folder is deleted.
                WithUserFiles(() => settings = new UserSettings(session));
                starter = new Starter(settings);
                Assert.False(starter.ApplicationLaunchedExternally);
                starter.StartApplication(null, null);

                // Expected order: both logon hooks, then the user settings, then validation, then
                // the main form.
                Assert.Equal(new[] { "before logon", "after logon", "settings", "validate", "main form" }, starter.Steps);
                Assert.Same(settings, GlobalSettingsBase.UserConfiguration);
                // A colour is read either as an R,G,B triple or by name; the named one is compared
                // with ToArgb so only its channel values count.
                Assert.Equal(Color.FromArgb(200, 10, 10), GlobalSettingsBase.ErrorMessageColor);
                Assert.Equal(Color.Orange.ToArgb(), GlobalSettingsBase.WarningMessageColor.ToArgb());
                Assert.Equal(Color.Pink, GlobalSettingsBase.InformationMessageColor);
                Assert.Equal(9, GlobalSettingsBase.MessageLength);
                Assert.Equal("Lilian", GlobalSettingsBase.AppTheme);
                Assert.Equal(Color.FromArgb(0, 0, 255), GlobalSettings.MandatoryFieldColor);
                Assert.Equal("ddMMMyy HH:mm", GlobalSettings.DateTimeFormat);
                Assert.Equal(DisplayMenuType.ContextMenu, GlobalSettings.ToolBarDisplayType);
                Assert.False(GlobalSettings.EllipseEnterFreeText);

                // A menu type that names no member stops the start-up; the settings read before it stay applied,
                // a missing message length takes its default of 5, and the later ellipse setting is not reached.
                WithUserFiles(() => settings = new UserSettings(Session(ConfigModule.AcrossUI, Setting.SSLErrorMsgColor, "Red", ConfigModule.AcrossUI, Setting.SSLMenuDisplayType, "Ribbon")));
                // The error colour, stored before the bad menu type, is expected to be applied
                // even though the start-up throws.
                Starter misspelt = new Starter(settings);
                Assert.Throws<System.ArgumentException>(() => misspelt.StartApplication(null, null));
                Assert.Equal(Color.Red.ToArgb(), GlobalSettingsBase.ErrorMessageColor.ToArgb());
                Assert.Equal(5, GlobalSettingsBase.MessageLength);
                Assert.False(GlobalSettings.EllipseEnterFreeText);
                Assert.DoesNotContain("main form", misspelt.Steps);

                // Without a user configuration nothing is published.
                GlobalSettingsBase.MessageLength = 7;
                // Start-up with a null configuration leaves the 7 set just above unchanged.
                new Starter(null).StartApplication(null, null);
                Assert.Equal(7, GlobalSettingsBase.MessageLength);
            }
            finally
            {
                // Every global touched above is reset here, including those changed by the
                // start-up that threw, so later tests find the values they had before.
                GlobalSettingsBase.InformationMessageColor = information;
                GlobalSettingsBase.ErrorMessageColor = error;
                GlobalSettingsBase.WarningMessageColor = warning;
                GlobalSettingsBase.MessageLength = length;
                GlobalSettingsBase.AppTheme = theme;
                GlobalSettingsBase.UserConfiguration = null;
            }
        }

        [Fact]
        public void DatabaseUserSettingsGoThroughTheServicePerSessionModuleAndSetting()
        {
            // A session with nothing stored, so every read below starts from empty.
            string session = Session();
            string voyage = ConfigModule.VoyageManagement.ToString();
            UserDbConfiguration settings = new UserDbConfiguration(session);

            // SetBoolean stores Y, which reads back as true; a stored "yes" reads as false even
            // with true as the default, so the default is not used for a value that is present.
            settings.SetBoolean("PostToBPAEnabled", true, voyage);
            Assert.Equal("Y", settings.GetString("", "PostToBPAEnabled", voyage));
            Assert.True(settings.GetBoolean(false, "PostToBPAEnabled", voyage));
            settings.SetString("PostToBPAEnabled", "yes", voyage);
            Assert.False(settings.GetBoolean(true, "PostToBPAEnabled", voyage));
            settings.SetInt("SSLMessageLength", 12, "AcrossUI");
            // An int that does not parse gives the caller's default of 5 instead of throwing,
            // unlike the boolean case above.
            Assert.Equal(12, settings.GetInt(5, "SSLMessageLength", "AcrossUI"));
            settings.SetString("SSLMessageLength", "twelve", "AcrossUI");
            Assert.Equal(5, settings.GetInt(5, "SSLMessageLength", "AcrossUI"));
            // Nothing stored gives the caller's default.
            Assert.Equal("Clarksons", settings.GetString("Clarksons", "BunkerBroker", voyage));

            // A fourth key is refused with ConfigurationException, an unknown setting or module
            // name with ArgumentException, and GetListCount with ConfigurationException.
            Assert.Throws<ConfigurationException>(() => settings.GetString("", "BunkerBroker", voyage, "AcrossUI"));
            Assert.Throws<System.ArgumentException>(() => settings.GetString("", "NoSuchSetting", voyage));
            Assert.Throws<System.ArgumentException>(() => settings.GetString("", "BunkerBroker", "NoSuchModule"));
            Assert.Throws<ConfigurationException>(() => settings.GetListCount("Forms/Form"));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static VoyageManagementUserConfiguration VoyageSettings()
        {
            return VoyageManagementUserConfiguration.Instance;
        }

        [Fact]
        public void VoyageAndFilingSettingsAreReadFromTheirModulesForTheSessionOfTheirFirstUse()
        {
            // Values are seeded in two modules; the lower-case y for CascadePaidFlagEnabled is
            // still expected to read as true, and N reads as false.
            string session = Session(ConfigModule.VoyageManagement, Setting.PostToBPAEnabled, "Y", ConfigModule.VesselOperation, Setting.CascadePaidFlagEnabled, "y",
                ConfigModule.VesselOperation, Setting.BunkerSoundingConfirmedMasterEnabled, "N", ConfigModule.VoyageManagement, Setting.BunkerBroker, "Braemar",
                // Stored under the wrong module, so not seen.
                ConfigModule.VoyageManagement, Setting.CascadePaymentApprovedEnabled, "Y");
            string saved = VOpsUserConfigurationBase.SessionID;
            try
            {
                // The session is set before either Instance is first read, and the saved value is
                // restored in finally.
                VOpsUserConfigurationBase.SessionID = session;
                VoyageManagementUserConfiguration voyage = null;
                ZenvedexFilingUserConfiguration filing = null;
                WithUserFiles(() =>
                {
                    voyage = VoyageSettings();
                    filing = ZenvedexFilingUserConfiguration.Instance;
                });
                Assert.True(voyage.PostToBPAEnabled);
                Assert.True(voyage.CascadePaidFlagEnabled);
                // ConfirmedMasterEnabled comes from the BunkerSoundingConfirmedMasterEnabled
                // setting, stored as N.
                Assert.False(voyage.ConfirmedMasterEnabled);
                Assert.False(voyage.CascadePaymentApprovedEnabled);
                Assert.Equal("Braemar", voyage.DefaultBunkerBroker);

                Assert.Same(filing, ZenvedexFilingUserConfiguration.Instance);
                // The filing configuration's UserDbConfiguration uses the same session and can
                // read the voyage module's setting.
                Assert.True(filing.UserDbConfiguration.GetBoolean(false, "PostToBPAEnabled", "VoyageManagement"));

                // A later session does not move the singleton.
                VOpsUserConfigurationBase.SessionID = Session();
                // DefaultBunkerBroker is not read again under the new, empty session.
                Assert.Same(voyage, VoyageManagementUserConfiguration.Instance);
                Assert.Equal("Braemar", voyage.DefaultBunkerBroker);
            }
            finally
            {
                VOpsUserConfigurationBase.SessionID = saved;
            }
        }

        [Fact]
        public void CommandLineIsReadAsKeyValuePairsAndGivesTheParentWindow()
        {
            // tests/run.sh starts the runner with "-parallel none".
            Assert.Equal("none", CommandLineManager.GetValue("Parallel"));
            // Keys are matched regardless of case, and GetIntValue gives -1 when the value is not
            // a number.
            Assert.True(CommandLineManager.Contains("PARALLEL"));
            Assert.Equal(-1, CommandLineManager.GetIntValue("parallel"));
            Assert.Null(CommandLineManager.GetValue("DSN"));
            Assert.False(CommandLineManager.HasWindowHandle());
            Assert.Null(CommandLineManager.GetParentWindow());

            // CreateInstance takes alternating keys and values; values come back upper-cased, so
            // ReleaseClient reads as RELEASECLIENT, and handle 4660 becomes the parent window's
            // Handle.
            CommandLineInstance line = CommandLineManager.CreateInstance("WndHandle", 4660, "dsn", "ReleaseClient");
            Assert.True(line.HasWindowHandle());
            Assert.Equal(new IntPtr(4660), line.GetParentWindow().Handle);
            Assert.Equal("RELEASECLIENT", line.GetValue("DSN"));
            // A quoted handle is not parsed, so GetParentWindow throws FormatException.
            Assert.Throws<FormatException>(() => CommandLineManager.CreateInstance("WndHandle", "'12'").GetParentWindow());
        }

        [Fact]
        public void LoggerHandsOnToTheSharedLoggerAndTheReportReadsItsFiles()
        {
            Zenvedex.Config.IConfigWrapper config = Zenvedex.Config.ConfigWrapperFactory.CreateConfigWrapper();
            string[] names = { "FileOutputFolder", "LogTypeFlags", "LogOutputFlags", "PrintStackTrace", "MaxFileSizeKB" };
            // Logger settings are system-wide, so the five current values are kept here and
            // written back in finally.
            Dictionary<string, string> saved = names.ToDictionary(n => n, n => config.GetSystemSetting("Logger", n));
            ILogger logger = LoggerFactory.Instance.CreateLogger();
            // CreateLogger hands back the same logger on every call.
            Assert.Same(logger, LoggerFactory.Instance.CreateLogger());
            List<string> arrived = new List<string>();
            OnLogArrivedDelegate listen = (now, source, msg, type) => arrived.Add(type + ":" + msg);
            using (TempFolder folder = new TempFolder())
            {
                config.SetSystemSetting("Logger", "FileOutputFolder", folder.Path);
                // Output goes to the temporary folder; with these flags the report below keeps the
                // warning and the error but not the debug entry.
                config.SetSystemSetting("Logger", "LogTypeFlags", "12");
                config.SetSystemSetting("Logger", "LogOutputFlags", "4");
                config.SetSystemSetting("Logger", "PrintStackTrace", "0");
                config.SetSystemSetting("Logger", "MaxFileSizeKB", "64");
                logger.OnLogArrived += listen;
                try
                {
                    // OnLogArrived fires for every Log call, the debug one included, so three
                    // entries arrive although the file report lacks the debug one.
                    logger.Log("VOps Test", "not kept", LogType.Debug);
                    logger.Log("VOps Test", "disk low", LogType.Warning);
                    logger.Log("VOps Test", new InvalidOperationException("broken"), LogType.Error);
                    Assert.Equal("Debug:not kept", arrived[0]);
                    Assert.Equal(3, arrived.Count);
                    // Two extra files in the output folder: one whose LogType is unknown, one
                    // whose node has no DateTime or LogType.
                    File.WriteAllText(folder.File("Legacy.log.xml"), "<Legacy><e DateTime=\"2024-01-05T10:00:00\" LogType=\"Info\" Message=\"old\"/></Legacy>");
                    File.WriteAllText(folder.File("Broken.log.xml"), "<Broken><e Message=\"no date\"/></Broken>");

                    DefaultLogReport report = new DefaultLogReport();
                    report.RunReport(DateTime.MinValue, DateTime.MaxValue, uint.MaxValue);
                    // The source logged as "VOps Test" is reported as "VOpsTest", and only the
                    // first line of each message is compared, since the exception's message can
                    // carry more lines.
                    Assert.Equal(new[] { "Warning:disk low", "Error:broken" }, report.LogItems.Where(i => i.Source == "VOpsTest").Select(i => i.Type + ":" + i.Message.Split('\r')[0]));
                    // An unknown type is reported as an error; a node missing its attributes drops only its file.
                    ILogItem legacy = report.LogItems.Single(i => i.Source == "Legacy");
                    Assert.Equal(LogType.Error, legacy.Type);
                    Assert.Equal(new DateTime(2024, 1, 5, 10, 0, 0), legacy.Date);
                    Assert.DoesNotContain(report.LogItems, i => i.Source == "Broken");
                    // SaveToXML writes one child element under the root for each report item.
                    Assert.Equal(report.LogItems.Count, report.SaveToXML().DocumentElement.ChildNodes.Count);

                    // With no file output the report holds a single item saying so.
                    config.SetSystemSetting("Logger", "LogOutputFlags", "1");
                    // With the output flags changed, the same report run again holds only the note
                    // from DefaultLogReporter.
                    report.RunReport(DateTime.MinValue, DateTime.MaxValue, uint.MaxValue);
                    Assert.Equal("DefaultLogReporter", Assert.Single(report.LogItems).Source);
                    config.SetSystemSetting("Logger", "LogOutputFlags", "4");

                    // The logger's own report comes run over every entry, as 001's does.
                    Assert.Contains(logger.CreateLogReport().LogItems, i => i.Message == "disk low");
                }
                finally
                {
                    // The listener and the saved settings are put back even if an assertion above
                    // fails.
                    logger.OnLogArrived -= listen;
                    foreach (KeyValuePair<string, string> setting in saved)
                    {
                        config.SetSystemSetting("Logger", setting.Key, setting.Value);
                    }
                }
            }
        }

        [Fact]
        public void LoggerSettingsWindowAndLogViewerOpen()
        {
            // With false the call returns with the viewer already visible, so the test closes it
            // itself.
            Form viewer = LoggerUIFactory.Instance.ShowLogViewer(false);
            Assert.True(viewer.Visible);
            Assert.IsType<Zenvedex.Logging.DefaultLoggerLogViewer>(viewer);
            viewer.Close();
            Form configWindow = null;
            // The settings window is opened through Screen.Answering with OK as the answer; the
            // texts it returns must be empty.
            string[] boxes = Screen.Answering(() => configWindow = LoggerUIFactory.Instance.ShowConfigWindow(false), DialogResult.OK);
            Assert.IsType<Zenvedex.Logging.DefaultLoggerConfigDialog>(configWindow);
            configWindow.Dispose();
            // The settings window opens without an error.
            Assert.Empty(boxes);
        }

        [Fact]
        public void LogReportDialogTakesTheLogTypesAndChecksItsDates()
        {
            Form shown = null;
            // The dialog is shown through Screen.WithModal and checked in its callback while open;
            // its result is read after WithModal returns.
            Screen.WithModal(() => shown = LoggerUIFactory.Instance.ShowReportConfigDialog(true), dialog =>
            {
                DefaultLogReportConfigDialog report = (DefaultLogReportConfigDialog)dialog;
                CheckEdit all = Screen.Named<CheckEdit>(dialog, "checkEditAllLogs");
                V.DateTimeEdit from = Screen.Named<V.DateTimeEdit>(dialog, "dateTimeEditFrom");
                V.DateTimeEdit to = Screen.Named<V.DateTimeEdit>(dialog, "dateTimeEditTo");
                // All logs is ticked at first, which keeps the date range disabled.
                Assert.True(all.Checked);
                Assert.False(from.Enabled);
                Screen.Named<CheckEdit>(dialog, "cb_LogDebug").Checked = true;
                Screen.Named<CheckEdit>(dialog, "cb_LogErrors").Checked = false;
                Screen.Named<CheckEdit>(dialog, "cb_LogWarnings").Checked = true;
                // Ticking debug and warnings and clearing errors sets LogTypeFlags to 9 straight
                // away.
                Assert.Equal(9u, report.LogTypeFlags);
                all.Checked = false;
                Assert.True(from.Enabled && to.Enabled);

                from.DateTime = new DateTime(2024, 3, 9);
                to.DateTime = new DateTime(2024, 3, 1);
                SimpleButton ok = Screen.Named<SimpleButton>(dialog, "simpleButtonOK");
                // A from date later than the to date brings up one message box on OK, and the
                // dialog stays open.
                Assert.Contains("from date is after the to date", Assert.Single(Screen.Answering(ok.PerformClick, DialogResult.OK)));
                Assert.True(dialog.Visible);

                // Dates in order close the dialog with OK.
                to.DateTime = new DateTime(2024, 3, 31);
                // Screen.Pump runs after the click before Visible is read.
                ok.PerformClick();
                Screen.Pump();
                Assert.False(dialog.Visible);
            });
            Assert.Equal(DialogResult.OK, shown.DialogResult);
        }

        [Fact]
        public void DatesPrintInShortFormAndAreReadFromDayMonthTextWithTheTextProvidersTimeSeparator()
        {
            // With true the time is added; the range forms print what both dates share only once:
            // same month and year give days then month and year, different months share only the
            // year, and different years print both dates in full.
            Assert.Equal("05Mar24 14:30", DateTimeHelper.ToString(new DateTime(2024, 3, 5, 14, 30, 0), true));
            Assert.Equal("05Mar", DateTimeHelper.ToString(new DateTime(2024, 3, 5), true, false));
            // A year in the 1900s prints with two digits here, while the one in the 2030s prints
            // with four.
            Assert.Equal("31Dec99", DateTimeHelper.ToString(new DateTime(1999, 12, 31), false));
            Assert.Equal("01Jan2031", DateTimeHelper.ToString(new DateTime(2031, 1, 1), false));
            Assert.Equal("05-09Mar24", DateTimeHelper.ToString(new DateTime(2024, 3, 5), new DateTime(2024, 3, 9)));
            Assert.Equal("05Mar-09Apr24", DateTimeHelper.ToString(new DateTime(2024, 3, 5), new DateTime(2024, 4, 9)));
            Assert.Equal("05Mar24-09Jan25", DateTimeHelper.ToString(new DateTime(2024, 3, 5), new DateTime(2025, 1, 9)));
            // Month names are matched on three letters regardless of case; "sep" gives 9 and
            // "sept" gives -1.
            Assert.Equal(9, DateTimeHelper.MonthStringToNumber("sep"));
            Assert.Equal(-1, DateTimeHelper.MonthStringToNumber("sept"));

            string text = "5mar24 9:05";
            DateTime date = DateTime.MinValue;
            // The text is passed by ref and rewritten to the padded short form, so "5mar24 9:05"
            // becomes day 05 and hour 09 with a two-digit year.
            Assert.True(DateTimeHelper.WebValidateTimePart(ref text, ref date, true, CultureInfo.CurrentCulture));
            Assert.Equal(new DateTime(2024, 3, 5, 9, 5, 0), date);
            Assert.Equal("05Mar24 09:05", text);
            text = "1jan30";
            // Here the two-digit year 30 is read as 1930.
            Assert.True(DateTimeHelper.WebValidateDatePart(ref text, ref date, false, CultureInfo.InvariantCulture));
            Assert.Equal(new DateTime(1930, 1, 1), date);
            text = "31feb24";
            // A day that does not exist in the month is refused.
            Assert.False(DateTimeHelper.ValidateDayMonthYearString(text, ref text, ref date, false));
        }

        [Fact]
        public void MoneyValuesPrintTheirCurrencyAmountAndUnitAndCompareByValue()
        {
            InCulture("en-GB", () =>
            {
                // Under en-GB the amount prints with a thousands comma and two decimals after the
                // currency code and a space; a null amount leaves the code and the space.
                MoneyValue usd = new MoneyValue(1234.5m, "USD");
                Assert.Equal("USD 1,234.50", usd.ToString());
                Assert.Equal("EUR ", new MoneyValue(null, "EUR").ToString());
                // Equality compares amount and currency, so 1234.5 and 1234.50 in the same
                // currency are equal.
                Assert.Equal(new MoneyValue(1234.50m, "USD"), usd);
                Assert.NotEqual(new MoneyValue(1234.5m, "EUR"), usd);
                Assert.Equal(new MoneyValue(null, "EUR"), new MoneyValue(null, "EUR"));

                MoneyValueUnit perTonne = new MoneyValueUnit(new MoneyValue(12.5m, "USD"), "MT");
                // A unit adds " per" and the unit; a null unit prints just the money value.
                Assert.Equal("USD 12.50 per MT", perTonne.ToString());
                Assert.Equal("USD 12.50", new MoneyValueUnit(new MoneyValue(12.5m, "USD"), null).ToString());
                Assert.Equal(new MoneyValueUnit(new MoneyValue(12.5m, "USD"), "MT"), perTonne);
                // Units are compared with case, so "mt" does not equal "MT".
                Assert.NotEqual(new MoneyValueUnit(new MoneyValue(12.5m, "USD"), "mt"), perTonne);
                Assert.Equal(new MoneyValueUnit(null, "MT"), new MoneyValueUnit(null, "MT"));
                Assert.NotEqual(new MoneyValueUnit(null, "MT"), perTonne);
            });
        }

        [Fact]
        public void LaytimeTermsAreListedFromReferenceDataAndOnlyUserPicksRaiseValueChanged()
        {
            V.LaytimeShincShex laytime = new V.LaytimeShincShex();
            using (Form form = ShowAll(laytime))
            {
                ComboBoxEdit combo = Screen.All<ComboBoxEdit>(laytime).Single();
                // A null session leaves the list empty; any session fills it in the order
                // asserted.
                laytime.Populate(null);
                Assert.Equal(0, combo.Properties.Items.Count);
                laytime.Populate("session");
                Assert.Equal(new[] { "SSHEX SAT 12:00 to MON 08:00", "SHINC", "SHEX FRI 17:00 to MON 08:00" }, combo.Properties.Items.Cast<object>().Select(i => i.ToString()));

                int changed = 0;
                laytime.ValueChanged += (s, e) => changed++;
                // Setting Value in code selects the matching item, with the type matched
                // regardless of case, and raises no ValueChanged; only the selection change made
                // on the combo raises it, once.
                laytime.Value = new Zenvedex.Data.Types.LaytimeShincShexValue { Type = "shex", DayFrom = "fri", TimeFrom = "17:00", DayTo = "mon", TimeTo = "08:00" };
                Assert.Equal(2, combo.SelectedIndex);
                Assert.Equal("SHEX", laytime.Value.Type);
                Assert.Equal(0, changed);
                combo.SelectedIndex = 1;
                Assert.Equal(1, changed);
                Assert.Equal("SHINC", laytime.Value.Type);
                // Setting null clears the value.
                laytime.Value = null;
                Assert.Null(laytime.Value);
            }
        }

        [Fact]
        public void DecimalEditorParsesTypedNumbersAndShowsThemInItsFormat()
        {
            InCulture("en-US", () =>
            {
                V.Decimal amount = new V.Decimal { Name = "amount", DecimalPlaces = 2 };
                V.Decimal count = new V.Decimal { Name = "count", Format = "g", DecimalPlaces = 0, MaxLength = 10 };
                using (Form form = ShowAll(amount, count))
                {
                    amount.Value = 1234.5m;
                    // Typed text keeps every digit in Value until validation, which rewrites Text
                    // at two places: 2500.125 shows as 2,500.13.
                    Assert.Equal("1,234.50", amount.Text);
                    Type(amount, "2,500.125");
                    Assert.Equal(2500.125m, amount.Value);
                    form.ValidateChildren(ValidationConstraints.None);
                    Assert.Equal("2,500.13", amount.Text);
                    // A place count of 100 is not taken: DecimalPlaces stays 2 and CustomFormat
                    // stays #,##0.00.
                    amount.DecimalPlaces = 100;
                    Assert.Equal(2, amount.DecimalPlaces);
                    Assert.Equal("#,##0.00", amount.CustomFormat);

                    Type(amount, "12abc");
                    // Text that does not parse makes the editor invalid, and C1EditorGetValue
                    // returns the raw text.
                    Assert.False(amount.Valid);
                    Assert.Equal("12abc", amount.C1EditorGetValue());
                    // With EmptyAllowed false a null Value becomes 0; with it true, null is kept
                    // and the text is cleared.
                    amount.EmptyAllowed = false;
                    amount.Value = null;
                    Assert.Equal(0m, amount.Value);
                    amount.EmptyAllowed = true;
                    amount.Value = null;
                    Assert.Null(amount.Value);
                    Assert.Equal("", amount.Text);

                    // Whole numbers: a digit past the Int32 range is dropped.
                    Type(count, "12345678901");
                    // Eleven digits are typed and ten are kept, and the editor stays valid.
                    Assert.Equal(1234567890m, count.Value);
                    Assert.Equal("1234567890", count.Text);
                    Assert.True(count.Valid);
                }
            });
        }

        [Fact]
        public void EmptyMandatoryTextAndMemoFieldsAreFlaggedWithTheirRoute()
        {
            // ValidationList is static and collects failed validations; a fresh list is swapped in
            // here and the old one put back in finally.
            ArrayList savedList = Zenvedex.UI.Controls.Tools.Init.ValidationList;
            ArrayList list = new ArrayList();
            Zenvedex.UI.Controls.Tools.Init.ValidationList = list;
            try
            {
                Panel panel = new Panel { Name = "voyagePanel", Height = 200, Width = 400 };
                V.TextEdit vessel = new V.TextEdit { Name = "txtVessel", EmptyAllowed = false };
                V.MemoEdit notes = new V.MemoEdit { Name = "memoNotes", EmptyAllowed = false, Top = 30 };
                V.TextEdit remark = new V.TextEdit { Name = "txtRemark", Top = 120 };
                panel.Controls.AddRange(new Control[] { vessel, notes, remark });
                using (Form form = ShowAll(panel))
                {
                    // Spaces alone count as empty for a mandatory memo.
                    notes.Text = "   ";
                    form.ValidateChildren(ValidationConstraints.None);
                    Assert.False(vessel.Valid);
                    Assert.False(notes.Valid);
                    Assert.True(remark.Valid);
                    Zenvedex.Runtime.Tools.Validation[] flagged = list.Cast<Zenvedex.Runtime.Tools.Validation>().ToArray();
                    // The names are sorted only so the comparison does not depend on the order the
                    // entries were added.
                    Assert.Equal(new[] { "txtVessel", "memoNotes" }, flagged.Select(v => v.Name).OrderByDescending(n => n));
                    // Route runs from the outer container, the panel, down to the control itself;
                    // the form is not part of it.
                    Assert.Equal(new Control[] { panel, vessel }, flagged.Single(v => v.Name == "txtVessel").Route.Cast<Control>());
                    Assert.All(flagged, v => Assert.Equal("Mandatory field", v.Description));

                    vessel.Text = "Aurora";
                    notes.Text = "Berth on arrival";
                    form.ValidateChildren(ValidationConstraints.None);
                    Assert.True(vessel.Valid && notes.Valid);
                    // Once both fields are filled, their entries are removed from the list.
                    Assert.Empty(list);
                }
            }
            finally
            {
                Zenvedex.UI.Controls.Tools.Init.ValidationList = savedList;
            }
        }

        [Fact]
        public void CombosMapTheirStyleAndAListComboChecksItsTextAgainstItsItems()
        {
            ArrayList savedList = Zenvedex.UI.Controls.Tools.Init.ValidationList;
            ArrayList list = new ArrayList();
            Zenvedex.UI.Controls.Tools.Init.ValidationList = list;
            try
            {
                V.ComboBox port = new V.ComboBox { Name = "cboPort", EmptyAllowed = false };
                foreach (string item in new[] { "Antwerp", "Bergen", "Callao" }) port.Items.Add(item);
                ZenvedexComboBox plain = new ZenvedexComboBox();
                using (Form form = ShowAll(port, plain))
                {
                    // Editable false maps to a drop-down list with the text editor hidden; true
                    // brings back the standard text style.
                    port.Editable = false;
                    Assert.Equal(ComboBoxStyle.DropDownList, port.DropDownStyle);
                    Assert.Equal(DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor, port.Properties.TextEditStyle);
                    port.Editable = true;
                    Assert.Equal(DevExpress.XtraEditors.Controls.TextEditStyles.Standard, port.Properties.TextEditStyle);
                    // FindStringExact is case-sensitive.
                    Assert.Equal(1, port.FindStringExact("Bergen"));
                    Assert.Equal(-1, port.FindStringExact("bergen"));

                    // Empty text in a mandatory combo fails and adds one entry naming the combo.
                    form.ValidateChildren(ValidationConstraints.None);
                    Assert.False(port.Valid);
                    Assert.Equal("cboPort", ((Zenvedex.Runtime.Tools.Validation)Assert.Single(list)).Name);
                    port.Text = "Bergen";
                    form.ValidateChildren(ValidationConstraints.None);
                    Assert.True(port.Valid);
                    Assert.Empty(list);
                    // Text that differs from an item only in case still passes, though
                    // FindStringExact would not find it.
                    port.Text = "bergen";
                    form.ValidateChildren(ValidationConstraints.None);
                    Assert.True(port.Valid);
                    // Text that matches no item fails, yet adds nothing to ValidationList.
                    port.Text = "Durban";
                    form.ValidateChildren(ValidationConstraints.None);
                    Assert.False(port.Valid);
                    Assert.Empty(list);

                    // Items is the same collection as Properties.Items, and DropDownStyle sets the
                    // matching text edit style.
                    Assert.Same(plain.Properties.Items, plain.Items);
                    plain.DropDownStyle = ComboBoxStyle.DropDownList;
                    Assert.Equal(DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor, plain.Properties.TextEditStyle);
                    plain.DropDownStyle = ComboBoxStyle.Simple;
                    Assert.Equal(DevExpress.XtraEditors.Controls.TextEditStyles.Standard, plain.Properties.TextEditStyle);
                }
            }
            finally
            {
                Zenvedex.UI.Controls.Tools.Init.ValidationList = savedList;
            }
        }

        [Fact]
        public void MoneyUnitTakesAnAmountAndAUnitAndReportsOnlyUserChanges()
        {
            // Not shown: focus on the amount reads the default currency from SQL Server (Money.comboboxCurrency_Enter).
            V.MoneyUnit price = new V.MoneyUnit();
            {
                // Setting MoneyValueUnit in code raises no ValueChanged.
                int changed = 0;
                price.ValueChanged += (s, e) => changed++;
                price.MoneyValueUnit = new MoneyValueUnit(new MoneyValue(12.5m, "USD"), "MT");
                Assert.Equal(0, changed);
                Assert.Equal(12.5m, price.MoneyValue.Value);
                Assert.Equal("MT", price.MoneyValueUnit.Unit);
                V.ComboBox units = Screen.Named<V.ComboBox>(price, "comboUnit");
                Assert.Contains("MT", units.Items.Cast<object>());

                // Picking a unit in the unit combo must raise ValueChanged at least once; the
                // editor value text is the MoneyValueUnit's ToString.
                units.Items.Add("BBL");
                units.SelectedItem = "BBL";
                Assert.True(changed > 0);
                Assert.Equal("BBL", price.MoneyValueUnit.Unit);
                Assert.Equal(price.MoneyValueUnit.ToString(), price.C1EditorGetValue());

                // A null Unit reads back as empty text, and a null MoneyValue still leaves a
                // MoneyValue whose Value is null.
                price.Unit = null;
                Assert.Equal("", price.Unit);
                price.MoneyValue = null;
                Assert.Null(price.MoneyValue.Value);
            }
        }

        [Fact]
        public void UtcOffsetIsReadAsHoursAndMinutesOrAFractionOfAnHour()
        {
            InCulture("en-US", () =>
            {
                V.UtcOffsetEdit offset = new V.UtcOffsetEdit { Name = "offset" };
                V.TextEdit other = new V.TextEdit();
                using (Form form = ShowAll(offset, other))
                {
                    // Sets the text, validates the form and returns whether the editor is valid.
                    Func<string, bool> enter = text =>
                    {
                        offset.Text = text;
                        form.ValidateChildren(ValidationConstraints.None);
                        return offset.Valid;
                    };
                    // "+5:30" gives 5 hours 30 minutes, 5.5 as a decimal; "-3.5" is read as a
                    // fraction of an hour, minus 3 hours 30 minutes.
                    Assert.True(enter("+5:30"));
                    Assert.Equal(new TimeSpan(5, 30, 0), offset.UtcOffset);
                    Assert.Equal(5.5m, offset.UtcOffsetAsDecimal);
                    Assert.True(enter("-3.5"));
                    Assert.Equal(new TimeSpan(-3, -30, 0), offset.UtcOffset);
                    // 75 minutes, 15 hours and trailing text are each refused; empty text is valid
                    // and gives null.
                    Assert.False(enter("5:75"));
                    Assert.False(enter("15"));
                    Assert.False(enter("5:30pm"));
                    Assert.False(offset.C1EditorValueIsValid());
                    Assert.True(enter(""));
                    Assert.Null(offset.UtcOffsetAsDecimal);

                    // -3.75 hours prints as -3:45, and minutes are not padded: 5 hours 5 minutes
                    // prints as 5:5.
                    offset.UtcOffsetAsDecimal = -3.75m;
                    Assert.Equal("-3:45", offset.Text);
                    offset.UtcOffset = new TimeSpan(5, 5, 0);
                    Assert.Equal("5:5", offset.Text);
                    offset.UtcOffsetAsDecimal = null;
                    Assert.Equal("", offset.Text);
                    Assert.True(offset.Valid);
                }
            });
        }

        public class VesselDTO : DTOBase
        {
            public string Name { get; set; }
        }

        /// <summary>
        /// Opens the protected key and leave handlers to the test; Key sends key down and then key
        /// up for one key.
        /// </summary>
        internal class TypedEllipse : LookupEllipse
        {
            public void Key(Keys key)
            {
                OnKeyDown(new KeyEventArgs(key));
                OnKeyUp(new KeyEventArgs(key));
            }

            public void Leaving() { OnLeave(EventArgs.Empty); }
        }

        /// <summary>
        /// Search control stub that records each search text and returns the preset Answer.
        /// </summary>
        private class VesselLookup : Zenvedex.nTier.VOps.Client.UIFramework.Controls.SearchControl
        {
            public readonly List<string> Asked = new List<string>();
            public List<DTOBase> Answer;

            public override List<DTOBase> Search(object sender, object dtoBase)
            {
                Asked.Add((string)dtoBase);
                return Answer;
            }
        }

        [Fact]
        public void LookupEllipseSuggestsFromItsDataSourceAndSearchesThroughItsSearchControl()
        {
            TypedEllipse ellipse = new TypedEllipse { DataValueMember = "Name", Width = 200 };
            Panel host = new Panel { Width = 400, Height = 300 };
            host.Controls.Add(ellipse);
            using (Form form = ShowAll(host))
            {
                // Only the part after the last ';' is matched; "au" gives the two matching names
                // in data-source order.
                ellipse.DataSource = new List<VesselDTO> { new VesselDTO { Name = "Aurora" }, new VesselDTO { Name = "Borealis" }, new VesselDTO { Name = "" }, new VesselDTO { Name = "Aurelia" } };
                ellipse.Text = "Borealis;au";
                ellipse.SelectionStart = ellipse.Text.Length;
                ellipse.Key(Keys.U);
                ListBox suggestions = Screen.All<ListBox>(host).Single();
                Assert.True(suggestions.Visible);
                Assert.Equal(new[] { "Aurora", "Aurelia" }, suggestions.Items.Cast<string>());
                // Down then Tab puts the second suggestion in place of the typed part, keeps the
                // earlier entry and closes the list; SelectedValues holds each entry.
                ellipse.Key(Keys.Down);
                ellipse.Key(Keys.Tab);
                Assert.Equal("Borealis;Aurelia", ellipse.Text);
                Assert.Equal(new[] { "Borealis", "Aurelia" }, ellipse.SelectedValues);
                Assert.False(suggestions.Visible);
                // Escape clears the text.
                ellipse.Key(Keys.Escape);
                Assert.Equal("", ellipse.Text);

                VesselLookup search = new VesselLookup { Title = "Vessels" };
                bool? freeText = null;
                ellipse.UserBaseControl = search;
                ellipse.Properties.TextEnter += entered => freeText = entered;
                // With AutoWildCard the text is wrapped in % before the search, and TextEnter is
                // raised with true.
                ellipse.AutoWildCard = true;
                search.Answer = new List<DTOBase> { new VesselDTO { Name = "Borealis" } };
                ellipse.Text = "bor";
                ellipse.Key(Keys.Return);
                Assert.Equal("%bor%", search.Asked.Last());
                Assert.True(freeText);

                // No match with free text allowed: accepted without a dialog (Escape closes the suggestions "bor" left open).
                ellipse.Key(Keys.Escape);
                // With free text allowed and no match, the typed text is searched as it stands and
                // TextEnter is raised with true.
                ellipse.AutoWildCard = false;
                ellipse.EnterFreeText = true;
                search.Answer = new List<DTOBase>();
                freeText = null;
                ellipse.Text = "Nautilus";
                ellipse.Key(Keys.Return);
                Assert.Equal("Nautilus", search.Asked.Last());
                Assert.True(freeText);

                // Several matches open the search screen in a window.
                search.Answer = new List<DTOBase> { new VesselDTO { Name = "Aurora" }, new VesselDTO { Name = "Aurelia" } };
                // Several matches open a BaseForm holding the search control, which the callback
                // closes.
                ellipse.Text = "Au";
                Screen.WithModal(() => ellipse.Key(Keys.Return), window =>
                {
                    Assert.IsAssignableFrom<Zenvedex.nTier.Framework.Client.Dialogs.BaseForm>(window);
                    Assert.True(window.Contains(search));
                    window.Close();
                });
            }
        }

        public class Vessel
        {
            public string Name { get; set; }
        }

        public class Leg
        {
            public string Port { get; set; }
        }

        /// <summary>
        /// Given as EditValue, this object leads the data control to its VesselID, and its leg list
        /// feeds FillLegs.
        /// </summary>
        public class Voyage
        {
            private readonly List<Leg> legs = new List<Leg>();
            public Vessel VesselID { get; set; }
            public List<Leg> VoyageID_Leg_list { get { return legs; } }
            public void VoyageID_Leg_list_add(Leg leg) { legs.Add(leg); }
            public void VoyageID_Leg_list_remove(Leg leg) { legs.Remove(leg); }
        }

        /// <summary>
        /// Data control for Vessel: ReadValues fills the text box from the object, WriteValues
        /// copies the text back, and EditValueObjectType names the edited type.
        /// </summary>
        private class VesselEditor : ZenvedexDataControl
        {
            public readonly System.Windows.Forms.TextBox NameBox = new System.Windows.Forms.TextBox();

            public VesselEditor() { Controls.Add(NameBox); }

            protected override Type EditValueObjectType { get { return typeof(Vessel); } }
            protected override void ReadValues(object obj) { NameBox.Text = ((Vessel)obj).Name; }
            protected override void WriteValues(object obj) { ((Vessel)obj).Name = NameBox.Text; }

            /// <summary>
            /// Wraps the protected MergeDataList for Leg, keeping each item the predicate accepts.
            /// </summary>
            public static void FillLegs(object voyage, BindingSource target, Func<object, bool> keep)
            {
                MergeDataList<Leg>(voyage, target, (item, source) => keep(item));
            }
        }

        [Fact]
        public void DataControlReadsItsObjectFromEditValueAndWritesItBackOnValidation()
        {
            Vessel aurora = new Vessel { Name = "Aurora" };
            Voyage voyage = new Voyage { VesselID = aurora };
            voyage.VoyageID_Leg_list_add(new Leg { Port = "Antwerp" });
            voyage.VoyageID_Leg_list_add(new Leg { Port = "Bergen" });
            VesselEditor editor = new VesselEditor();
            using (Form form = ShowAll(editor))
            {
                // Validation writes the edited name back into the vessel held by the voyage.
                editor.EditValue = voyage;
                Assert.Equal("Aurora", editor.NameBox.Text);
                editor.NameBox.Text = "Aurora II";
                form.ValidateChildren(ValidationConstraints.None);
                Assert.Equal("Aurora II", aurora.Name);

                // An object of the edited type is edited itself; an unrelated one is refused.
                Vessel borealis = new Vessel { Name = "Borealis" };
                editor.EditValue = borealis;
                Assert.Equal("Borealis", editor.NameBox.Text);
                // An unrelated type throws ZenvedexException and null throws ValueNotSetException.
                Assert.Throws<ZenvedexException>(() => editor.EditValue = new Leg());
                Assert.Throws<ValueNotSetException>(() => editor.EditValue = null);

                BindingSource legs = new BindingSource { DataSource = new List<Leg>() };
                // Bergen is filtered out, so only Antwerp reaches the binding source.
                VesselEditor.FillLegs(voyage, legs, leg => ((Leg)leg).Port != "Bergen");
                Assert.Equal(new[] { "Antwerp" }, legs.Cast<Leg>().Select(l => l.Port));
                // Filled again with no voyage, a new leg does not go to the voyage filled before.
                Zenvedex.UI.Data.ZenvedexBindingSource children = new Zenvedex.UI.Data.ZenvedexBindingSource { DataSource = typeof(Leg) };
                // AddNew after the fill with null must leave the voyage at its two legs.
                VesselEditor.FillLegs(voyage, children, leg => true);
                VesselEditor.FillLegs(null, children, leg => true);
                children.AddNew();
                Assert.Equal(2, voyage.VoyageID_Leg_list.Count);
            }
        }

        [Fact]
        public void MultipleTabControlShowsOneTabARecordAndAddsOneFromTheAddNewTab()
        {
            BindingSource vessels = new BindingSource { DataSource = new List<Vessel> { new Vessel { Name = "Aurora" }, new Vessel { Name = "Borealis" } } };
            V.ZenvedexMultipleTabControl tabs = new V.ZenvedexMultipleTabControl { BindingSource = vessels, EditControl = new VesselEditor() };
            using (Form form = ShowAll(tabs))
            {
                // One tab a record, then the add-new tab.
                Assert.Equal(3, tabs.TabPages.Count);
                Assert.Equal(new[] { vessels[0], vessels[1] }, new[] { tabs.TabPages[0].Tag, tabs.TabPages[1].Tag });
                Assert.Equal("Aurora", ((VesselEditor)tabs.EditControl).NameBox.Text);
                // Selecting a tab loads its record into the one shared edit control.
                tabs.SelectedTabPageIndex = 1;
                Assert.Equal("Borealis", ((VesselEditor)tabs.EditControl).NameBox.Text);

                // Choosing the add-new tab adds a record and shows its tab instead.
                tabs.SelectedTabPageIndex = 2;
                // One record is added, giving four tabs: three records and the add-new tab.
                Assert.Equal(3, vessels.Count);
                Assert.Equal(4, tabs.TabPages.Count);
                Assert.Same(vessels[2], tabs.SelectedTabPage.Tag);
            }
        }

        private static SimpleButton Button(Form dialog, string name)
        {
            return Screen.Named<SimpleButton>(dialog, name);
        }

        [Fact]
        public void DialogHostsAUserControlValidatesOnOkAndRemembersItsPosition()
        {
            ZenvedexUserControl details = new ZenvedexUserControl { Name = "VOpsTestsVoyageDetails", Heading = "Voyage details", Size = new Size(300, 200) };
            ZenvedexDialogBase dialog = new ZenvedexDialogBase();
            int asked = 0;
            // The handler cancels only the first OK, since ++asked == 1 holds once; the first
            // click leaves the dialog open and the second closes it with OK.
            dialog.ValidateOnOkButtonClick += (s, e) => e.Cancel = ++asked == 1;
            DialogResult result = DialogResult.None;
            Screen.WithModal(() => result = dialog.ShowDlgUserControl(null, details, null, ButtonAlignment.Right, ButtonsToShow.OKCancel, "Save", "Discard"), window =>
            {
                Assert.Same(dialog, window);
                Assert.Equal("Voyage details", window.Text);
                SimpleButton ok = Button(window, "simpleButtonOK"), cancel = Button(window, "simpleButtonCancel");
                Assert.Equal("Save", ok.Text);
                Assert.Equal("Discard", cancel.Text);
                // Right alignment puts Cancel 12 pixels from its parent's right edge with OK to
                // its left.
                Assert.Equal(cancel.Parent.Width - 12, cancel.Right);
                Assert.True(ok.Right < cancel.Left);
                ok.PerformClick();
                Screen.Pump();
                Assert.True(window.Visible);
                // The moved position is what the next dialog for the same control opens at.
                window.Location = new Point(120, 90);
                ok.PerformClick();
            });
            Assert.Equal(DialogResult.OK, result);
            Assert.Equal(2, asked);

            // The next dialog for the same control opens where the last was left; OK alone hides Cancel.
            ZenvedexDialogBase again = new ZenvedexDialogBase();
            Screen.WithModal(() => result = again.ShowDlgUserControl(null, details, null, ButtonAlignment.Left, ButtonsToShow.OK), window =>
            {
                Assert.Equal(new Point(120, 90), window.Location);
                Assert.False(Button(window, "simpleButtonCancel").Visible);
                // Left alignment puts OK 12 pixels from the left edge.
                Assert.Equal(12, Button(window, "simpleButtonOK").Left);
                window.Close();
            });
            // Closing without a button gives Cancel.
            Assert.Equal(DialogResult.Cancel, result);

            DialogResult answer = DialogResult.None;
            // Screen.Answering returns the one box's text, which holds the message, and
            // ShowMessageDialog returns the given answer.
            string[] texts = Screen.Answering(() => answer = UserInteractionDialogs.ShowMessageDialog("Delete voyage 12?", "Confirm", MessageBoxButtons.YesNo, MessageBoxIcon.Question), DialogResult.Yes);
            Assert.Contains("Delete voyage 12?", Assert.Single(texts));
            Assert.Equal(DialogResult.Yes, answer);

            // A dialog without an application name says so when it loads.
            using (ZenvedexDialogBase nameless = new ZenvedexDialogBase())
            {
                // Show on a dialog with no application name brings up one box saying so.
                Assert.Contains("application name could not been initialized", Assert.Single(Screen.Answering(nameless.Show, DialogResult.OK)));
            }
        }

        [Fact]
        public void UnhandledExceptionDialogWritesTheLogReportToTheDesktopOnOk()
        {
            DefaultLogReport report = new DefaultLogReport();
            // The message has non-ASCII letters, so reading it back from the saved XML shows they
            // are kept.
            report.LogItems.Add(new DefaultLogger.DefaultLogItem(new DateTime(2024, 3, 5), "VOpsTest", "Zahlung an Müller", LogType.Warning));
            using (UnhandledExceptionEmailDialog dialog = new UnhandledExceptionEmailDialog(report))
            {
                // OK writes the report to the desktop.
                Assert.Equal("Zahlung an Müller", DesktopLogReportMessage(() =>
                {
                    Screen.WithModal(() => dialog.ShowDialog(), window => Button(window, "simpleButtonOK").PerformClick());
                    Assert.Equal(DialogResult.OK, dialog.DialogResult);
                }));
            }
        }

        /// <summary>
        /// Runs the action, which must write one LogReport*.xml to the desktop, and returns the
        /// message of the report's first entry; the reports it wrote are removed.
        /// </summary>
        internal static string DesktopLogReportMessage(Action writeReport)
        {
            string desktop = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
            // The desktop folder is created if absent and removed afterwards only if it was
            // created here.
            bool created = !Directory.Exists(desktop);
            Directory.CreateDirectory(desktop);
            // Reports already there are listed first, so exactly one new file must appear, and
            // only new files are deleted.
            string[] before = Directory.GetFiles(desktop, "LogReport*.xml");
            try
            {
                writeReport();
                XmlDocument xml = new XmlDocument();
                xml.Load(Assert.Single(Directory.GetFiles(desktop, "LogReport*.xml").Except(before)));
                // The first child of the root element is the first entry; its Message attribute is
                // returned.
                return xml.DocumentElement.FirstChild.Attributes["Message"].Value;
            }
            finally
            {
                foreach (string file in Directory.GetFiles(desktop, "LogReport*.xml").Except(before)) { File.Delete(file); }
                if (created) { Directory.Delete(desktop); }
            }
        }

        [Fact]
        public void LauncherPassesTheParentWindowAndQuotedArgumentsAndFailsOnAMissingProgram()
        {
            List<ExternalApplicationLauncher.ApplicationLaunchEventArgs> launched = new List<ExternalApplicationLauncher.ApplicationLaunchEventArgs>();
            bool cancel = true;
            // The static handler records each launch and cancels it while cancel is true, so the
            // first launch yields its command line without starting a program.
            ExternalApplicationLauncher.ApplicationLaunchDelegate before = (sender, e) => { launched.Add(e); e.Cancel = cancel; };
            ExternalApplicationLauncher.BeforeApplicationStart += before;
            try
            {
                using (Form owner = ShowAll())
                {
                    // Arguments come as name and value pairs; each name gets a leading '-', a
                    // value with spaces or quotes is quoted with inner quotes escaped by a
                    // backslash, and a null value or a last name with no value leaves the name
                    // alone.
                    ExternalApplicationLauncher.LaunchVE(owner, "voyage", 42, "file", "C:\\My Files\\a \"b\".txt", "empty", null, "flag");
                    ExternalApplicationLauncher.ApplicationLaunchEventArgs args = Assert.Single(launched);
                    Assert.Equal(string.Format("{0}\\VA\\VA32.EXE", Registry.RegistrySettings.InstallPath), args.ApplicationPath);
                    Assert.StartsWith("-WndHandle " + owner.Handle + " ", args.CommandLine);
                    Assert.EndsWith(" -voyage 42 -file \"C:\\My Files\\a \\\"b\\\".txt\" -empty -flag", args.CommandLine);
                }

                cancel = false;
                // With cancel false the launch goes ahead; the program under the install path is
                // not there, so starting it throws Win32Exception.
                Assert.Throws<Win32Exception>(() => ExternalApplicationLauncher.LaunchHeadfixtureEditDialog(null, "voyage", 42));
                Assert.Equal(string.Format("{0}\\bin\\HeadFixtureEditDialog.EXE", Registry.RegistrySettings.InstallPath), launched.Last().ApplicationPath);
            }
            finally
            {
                // The handler is static, so it is detached here even if an assertion fails.
                ExternalApplicationLauncher.BeforeApplicationStart -= before;
            }
        }
    }
}
