/*
 * Looks up one organisation's full name by its key. The query runs either on a connection passed
 * to the constructor or on the shared logon connection. The connection is opened, the security
 * context is applied, and the reader runs inside an application-roles scope. Cleanup closes the
 * reader, and also closes the connection when it came from Logon.
 */
using System.Data;
using System.Data.SqlClient;
using Zenvedex.Database.Logon;
using Zenvedex.Database.Tools;

namespace Zenvedex.UI.Controls.Tools {
    public class ComboBoxData {

        /// <summary>
        /// When non-null, every query runs on this connection instead of Logon.SqlConnection.
        /// </summary>
        private SqlConnection externalConnection = null;

        public ComboBoxData() { }

        public ComboBoxData(SqlConnection connection) {
            this.externalConnection = connection;
        }

        /// <summary>
        /// Gets the full name of an organisation from its key.
        /// </summary>
        /// <param name="ID">Organisation key</param>
        /// <returns>The trimmed full name, or an empty string when none is found.</returns>
        public string OrganisationFullName(int ID) {

            SqlCommand command = new SqlCommand();
            SqlDataReader reader = null;

            if (externalConnection != null)
                command.Connection = externalConnection;
            else
                command.Connection = Logon.SqlConnection;

            command.CommandText = "SELECT FullName FROM Organisation WHERE ID = @id";
            // The key is bound as an Int parameter, so only the value reaches the server and the
            // SQL text stays fixed.
            command.Parameters.Add("@id", SqlDbType.Int).Value = ID;

            try {
                command.Connection.Open();

                // Set app security context for row level security
                SqlConnection cn = command.Connection;
                SecurityContextManager.SetSecurityContext(cn, Logon.SecurityContext);

                // The reader is opened and its row read inside the roles scope; the return
                // statements leave the scope before the finally block runs.
                using (new ApplicationRoles(cn)) {
                    reader = command.ExecuteReader(CommandBehavior.CloseConnection);

                    // Only the first row read is used; both no-row paths give "" rather than null,
                    // so callers can test for an empty string.
                    if (reader.HasRows) {
                        if (reader.Read()) {
                            return reader.GetValue(reader.GetOrdinal("FullName")).ToString().Trim();
                        } else {
                            return "";
                        }
                    } else {
                        return "";
                    }
                }
            } finally {
                if (reader != null)
                    reader.Close();
                // The connection is closed here only when it came from Logon, not when it was
                // passed to the constructor.
                if (externalConnection == null)
                    command.Connection.Close();
            }

        }

    }
}
