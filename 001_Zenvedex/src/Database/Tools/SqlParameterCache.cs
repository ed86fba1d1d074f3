using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.Odbc;
using System.Data.SqlClient;

namespace Zenvedex.Database.Tools
{
    /// <summary>
    /// Keeps parameter sets per connection string and command text. Sets are stored and handed
    /// out as copies, so callers can fill in values without touching the cached set.
    /// </summary>
    internal sealed class SqlParameterCache : ISqlParameterCache
    {
        private readonly DbProviderFactory providerFactory;
        // Keyed by connection string, command text and kind of set: one given to CacheParameterSet,
        // or one read for a stored procedure without or with its return value.
        private const int SetKind = 0;
        private const int SpKindWithoutReturnValue = 1;
        private const int SpKindWithReturnValue = 2;
        private readonly Dictionary<Tuple<string, string, int>, DbParameter[]> parameterSets = new Dictionary<Tuple<string, string, int>, DbParameter[]>();
        private readonly object syncRoot = new object();

        /// <summary>
        /// providerFactory opens the connections on which stored procedure parameters are read.
        /// </summary>
        internal SqlParameterCache(DbProviderFactory providerFactory)
        {
            if (providerFactory == null)
                throw new ArgumentNullException("providerFactory");

            this.providerFactory = providerFactory;
        }

        public void CacheParameterSet(string connectionString, string commandText, params DbParameter[] commandParameters)
        {
            CheckArgument(connectionString, "connectionString");
            CheckArgument(commandText, "commandText");

            DbParameter[] copy = CloneParameters(commandParameters ?? new DbParameter[0]);
            lock (syncRoot)
            {
                parameterSets[Tuple.Create(connectionString, commandText, SetKind)] = copy;
            }
        }

        /// <summary>
        /// Returns null when nothing is cached for the pair.
        /// </summary>
        public DbParameter[] GetCachedParameterSet(string connectionString, string commandText)
        {
            CheckArgument(connectionString, "connectionString");
            CheckArgument(commandText, "commandText");

            DbParameter[] cached;
            lock (syncRoot)
            {
                if (!parameterSets.TryGetValue(Tuple.Create(connectionString, commandText, SetKind), out cached))
                    return null;
            }
            return CloneParameters(cached);
        }

        /// <summary>
        /// Reads the parameters of the stored procedure from the database on first use; later
        /// calls are answered from the cache.
        /// </summary>
        public DbParameter[] GetSpParameterSet(string connectionString, string spName, bool includeReturnValueParameter)
        {
            CheckArgument(connectionString, "connectionString");
            CheckArgument(spName, "spName");

            // The flag is part of the key, so a procedure named like a cached command text never
            // collides with it.
            Tuple<string, string, int> key = Tuple.Create(connectionString, spName, includeReturnValueParameter ? SpKindWithReturnValue : SpKindWithoutReturnValue);
            DbParameter[] cached;
            lock (syncRoot)
            {
                parameterSets.TryGetValue(key, out cached);
            }

            if (cached == null)
            {
                cached = DiscoverSpParameterSet(connectionString, spName, includeReturnValueParameter);
                lock (syncRoot)
                {
                    parameterSets[key] = cached;
                }
            }
            return CloneParameters(cached);
        }

        public DbParameter[] GetSpParameterSet(string connectionString, string spName)
        {
            return GetSpParameterSet(connectionString, spName, false);
        }

        private DbParameter[] DiscoverSpParameterSet(string connectionString, string spName, bool includeReturnValueParameter)
        {
            using (DbConnection connection = providerFactory.CreateConnection())
            {
                connection.ConnectionString = connectionString;
                using (DbCommand command = connection.CreateCommand())
                {
                    command.CommandType = CommandType.StoredProcedure;
                    command.CommandText = spName;
                    connection.Open();

                    if (command is SqlCommand)
                        SqlCommandBuilder.DeriveParameters((SqlCommand)command);
                    else if (command is OdbcCommand)
                        OdbcCommandBuilder.DeriveParameters((OdbcCommand)command);
                    else
                        throw new NotSupportedException("Stored procedure parameters cannot be read through " + command.GetType().FullName + ".");

                    List<DbParameter> discovered = new List<DbParameter>();
                    foreach (DbParameter parameter in command.Parameters)
                    {
                        if (parameter.Direction == ParameterDirection.ReturnValue && !includeReturnValueParameter)
                            continue;
                        discovered.Add(parameter);
                    }
                    command.Parameters.Clear();
                    return discovered.ToArray();
                }
            }
        }

        private static DbParameter[] CloneParameters(DbParameter[] source)
        {
            DbParameter[] copy = new DbParameter[source.Length];
            for (int i = 0; i < source.Length; i++)
            {
                if (source[i] == null)
                    continue;

                ICloneable cloneable = source[i] as ICloneable;
                if (cloneable == null)
                    throw new NotSupportedException(source[i].GetType().FullName + " cannot be copied into the parameter cache.");
                copy[i] = (DbParameter)cloneable.Clone();
            }
            return copy;
        }

        private static void CheckArgument(string value, string name)
        {
            if (String.IsNullOrEmpty(value))
                throw new ArgumentNullException(name);
        }
    }
}
