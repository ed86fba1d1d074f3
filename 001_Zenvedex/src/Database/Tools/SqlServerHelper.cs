using System;
using System.Data;
using System.Data.Common;
using System.Linq;

namespace Zenvedex.Database.Tools
{
    /// <summary>
    /// Runs commands on the connection or transaction it is handed. The command is created by that
    /// connection, so any provider works (SqlClient, or ODBC with positional '?' parameters).
    /// The helper keeps no state of its own; one instance serves every caller.
    /// </summary>
    public sealed class SqlServerHelper : ISqlHelper, Zenvedex.nTier.VOps.Client.Database.Tools.ISqlHelper
    {
        private static readonly SqlServerHelper instance = new SqlServerHelper();

        private SqlServerHelper()
        {
        }

        /************************************************************/
        public static SqlServerHelper Instance
        {
            get { return instance; }
        }

        #region ExecuteNonQuery

        public int ExecuteNonQuery(DbConnection connection, CommandType commandType, string commandText, params DbParameter[] commandParameters)
        {
            CheckConnection(connection);

            bool openedHere = OpenIfClosed(connection);
            try
            {
                using (DbCommand command = PrepareCommand(connection, null, commandType, commandText, commandParameters))
                {
                    int rows = command.ExecuteNonQuery();
                    command.Parameters.Clear();
                    return rows;
                }
            }
            finally
            {
                if (openedHere)
                {
                    connection.Close();
                }
            }
        }

        public int ExecuteNonQuery(DbTransaction transaction, CommandType commandType, string commandText, params DbParameter[] commandParameters)
        {
            CheckTransaction(transaction);

            using (DbCommand command = PrepareCommand(transaction.Connection, transaction, commandType, commandText, commandParameters))
            {
                int rows = command.ExecuteNonQuery();
                command.Parameters.Clear();
                return rows;
            }
        }

        #endregion

        #region ExecuteReader

        /// <summary>
        /// A connection that was closed is opened for the reader and closed again when the reader
        /// is closed; an open connection stays open.
        /// </summary>
        public DbDataReader ExecuteReader(DbConnection connection, CommandType commandType, string commandText, params DbParameter[] commandParameters)
        {
            CheckConnection(connection);

            bool openedHere = OpenIfClosed(connection);
            try
            {
                DbCommand command = PrepareCommand(connection, null, commandType, commandText, commandParameters);
                DbDataReader reader = command.ExecuteReader(openedHere ? CommandBehavior.CloseConnection : CommandBehavior.Default);
                DetachInputParameters(command);
                return reader;
            }
            catch
            {
                if (openedHere)
                {
                    connection.Close();
                }
                throw;
            }
        }

        public DbDataReader ExecuteReader(DbTransaction transaction, CommandType commandType, string commandText, params DbParameter[] commandParameters)
        {
            CheckTransaction(transaction);

            DbCommand command = PrepareCommand(transaction.Connection, transaction, commandType, commandText, commandParameters);
            DbDataReader reader = command.ExecuteReader();
            DetachInputParameters(command);
            return reader;
        }

        #endregion

        #region ExecuteScalar

        public object ExecuteScalar(DbConnection connection, CommandType commandType, string commandText, params DbParameter[] commandParameters)
        {
            CheckConnection(connection);

            bool openedHere = OpenIfClosed(connection);
            try
            {
                using (DbCommand command = PrepareCommand(connection, null, commandType, commandText, commandParameters))
                {
                    object result = command.ExecuteScalar();
                    command.Parameters.Clear();
                    return result;
                }
            }
            finally
            {
                if (openedHere)
                {
                    connection.Close();
                }
            }
        }

        public object ExecuteScalar(DbTransaction transaction, CommandType commandType, string commandText, params DbParameter[] commandParameters)
        {
            CheckTransaction(transaction);

            using (DbCommand command = PrepareCommand(transaction.Connection, transaction, commandType, commandText, commandParameters))
            {
                object result = command.ExecuteScalar();
                command.Parameters.Clear();
                return result;
            }
        }

        #endregion

        #region Private methods

        private static void CheckConnection(DbConnection connection)
        {
            if (connection == null)
                throw new ArgumentNullException("connection");
        }

        private static void CheckTransaction(DbTransaction transaction)
        {
            if (transaction == null)
                throw new ArgumentNullException("transaction");
            if (transaction.Connection == null)
                throw new ArgumentException("The transaction has been committed or rolled back and has no connection.", "transaction");
        }

        /// <summary>
        /// Opens the connection when it is closed and tells whether this call opened it.
        /// </summary>
        private static bool OpenIfClosed(DbConnection connection)
        {
            if (connection.State == ConnectionState.Closed)
            {
                connection.Open();
                return true;
            }
            return false;
        }

        /// <summary>
        /// The caller's own parameter objects are added, so output values come back in them.
        /// Null entries are skipped; a null value of an input parameter is sent as DBNull.
        /// </summary>
        private static DbCommand PrepareCommand(DbConnection connection, DbTransaction transaction, CommandType commandType, string commandText, DbParameter[] commandParameters)
        {
            if (commandText == null)
                throw new ArgumentNullException("commandText");

            DbCommand command = connection.CreateCommand();
            if (transaction != null)
            {
                command.Transaction = transaction;
            }
            command.CommandType = commandType;
            command.CommandText = commandText;

            if (commandParameters != null)
            {
                foreach (DbParameter parameter in commandParameters)
                {
                    if (parameter == null)
                        continue;

                    if (parameter.Value == null
                        && (parameter.Direction == ParameterDirection.Input || parameter.Direction == ParameterDirection.InputOutput))
                    {
                        parameter.Value = DBNull.Value;
                    }
                    command.Parameters.Add(parameter);
                }
            }

            // ODBC takes a stored procedure as its call escape with one marker a parameter.
            if (command is System.Data.Odbc.OdbcCommand && commandType == CommandType.StoredProcedure)
            {
                command.CommandText = "{call " + commandText + "(" + string.Join(",", Enumerable.Repeat("?", command.Parameters.Count)) + ")}";
            }
            return command;
        }

        /// <summary>
        /// Frees the parameters for use in another command. Output values reach their parameters
        /// only when the reader is closed, so a command with output parameters keeps them.
        /// </summary>
        private static void DetachInputParameters(DbCommand command)
        {
            foreach (DbParameter parameter in command.Parameters)
            {
                if (parameter.Direction != ParameterDirection.Input)
                    return;
            }
            command.Parameters.Clear();
        }

        #endregion
    }
}
