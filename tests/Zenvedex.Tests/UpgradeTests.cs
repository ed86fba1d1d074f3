/*
 * Runs the upgrade wizard end to end against the client database and the fixture's server. Each
 * test opens the wizard from the main window on the Behind profile written in the constructor,
 * picks an upgrade type with Options, confirms with Start, waits for the end with Summary, then
 * checks the client row and tables through ODBC. The constructor and Dispose put the client back
 * at release 1 with no upgrade running and no vessel table, and each test gets fresh package and
 * extract folders. InUpgradeWindow always closes the wizard with Yes, so a run left going is
 * stopped.
 */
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
    /// <summary>
    /// 006 the upgrade wizard (ReleaseMain and its pages) against the client database and the release
    /// server stand-in: generate, download and apply a package, then its summary.
    /// </summary>
    public class UpgradeTests : IClassFixture<ReleaseServerFixture>, IDisposable
    {
        /// <summary>
        /// Every Sql call opens its own connection with this string, so no connection outlives a
        /// call.
        /// </summary>
        private const string Dsn = "DSN=ReleaseClient;Uid=release;Pwd=release";
        private readonly ReleaseServerFixture server;
        /// <summary>
        /// Generated packages land here, since the profile's package path is set to it.
        /// </summary>
        private readonly TempFolder packages = new TempFolder();
        /// <summary>
        /// Given to the options page as the extract path; the upgrade log is written here.
        /// </summary>
        private readonly TempFolder extract = new TempFolder();

        public UpgradeTests(ReleaseServerFixture server)
        {
            this.server = server;
            // Clears any profile left over, so Behind is the only profile and row 0.
            File.Delete(Util.ProfilesFilePath);
            // The client is at release 1, with no upgrade running and none of the releases' tables.
            Sql("UPDATE release_client SET current_release = 1, upgrade_in_progress = 'N', last_update_time = now() WHERE client_guid = ?", ReleaseServerFixture.UpgradableClient);
            // Dropped so the release scripts create the table themselves.
            Sql("DROP TABLE IF EXISTS vessel");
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
            // Undoes what a test left, e.g. a client moved on to release 3.
            Sql("UPDATE release_client SET current_release = 1, upgrade_in_progress = 'N' WHERE client_guid = ?", ReleaseServerFixture.UpgradableClient);
            Sql("DROP TABLE IF EXISTS vessel");
            packages.Dispose();
            extract.Dispose();
        }

        /// <summary>
        /// Parameters fill the ? marks in the order given; ExecuteScalar returns the first column
        /// of the first row, or null when there is none, so the same helper serves updates too.
        /// </summary>
        private static object Sql(string text, params object[] values)
        {
            using (OdbcConnection connection = new OdbcConnection(Dsn))
            using (OdbcCommand command = new OdbcCommand(text, connection))
            {
                connection.Open();
                foreach (object value in values)
                {
                    command.Parameters.Add(new OdbcParameter { Value = value });
                }
                return command.ExecuteScalar();
            }
        }

        private static int Release()
        {
            // Converts the scalar, whatever number type the driver hands back, to int.
            return Convert.ToInt32(Sql("SELECT current_release FROM release_client WHERE client_guid = ?", ReleaseServerFixture.UpgradableClient));
        }

        /// <summary>Opens the upgrade window from the main window and hands it to drive.</summary>
        private static void InUpgradeWindow(Action<Form> drive)
        {
            // The main window is disposed once the wizard has been handled.
            using (BaseForm window = ReleaseManagerTests.MainWindow())
            {
                ReleaseProfileTests.Upgrade(window, wizard =>
                {
                    try
                    {
                        drive(wizard);
                    }
                    finally
                    {
                        // Closing during a run asks first: the answer Yes stops it.
                        Screen.Answering(wizard.Close, DialogResult.Yes);
                    }
                });
            }
        }

        /// <summary>
        /// Single throws when no button, or more than one, has this text.
        /// </summary>
        private static Button Button(Form wizard, string text)
        {
            return Screen.All<Button>(wizard).Single(b => b.Text == text);
        }

        /// <summary>Chooses the upgrade type and folders on the options page.</summary>
        private void Options(Form wizard, string choice, string packageFile)
        {
            ((RadioButton)Screen.Named<Control>(wizard, choice)).Checked = true;
            // Pumped so the choice's effect on the path fields has happened before Enabled is
            // read.
            Screen.Pump();
            Control extractPath = Screen.Named<Control>(wizard, "btnEditExtractPath");
            Control packagePath = Screen.Named<Control>(wizard, "btnEditPackagePath");
            // The extract path is only set when this choice enables it.
            if (extractPath.Enabled)
            {
                extractPath.Text = extract.Path;
            }
            if (packageFile != null)
            {
                // Focus moves in and out of the package path so its leave handling reads the file;
                // the apply test then finds the target release filled in.
                packagePath.Focus();
                packagePath.Text = packageFile;
                extractPath.Focus();
                Screen.Pump();
            }
        }

        /// <summary>Next on the options page, confirmed; returns the question asked.</summary>
        private static string Start(Form wizard)
        {
            // Answering returns the texts of the message boxes shown; Single asserts exactly one
            // question was asked.
            return Screen.Answering(() => Button(wizard, "&Next >").PerformClick(), DialogResult.Yes).Single();
        }

        /// <summary>Waits for the status page to let Next go, then shows the summary and returns its status.</summary>
        private static string Summary(Form wizard)
        {
            Button next = Button(wizard, "&Next >");
            // Waits at most 1200 × 50 ms = 60 s; an enabled Next marks the end of the run.
            for (int i = 0; i < 1200 && !next.Enabled; i++)
            {
                System.Threading.Thread.Sleep(50);
                Screen.Pump();
            }
            Assert.True(next.Enabled, "The upgrade did not end: " + Screen.Texts(wizard));
            // Next on the status page opens the summary page, whose status label is returned.
            next.PerformClick();
            Screen.Pump();
            return Screen.Named<Control>(wizard, "lblStatus").Text;
        }

        [Fact]
        public void GenerateDownloadsThePackageAndApplyRunsItsScriptsOnTheClientDatabase()
        {
            InUpgradeWindow(wizard =>
            {
                Options(wizard, "rBtnGenerate", null);
                // Generate only builds and downloads the package, so the client stays at release
                // 1.
                Assert.Contains("generate release from 2 to 3", Start(wizard));
                Assert.Equal("Completed successfully", Summary(wizard));
            });
            string package = Directory.GetFiles(packages.Path, "*.zip").Single();
            Assert.Equal(1, Release());

            InUpgradeWindow(wizard =>
            {
                // Applies the zip the first run downloaded.
                Options(wizard, "rBtnApply", package);
                Assert.Equal("3", Screen.Named<Control>(wizard, "txtPackageToRelease").Text);
                Assert.Contains("Are you sure you want to apply release 2 to 3?", Start(wizard));
                Assert.Equal("Completed successfully", Summary(wizard));
            });
            Assert.Equal(3, Release());
            // A finished run clears the in-progress flag, and the script's row is in the vessel
            // table.
            Assert.Equal("N", Sql("SELECT upgrade_in_progress FROM release_client WHERE client_guid = ?", ReleaseServerFixture.UpgradableClient));
            Assert.Equal(1L, Convert.ToInt64(Sql("SELECT count(*) FROM vessel WHERE capacity_teu = 4500")));
        }

        [Fact]
        public void GenerateAndApplyDoesBothAndAFailingScriptEndsWithErrors()
        {
            // A table the release 2 script cannot fill makes it fail.
            Sql("CREATE TABLE vessel (unrelated integer)");
            InUpgradeWindow(wizard =>
            {
                // Generate and apply in one run.
                Options(wizard, "rBtnGeneratenApply", null);
                Start(wizard);
                Assert.Equal("Completed with errors", Summary(wizard));
                DevExpress.XtraGrid.Views.Grid.GridView steps = Screen.All<Zenvedex.ReleaseManager.Client.Controls.UpgradeSummaryGridControl>(wizard).Single().BaseGridView;
                // Single asserts that exactly one step ended with the error status.
                UpgradeSummaryDTO failed = Enumerable.Range(0, steps.RowCount).Select(i => (UpgradeSummaryDTO)steps.GetRow(i)).Single(step => step.Status == (int)Zenvedex.ReleaseManager.Client.Enums.ReleaseEnums.Status.ErrorOccured);
                Assert.Contains("001_vessel.sql", failed.Step);
            });
            // A failed run leaves the release where it was and clears the in-progress flag.
            Assert.Equal(1, Release());
            Assert.Equal("N", Sql("SELECT upgrade_in_progress FROM release_client WHERE client_guid = ?", ReleaseServerFixture.UpgradableClient));

            // Without the blocking table the same run succeeds.
            Sql("DROP TABLE vessel");
            InUpgradeWindow(wizard =>
            {
                Options(wizard, "rBtnGeneratenApply", null);
                Start(wizard);
                Assert.Equal("Completed successfully", Summary(wizard));
            });
            Assert.Equal(3, Release());
        }

        [Fact]
        public void OptionsPageRefusesAFileThatIsNotAPackageAndAWrongReleaseRange()
        {
            string notAPackage = Path.Combine(packages.Path, "notes.txt");
            File.WriteAllText(notAPackage, "not a package");
            InUpgradeWindow(wizard =>
            {
                Options(wizard, "rBtnApply", notAPackage);
                // No question is expected here; the page just refuses to move on.
                Button(wizard, "&Next >").PerformClick();
                Screen.Pump();
                Assert.True(Screen.Named<Control>(wizard, "btnEditPackagePath").Visible, "The options page must stay.");

                // A from release above the to release must be refused too.
                Options(wizard, "rBtnGenerate", null);
                Screen.Named<Control>(wizard, "txtFromRelease").Text = "3";
                Screen.Named<Control>(wizard, "txtToRelease").Text = "2";
                Button(wizard, "&Next >").PerformClick();
                Screen.Pump();
                Assert.True(Screen.Named<Control>(wizard, "txtFromRelease").Visible, "The options page must stay.");
            });
            // No refused option ran anything.
            Assert.Equal(1, Release());
        }

        [Fact]
        public void ApplyWaitsWhileAnotherUpgradeIsRecentAndGoesOnOnceItIsStale()
        {
            // A fresh in-progress flag, as another running upgrade would leave it.
            Sql("UPDATE release_client SET upgrade_in_progress = 'Y', last_update_time = now() WHERE client_guid = ?", ReleaseServerFixture.UpgradableClient);
            InUpgradeWindow(wizard =>
            {
                Options(wizard, "rBtnGeneratenApply", null);
                // The wait message is answered OK and returned.
                string[] said = Screen.Answering(() => Button(wizard, "&Next >").PerformClick(), DialogResult.OK);
                Assert.Contains("Upgrade might be in progress. Please try again later.", said.Single());

                // Older than the server's upgrade duration (30 minutes): the flag is stale.
                Sql("UPDATE release_client SET last_update_time = now() - interval '31 minutes' WHERE client_guid = ?", ReleaseServerFixture.UpgradableClient);
                // With the flag stale the same Next goes ahead.
                Assert.Contains("generate and apply release from 2 to 3", Start(wizard));
                Assert.Equal("Completed successfully", Summary(wizard));
            });
            Assert.Equal(3, Release());
        }

        [Fact]
        public void ClosingTheWindowDuringARunAsksFirst()
        {
            InUpgradeWindow(wizard =>
            {
                Options(wizard, "rBtnGenerate", null);
                Start(wizard);
                // Answering No keeps the run going, and the wizard stays open to finish.
                string[] asked = Screen.Answering(wizard.Close, DialogResult.No);
                Assert.Contains("The upgrade is in progress. Do you want to stop the upgrade?", Assert.Single(asked));
                Assert.False(wizard.IsDisposed);
                Assert.Equal("Completed successfully", Summary(wizard));
            });
        }

        [Fact]
        public void ShowLogFileHandsTheUpgradeLogToXdgOpenAndLaterErrorsGoToTheDefaultLog()
        {
            using (TempFolder programs = new TempFolder())
            {
                // An xdg-open that notes the file it is asked to open.
                string opened = programs.File("opened");
                // The script writes its first argument, the file asked for, into the opened file.
                File.WriteAllText(programs.File("xdg-open"), "#!/bin/sh\necho \"$1\" > '" + opened + "'\n");
                // Made executable and waited for before any use.
                Process.Start("chmod", "+x " + programs.File("xdg-open")).WaitForExit();
                string path = Environment.GetEnvironmentVariable("PATH");
                // Put first on the path so this script is found before any system one; restored in
                // finally.
                Environment.SetEnvironmentVariable("PATH", programs.Path + ":" + path);
                try
                {
                    InUpgradeWindow(wizard =>
                    {
                        Options(wizard, "rBtnGeneratenApply", null);
                        Start(wizard);
                        Assert.Equal("Completed successfully", Summary(wizard));
                        Control link = Screen.Named<Control>(wizard, "hyperLinkShowLogFile");
                        // OnClick is protected, so it is invoked through reflection; Empty asserts
                        // no message box appeared.
                        Assert.Empty(Screen.Answering(() => typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(link, new object[] { EventArgs.Empty }), DialogResult.OK));
                    });
                    // The script runs as its own process, so its output is waited for, at most 100
                    // × 50 ms = 5 s.
                    for (int i = 0; i < 100 && !File.Exists(opened); i++)
                    {
                        System.Threading.Thread.Sleep(50);
                    }
                    string upgradeLog = Directory.GetFiles(extract.Path, "ReleaseManager_Upgrade_*.log").Single();
                    Assert.Equal(upgradeLog, File.ReadAllText(opened).Trim());

                    // A package that cannot be read: 009 logs the error with no path of its own.
                    string notAPackage = packages.File("notes.txt");
                    File.WriteAllText(notAPackage, "not a package");
                    // The lengths and error counts are taken before the call so only its own
                    // logging is measured.
                    long upgradeLogLength = new FileInfo(upgradeLog).Length;
                    int errors = Regex.Matches(ReleaseManagerLibrariesTests.ReadShared(ReleaseManagerConstants.DefaultLogPath), "ERROR PackageManager").Count;
                    Assert.Null(PackageManager.Instance.GetPackageFileFromToRelease(notAPackage, "key"));
                    Assert.Equal(upgradeLogLength, new FileInfo(upgradeLog).Length);
                    // Exactly one more error line in the default log, and none in the upgrade log.
                    Assert.Equal(errors + 1, Regex.Matches(ReleaseManagerLibrariesTests.ReadShared(ReleaseManagerConstants.DefaultLogPath), "ERROR PackageManager").Count);
                }
                finally
                {
                    Environment.SetEnvironmentVariable("PATH", path);
                }
            }
        }
    }
}
