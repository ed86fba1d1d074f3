/*
 * Runs ClientRepository's shared instance against a live ODBC data source and against HTTP
 * endpoints on loopback ports. The database tests insert their own release_client row through
 * TestClient, with a fresh GUID, and the using block deletes that row when the test ends, even if
 * an assertion fails. The TestURL tests start a one-shot HttpListener, or a raw TcpListener that
 * plays an HTTP proxy and checks Proxy-Authorization, and they use ports that FreePort has just
 * released to get a refused connection.
 */
using System;
using System.Collections.Concurrent;
using System.Data.Odbc;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Xunit;
using Zenvedex.ReleaseManager.Client;

namespace Zenvedex.Tests
{
    /// <summary>
    /// 006 ClientRepository against the client database of .ci/run (DSN ReleaseClient, set up by
    /// 006_Zenvedex/database/setup-client-database.sh). Each test adds its own client rows.
    /// </summary>
    public class ClientRepositoryTests
    {
        private const string Dsn = "ReleaseClient";
        private const string User = "release";
        private const string Password = "release";
        /// <summary>
        /// The pattern matches a line holding only GO, with optional surrounding whitespace.
        /// ExecuteScript gets it to split a script into parts, and the script test expects a line
        /// of "  go" to split as well.
        /// </summary>
        private const string SplitPattern = @"^\s*GO\s*$";

        /// <summary>
        /// The singleton is shared across the tests, although xUnit builds a new instance of this
        /// class for each test.
        /// </summary>
        private readonly ClientRepository repository = ClientRepository.Instance;

        [Fact]
        public void WrongDataSourceOrPasswordFailsTestDsnWithTheDriversMessage()
        {
            string error;
            Assert.True(repository.TestDSN(Dsn, User, Password, out error));
            Assert.Null(error);

            // A failed connection is expected to return false with a message that starts "Unable
            // to connect to data source '<name>'. ", where <name> is the DSN as given, followed by
            // the driver's own text. That text carries "password authentication failed" for a
            // wrong password.
            Assert.False(repository.TestDSN("NoSuchDataSource", User, Password, out error));
            Assert.StartsWith("Unable to connect to data source 'NoSuchDataSource'. ", error);
            Assert.False(repository.TestDSN(Dsn, User, "wrong", out error));
            Assert.StartsWith("Unable to connect to data source 'ReleaseClient'. ", error);
            Assert.Contains("password authentication failed", error);
        }

        [Fact]
        public void ClientIdThatIsNoGuidOrIsNotInTheDatabaseIsRefused()
        {
            using (TestClient client = new TestClient(2))
            {
                Guid parsed;
                // IsGuid only parses the text. IsClientGUID must also find the id in the table, so
                // a well-formed GUID that was never inserted is refused as well.
                Assert.False(repository.IsGuid("not-a-guid", out parsed));
                Assert.False(repository.IsClientGUID("not-a-guid", Dsn, User, Password));
                Assert.False(repository.IsClientGUID(Guid.NewGuid().ToString(), Dsn, User, Password));

                // The stored id is lower-case; the id is compared as a GUID.
                Assert.True(repository.IsGuid(client.Id.ToUpperInvariant(), out parsed));
                Assert.Equal(client.Id, parsed.ToString());
                // This passes only if the lookup matches the upper-cased id against the lower-case
                // stored row.
                Assert.True(repository.IsClientGUID(client.Id.ToUpperInvariant(), Dsn, User, Password));
                // A wrong password yields false, not an exception.
                Assert.False(repository.IsClientGUID(client.Id, Dsn, User, "wrong"));
            }
        }

        [Fact]
        public void CurrentVersionIsTheInstalledRelease()
        {
            using (TestClient client = new TestClient(5))
            {
                string error;
                // TestClient(5) inserted current_release 5, and that value comes back as the
                // current version with no error.
                Assert.Equal(5, repository.GetClientCurrentVersion(client.Id, Dsn, User, Password, out error));
                Assert.Null(error);

                string unknown = Guid.NewGuid().ToString();
                // An id missing from the table gives 0 and a message that names the id.
                Assert.Equal(0, repository.GetClientCurrentVersion(unknown, Dsn, User, Password, out error));
                Assert.Equal(string.Format("Client ID {0} was not found in the client database.", unknown), error);
            }
        }

