/*
 * Declares helpers that run non-query, reader and scalar commands. Each comes in two forms: one
 * that runs on a connection and one that runs inside a transaction. Both forms take the command
 * type, the command text and any parameters, and return the row count, a reader or a single value.
 */
using System.Data;
using System.Data.Common;

namespace Zenvedex.nTier.VOps.Client.Database.Tools
{
    public interface ISqlHelper
    {
        int ExecuteNonQuery(DbConnection connection, CommandType commandType, string commandText, params DbParameter[] commandParameters);
        int ExecuteNonQuery(DbTransaction transaction, CommandType commandType, string commandText, params DbParameter[] commandParameters);
        DbDataReader ExecuteReader(DbConnection connection, CommandType commandType, string commandText, params DbParameter[] commandParameters);
        DbDataReader ExecuteReader(DbTransaction transaction, CommandType commandType, string commandText, params DbParameter[] commandParameters);
        object ExecuteScalar(DbConnection connection, CommandType commandType, string commandText, params DbParameter[] commandParameters);
        object ExecuteScalar(DbTransaction transaction, CommandType commandType, string commandText, params DbParameter[] commandParameters);
    }
}
