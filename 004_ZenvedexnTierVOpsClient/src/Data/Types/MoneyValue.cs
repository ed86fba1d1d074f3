/*
 * Holds a nullable amount with a currency code, formats the amount without currency symbols, and
 * compares instances by both fields. The formatted string is cached together with the value it was
 * built from, so GetValueString reuses it until Value changes.
 */
using System;

namespace Zenvedex.nTier.VOps.Client.Data.Types
{
    public class MoneyValue
    {
        private string currency;
        private decimal? val;

        public MoneyValue(decimal? value, string curr)
        {
            val = value;
            currency = curr;
        }

        public decimal? Value { get { return val; } set { val = value; } }
        public string Currency { get { return currency; } set { currency = value; } }

        /// <summary>
        /// The cache starts as a null value with an empty string, which is exactly what a null
        /// Value yields, so a first call with a null Value returns "" without formatting.
        /// </summary>
        private string cachedValueString = "";
        private decimal? cachedValueStringValue = null;
        /// <summary>
        /// Formats with the current culture's currency pattern, then keeps only the span from the
        /// first digit to the last digit, so symbols, signs and brackets are dropped, and a negative
        /// amount gets a plain minus back. For example, "$1,234.50" becomes "1,234.50", and
        /// "(€5.00)" becomes "-5.00".
        /// </summary>
        public string GetValueString()
        {
            // Nullable comparison treats two nulls as equal and null against a number as
            // different, so any change of Value, including to or from null, rebuilds the string.
            if (cachedValueStringValue != Value)
            {
                if (!Value.HasValue)
                {
                    cachedValueStringValue = Value;
                    cachedValueString = "";
                }
                else
                {
                    string s = Value.Value.ToString("c");
                    if (s.Length == 0) return "";
                    int firstNum = 0;
                    int lastNum = s.Length - 1;
                    for (int q = 0; q < s.Length; q++)
                        if (Char.IsDigit(s[q]))
                        {
                            firstNum = q;
                            break;
                        }

                    while (!Char.IsDigit(s[lastNum]))
                    {
                        lastNum--;
                        if (lastNum < 0) break;
                    }

                    cachedValueStringValue = Value;
                    // The sign comes from Value rather than from the formatted text, because the
                    // currency pattern may use brackets or put the sign outside the digit span
                    // that was kept.
                    cachedValueString = (Value < 0 ? "-" : "") + s.Substring(firstNum, lastNum - firstNum + 1);
                }
            }
            return cachedValueString;
        }

        public override string ToString()
        {
            // A null Value gives a trailing space, as in "USD ", and a null Currency gives a
            // leading space.
            return Currency + " " + GetValueString();
        }

        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            if (!(obj is MoneyValue)) return false;
            MoneyValue q = (MoneyValue)obj;
            // Currency is compared with the string operator, so the comparison is case sensitive;
            // two null Values count as equal on the next line.
            if (q.Currency != Currency) { return false; }
            if (q.Value != Value) { return false; }

            return true;
        }

        public override int GetHashCode()
        {
            // A null Value hashes to 0 and a null Currency is hashed as "", so equal instances
            // always get equal hashes.
            return Value.GetHashCode() ^ (Currency ?? "").GetHashCode();
        }
    }
}
