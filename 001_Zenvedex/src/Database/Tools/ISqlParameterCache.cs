/*
 * Declares an internal cache of DbParameter arrays keyed by connection string and command text,
 * and lookups of a stored procedure's parameter set.
 */
using System.Data.Common;

namespace Zenvedex.Database.Tools
{
    internal interface ISqlParameterCache
    {
        void CacheParameterSet(string connectionString, string commandText, params DbParameter[] commandParameters);

        DbParameter[] GetCachedParameterSet(string connectionString, string commandText);

        /// <summary>
        /// includeReturnValueParameter chooses whether the return-value parameter belongs to the
        /// set.
        /// </summary>
        DbParameter[] GetSpParameterSet(string connectionString, string spName, bool includeReturnValueParameter);

        DbParameter[] GetSpParameterSet(string connectionString, string spName);
    }
}
