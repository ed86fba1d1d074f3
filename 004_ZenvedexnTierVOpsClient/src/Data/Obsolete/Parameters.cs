/*
 * Substitutes a value for an @user token in SQL text. The match is case-insensitive, and the token
 * may carry a trailing "()" and surrounding single quotes. Replace(str) uses the logged-on user's
 * name as a quoted SQL string literal. ReplaceUserID uses a subselect on Usr for the given person
 * id. ReplaceUserName quotes a name the caller passes in. Replace(target, str, value) matches any
 * token, also allows surrounding double quotes, and inserts value unchanged. Every match is
 * replaced, and text without a match comes back as it was.
 */
namespace Zenvedex.nTier.VOps.Client.Data.Obsolete
{
    using System;
    using System.Text.RegularExpressions;
    using System.Text;
    using Zenvedex.nTier.VOps.Client.Database.Logon;
    using Zenvedex.nTier.VOps.Client.Runtime;
    using Zenvedex.nTier.VOps.Client;
    using Zenvedex;
    using Zenvedex.nTier.VOps;

    /// <summary>
    /// Replaces parameter to actual values
    /// </summary>
    public sealed class Parameters
    {
        /// <summary>
        /// The private constructor blocks instances, since every member is static.
        /// </summary>
        private Parameters()
        {

        }

        /// <summary>
        /// Replaces formatted parameter with a unique value
        /// </summary>
        /// <param name="str">Text containing the formatted parameter</param>
        /// <returns>Returns a formatted parameter</returns>
        public static string Replace(string str)
        {
            String userName = Logon.Username;
            // Embedded single quotes are doubled and the whole name is wrapped in quotes. For
            // example, it's becomes 'it''s'. A null name gives '' (an empty literal).
            userName = "'" + (userName == null ? null : userName.Replace("'", "''")) + "'";

            string s = str;

            // The optional quotes are part of the match, so '@user' or @USER() is swapped in whole
            // for the quoted name and the quotes are not doubled.
            Regex MyRegEx = new Regex(@"'?(@user)(\(\))?'?", RegexOptions.IgnoreCase);
            Match match = MyRegEx.Match(s);

            if (match.Success)
            {
                // The replacement is returned from a MatchEvaluator, so it is inserted literally
                // and a $ in the name is not read as a group substitution.
                s = MyRegEx.Replace(s, m => userName);
            }
            return s;
        }

        public static string ReplaceUserID(string str, int userID)
        {
            string s = str;

            // The user id goes into a parenthesised subquery, so the token becomes an expression
            // that SQL Server evaluates to that person's Usr.Code.
            string userCode = "(SELECT Usr.Code FROM Usr WITH (NOLOCK) WHERE Usr.Person = " + userID + ")";

            Regex MyRegEx = new Regex(@"'?(@user)(\(\))?'?", RegexOptions.IgnoreCase);
            Match match = MyRegEx.Match(s);

            if (match.Success)
            {
                s = MyRegEx.Replace(s, m => userCode);
            }
            return s;
        }

        public static string ReplaceUserName(string str, string userName)
        {
            string s = str;
            // The caller's name is quoted in the same way as in Replace(str): quotes are doubled
            // and it is wrapped in single quotes.
            userName = "'" + (userName == null ? null : userName.Replace("'", "''")) + "'";

            Regex MyRegEx = new Regex(@"'?(@user)(\(\))?'?", RegexOptions.IgnoreCase);
            Match match = MyRegEx.Match(s);

            if (match.Success)
            {
                s = MyRegEx.Replace(s, m => userName);
            }
            return s;
        }

        public static string Replace(string target, string str, string value)
        {
            string s = str;
            // target is inserted into the pattern as given, so regex characters in it keep their
            // regex meaning. Optional double quotes and single quotes on both sides are consumed
            // along with it.
            StringBuilder pattern = new StringBuilder(@"""?'?(");
            pattern.Append(target);
            pattern.Append(@")(\(\))?'?""?");
            Regex MyRegEx = new Regex(pattern.ToString(), RegexOptions.IgnoreCase);
            Match match = MyRegEx.Match(s);

            if (match.Success)
            {
                // value is inserted literally with no quoting, so the caller supplies any quotes
                // the SQL needs.
                s = MyRegEx.Replace(s, m => value);
            }
            return s;
        }
    }
}
