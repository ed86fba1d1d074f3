/*
 * Turns a code into its display value by querying a configured table. GetDecodeValue builds a
 * SELECT from the three name fields and binds the code as a parameter. It opens the shared logon
 * connection, applies the security context, and reads under an application-roles scope. It returns
 * the trimmed first column of the first row, or "". DefaultLookupTableFactory supplies preset
 * table and column names for each Table value.
 */
using System.Data;
using System.Data.SqlClient;
using System.Text;
using Zenvedex.Database.Logon;
using Zenvedex.Database.Tools;

namespace Zenvedex.UI.Controls.Tools {
    public class LookupTable {
        /// <summary>
        /// The table and column names are spliced straight into the SQL text; only the code value
        /// is bound. All three must be set before GetDecodeValue is called.
        /// </summary>
        public string TableName;
        public string CodeColumnName;
        public string DecodeColumnName;

        public LookupTable() { }

        public string GetDecodeValue(string codeValue) {
            SqlConnection cn = Logon.SqlConnection;
            SqlCommand command = new SqlCommand();
            command.Connection = cn;
            SqlDataReader reader;

            // For the Organisation preset this builds "SELECT KeyName FROM Organisation WHERE ID =
            // @id".
            StringBuilder sbCommand = new StringBuilder();
            sbCommand.Append("SELECT ");
            sbCommand.Append(DecodeColumnName);
            sbCommand.Append(" FROM ");
            sbCommand.Append(TableName);
            sbCommand.Append(" WHERE ");
            sbCommand.Append(CodeColumnName);
            sbCommand.Append(" = @id");
            command.CommandText = sbCommand.ToString();

            int x;
            // The parameter type follows the input. "42" parses as an integer, so @id is typed
            // Int; "ABC" does not, so @id is typed VarChar. The string itself is assigned as the
            // value in both cases.
            if (int.TryParse(codeValue, out x)) {
                command.Parameters.Add("@id", SqlDbType.Int).Value = codeValue;
            } else {
                command.Parameters.Add("@id", SqlDbType.VarChar).Value = codeValue;
            }

            try {
                command.Connection.Open();

                // Set app security context for row level security
                SqlConnection sqlConnection = command.Connection;
                SecurityContextManager.SetSecurityContext(sqlConnection, Logon.SecurityContext);


                using (new ApplicationRoles(sqlConnection)) {
                    reader = command.ExecuteReader();

                    // Only the first row is used. No matching row gives "".
                    if (reader.HasRows) {
                        reader.Read();
                        return reader.GetValue(0).ToString().Trim();
                    } else {
                        return "";
                    }
                }

            } finally {
                // Runs on every path, including exceptions. Closing the connection also ends the
                // open reader.
                command.Connection.Close();
            }

        }
    }

    /// <summary>
    /// Maps each Table value to a preset LookupTable. None, and any value not listed, gives null,
    /// so callers must check for null before using the result.
    /// </summary>
    public static class DefaultLookupTableFactory {
        public enum Table {
            None,
            Organisation,
            Address,
            User,
            Commodity,
            Vessel
        }

        public static LookupTable GetDefaultLookUpFrom(Table lookup) {
            switch (lookup) {
                case Table.Organisation:
                    return new LookupTable {
                        TableName = "Organisation",
                        CodeColumnName = "ID",
                        DecodeColumnName = "KeyName"
                    };

                case Table.Address:
                    // For Address and User, the code and decode columns are the same. A match
                    // therefore returns the matched value, trimmed; no match returns "".
                    return new LookupTable {
                        TableName = "OrgAddress",
                        CodeColumnName = "AddressType",
                        DecodeColumnName = "AddressType"
                    };

                case Table.User:
                    return new LookupTable {
                        TableName = "Usr",
                        CodeColumnName = "Code",
                        DecodeColumnName = "Code"
                    };

                case Table.Commodity:
                    return new LookupTable {
                        TableName = "vCommodityRegisterAltName",
                        CodeColumnName = "ID",
                        DecodeColumnName = "ProductName"
                    };

                case Table.Vessel:
                    return new LookupTable {
                        TableName = "Vessel",
                        CodeColumnName = "ID",
                        DecodeColumnName = "Name"
                    };
                default:
                    return null;
            }
        }
    }
}
