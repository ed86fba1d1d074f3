namespace Zenvedex.Data.Obsolete
{
    using System;
    using System.Text;
    using System.Text.RegularExpressions;
    using Zenvedex.Database.Logon;

    public sealed class Parameters
    {
        private Parameters()
        {
        }

        /// <summary>
        /// A function that replaces substrings in a command string with certain specially
        /// defined substrings.  The currently defined substrings are: 
        /// @user    Replaced by the current user name from the Logon class
        /// </summary>
        /// <param name="str">The command string that may contain macro substrings</param>
        /// <returns>The command string with certain macro substrings replaced</returns>
        public static string Replace(string str)
        {
            string tmpResult = str;
            // Quotes are doubled so a name like O'Neil becomes 'O''Neil' and stays one SQL string
            // literal; a null user name gives ''.
            string userName = "'" + (Logon.Username ?? "").Replace("'", "''") + "'";

            // Replace the @user macro with the Current User
            Regex regEx = new Regex(@"'?(@user)(\(\))?'?", RegexOptions.IgnoreCase);
            // Every occurrence is replaced, in any case. Optional quotes and "()" are swallowed, so
            // '@user', @user() and @user all become one quoted literal.
            Match match = regEx.Match(tmpResult);
            if (match.Success)
                tmpResult = regEx.Replace(tmpResult, m => userName);

            return tmpResult;
        }

        /// <summary>
        /// A function that replaces substrings in a command string with the user ID and
        /// not the user name string.
        /// </summary>
        /// <param name="str">The command string that may contain macro substrings</param>
        /// <param name="userID">The ID of the user id to be substituted</param>
        /// <returns>The command string with certain macro substrings replaced</returns>
        public static string ReplaceUserID(string str, int userID)
        {
            string tmpResult = str;
            // The number is inlined as a subquery that yields the user's code, so no quotes are
            // added around it.
            string userCode = "(SELECT Usr.Code FROM Usr WITH (NOLOCK) WHERE Usr.Person = " + userID + ")";

            // Replace the @user macro with the Current User
            Regex regEx = new Regex(@"'?(@user)(\(\))?'?", RegexOptions.IgnoreCase);
            Match match = regEx.Match(tmpResult);
            if (match.Success)
                tmpResult = regEx.Replace(tmpResult, m => userCode);


            return tmpResult;
        }
        /// <summary>
        /// A function that replaces substrings in a command string with the given user name
        /// </summary>
        /// <param name="str">The command string that may contain macro substrings</param>
        /// <returns>The command string with certain macro substrings replaced</returns>
        public static string ReplaceUserName(string str, string userName)
        {
            string tmpResult = str;
            userName = "'" + (userName ?? "").Replace("'", "''") + "'";

            // Replace the @user macro with the Current User
            Regex regEx = new Regex(@"'?(@user)(\(\))?'?", RegexOptions.IgnoreCase);
            Match match = regEx.Match(tmpResult);
            if (match.Success)
                tmpResult = regEx.Replace(tmpResult, m => userName);

            return tmpResult;
        }
        public static string Replace(string target, string str, string value)
        {
            string tmpResult = str;

            // Replace the target parameter with the indicated value
            StringBuilder sb = new StringBuilder();
            // target is inserted as a regex pattern, not escaped, so regex metacharacters in it
            // change what matches. Optional double and single quotes around it are removed along
            // with the name.
            sb.Append("\"?'?(");
            sb.Append(target);
            sb.Append(")(\\(\\))?'?\"?");
            Regex regEx = new Regex(sb.ToString(), RegexOptions.IgnoreCase);
            Match match = regEx.Match(tmpResult);
            if (match.Success)
                tmpResult = regEx.Replace(tmpResult, m => value);

            return tmpResult;
        }

    }
}
