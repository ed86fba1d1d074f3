/*
 * Declares an internal cache of parameter sets keyed by connection string plus command text. It
 * also looks up a stored procedure's parameters, optionally including the return-value parameter.
 */
using System.Data.Common;

namespace Zenvedex.nTier.VOps.Client.Database.Tools
{
    internal interface ISqlParameterCache
    {
        void CacheParameterSet(string connectionString, string commandText, params DbParameter[] commandParameters);
        DbParameter[] GetCachedParameterSet(string connectionString, string commandText);

        DbParameter[] GetSpParameterSet(string connectionString, string spName, bool includeReturnValueParameter);
        DbParameter[] GetSpParameterSet(string connectionString, string spName);
    }
}
