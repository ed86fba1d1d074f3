/*
 * Tests the Release Manager client: the Program entry point and main window, the Add Profile
 * screen's own validation, deleting and refreshing profiles, the help and about items, and the
 * Util store that saves profiles to a file with encrypted passwords. Helpers here build a sample
 * profile, open the main window, reach the profile grid and read a field's validation text, and
 * the screen tests reuse them. The constructor and Dispose delete the profile file, so each test
 * begins and ends with no profiles saved.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraEditors.DXErrorProvider;
using Xunit;
using Zenvedex.nTier.VOps.Client.UIFramework.Dialogs;
using Zenvedex.ReleaseManager.Client;
using Zenvedex.ReleaseManager.Client.Controls;
using Zenvedex.ReleaseManager.Client.DTO;

namespace Zenvedex.Tests
{
    /// <summary>006 the Release Manager: its main window, profile list and profile screens.</summary>
    public class ReleaseManagerTests : IDisposable
    {
        public ReleaseManagerTests()
        {
            File.Delete(Util.ProfilesFilePath);
        }

        public void Dispose()
        {
            File.Delete(Util.ProfilesFilePath);
        }

        /// <summary>
        /// Sample profile with a fresh ClientID on each call. The password contains ';', and the
        /// round-trip test checks that it comes back whole.
        /// </summary>
        internal static ReleaseProfileDTO Profile(string name)
        {
            return new ReleaseProfileDTO
            {
                ProfileName = name, ClientID = Guid.NewGuid().ToString(), DataSourceName = "ReleaseClient",
                SQLServerUserName = "release", SQLServerUserPassword = "secret;pw", ReleaseServer = "http://127.0.0.1:1/ReleaseService.svc",
                PackagePath = Path.GetTempPath(), UseProxy = "No", AutoDetectProxy = "No", UserProxyAuth = "No"
            };
        }

        /// <summary>The main window as Program builds it.</summary>
        internal static BaseForm MainWindow()
        {
            BaseForm form = new BaseForm();
            form.AddControl(new ReleaseSystemMain());
            form.Text = "Release Manager";
            // Showing the form and pumping messages let it finish loading, so the grid already
            // lists the stored profiles when it is returned.
            form.Show();
            Screen.Pump();
            return form;
        }

        internal static DevExpress.XtraGrid.Views.Grid.GridView Profiles(Form window)
        {
            return Screen.All<ReleaseSystemMain>(window).Single().GridControl.BaseGridView;
        }

        /// <summary>
        /// Reads the private dxErrorProvider field of the single ProfileManager through reflection
        /// and returns the error text shown for the named field.
        /// </summary>
        internal static string Error(Form window, string field)
        {
            ProfileManager manager = Screen.All<ProfileManager>(window).Single();
            DXErrorProvider errors = (DXErrorProvider)typeof(ProfileManager).GetField("dxErrorProvider", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(manager);
            return Screen.ErrorShown(errors, Screen.Named<Control>(window, field));
        }

        [Fact]
        public void ProgramOpensTheMainWindowWithAnEmptyProfileGridAndExitCloses()
        {
            // Main is private and static, so it is reached by reflection on the Program type named
            // by its full name.
            MethodInfo main = typeof(ReleaseSystemMain).Assembly.GetType("Zenvedex.ReleaseManager.Client.Program").GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static);
            Screen.WithWindows(false, () => main.Invoke(null, null), window =>
            {
                Assert.Equal("Release Manager", window.Text);
                Assert.Equal(0, Profiles(window).RowCount);
                Assert.True(Screen.BarItem(window, "&Add Profile").Enabled);
                // With no profiles in the grid, every item that needs a selected row is disabled.
                foreach (string caption in new[] { "&Edit Profile", "Dup&licate Profile", "&Delete Profile", "&VesselOps Upgrade" })
                {
                    Assert.False(Screen.BarItem(window, caption).Enabled, caption);
                }
                Screen.BarItem(window, "E&xit").PerformClick();
            });
        }

        [Fact]
        public void AddProfileOpensTheProfileScreenWhichChecksItsOwnFields()
        {
            using (BaseForm window = MainWindow())
            {
                Screen.WithModal(() => Screen.BarItem(window, "&Add Profile").PerformClick(), dialog =>
                {
                    Assert.Equal("Add Profile", dialog.Text);
                    Screen.BarItem(dialog, "&Save").PerformClick();
                    Screen.Pump();
                    Assert.Equal("Profile name cannot be empty.", Error(dialog, "txtProfileName"));
                    Assert.Equal("User name cannot be empty.", Error(dialog, "txtAdminUser"));
                    Assert.Equal("Data Source name cannot be empty.", Error(dialog, "txtDSNName"));
                    // A failed validation writes no profile file.
                    Assert.False(File.Exists(Util.ProfilesFilePath));
                    dialog.Close();
                });
            }
        }

        [Fact]
        public void DeleteAfterConfirmationRemovesTheProfileAndRefreshReloads()
        {
            Util.Instance.CreateProfile(Profile("Alpha"));
            using (BaseForm window = MainWindow())
            {
                Assert.Equal(1, Profiles(window).RowCount);
                Util.Instance.CreateProfile(Profile("Beta"));
                // Refresh picks up Beta, which was stored after the window had loaded.
                Screen.BarItem(window, "&Refresh").PerformClick();
                Assert.Equal(2, Profiles(window).RowCount);

                Screen.ClickRow(Profiles(window), 0);
                // Selecting row 0 picks Alpha, and the single confirmation is answered Yes.
                string[] asked = Screen.Answering(() => Screen.BarItem(window, "&Delete Profile").PerformClick(), DialogResult.Yes);
                Assert.Contains("Are you sure you want to delete 'Alpha' profile?", Assert.Single(asked));
                Assert.Equal(new[] { "Beta" }, Util.Instance.GetAllReleaseProfile().Select(p => p.ProfileName));
                Assert.Equal(1, Profiles(window).RowCount);
                Assert.Equal("Beta", ((ReleaseProfileDTO)Profiles(window).GetRow(0)).ProfileName);
            }
        }

        [Fact]
        public void HelpSaysWhenItsFileIsMissingAndAboutOpensTheAboutBox()
        {
            using (BaseForm window = MainWindow())
            {
                // Help has no file on this host, so it shows one message, which is answered OK.
                string[] asked = Screen.Answering(() => Screen.BarItem(window, "View &Help").PerformClick(), DialogResult.OK);
                Assert.Contains("Help file not found.", Assert.Single(asked));

                Screen.WithModal(() => Screen.BarItem(window, "&About").PerformClick(), about =>
                {
                    Assert.StartsWith("About", about.Text);
                    about.Close();
                });
            }
        }

        [Fact]
        public void ProfilesRoundTripThroughTheProfileFileWithEncryptedPasswords()
        {
            Util.Instance.CreateProfile(Profile("Main"));
            ReleaseProfileDTO renamed = Util.Instance.GetAllReleaseProfile().Single();
            // The password comes back decrypted, yet it does not appear in plain form in the file.
            Assert.Equal("secret;pw", renamed.SQLServerUserPassword);
            Assert.DoesNotContain("secret;pw", File.ReadAllText(Util.ProfilesFilePath));

            renamed.ProfileName = "Main vessel";
            // The old name is passed as "MAIN" while the stored one is "Main". The rename still
            // replaces that entry, so the lookup ignores case, and the renamed profile keeps first
            // place.
            Util.Instance.UpdateProfile(renamed, "MAIN");
            Util.Instance.CreateProfile(Profile("Other"));
            Assert.Equal(new[] { "Main vessel", "Other" }, Util.Instance.GetAllReleaseProfile().Select(p => p.ProfileName));

            Util.Instance.DeleteProfile(renamed);
            Assert.Equal(new[] { "Other" }, Util.Instance.GetAllReleaseProfile().Select(p => p.ProfileName));
        }
    }
}
