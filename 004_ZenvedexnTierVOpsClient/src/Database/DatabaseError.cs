namespace Zenvedex.nTier.VOps.Client.Database
{
    using System;
    using System.Data.SqlClient;
    using System.Security.Cryptography;
    using System.Text.RegularExpressions;
    using Zenvedex.nTier.VOps.Client.Database.CRUD;
    using Zenvedex.nTier.VOps.Client.Logging;
    using Zenvedex.nTier.VOps.Client.Runtime;
    using Zenvedex.nTier.VOps.Client;
    using Zenvedex;
    using Zenvedex.nTier.VOps;

    /// <summary>
    /// Static helper class used to parse database error messages
    /// This class is introduced to avoid unknown generic database-
    /// error messages. All known database errors should be modified
    /// to fit a more generic user friendly format.
    /// </summary>
    public static class DatabaseError
    {
        private static string GetSQLError(string msg, string search)
        {
            Regex regex = new Regex(Regex.Escape(search));
            Match match = regex.Match(msg);

            if (match.Success)
            {
                int index = match.Captures[0].Index;

                // Returns the text after the marker; if nothing follows it, a fixed parsing-error
                // text is returned.
                if (index >= 0 && index + search.Length < msg.Length)
                {
                    return msg.Substring(index + search.Length);
                }
                else
                {
                    return "Error occured during Error-String parsing.";
                }
            }
            else
            {
                return msg;
            }
        }

        public static string Parse(string errormsg)
        {
            // Null or empty input yields an empty string.
            if (string.IsNullOrEmpty(errormsg)) return "";

            if (errormsg.Contains("CUSTOM ERROR"))
            {
                //get guid
                string guid = string.Empty;

                // Takes the first run of five dash-separated uppercase-letter or digit groups;
                // with no match guid stays empty and the Guid constructor throws.
                Regex regex = new Regex(@"[A-Z0-9]*-[A-Z0-9]*-[A-Z0-9]*-[A-Z0-9]*-[A-Z0-9]*");

                Match match = regex.Match(errormsg);

                if (match.Success)
                {
                    guid = match.Groups[0].Value;
                }

                CustomError ce = new CustomError(new Guid(guid));
                return ce.Msg;
            }
            else if (errormsg.Contains("[SQL Server]"))
            {
                return GetSQLError(errormsg, "[SQL Server]");
            }
            else if (errormsg.Contains("[ODBC SQL Server]"))
            {
                return GetSQLError(errormsg, "[ODBC SQL Server]");
            }
            else
            {
                return errormsg;
            }
        }
    }
}
