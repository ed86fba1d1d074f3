using System;
using System.Data.Odbc;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Xunit;
using Zenvedex.nTier.VOps.Client.UIFramework.Dialogs;
using Zenvedex.ReleaseManager.Client;
using Zenvedex.ReleaseManager.Client.DTO;
using Zenvedex.ReleaseManager.Packaging;

namespace Zenvedex.Tests
{
    /// <summary>006 the upgrade's log file after the upgrade: shown with the desktop's program, and left for the default log.</summary>
    public class ReleaseManagerMendTests : IClassFixture<ReleaseServerFixture>, IDisposable
    {
        private readonly TempFolder packages = new TempFolder();
        private readonly TempFolder programs = new TempFolder();

        public ReleaseManagerMendTests(ReleaseServerFixture server)
        {
            File.Delete(Util.ProfilesFilePath);
            Reset();
            ReleaseProfileDTO profile = ReleaseManagerTests.Profile("Behind");
            profile.ClientID = ReleaseServerFixture.UpgradableClient;
            profile.SQLServerUserPassword = "release";
            profile.ReleaseServer = server.Address;
            profile.PackagePath = packages.Path;
            Util.Instance.CreateProfile(profile);
        }

        public void Dispose()
        {
            File.Delete(Util.ProfilesFilePath);
            Reset();
            packages.Dispose();
            programs.Dispose();
        }

        /// <summary>The client at release 1, with no upgrade running and none of the releases' tables.</summary>
        private static void Reset()
        {
            using (OdbcConnection connection = new OdbcConnection("DSN=ReleaseClient;Uid=release;Pwd=release"))
            using (OdbcCommand command = new OdbcCommand("UPDATE release_client SET current_release = 1, upgrade_in_progress = 'N' WHERE client_guid = ?; DROP TABLE IF EXISTS vessel", connection))
            {
                connection.Open();
                command.Parameters.Add(new OdbcParameter { Value = ReleaseServerFixture.UpgradableClient });
                command.ExecuteNonQuery();
            }
        }

        private static string ReadShared(string path)
        {
            using (StreamReader reader = new StreamReader(new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
            {
                return reader.ReadToEnd();
            }
        }

        [Fact]
        public void ShowLogFileHandsTheUpgradeLogToXdgOpenAndLaterErrorsGoToTheDefaultLog()
        {
            // An xdg-open that notes the file it is asked to open.
            string opened = programs.File("opened");
            File.WriteAllText(programs.File("xdg-open"), "#!/bin/sh\necho \"$1\" > '" + opened + "'\n");
            Process.Start("chmod", "+x " + programs.File("xdg-open")).WaitForExit();
            string path = Environment.GetEnvironmentVariable("PATH");
            Environment.SetEnvironmentVariable("PATH", programs.Path + ":" + path);
            try
            {
                using (BaseForm window = ReleaseManagerTests.MainWindow())
                {
                    ReleaseProfileTests.Upgrade(window, wizard =>
                    {
                        ((RadioButton)Screen.Named<Control>(wizard, "rBtnGeneratenApply")).Checked = true;
                        Screen.Named<Control>(wizard, "btnEditExtractPath").Text = packages.Path;
                        Button next = Screen.All<Button>(wizard).Single(b => b.Text == "&Next >");
                        Screen.Answering(next.PerformClick, DialogResult.Yes);
                        for (int i = 0; i < 1200 && !next.Enabled; i++)
                        {
                            System.Threading.Thread.Sleep(50);
                            Screen.Pump();
                        }
                        next.PerformClick();
                        Screen.Pump();
                        Assert.Equal("Completed successfully", Screen.Named<Control>(wizard, "lblStatus").Text);
                        Control link = Screen.Named<Control>(wizard, "hyperLinkShowLogFile");
                        Assert.Empty(Screen.Answering(() => typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(link, new object[] { EventArgs.Empty }), DialogResult.OK));
                        wizard.Close();
                    });
                }
                for (int i = 0; i < 100 && !File.Exists(opened); i++)
                {
                    System.Threading.Thread.Sleep(50);
                }
                string upgradeLog = Directory.GetFiles(packages.Path, "ReleaseManager_Upgrade_*.log").Single();
                Assert.Equal(upgradeLog, File.ReadAllText(opened).Trim());

                // A package that cannot be read: 009 logs the error with no path of its own.
                string notAPackage = packages.File("notes.txt");
                File.WriteAllText(notAPackage, "not a package");
                long upgradeLogLength = new FileInfo(upgradeLog).Length;
                int errors = Regex.Matches(ReadShared(ReleaseManagerConstants.DefaultLogPath), "ERROR PackageManager").Count;
                Assert.Null(PackageManager.Instance.GetPackageFileFromToRelease(notAPackage, "key"));
                Assert.Equal(upgradeLogLength, new FileInfo(upgradeLog).Length);
                Assert.Equal(errors + 1, Regex.Matches(ReadShared(ReleaseManagerConstants.DefaultLogPath), "ERROR PackageManager").Count);
            }
            finally
            {
                Environment.SetEnvironmentVariable("PATH", path);
            }
        }
    }
}
