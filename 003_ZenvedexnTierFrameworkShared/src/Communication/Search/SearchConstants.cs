namespace Zenvedex.nTier.Framework.Shared.Communication.Search
{
    /// <summary>
    /// <see langword="static"/><see langword="class"/> exposing a set of constants for using within a search.
    /// </summary>
    public static class SearchConstants
    {
        /// <summary>
        /// These characters need an escape when a search value holds them: the wildcard and the
        /// escape character itself.
        /// </summary>
        public static string[] EscapeableCharacters = { OperatorStrings.WildCard, OperatorStrings.Escape };

        /// <summary>
        /// <see langword="static"/> <see langword="class"/> container holding a set of constants defining various operator strings.
        /// </summary>
        public static class OperatorStrings
        {
            public const string Equal = "=";
            public const string NotEquals = "!=";
            public const string LessThan = "<";
            public const string GreaterThan = ">";
            /// <summary>
            /// "&lt;=" and "&gt;=" begin with "&lt;" and "&gt;". When matching operators as
            /// prefixes, try the two-character ones first.
            /// </summary>
            public const string LessThanOrEquals = "<=";
            public const string GreaterThanOrEquals = ">=";
            public const string WildCard = "*";
            /// <summary>
            /// Values quoted between "[" and "]" are marked by this pair of strings.
            /// </summary>
            public const string QuoteStart = "[";
            public const string QuoteEnd = "]";
            public const string Escape = "^";
        }
    }
}
