using System.Data.SqlClient;
using System.Text;
using Zenvedex.nTier.VOps.Client.Database.Logon;
using Zenvedex.nTier.VOps.Client.Database.Tools;
using ApplicationRoles = Zenvedex.Database.Tools.ApplicationRoles;
using SecurityContextManager = Zenvedex.Database.Tools.SecurityContextManager;

namespace Zenvedex.nTier.VOps.Client.UI.Controls.Tools
{
    /// <summary>
    /// This class can be used to lookup a a 'human-readable' value that corresponds to
    /// a ID-value.
    /// </summary>
    public class LookupTable
    {
        /// <summary>
        /// The name of the database table holding the values.
        /// </summary>
        public string TableName;
        /// <summary>
        /// The name of the column (in the database) in which the ID-value is stored in.
        /// </summary>
        public string CodeColumnName;
        /// <summary>
        /// The name of the column in which the 'human-readable' value is stored in.
        /// </summary>
        public string DecodeColumnName;


        /// <summary>
        /// Returns the trimmed decode value from the first matching row, or "" when nothing
        /// matches. Table and column names are inserted into the SQL unchanged.
        /// </summary>
        public string GetDecodeValue(string codeValue)
        {
            SqlConnection sqlConnection = Logon.SqlConnection;

            SqlCommand sqlCommand = new SqlCommand();
            sqlCommand.Connection = sqlConnection;
            SqlDataReader sqlDataReader;
            StringBuilder command = new StringBuilder();

            command.Append("SELECT ");
            command.Append(DecodeColumnName);
            command.Append(" FROM ");
            command.Append(TableName);
            command.Append(" WHERE ");
            command.Append(CodeColumnName);
            command.Append(" = @id");

            sqlCommand.CommandText = command.ToString();

            // Numeric-looking codes are sent as Int and all others as VarChar, so "007" is matched
            // as 7.
            int temp;
            if (int.TryParse(codeValue, out temp))
            {
                sqlCommand.Parameters.Add("@id", System.Data.SqlDbType.Int).Value = codeValue;
            }
            else
            {
                sqlCommand.Parameters.Add("@id", System.Data.SqlDbType.VarChar).Value = codeValue;
            }

            try
            {
                // The security context and application role must be applied on the open connection
                // before the query runs.
                sqlCommand.Connection.Open();

                SqlConnection sqlconnection = sqlCommand.Connection;
                SecurityContextManager.SetSecurityContext(sqlconnection,
                                   Logon.SecurityContext);

                using (ApplicationRoles role = new ApplicationRoles(sqlconnection))
                {

                    sqlDataReader = sqlCommand.ExecuteReader();

                    if (sqlDataReader.HasRows)
                    {
                        sqlDataReader.Read();
                        return sqlDataReader.GetValue(0).ToString().Trim();
                    }
                    else
                    {
                        return "";
                    }
                }
            }
            finally
            {
                // Closes the shared logon connection even when the query or role setup throws.
                sqlCommand.Connection.Close();
            }
        }
    }
}
