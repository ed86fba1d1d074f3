/*
 * Drives the Release Manager's WinForms and DevExpress screens as they show on the test host: the
 * Add Profile dialog's label layout, error icons, focus and key handling, and the filter row of
 * the profile grid. Each test opens the main window through ReleaseManagerTests.MainWindow and
 * works it with the Screen helpers. The class fixture supplies the release server address used to
 * fill the server box. The profile file is deleted before and after each test, so every test
 * starts with no saved profiles.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using Xunit;
using Zenvedex.nTier.VOps.Client.UIFramework.Dialogs;
using Zenvedex.ReleaseManager.Client;
using Zenvedex.ReleaseManager.Client.Controls;
using Zenvedex.ReleaseManager.Client.DTO;

namespace Zenvedex.Tests
{
    /// <summary>006's screens as they show on this host: the profile screen's layout and keys, the grid's filter row.</summary>
    public class ReleaseManagerScreenTests : IClassFixture<ReleaseServerFixture>, IDisposable
    {
        private readonly ReleaseServerFixture server;

        /// <summary>
        /// xUnit builds a new instance for every test, so this delete and the one in Dispose run
        /// around each test.
        /// </summary>
        public ReleaseManagerScreenTests(ReleaseServerFixture server)
        {
            this.server = server;
            File.Delete(Util.ProfilesFilePath);
        }

        public void Dispose()
        {
            File.Delete(Util.ProfilesFilePath);
        }

        /// <summary>
        /// Opens Add Profile modally and runs the given steps. It then always closes the dialog,
        /// answering No to the message boxes the close raises, so a failing assertion does not
        /// leave the modal open.
        /// </summary>
        private static void InAddProfile(Action<Form> drive)
        {
            using (BaseForm window = ReleaseManagerTests.MainWindow())
            {
                Screen.WithModal(() => Screen.BarItem(window, "&Add Profile").PerformClick(), dialog =>
                {
                    try
                    {
                        drive(dialog);
                    }
                    finally
                    {
                        Screen.Answering(dialog.Close, DialogResult.No, DialogResult.No);
                    }
                });
            }
        }

        [Fact]
        public void ProfileScreenLabelsEndBeforeTheirBoxesAndTheProxyErrorIconsShow()
        {
            InAddProfile(dialog =>
            {
                // The comparisons are strict, so a label that touches or overlaps its box fails.
                Assert.True(Screen.Named<Control>(dialog, "lblUserName").Right < Screen.Named<Control>(dialog, "txtAdminUser").Left);
                Assert.True(Screen.Named<Control>(dialog, "labelControl1").Right < Screen.Named<Control>(dialog, "chkUseProxyAuth").Left);

                // Values and fields are paired by index, so "Screens" goes to txtProfileName and
                // server.Address goes to txtReleaseServer.
                string[] values = { "Screens", "ReleaseClient", "release", "release", ReleaseServerFixture.UpgradableClient, server.Address, Path.GetTempPath() };
                string[] fields = { "txtProfileName", "txtDSNName", "txtAdminUser", "txtPassword", "txtClientId", "txtReleaseServer", "txtDefaultPath" };
                for (int i = 0; i < fields.Length; i++)
                {
                    Screen.Named<Control>(dialog, fields[i]).Text = values[i];
                }
                // The proxy box is checked while its port is left empty, so Save stops on the
                // proxy port error.
                Screen.Named<CheckEdit>(dialog, "chkUserProxy").Checked = true;
                Screen.BarItem(dialog, "&Save").PerformClick();
                Screen.Pump();
                Assert.Equal("Proxy port cannot be empty.", ReleaseManagerTests.Error(dialog, "txtProxyPort"));
                Rectangle screen = dialog.RectangleToScreen(dialog.ClientRectangle);
                // Error icons are found by the type name ErrorWindow, and only visible ones are
                // kept.
                Control[] icons = Screen.All<Control>(dialog).Where(c => c.GetType().Name == "ErrorWindow" && c.Visible).ToArray();
                Assert.Equal(2, icons.Count(icon => icon.Parent.Name == "gBoxProxyDetails"));
                foreach (Control icon in icons)
                {
                    // Each icon's bounds are converted to screen coordinates and must lie inside
                    // the dialog's client area. The failure message shows both rectangles.
                    Assert.True(screen.Contains(icon.Parent.RectangleToScreen(icon.Bounds)), icon.Parent.RectangleToScreen(icon.Bounds) + " outside " + screen);
                }
            });
        }

        [Fact]
        public void ProfileScreenOpensInTheNameBoxAndLettersWithoutAltTriggerNoBarItem()
        {
            InAddProfile(dialog =>
            {
                Assert.True(Screen.Named<Control>(dialog, "txtProfileName").ContainsFocus, "The name box must have the focus.");
                Screen.Named<Control>(dialog, "chkUserProxy").Select();
                Screen.Pump();
                // "s" typed on the check box, as the message loop hands it on (WM_CHAR): &Save must not run.
                Control focused = Screen.All<Control>(dialog).Single(c => c.Focused);
                Message typed = Message.Create(focused.Handle, 0x102, (IntPtr)'s', IntPtr.Zero);
                focused.PreProcessMessage(ref typed);
                Screen.Pump();
                // An empty error on the name box shows that Save's validation did not run.
                Assert.Equal("", ReleaseManagerTests.Error(dialog, "txtProfileName"));
            });
        }

        [Fact]
        public void EnableFilterShowsAFilterRowThatFiltersTheRows()
        {
            Util.Instance.CreateProfile(ReleaseManagerTests.Profile("Alpha"));
            Util.Instance.CreateProfile(ReleaseManagerTests.Profile("Beta"));
            using (BaseForm window = ReleaseManagerTests.MainWindow())
            {
                PopupMenu menu = Screen.All<ReleaseSystemMain>(window).Single().GridControl.PopupContextMenu;
                BarItem filter = menu.ItemLinks.Cast<BarItemLink>().Single(link => link.Caption.EndsWith(" Filter")).Item;
                // The same item toggles the filter. If its caption reads Disable, the filter is
                // already on, so it is switched off first and the next click turns it on.
                if (filter.Caption == "&Disable Filter")
                {
                    filter.PerformClick();
                }
                filter.PerformClick();
                Screen.Pump();
                DataGridView filterRow = Screen.Named<DataGridView>(window, "autoFilterRow");
                Assert.True(filterRow.Visible);
                filterRow.CurrentCell = filterRow.Rows[0].Cells[0];
                filterRow.BeginEdit(true);
                // Typing "b" keeps Beta and drops Alpha. The lower-case "b" matches "Beta", so the
                // filter ignores case.
                filterRow.EditingControl.Text = "b";
                Screen.Pump();
                Assert.Equal(new[] { "Beta" }, Enumerable.Range(0, ReleaseManagerTests.Profiles(window).RowCount).Select(row => ((ReleaseProfileDTO)ReleaseManagerTests.Profiles(window).GetRow(row)).ProfileName));
                Assert.Equal(1, Screen.Rows(filterRow.Parent).Rows.Count);
            }
        }
    }
}
