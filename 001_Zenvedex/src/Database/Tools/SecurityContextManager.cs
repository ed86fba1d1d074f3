/*
 * Writes a per-session context value on SQL Server connections by running SET CONTEXT_INFO with
 * the string's ASCII bytes, and clears it by sending an empty string. Any other connection type
 * throws NotSupportedException.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using DevExpress.Data.Filtering;
using Zenvedex.Database.Logon;
namespace Zenvedex.Database.Tools
{
    public static class SecurityContextManager
    {
        public static void SetSecurityContext(System.Data.IDbConnection connection, string contextInfoString)
        {
            if (connection is SqlConnection)
            {
                // Only server-side authentication sets the context. Under any other authentication
                // type, the call returns without touching the session.
                if (Logon.Logon.CurrentAuthenticationType == Logon.Logon.AuthenticationType.ServerSide)
                {
                    string sqlTextBinary = "SET CONTEXT_INFO @ContextInfoBinary";
                    IDbCommand commandBinary = connection.CreateCommand();
                    commandBinary.CommandText = sqlTextBinary;
                    commandBinary.CommandType = CommandType.Text;
                    IDbDataParameter parameterBinary = commandBinary.CreateParameter();
                    // ASCII gives one byte per character. The connection must already be open for
                    // ExecuteNonQuery to run.
                    parameterBinary.Value = System.Text.Encoding.ASCII.GetBytes(contextInfoString);
                    parameterBinary.ParameterName = "ContextInfoBinary";
                    commandBinary.Parameters.Add(parameterBinary);
                    commandBinary.ExecuteNonQuery();
                }
            }
            else
            {
                throw new NotSupportedException();
            }
        }

        public static void ClearSecurityContext(System.Data.IDbConnection connection)
        {
            SecurityContextManager.SetSecurityContext(connection, "");
        }
    }
}
