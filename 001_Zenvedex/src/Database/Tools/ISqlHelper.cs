using System.Data;
using System.Data.Common;

namespace Zenvedex.Database.Tools
{
    /// <summary>
    /// ISqlHelper provides methods to execute T-SQL commands.
    /// </summary>
    public interface ISqlHelper
    {
        #region ExecuteNonQuery

        /// <summary>
        /// Execute a T-SQL statement (that presumably does not return resultsets) and returns the
        /// number of rows affected.
        /// </summary>
        /// <param name="connection">A valid T-SQL 2000 / 7.0 <see cref="System.Data.Common.DbConnection"/> object.</param>
        /// <param name="commandType">The <see cref="System.Data.CommandType"/> syntax.</param>
        /// <param name="commandText">The T-SQL command.</param>
        /// <param name="commandParameters">An array of <see cref="System.Data.Common.DbParameter"/> used to execute the command. </param>
		/// <returns>An int representing the number of rows affected by the command.</returns>
        int ExecuteNonQuery(DbConnection connection, CommandType commandType, string commandText, params DbParameter[] commandParameters);

        /// <summary>
        /// Execute a T-SQL statement (that presumably does not return resultsets) and returns the
        /// number of rows affected.
        /// </summary>
        /// <param name="transaction">A valid T-SQL 2000 / 7.0 <see cref="System.Data.Common.DbTransaction"/> object.</param>
        /// <param name="commandType">The <see cref="System.Data.CommandType"/> syntax.</param>
        /// <param name="commandText">The T-SQL command.</param>
        /// <param name="commandParameters">An array of <see cref="System.Data.Common.DbParameter"/> used to execute the command. </param>
		/// <returns>An int representing the number of rows affected by the command.</returns>
        int ExecuteNonQuery(DbTransaction transaction, CommandType commandType, string commandText, params DbParameter[] commandParameters);
        #endregion


        #region ExecuteReader

        /// <summary>
        /// Execute a T-SQL statement and returns the results in a <see cref="System.Data.Common.DbDataReader"/>.
        /// </summary>
        /// <param name="connection">A valid T-SQL 2000 / 7.0 <see cref="System.Data.Common.DbConnection"/> object.</param>
        /// <param name="commandType">The <see cref="System.Data.CommandType"/> syntax.</param>
        /// <param name="commandText">The T-SQL command.</param>
        /// <param name="commandParameters">An array of <see cref="System.Data.Common.DbParameter"/> used to execute the command. </param>
		/// <returns>A <see cref="System.Data.Common.DbDataReader"/> containing the the results.</returns>
        DbDataReader ExecuteReader(DbConnection connection, CommandType commandType, string commandText, params DbParameter[] commandParameters);

        /// <summary>
        /// Execute a T-SQL statement and returns the results in a <see cref="System.Data.Common.DbDataReader"/>.
        /// </summary>
        /// <param name="transaction">A valid T-SQL 2000 / 7.0 <see cref="System.Data.Common.DbTransaction"/> object.</param>
        /// <param name="commandType">The <see cref="System.Data.CommandType"/> syntax.</param>
        /// <param name="commandText">The T-SQL command.</param>
        /// <param name="commandParameters">An array of <see cref="System.Data.Common.DbParameter"/> used to execute the command. </param>
		/// <returns>A <see cref="System.Data.Common.DbDataReader"/> containing the the results.</returns>
        DbDataReader ExecuteReader(DbTransaction transaction, CommandType commandType, string commandText, params DbParameter[] commandParameters);

        #endregion

        #region ExecuteScalar

        /// <summary>
        /// Execute a T-SQL statement and returns a single value.
        /// </summary>
        /// <param name="connection">A valid T-SQL 2000 / 7.0 <see cref="System.Data.Common.DbConnection"/> object.</param>
        /// <param name="commandType">The <see cref="System.Data.CommandType"/> syntax.</param>
        /// <param name="commandText">The T-SQL command.</param>
        /// <param name="commandParameters">An array of <see cref="System.Data.Common.DbParameter"/> used to execute the command. </param>
		/// <returns>An object ("scalar") that can be converted to the expected data type.</returns>
        object ExecuteScalar(DbConnection connection, CommandType commandType, string commandText, params DbParameter[] commandParameters);

        /// <summary>
        /// Execute a T-SQL statement and returns a single value.
        /// </summary>
        /// <param name="transaction">A valid T-SQL 2000 / 7.0 <see cref="System.Data.Common.DbTransaction"/> object.</param>
        /// <param name="commandType">The <see cref="System.Data.CommandType"/> syntax.</param>
        /// <param name="commandText">The T-SQL command.</param>
        /// <param name="commandParameters">An array of <see cref="System.Data.Common.DbParameter"/> used to execute the command. </param>
		/// <returns>An object ("scalar") that can be converted to the expected data type.</returns>
        object ExecuteScalar(DbTransaction transaction, CommandType commandType, string commandText, params DbParameter[] commandParameters);

        #endregion
    }
}