        [Fact]
        public void UpgradeFlagIsSetReadAndResetAndTheReleaseIsRecorded()
        {
            // The row's last_update_time starts two days back. If SetUpgradeStatus did not refresh
            // it, the span computed below would be about 2880 minutes and fall outside -1..1.
            using (TestClient client = new TestClient(1, DateTime.Now.AddDays(-2)))
            {
                string error;
                // TestClient always inserts upgrade_in_progress 'N', so the flag reads "N" before
                // it is set.
                Assert.Equal("N", repository.GetUpgradeStatus(Dsn, User, Password));

                Assert.True(repository.SetUpgradeStatus(client.Id, Dsn, User, Password, out error), error);
                Assert.Equal("Y", repository.GetUpgradeStatus(Dsn, User, Password));
                TimeSpan sinceSet = DateTime.Now - repository.GetClientLastUpdateTime(Dsn, User, Password);
                Assert.InRange(sinceSet.TotalMinutes, -1, 1);

                // The release is passed as text. Both current_release, read back as 3, and
                // last_version_applied, read back as "3", are expected to change.
                Assert.True(repository.UpdateLastVersion("3", client.Id, Dsn, User, Password, out error), error);
                Assert.Equal(3, repository.GetClientCurrentVersion(client.Id, Dsn, User, Password, out error));
                Assert.Equal("3", client.LastVersionApplied());

                Assert.True(repository.ResetUpgradeStatus(client.Id, Dsn, User, Password, out error), error);
                Assert.Equal("N", repository.GetUpgradeStatus(Dsn, User, Password));
                // With a wrong password, GetUpgradeStatus gives null rather than a flag, and
                // SetUpgradeStatus refuses an id that is not in the table.
                Assert.Null(repository.GetUpgradeStatus(Dsn, User, "wrong"));
                Assert.False(repository.SetUpgradeStatus(Guid.NewGuid().ToString(), Dsn, User, Password, out error));
            }
        }

        [Fact]
        public void ScriptRunsItsPartsInOneTransactionAndRollsBackOnTheFirstFailure()
        {
            using (TestClient client = new TestClient(1))
            {
                // Each run of this statement adds one to the row's current_release. The id can be
                // put into the SQL as text because it comes from Guid.NewGuid.
                string update = string.Format("UPDATE release_client SET current_release = current_release + 1 WHERE client_guid = '{0}'", client.Id);
                string error;

                // Two parts, separated by "GO" and by "  go", with an empty tail after the last
                // separator. Each part adds one, so the release goes from 1 to 3.
                Assert.True(repository.ExecuteScript(update + "\nGO\n" + update + "\n  go\n", SplitPattern, Dsn, User, Password, out error), error);
                Assert.Equal(3, repository.GetClientCurrentVersion(client.Id, Dsn, User, Password, out error));

                // Part 1 adds one, part 2 fails on the missing table, and part 3 never runs. The
                // rollback leaves 3, not 4, and the message numbers parts from 1.
                Assert.False(repository.ExecuteScript(update + "\nGO\nINSERT INTO no_such_table VALUES (1)\nGO\n" + update, SplitPattern, Dsn, User, Password, out error));
                Assert.StartsWith("Script part 2 failed: ", error);
                Assert.Contains("no_such_table", error);
                Assert.Equal(3, repository.GetClientCurrentVersion(client.Id, Dsn, User, Password, out error));
            }
        }

        [Fact]
        public async Task ReleaseServerUrlAnswersOrIsInvalid()
        {
            using (HttpListener listener = new HttpListener())
            {
                int port = FreePort();
                listener.Prefixes.Add(string.Format("http://127.0.0.1:{0}/", port));
                listener.Start();
                // The listener answers exactly one request with 200. Awaiting the task after the
                // assertions surfaces any exception it threw.
                Task serve = Task.Run(() =>
                {
                    HttpListenerContext context = listener.GetContext();
                    context.Response.StatusCode = 200;
                    context.Response.Close();
                });

                string error;
                // The address has no scheme, and success shows TestURL accepts it that way. A null
                // target means the URL itself is fetched. The third argument names the server in
                // messages: "release server" gives "Invalid release server URL.".
                Assert.True(repository.TestURL(string.Format("127.0.0.1:{0}/ReleaseService.svc", port), null, "release server", null, null, out error));
                Assert.Null(error);
                await serve;
            }

            string failure;
            // Nothing listens on a port FreePort has just released, so the connection fails.
            Assert.False(repository.TestURL(string.Format("http://127.0.0.1:{0}/ReleaseService.svc", FreePort()), null, "release server", null, null, out failure));
            Assert.Equal("Invalid release server URL.", failure);
        }

