/*
 * Drives the release profile screen through the main window, checking its field checks, saving,
 * editing, duplicating and closing, its proxy settings and the upgrade check against the fixture's
 * server. xUnit builds a new instance for each test, so the constructor and Dispose delete the
 * profiles file and each test starts with no profiles. Save fills every field the screen checks,
 * clicks Save and reads back the message bar. Listen, Relay, Head, Write and Copy together make
 * small HTTP proxies on loopback ports for the proxy test. Upgrade is shared with the upgrade
 * wizard tests, which open the wizard through it.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using Zenvedex.nTier.VOps.Client.UIFramework.Dialogs;
using Zenvedex.ReleaseManager.Client;
using Zenvedex.ReleaseManager.Client.Controls;
using Zenvedex.ReleaseManager.Client.DTO;

namespace Zenvedex.Tests
{
    /// <summary>
    /// 006 profiles against the client database that .ci/run sets up and the release server stand-in:
    /// the profile screen's checks, saving, editing and duplicating, and the upgrade check.
    /// </summary>
    public class ReleaseProfileTests : IClassFixture<ReleaseServerFixture>, IDisposable
    {
        /// <summary>
        /// Shared by every test of the class; only its Address and client ids are used here.
        /// </summary>
        private readonly ReleaseServerFixture server;

        public ReleaseProfileTests(ReleaseServerFixture server)
        {
            this.server = server;
            File.Delete(Util.ProfilesFilePath);
        }

        public void Dispose()
        {
            File.Delete(Util.ProfilesFilePath);
        }

        /// <summary>
        /// Starts from the shared test profile and overrides the client id, database password and
        /// server address so the profile checks pass against this fixture's server.
        /// </summary>
        private ReleaseProfileDTO Profile(string name, string clientId)
        {
            ReleaseProfileDTO profile = ReleaseManagerTests.Profile(name);
            profile.ClientID = clientId;
            profile.SQLServerUserPassword = "release";
            profile.ReleaseServer = server.Address;
            return profile;
        }

        private static void Fill(Form dialog, string field, string text)
        {
            Screen.Named<Control>(dialog, field).Text = text;
        }

        /// <summary>Fills the profile screen, saves, and returns the message bar's text.</summary>
        private static string Save(Form dialog, string name, string clientId, string dsn, string password, string releaseServer)
        {
            // The admin user and default path are fixed; only the values a test varies are
            // parameters.
            Fill(dialog, "txtProfileName", name);
            Fill(dialog, "txtClientId", clientId);
            Fill(dialog, "txtDSNName", dsn);
            Fill(dialog, "txtAdminUser", "release");
            Fill(dialog, "txtPassword", password);
            Fill(dialog, "txtReleaseServer", releaseServer);
            Fill(dialog, "txtDefaultPath", Path.GetTempPath());
            // Pumping after the click lets queued window messages, such as an answer posted back
            // to this thread, run before the bar is read.
            Screen.BarItem(dialog, "&Save").PerformClick();
            Screen.Pump();
            // A hidden bar can still hold old text, so an empty string stands for no message at
            // all.
            return Screen.Named<Control>(dialog, "informationBarBottom").Visible ? Screen.Named<Control>(dialog, "informationBarBottom").Text : string.Empty;
        }

        [Fact]
        public void NewProfileSavesAndShowsEditRenamesItAndDuplicateSavesACopy()
        {
            using (ClientRepositoryTests.TestClient unknownToServer = new ClientRepositoryTests.TestClient(1))
            using (BaseForm window = ReleaseManagerTests.MainWindow())
            {
                // WithModal clicks the bar item and runs the lambda on the dialog it opens;
                // closing the dialog ends that lambda.
                Screen.WithModal(() => Screen.BarItem(window, "&Add Profile").PerformClick(), dialog =>
                {
                    // In the client database, but the release server refuses it.
                    Save(dialog, "Fleet", unknownToServer.Id, "ReleaseClient", "release", server.Address);
                    Assert.Equal("Please enter a valid Client ID.", ReleaseManagerTests.Error(dialog, "txtClientId"));
                    // This window thread has Windows Forms' SynchronizationContext; each save gets the
                    // release server's answer.
                    Assert.IsType<WindowsFormsSynchronizationContext>(SynchronizationContext.Current);
                    // Ten saves in a row must each show the success message, so a save whose
                    // server answer does not reach this thread fails the assertion.
                    for (int i = 0; i < 10; i++)
                    {
                        Assert.Equal("Profile 'Fleet' saved successfully.", Save(dialog, "Fleet", ReleaseServerFixture.UpgradableClient, "ReleaseClient", "release", server.Address));
                    }
                    dialog.Close();
                });
                // The saved profile is the grid's first row.
                Assert.Equal("Fleet", ((ReleaseProfileDTO)ReleaseManagerTests.Profiles(window).GetRow(0)).ProfileName);

                // Edit works on the selected row, so row 0 is clicked first.
                Screen.ClickRow(ReleaseManagerTests.Profiles(window), 0);
                Screen.WithModal(() => Screen.BarItem(window, "&Edit Profile").PerformClick(), dialog =>
                {
                    Assert.Equal("Edit Profile Fleet", dialog.Text);
                    Assert.Equal(server.Address, Screen.Named<Control>(dialog, "txtReleaseServer").Text);
                    Assert.Equal("Profile 'Fleet One' saved successfully.", Save(dialog, "Fleet One", ReleaseServerFixture.UpgradableClient, "ReleaseClient", "release", server.Address));
                    dialog.Close();
                });
                // Saving under a new name replaces the edited profile; the file holds one profile,
                // not two.
                Assert.Equal(new[] { "Fleet One" }, Util.Instance.GetAllReleaseProfile().Select(p => p.ProfileName));

                Screen.ClickRow(ReleaseManagerTests.Profiles(window), 0);
                // Duplicate opens the screen with the name plus "_Copy"; saving it unchanged adds
                // a second profile to both the file and the grid.
                Screen.WithModal(() => Screen.BarItem(window, "Dup&licate Profile").PerformClick(), dialog =>
                {
                    Assert.Equal("Fleet One_Copy", Screen.Named<Control>(dialog, "txtProfileName").Text);
                    Screen.BarItem(dialog, "&Save").PerformClick();
                    Screen.Pump();
                    dialog.Close();
                });
                Assert.Equal(new[] { "Fleet One", "Fleet One_Copy" }, Util.Instance.GetAllReleaseProfile().Select(p => p.ProfileName));
                Assert.Equal(2, ReleaseManagerTests.Profiles(window).RowCount);
            }
        }

        [Fact]
        public void CloseAndYesKeepsTheScreenOpenOnADuplicateNameAndOnASaveThatFails()
        {
            // Both profiles are written straight to the profiles file, with no screen involved.
            Util.Instance.CreateProfile(Profile("Alpha", ReleaseServerFixture.UpgradableClient));
            Util.Instance.CreateProfile(Profile("Beta", ReleaseServerFixture.UpgradableClient));
            using (BaseForm window = ReleaseManagerTests.MainWindow())
            {
                Screen.ClickRow(ReleaseManagerTests.Profiles(window), 0);
                Screen.WithModal(() => Screen.BarItem(window, "&Edit Profile").PerformClick(), dialog =>
                {
                    // Close asks whether to save; answering Yes saves first, and the screen stays
                    // open when that save is refused.
                    Action closeYes = () => Screen.Answering(() => Screen.BarItem(dialog, "&Close").PerformClick(), DialogResult.Yes);
                    Fill(dialog, "txtProfileName", "Beta");
                    closeYes();
                    // Taking the other profile's name is refused on the name field, and the file
                    // still holds both profiles unchanged.
                    Assert.Equal("Profile name already exists. Please provide a unique profile name.", ReleaseManagerTests.Error(dialog, "txtProfileName"));
                    Assert.Equal(new[] { "Alpha", "Beta" }, Util.Instance.GetAllReleaseProfile().Select(p => p.ProfileName));

                    // The profile file cannot be written where a folder stands in its place.
                    Fill(dialog, "txtProfileName", "Gamma");
                    // File.Delete leaves no file behind, so the folder can take its exact path.
                    File.Delete(Util.ProfilesFilePath);
                    Directory.CreateDirectory(Util.ProfilesFilePath);
                    try
                    {
                        closeYes();
                        Assert.True(dialog.Visible, "The screen closed on a save that failed.");
                    }
                    finally
                    {
                        // Removed in finally so that Dispose and later tests find the path usable
                        // even when the assertion fails.
                        Directory.Delete(Util.ProfilesFilePath);
                    }
                    // Answering No closes without saving, which ends the modal.
                    Screen.Answering(() => Screen.BarItem(dialog, "&Close").PerformClick(), DialogResult.No);
                });
            }
        }

        /// <summary>
        /// Listens on a four-digit port of this machine and serves each connection on a thread of
        /// its own; a connection idle for ten seconds ends.
        /// </summary>
        private static TcpListener Listen(Action<TcpClient> serve)
        {
            // Tries ports 9100 to 9899 in order; Start throws SocketException on a taken port,
            // giving null. Select is lazy, so First stops at the first port that starts, e.g. 9100
            // taken and 9101 free gives 9101; with no free port First throws
            // InvalidOperationException.
            TcpListener listener = Enumerable.Range(9100, 800).Select(port =>
            {
                try
                {
                    TcpListener free = new TcpListener(IPAddress.Loopback, port);
                    free.Start();
                    return free;
                }
                catch (SocketException)
                {
                    return null;
                }
            }).First(free => free != null);
            // Background threads do not keep the test process alive when a test ends without
            // stopping the listener.
            new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        TcpClient client = listener.AcceptTcpClient();
                        // One thread per connection, so a relay waiting on the server does not
                        // hold up the next accept.
                        new Thread(() =>
                        {
                            using (client)
                            {
                                // A read that waits ten seconds throws; the catch below ends the
                                // connection and using closes the client.
                                client.ReceiveTimeout = 10000;
                                try
                                {
                                    serve(client);
                                }
                                catch (Exception)
                                {
                                    // Closed or idle.
                                }
                            }
                        }) { IsBackground = true }.Start();
                    }
                }
                catch (SocketException)
                {
                    // Stop ends the loop.
                }
            }) { IsBackground = true }.Start();
            return listener;
        }

        /// <summary>
        /// Hands one request on to the stand-in, under its own address, and its answer back; both
        /// say Connection: close, so that no connection is used again.
        /// </summary>
        private void Relay(TcpClient client)
        {
            // Connects to the server's own port on loopback, taken from the fixture's Address.
            using (TcpClient upstream = new TcpClient(IPAddress.Loopback.ToString(), new Uri(server.Address).Port))
            {
                upstream.ReceiveTimeout = 10000;
                NetworkStream down = client.GetStream();
                NetworkStream up = upstream.GetStream();
                // Sends the request head with the made-up host name turned back into the loopback
                // address, and inserts Connection: close just before the Host header, which is
                // never the first line because the request line comes first.
                Write(up, Head(down).Replace("release-server.invalid", "127.0.0.1").Replace("\r\nHost:", "\r\nConnection: close\r\nHost:"));
                // Any request body is copied upstream on its own thread while this thread reads
                // the answer.
                new Thread(() => Copy(down, up)) { IsBackground = true }.Start();
                string answer = Head(up);
                // Interim 100 Continue answers carry no body, so each is passed down as is and the
                // next head is read.
                for (; answer.StartsWith("HTTP/1.1 100"); answer = Head(up))
                {
                    Write(down, answer);
                }
                // Head ends at its one blank line, so the replace puts Connection: close as the
                // last header.
                Write(down, answer.Replace("\r\n\r\n", "\r\nConnection: close\r\n\r\n"));
                // Copies the answer body until the server ends the connection.
                Copy(up, down);
            }
        }

        /// <summary>
        /// Reads one byte at a time and checks for the blank line before each read, so it stops
        /// exactly at the end of the head and leaves any body in the stream. On end of stream it
        /// returns what it has, empty for a closed connection, which ends the proxy loop in the
        /// proxy test.
        /// </summary>
        internal static string Head(Stream stream)
        {
            StringBuilder head = new StringBuilder();
            for (int b = 0; !head.ToString().EndsWith("\r\n\r\n") && (b = stream.ReadByte()) >= 0;)
            {
                head.Append((char)b);
            }
            return head.ToString();
        }

        internal static void Write(Stream stream, string text)
        {
            // ASCII turns any character above 127 into a question mark.
            byte[] bytes = Encoding.ASCII.GetBytes(text);
            stream.Write(bytes, 0, bytes.Length);
        }

        /// <summary>
        /// Closing the target once the source ends lets the other side see the end of the data;
        /// errors from closed or idle streams are ignored.
        /// </summary>
        private static void Copy(Stream from, Stream to)
        {
            try
            {
                from.CopyTo(to);
            }
            catch (Exception)
            {
                // Closed or idle.
            }
            to.Close();
        }

        [Fact]
        public void ProxyLoginGoesAsTypedToTheProfileCheckAndTheUpgradeCheck()
        {
            // A proxy that answers each request itself: 200 to the login puser with the password
            // "ppass ", 407 to any other.
            string login = "\r\n" + ClientRepositoryTests.BasicAuthorization("puser:ppass ") + "\r\n";
            // Answers each request head on the same connection until the client closes it, when
            // Head returns empty; the login must stand as a whole header line between line breaks,
            // trailing space included.
            TcpListener proxy = Listen(client =>
            {
                for (string head = Head(client.GetStream()); head.Length > 0; head = Head(client.GetStream()))
                {
                    Write(client.GetStream(), head.Contains(login) ? "HTTP/1.1 200 OK\r\nContent-Length: 0\r\n\r\n"
                        : "HTTP/1.1 407 Proxy Authentication Required\r\nProxy-Authenticate: Basic realm=\"proxy\"\r\nContent-Length: 0\r\n\r\n");
                }
            });
            // The release server under a name that is not a loopback one (those never go through a
            // proxy), reached through a proxy that hands the requests on.
            TcpListener relay = Listen(Relay);
            // A host name that is not loopback, so requests to it are sent through a proxy.
            string releaseServer = server.Address.Replace("127.0.0.1", "release-server.invalid");
            IWebProxy systemProxy = WebRequest.DefaultWebProxy;
            // Requests that use the default proxy go to the relay; the old setting is kept and
            // restored in finally.
            WebRequest.DefaultWebProxy = new WebProxy(string.Format("http://127.0.0.1:{0}/", ((IPEndPoint)relay.LocalEndpoint).Port));
            try
            {
                using (BaseForm window = ReleaseManagerTests.MainWindow())
                {
                    Screen.WithModal(() => Screen.BarItem(window, "&Add Profile").PerformClick(), dialog =>
                    {
                        ((DevExpress.XtraEditors.CheckEdit)Screen.Named<Control>(dialog, "chkUserProxy")).Checked = true;
                        ((DevExpress.XtraEditors.CheckEdit)Screen.Named<Control>(dialog, "chkUseProxyAuth")).Checked = true;
                        // The typed proxy is the answering listener, not the relay.
                        Fill(dialog, "txtProxyServer", "127.0.0.1");
                        Fill(dialog, "txtProxyPort", ((IPEndPoint)proxy.LocalEndpoint).Port.ToString());
                        Fill(dialog, "txtProxyUser", "puser");
                        // The trailing space is typed as is; the listener answers 200 only when it
                        // is kept.
                        Fill(dialog, "txtProxyPassword", "ppass ");
                        // The save shows success only when the profile check got through.
                        Assert.Equal("Profile 'Fleet' saved successfully.", Save(dialog, "Fleet", ReleaseServerFixture.UpgradableClient, "ReleaseClient", "release", releaseServer));
                        dialog.Close();
                    });
                    // Passes only if the upgrade window opens; closing it ends the modal.
                    Upgrade(window, upgrade => upgrade.Close());
                }
            }
            finally
            {
                // Stopping the listeners ends their accept loops.
                WebRequest.DefaultWebProxy = systemProxy;
                proxy.Stop();
                relay.Stop();
            }
        }

        [Fact]
        public void AutoDetectProxyFillsTheProxyFieldsFromTheSystemProxy()
        {
            // When the variable was unset this is null, and setting null in finally removes it
            // again.
            string saved = Environment.GetEnvironmentVariable("http_proxy");
            // Set for this process, so auto-detect reads it when the checkbox is ticked.
            Environment.SetEnvironmentVariable("http_proxy", "http://proxy.example:3128");
            try
            {
                using (BaseForm window = ReleaseManagerTests.MainWindow())
                {
                    Screen.WithModal(() => Screen.BarItem(window, "&Add Profile").PerformClick(), dialog =>
                    {
                        ((DevExpress.XtraEditors.CheckEdit)Screen.Named<Control>(dialog, "chkUserProxy")).Checked = true;
                        ((DevExpress.XtraEditors.CheckEdit)Screen.Named<Control>(dialog, "chkAutoDetect")).Checked = true;
                        Assert.Equal("proxy.example", Screen.Named<Control>(dialog, "txtProxyServer").Text);
                        Assert.Equal("3128", Screen.Named<Control>(dialog, "txtProxyPort").Text);
                        dialog.Close();
                    });
                }
            }
            finally
            {
                Environment.SetEnvironmentVariable("http_proxy", saved);
            }
        }

        /// <summary>Clicks VesselOps Upgrade on the profile and waits for the check's outcome.</summary>
        internal static string Upgrade(Form window, Action<Form> upgradeWindow)
        {
            // The upgrade works on the selected profile, so row 0 is clicked first.
            Screen.ClickRow(ReleaseManagerTests.Profiles(window), 0);
            Control bar = Screen.Named<Control>(window, "informationBarBottom");
            // Set once the upgrade window has been handled, which ends the wait loop below.
            bool shown = false;
            Action click = () =>
            {
                // The upgrade item stays disabled until the profile check has answered.
                ToolStripItem upgrade = Screen.BarItem(window, "&VesselOps Upgrade");
                upgrade.PerformClick();
                // Waits at most 1200 × 50 ms = 60 s, pumping messages so the check's answer can
                // arrive; stops once the window was handled or the item is enabled again.
                for (int i = 0; i < 1200 && !shown && !upgrade.Enabled; i++)
                {
                    System.Threading.Thread.Sleep(50);
                    Screen.Pump();
                }
            };
            // With no callback no upgrade window is expected; the outcome is read from the message
            // bar.
            if (upgradeWindow == null)
            {
                click();
            }
            else
            {
                Screen.WithModal(click, form =>
                {
                    try
                    {
                        upgradeWindow(form);
                    }
                    finally
                    {
                        // In finally so the wait ends even when the callback's assertion throws.
                        shown = true;
                    }
                });
            }
            return bar.Visible ? bar.Text : string.Empty;
        }

        [Fact]
        public void UpgradeCheckReadsTheInstalledReleaseAndOpensTheUpgradeWindowOnlyWhenANewerOneExists()
        {
            // A client the server reports as up to date gets the message and no upgrade window.
            Util.Instance.CreateProfile(Profile("Latest", ReleaseServerFixture.LatestClient));
            using (BaseForm window = ReleaseManagerTests.MainWindow())
            {
                Assert.StartsWith("No further updates are available for profile 'Latest' (Client ID " + ReleaseServerFixture.LatestClient + "). The latest version of Zenvedex (release 3) is already installed.", Upgrade(window, null));
            }

            // Deleted so the next main window lists only the Behind profile at row 0.
            File.Delete(Util.ProfilesFilePath);
            Util.Instance.CreateProfile(Profile("Behind", ReleaseServerFixture.UpgradableClient));
            using (BaseForm window = ReleaseManagerTests.MainWindow())
            {
                Upgrade(window, upgrade =>
                {
                    // The window's title names the profile it upgrades.
                    Assert.Equal("VesselOps Upgrade Behind", upgrade.Text);
                    upgrade.Close();
                });
            }
        }
    }
}
