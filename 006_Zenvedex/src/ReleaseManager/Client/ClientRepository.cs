using System;
using System.Data.Odbc;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using Zenvedex.ReleaseManager.Logging;

namespace Zenvedex.ReleaseManager.Client
{
    /// <summary>
    /// The client database (table release_client, see 006_Zenvedex/database/client-database.sql)
    /// reached through an ODBC data source, and the checks of the release server and proxy
    /// addresses. Every call gets the profile's data source, user and password and opens its own
    /// connection. Called from worker threads: nothing here touches the UI; failures are logged
    /// and reported through the return value and error text.
    /// </summary>
    public sealed class ClientRepository
    {
        private static readonly ClientRepository instance = new ClientRepository();

        // Address the system proxy is asked about in GetProxyDetails; it is never contacted.
        private const string ProxyProbeAddress = "http://www.example.com/";

        // Time allowed for a URL test, in milliseconds.
        private const int UrlTimeout = 15000;

        private ClientRepository()
        {
        }

        public static ClientRepository Instance
        {
            get
            {
                return instance;
            }
        }

        #region Connection

        /// <summary>
        /// Opens and closes a connection to the data source. On failure errorMessage holds the
        /// driver's first line.
        /// </summary>
        public bool TestDSN(string dsn, string user, string password, out string errorMessage)
        {
            errorMessage = null;
            try
            {
                using (OdbcConnection connection = OpenConnection(dsn, user, password))
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                errorMessage = DescribeConnectionError(ex, dsn);
                return false;
            }
        }

        /// <summary>
        /// "DSN=..;Uid=..;Pwd=.." as Zenvedex.nTier.VOps.Client.Database.Tools.DatabaseFactory
        /// builds it; Uid and Pwd only when given.
        /// </summary>
        private static string BuildConnectionString(string dsn, string user, string password)
        {
            StringBuilder connString = new StringBuilder();
            connString.Append("DSN=" + dsn);

            if (user != null)
            {
                connString.Append(";Uid=" + user);
            }

            if (password != null)
            {
                connString.Append(";Pwd=" + password);
            }

            return connString.ToString();
        }

        private OdbcConnection OpenConnection(string dsn, string user, string password)
        {
            if (string.IsNullOrEmpty(dsn))
            {
                throw new ArgumentException("Data source name cannot be empty.");
            }

            OdbcConnection connection = new OdbcConnection(BuildConnectionString(dsn, user, password));
            try
            {
                connection.Open();
            }
            catch
            {
                connection.Dispose();
                throw;
            }

            return connection;
        }

        /// <summary>
        /// Logs the failure and gives the text shown to the user.
        /// </summary>
        private string DescribeConnectionError(Exception ex, string dsn)
        {
            Logger.LogError(this, ex.ToString(), "LogFileAppender", ReleaseManagerConstants.DefaultLogPath);

            if (ex is ArgumentException)
            {
                return ex.Message;
            }

            return string.Format("Unable to connect to data source '{0}'. {1}", dsn, FirstErrorText(ex));
        }

        /// <summary>
        /// First line of the driver's message, e.g. "ERROR: relation \"x\" does not exist".
        /// </summary>
        private static string FirstErrorText(Exception ex)
        {
            OdbcException odbcException = ex as OdbcException;
            string text = odbcException != null && odbcException.Errors.Count > 0 ? odbcException.Errors[0].Message : ex.Message;
            foreach (string line in (text ?? string.Empty).Split('\n'))
            {
                if (line.Trim().Length > 0)
                {
                    return line.Trim().TrimEnd(';');
                }
            }

            return string.Empty;
        }

        private static OdbcCommand CreateCommand(OdbcConnection connection, string sql, params object[] values)
        {
            OdbcCommand command = connection.CreateCommand();
            command.CommandText = sql;
            foreach (object value in values)
            {
                // ODBC parameters are positional: the names are ignored, the order counts.
                OdbcParameter parameter = command.CreateParameter();
                parameter.Value = value ?? DBNull.Value;
                if (value is DateTime)
                {
                    parameter.OdbcType = OdbcType.DateTime;
                }
                else if (value is int)
                {
                    parameter.OdbcType = OdbcType.Int;
                }
                else
                {
                    parameter.OdbcType = OdbcType.VarChar;
                }

                command.Parameters.Add(parameter);
            }

            return command;
        }

        #endregion

        #region Client

        /// <summary>
        /// Guid.TryParse of the text; false for null.
        /// </summary>
        public bool IsGuid(string text, out Guid value)
        {
            value = Guid.Empty;
            return text != null && Guid.TryParse(text.Trim(), out value);
        }

