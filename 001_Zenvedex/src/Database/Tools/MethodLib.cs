/*
 * Small database helpers: a next-value query over a table column, a GUID string without braces,
 * and an in-process counter of temporary IDs that starts at Int32.MinValue.
 */
using System;
using System.Data;
using System.Data.Common;
using Zenvedex.Logging;
namespace Zenvedex.Database.Tools
{
    public class MethodLib
    {
        public static int GetMaxPlusOneColValue(string tableName, string column)
        {
            Int32 maxValue;
            // Both names are escaped and bracket-quoted, and the query returns the top value plus
            // one; e.g. a column maximum of 41 gives 42.
            String query = String.Format("SELECT TOP 1 [{0}] + 1 FROM [{1}] ORDER BY [{0}] DESC;", EscapeIdentifier(column), EscapeIdentifier(tableName));
            Object result = DatabaseFactory.Instance.CreateSqlHelper().ExecuteScalar(DatabaseFactory.Instance.GetSharedConnection(), CommandType.Text, query, new DbParameter[] {});

            // An empty table returns no row (null) and a NULL top value gives DBNull; both start
            // numbering at 1.
            if (result == null || result.Equals(DBNull.Value))
            {
                return 1;
            }
            else
            {
                maxValue = (int)result;
                return maxValue;
            }
        }

        private static string EscapeIdentifier(string identifier)
        {
            // Doubling ']' keeps the name inside its [ ] quoting, e.g. "a]b" becomes "a]]b".
            return identifier == null ? null : identifier.Replace("]", "]]");
        }

        public static string GenerageDbGUID()
        {
            // The B-format GUID string is the 36 characters in braces; Substring(1, 36) takes them.
            return Guid.NewGuid().ToString("B").Substring(1, 36);
        }

        private static Int32 tempID = Int32.MinValue;
        public static Int32 GetTempID()
        {
            ILogger log;
            try
            {
                // Returns the current value, then increments it: the first call gives
                // Int32.MinValue and the second Int32.MinValue + 1. Incrementing past
                // Int32.MaxValue throws, and the call logs and returns Int32.MinValue.
                Int32 toReturn = checked(tempID++);
                return toReturn;
            }
            catch (OverflowException e)
            {
                log = LoggerFactory.Instance.CreateLogger();
                log.Log("Zenvedex_MethodLib", e, LogType.Debug);
                log.Log("Zenvedex_MethodLib", " GetTempID() has rolled over which means the ID is not guaranteed to be unique.", LogType.Error);
                return Int32.MinValue;
            }
        }
    }
}
