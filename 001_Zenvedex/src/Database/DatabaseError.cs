using System.Data.SqlClient;
using System.Text.RegularExpressions;
using Zenvedex.Database;
using Zenvedex.Database.CRUD;
using Zenvedex.Runtime;
using Zenvedex.Database.Tools;

namespace Zenvedex.Database
{
    /// <summary>
    /// Provides the ability to parse a database error
    /// </summary>
    public static class DatabaseError
    {
        /// <summary>
        /// Parses a message from the database and removes unnecessary text
        /// </summary>
        /// <param name="msg">The message to be parsed</param>
        /// <returns>The trimmed message</returns>
        private static string GetSQLError(string msg, string search)
        {
            //Define new regex with search string
			Regex regex = new Regex(Regex.Escape(search));
			//Define a match and run it against the regex
			Match match = regex.Match(msg);
            // The text after the first occurrence of the marker is returned; a message without the
            // marker is returned unchanged.
            if (match.Success)
            {
                //Get index
                int first = match.Captures[0].Index;
                //check that found index isn't last
                if (first >= 0 && first + search.Length < msg.Length)
                {
                    // For example, "... [SQL Server]Invalid column" gives "Invalid column".
                    return msg.Substring(first + search.Length);
                }
                // This fixed text is returned when the marker is the last part of the message,
                // leaving nothing to return after it.
                return "Error occured during Error-String parsing.";
            }
            return msg;
        }

        public static string Parse(string errormsg)
        {
            //-- Check for empty error msg
            if (string.IsNullOrEmpty(errormsg))
                return "";

            // Custom errors carry an id in GUID form, which is resolved to its stored message
            // through CustomError.
            if (errormsg.Contains("CUSTOM ERROR"))
            {
                //-- Parse the Guid
                string strGuid = string.Empty;
                Regex regex = new Regex("[A-Z0-9]*-[A-Z0-9]*-[A-Z0-9]*-[A-Z0-9]*-[A-Z0-9]*");
                Match match = regex.Match(errormsg);

                if (match.Success)               
                    strGuid = match.Groups[0].Value;

                // When no id matches, strGuid stays empty and the Guid constructor throws
                // FormatException.
                System.Guid guid = new System.Guid(strGuid);
                CustomError customError = new CustomError(guid);

                return customError.Msg;
            }

            // "[SQL Server]" is checked first. Because "[ODBC SQL Server]" does not contain it,
            // the second check still catches ODBC messages.
            if (errormsg.Contains("[SQL Server]"))
                return GetSQLError(errormsg, "[SQL Server]");

            if (errormsg.Contains("[ODBC SQL Server]"))
                return GetSQLError(errormsg, "[ODBC SQL Server]");

            return errormsg;
        }
    }
}