        [Fact]
        public void TargetIsFetchedThroughTheProxyWithItsCredentials()
        {
            // A loopback target would bypass any WebProxy, so the target is a name that only the
            // proxy stand-in sees.
            const string target = "http://release-server.invalid/ReleaseService.svc";
            // Port 0 lets the system pick a free port, which is read back from LocalEndpoint.
            TcpListener proxy = new TcpListener(IPAddress.Loopback, 0);
            ConcurrentQueue<string> received = new ConcurrentQueue<string>();
            proxy.Start();
            // The serving task is not awaited. It ends when proxy.Stop in the finally block makes
            // AcceptTcpClient throw.
            Task.Run(() => ServeProxy(proxy, "bob:secret", received));
            try
            {
                string proxyUrl = string.Format("127.0.0.1:{0}/", ((IPEndPoint)proxy.LocalEndpoint).Port);
                string error;
                Assert.True(repository.TestURL(proxyUrl, target, "proxy server", "bob", "secret", out error));
                Assert.Null(error);
                // A request sent through a proxy carries the absolute target URL in its request
                // line, and this one must also carry the exact Basic credentials header.
                Assert.Contains(received, head => head.StartsWith("GET " + target + " HTTP/1.") && head.Contains(BasicAuthorization("bob:secret")));

                // A wrong password, or no credentials at all, gets a 407, which is expected to
                // become the credentials message.
                Assert.False(repository.TestURL(proxyUrl, target, "proxy server", "bob", "wrong", out error));
                Assert.Equal("Invalid proxy server user name or password.", error);
                Assert.False(repository.TestURL(proxyUrl, target, "proxy server", null, null, out error));
                Assert.Equal("Invalid proxy server user name or password.", error);
            }
            finally
            {
                proxy.Stop();
            }

            string failure;
            // With no proxy listening, the failure is reported as a bad proxy URL rather than bad
            // credentials.
            Assert.False(repository.TestURL(string.Format("127.0.0.1:{0}", FreePort()), target, "proxy server", null, null, out failure));
            Assert.Equal("Invalid proxy server URL.", failure);
        }

        internal static string BasicAuthorization(string credentials)
        {
            return "Proxy-Authorization: Basic " + Convert.ToBase64String(Encoding.ASCII.GetBytes(credentials));
        }

        /// <summary>
        /// Proxy stand-in until the listener stops: answers 200 to a request holding the
        /// credentials, 407 to any other, one request a connection.
        /// </summary>
        private static void ServeProxy(TcpListener listener, string credentials, ConcurrentQueue<string> received)
        {
            // The loop has no exit condition. It returns only when AcceptTcpClient throws after
            // the listener stops.
            while (true)
            {
                TcpClient client;
                try
                {
                    client = listener.AcceptTcpClient();
                }
                catch (Exception)
                {
                    return;
                }

                using (client)
                using (NetworkStream stream = client.GetStream())
                {
                    string head = ReleaseProfileTests.Head(stream);
                    received.Enqueue(head);
                    // A plain substring check, so the client must send this header with the same
                    // name, casing and spacing.
                    string answer = head.Contains(BasicAuthorization(credentials))
                        ? "HTTP/1.1 200 OK\r\n"
                        : "HTTP/1.1 407 Proxy Authentication Required\r\nProxy-Authenticate: Basic realm=\"proxy\"\r\n";
                    // Content-Length 0 and Connection: close let the client finish reading without
                    // waiting for a body or for another request on the connection.
                    ReleaseProfileTests.Write(stream, answer + "Content-Length: 0\r\nConnection: close\r\n\r\n");
                }
            }
        }

        private static int FreePort()
        {
            // Binds port 0, reads the port chosen and releases it at once. Nothing holds the port
            // afterwards, so the callers use it as an address with no listener.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>A client row with a fresh GUID, deleted at the end of the test.</summary>
        internal sealed class TestClient : IDisposable
        {
            public TestClient(int release) : this(release, DateTime.Now)
            {
            }

            public TestClient(int release, DateTime lastUpdateTime)
            {
                // The "D" format gives lower-case, hyphenated text, which is the form IsGuid's
                // parsed value prints back as in the GUID test.
                Id = Guid.NewGuid().ToString("D");
                // ODBC parameters are positional, so the values must follow the order of the ?
                // placeholders.
                Execute("INSERT INTO release_client (client_guid, current_release, upgrade_in_progress, last_update_time) VALUES (?, ?, 'N', ?)",
                    Id, release, lastUpdateTime);
            }

            public string Id { get; private set; }

            public string LastVersionApplied()
            {
                using (OdbcConnection connection = Open())
                using (OdbcCommand command = new OdbcCommand("SELECT last_version_applied FROM release_client WHERE client_guid = ?", connection))
                {
                    command.Parameters.Add(new OdbcParameter("id", Id));
                    // Convert.ToString turns a null or DBNull column into an empty string.
                    return Convert.ToString(command.ExecuteScalar());
                }
            }

            public void Dispose()
            {
                Execute("DELETE FROM release_client WHERE client_guid = ?", Id);
            }

            private static OdbcConnection Open()
            {
                // Each call opens a new connection, and the caller's using block closes it.
                OdbcConnection connection = new OdbcConnection(string.Format("DSN={0};Uid={1};Pwd={2}", Dsn, User, Password));
                connection.Open();
                return connection;
            }

            private static void Execute(string sql, params object[] values)
            {
                using (OdbcConnection connection = Open())
                using (OdbcCommand command = new OdbcCommand(sql, connection))
                {
                    foreach (object value in values)
                    {
                        // The parameters are unnamed and bound only by their position.
                        command.Parameters.Add(new OdbcParameter { Value = value });
                    }

                    command.ExecuteNonQuery();
                }
            }
        }
    }
}