        /// <summary>
        /// True when the client database holds the client. The id is compared as a GUID, so
        /// upper-case or braced text finds the stored lower-case row; a text that is not a GUID
        /// is not found. False too when the database cannot be read (logged).
        /// </summary>
        public bool IsClientGUID(string clientId, string dsn, string user, string password)
        {
            Guid clientGuid;
            if (!IsGuid(clientId, out clientGuid))
            {
                return false;
            }

            try
            {
                using (OdbcConnection connection = OpenConnection(dsn, user, password))
                using (OdbcCommand command = CreateCommand(connection, "SELECT COUNT(*) FROM release_client WHERE LOWER(client_guid) = ?", clientGuid.ToString("D")))
                {
                    return Convert.ToInt32(command.ExecuteScalar()) > 0;
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(this, ex.ToString(), "LogFileAppender", ReleaseManagerConstants.DefaultLogPath);
                return false;
            }
        }

        /// <summary>
        /// The release installed for the client (current_release). On failure 0 and errorMessage set.
        /// </summary>
        public int GetClientCurrentVersion(string clientId, string dsn, string user, string password, out string errorMessage)
        {
            errorMessage = null;
            Guid clientGuid;
            if (!IsGuid(clientId, out clientGuid))
            {
                errorMessage = "Please enter a valid Client ID.";
                return 0;
            }

            OdbcConnection connection;
            try
            {
                connection = OpenConnection(dsn, user, password);
            }
            catch (Exception ex)
            {
                errorMessage = DescribeConnectionError(ex, dsn);
                return 0;
            }

            try
            {
                using (connection)
                using (OdbcCommand command = CreateCommand(connection, "SELECT current_release FROM release_client WHERE LOWER(client_guid) = ?", clientGuid.ToString("D")))
                {
                    object release = command.ExecuteScalar();
                    if (release == null || release == DBNull.Value)
                    {
                        errorMessage = string.Format("Client ID {0} was not found in the client database.", clientId);
                        return 0;
                    }

                    return Convert.ToInt32(release);
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(this, ex.ToString(), "LogFileAppender", ReleaseManagerConstants.DefaultLogPath);
                errorMessage = string.Format("Unable to read the installed release of client {0}. {1}", clientId, FirstErrorText(ex));
                return 0;
            }
        }

        #endregion

        #region Upgrade status

        /// <summary>
        /// "Y" while an upgrade runs on the database (the flag of any client row is 'Y'), "N"
        /// otherwise, null when the database cannot be read.
        /// </summary>
        public string GetUpgradeStatus(string dsn, string user, string password)
        {
            try
            {
                using (OdbcConnection connection = OpenConnection(dsn, user, password))
                using (OdbcCommand command = CreateCommand(connection, "SELECT COUNT(*) FROM release_client WHERE upgrade_in_progress = ?", "Y"))
                {
                    return Convert.ToInt32(command.ExecuteScalar()) > 0 ? "Y" : "N";
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(this, ex.ToString(), "LogFileAppender", ReleaseManagerConstants.DefaultLogPath);
                return null;
            }
        }

        /// <summary>
        /// Local time of the last change of the flag: the latest last_update_time of the rows
        /// flagged 'Y', or of all rows when none is. DateTime.MinValue when there is none or the
        /// database cannot be read.
        /// </summary>
        public DateTime GetClientLastUpdateTime(string dsn, string user, string password)
        {
            try
            {
                using (OdbcConnection connection = OpenConnection(dsn, user, password))
                using (OdbcCommand command = CreateCommand(connection, "SELECT upgrade_in_progress, last_update_time FROM release_client"))
                using (OdbcDataReader reader = command.ExecuteReader())
                {
                    DateTime latestFlagged = DateTime.MinValue;
                    DateTime latest = DateTime.MinValue;
                    while (reader.Read())
                    {
                        if (reader.IsDBNull(1))
                        {
                            continue;
                        }

                        DateTime time = reader.GetDateTime(1);
                        if (time > latest)
                        {
                            latest = time;
                        }

                        if (!reader.IsDBNull(0) && reader.GetString(0).Trim() == "Y" && time > latestFlagged)
                        {
                            latestFlagged = time;
                        }
                    }

                    return latestFlagged != DateTime.MinValue ? latestFlagged : latest;
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(this, ex.ToString(), "LogFileAppender", ReleaseManagerConstants.DefaultLogPath);
                return DateTime.MinValue;
            }
        }

        /// <summary>
        /// Marks the upgrade of the client as running: flag 'Y', last_update_time = now (local time).
        /// </summary>
        public bool SetUpgradeStatus(string clientId, string dsn, string user, string password, out string errorMessage)
        {
            return UpdateClient(clientId, dsn, user, password, out errorMessage,
                "UPDATE release_client SET upgrade_in_progress = 'Y', last_update_time = ? WHERE LOWER(client_guid) = ?", DateTime.Now);
        }

        /// <summary>
        /// Marks the upgrade of the client as finished: flag 'N', last_update_time = now (local time).
        /// </summary>
        public bool ResetUpgradeStatus(string clientId, string dsn, string user, string password, out string errorMessage)
        {
            return UpdateClient(clientId, dsn, user, password, out errorMessage,
                "UPDATE release_client SET upgrade_in_progress = 'N', last_update_time = ? WHERE LOWER(client_guid) = ?", DateTime.Now);
        }

        /// <summary>
        /// Records the release applied to the client: current_release and last_version_applied
        /// (version is a release number, e.g. "3").
        /// </summary>
        public bool UpdateLastVersion(string version, string clientId, string dsn, string user, string password, out string errorMessage)
        {
            int release;
            if (version == null || !int.TryParse(version.Trim(), out release))
            {
                errorMessage = string.Format("Invalid release number '{0}'.", version);
                return false;
            }

            return UpdateClient(clientId, dsn, user, password, out errorMessage,
                "UPDATE release_client SET current_release = ?, last_version_applied = ?, last_update_time = ? WHERE LOWER(client_guid) = ?",
                release, release.ToString(), DateTime.Now);
        }

        /// <summary>
        /// Runs an UPDATE of the client's row; the client GUID is the last parameter. False with
        /// errorMessage when the client is unknown or the database fails.
        /// </summary>
        private bool UpdateClient(string clientId, string dsn, string user, string password, out string errorMessage, string sql, params object[] values)
        {
            errorMessage = null;
            Guid clientGuid;
            if (!IsGuid(clientId, out clientGuid))
            {
                errorMessage = "Please enter a valid Client ID.";
                return false;
            }

            object[] parameters = new object[values.Length + 1];
            values.CopyTo(parameters, 0);
            parameters[values.Length] = clientGuid.ToString("D");

            OdbcConnection connection;
            try
            {
                connection = OpenConnection(dsn, user, password);
            }
            catch (Exception ex)
            {
                errorMessage = DescribeConnectionError(ex, dsn);
                return false;
            }

            try
            {
                using (connection)
                using (OdbcCommand command = CreateCommand(connection, sql, parameters))
                {
                    if (command.ExecuteNonQuery() == 0)
                    {
                        errorMessage = string.Format("Client ID {0} was not found in the client database.", clientId);
                        return false;
                    }

                    return true;
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(this, ex.ToString(), "LogFileAppender", ReleaseManagerConstants.DefaultLogPath);
                errorMessage = string.Format("Unable to update client {0}. {1}", clientId, FirstErrorText(ex));
                return false;
            }
        }

        #endregion

        #region Scripts

        /// <summary>
        /// Runs one script in one transaction. The text is split on splitPattern (a regular
        /// expression applied with Multiline and IgnoreCase, e.g. ^\s*GO\s*$ for lines holding
        /// only GO; null or empty: the whole text is one piece); blank pieces are skipped. The
        /// first failing piece rolls everything back and gives false with errorMessage.
        /// </summary>
        public bool ExecuteScript(string script, string splitPattern, string dsn, string user, string password, out string errorMessage)
        {
            errorMessage = null;
            string[] pieces;
            try
            {
                pieces = string.IsNullOrEmpty(splitPattern)
                    ? new string[] { script ?? string.Empty }
                    : Regex.Split(script ?? string.Empty, splitPattern, RegexOptions.Multiline | RegexOptions.IgnoreCase);
            }
            catch (ArgumentException ex)
            {
                Logger.LogError(this, ex.ToString(), "LogFileAppender", ReleaseManagerConstants.DefaultLogPath);
                errorMessage = string.Format("Invalid split pattern '{0}'.", splitPattern);
                return false;
            }

            OdbcConnection connection;
            try
            {
                connection = OpenConnection(dsn, user, password);
            }
            catch (Exception ex)
            {
                errorMessage = DescribeConnectionError(ex, dsn);
                return false;
            }

            using (connection)
            {
                OdbcTransaction transaction = null;
                int pieceNumber = 0;
                try
                {
                    transaction = connection.BeginTransaction();
                    foreach (string piece in pieces)
                    {
                        pieceNumber++;
                        if (string.IsNullOrWhiteSpace(piece))
                        {
                            continue;
                        }

                        using (OdbcCommand command = connection.CreateCommand())
                        {
                            command.Transaction = transaction;
                            command.CommandText = piece;
                            // A script may run long; no time limit.
                            command.CommandTimeout = 0;
                            command.ExecuteNonQuery();
                        }
                    }

                    transaction.Commit();
                    return true;
                }
                catch (Exception ex)
                {
                    Logger.LogError(this, string.Format("Script part {0} failed: {1}", pieceNumber, ex), "LogFileAppender", ReleaseManagerConstants.DefaultLogPath);
                    errorMessage = string.Format("Script part {0} failed: {1}", pieceNumber, FirstErrorText(ex));
                    if (transaction != null)
                    {
                        try
                        {
                            transaction.Rollback();
                        }
                        catch (Exception rollbackException)
                        {
                            Logger.LogError(this, rollbackException.ToString(), "LogFileAppender", ReleaseManagerConstants.DefaultLogPath);
                        }
                    }

                    return false;
                }
            }
        }

        #endregion

        #region Addresses

        /// <summary>
        /// targetUrl null: a GET of url ("http://" put in front when it has no scheme). Otherwise
        /// a GET of targetUrl through the proxy url, with user and password as proxy credentials
        /// when a user is given. On failure errorMessage is "Invalid {label} URL." (or, for a
        /// proxy refusing the credentials, "Invalid {label} user name or password.").
        /// </summary>
        public bool TestURL(string url, string targetUrl, string label, string user, string password, out string errorMessage)
        {
            errorMessage = null;
            try
            {
                if (string.IsNullOrEmpty(url) || url.Trim().Length == 0)
                {
                    throw new UriFormatException("Empty address.");
                }

                HttpWebRequest request;
                if (targetUrl == null)
                {
                    request = (HttpWebRequest)WebRequest.Create(AddScheme(url));
                }
                else
                {
                    request = (HttpWebRequest)WebRequest.Create(AddScheme(targetUrl));
                    WebProxy proxy = new WebProxy(AddScheme(url));
                    if (!string.IsNullOrEmpty(user))
                    {
                        proxy.Credentials = new NetworkCredential(user, password);
                    }

                    request.Proxy = proxy;
                }

                request.Method = "GET";
                request.Timeout = UrlTimeout;
                request.ReadWriteTimeout = UrlTimeout;
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(this, string.Format("Test of {0} URL '{1}' (target '{2}') failed: {3}", label, url, targetUrl, ex), "LogFileAppender", ReleaseManagerConstants.DefaultLogPath);
                WebException webException = ex as WebException;
                HttpWebResponse response = webException != null ? webException.Response as HttpWebResponse : null;
                if (targetUrl != null && response != null && response.StatusCode == HttpStatusCode.ProxyAuthenticationRequired)
                {
                    errorMessage = string.Format("Invalid {0} user name or password.", label);
                }
                else
                {
                    errorMessage = string.Format("Invalid {0} URL.", label);
                }

                if (response != null)
                {
                    response.Close();
                }

                return false;
            }
        }

        private static string AddScheme(string url)
        {
            string trimmed = url.Trim();
            return trimmed.IndexOf("://", StringComparison.Ordinal) < 0 ? "http://" + trimmed : trimmed;
        }

        /// <summary>
        /// The system proxy as "server;port", e.g. "proxy01;8080"; null when there is none (the
        /// system proxy gives back the asked address itself or nothing). On Linux Mono takes it
        /// from the http_proxy environment variable.
        /// </summary>
        public string GetProxyDetails()
        {
            try
            {
                Uri probe = new Uri(ProxyProbeAddress);
                foreach (IWebProxy systemProxy in new IWebProxy[] { WebRequest.GetSystemWebProxy(), WebRequest.DefaultWebProxy })
                {
                    if (systemProxy == null || systemProxy.IsBypassed(probe))
                    {
                        continue;
                    }

                    Uri proxyAddress = systemProxy.GetProxy(probe);
                    if (proxyAddress != null && proxyAddress != probe)
                    {
                        return proxyAddress.Host + ";" + proxyAddress.Port;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(this, ex.ToString(), "LogFileAppender", ReleaseManagerConstants.DefaultLogPath);
            }

            return null;
        }

        #endregion
    }
}
