#region Using Directives

using System;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Data.SqlTypes;
using System.Reflection;

using Zenvedex.nTier.Framework.Shared;

#endregion //Using Directives

namespace Zenvedex.nTier.Framework.Shared.Utilities
{
    /// <summary>
    /// Commonly used extension methods for the application
    /// </summary>
    public static class ExtensionMethods
    {
        #region Type Extensions
        /// <summary>
        /// Determines if the type has a compiler generated name
        /// </summary>
        /// <param name="type">The type to check</param>
        /// <returns>True if the type name contains "&lt;&gt;", false otherwise</returns>
        public static bool IsAttribute(this Type type)
        {
            // Only looks for the "<>" sequence in the name, which the C# compiler puts in
            // generated type names; any other type returns false.
            return type.Name.Contains("<>");
        }

        /// <summary>
        /// Returns true if type is a static class.
        /// </summary>
        /// <param name="type">the type to check.</param>
        /// <returns>true if the type is a static class, false otherwise</returns>
        public static bool IsStaticClass(this Type type)
        {
            // Static classes are emitted as abstract and sealed; no other C# class can be both.
            return type.IsSealed && type.IsAbstract;
        }

        /// <summary>
        /// No longer used; however it computes if a type is an inner class
        /// </summary>
        /// <param name="type">The type to check</param>
        /// <returns>True if the type is an inner class, false otherwise</returns>
        public static bool IsInnerClass(this Type type)
        {
            // Reflection names nested types Outer+Inner; FullName is null for generic parameters,
            // which would throw here.
            return type.FullName.Contains("+");
        }
        #endregion //Type Extensions

        /// <summary>
        /// Sanitizes the provided string
        /// </summary>
        /// <param name="str">The string to sanitize</param>
        /// <returns>The sanitized string</returns>
        public static string SanitizeString(string str)
        {
            // Doubles single quotes for SQL string literals only; nothing else is escaped and a
            // null input throws.
            return str.Replace("'", "''");
        }

        #region Int Extensions

        /// <summary>
        /// Fills the provided int as grouping of characters in total length using 0's
        /// </summary>
        /// <param name="num">The number to fill</param>
        /// <param name="numChars">The total number of characters for the result</param>
        /// <returns>The filled number</returns>
        public static string FillWithLeadingZeros(this Int32 num, int numChars)
        {
            // Negative numbers are padded after the sign, e.g. -5 with 4 gives "-005"; longer
            // results are never cut.
            string result = num.ToString();
            while (result.Length < numChars)
            {
                result = result.Insert(num < 0 ? 1 : 0, "0");
            }

            return result;
        }
        #endregion //Int Extensions

        #region Hashing Extensions
        /// <summary>
        /// Takes the provided hash and returns the corresponding hexidecimal string of that hash
        /// </summary>
        /// <param name="data">The hash byte array</param>
        /// <returns>The hexidecimal string</returns>
        public static string GetHexidecimalStringFromHash(this byte[] data)
        {
            StringBuilder data_buffer = new StringBuilder();
            for (Int32 i = 0; i < data.Length; i++)
            {
                // "x2" writes each byte as two lowercase hex digits, e.g. {0x0A, 0xFF} gives
                // "0aff".
                data_buffer.Append(data[i].ToString("x2"));
            }
            return data_buffer.ToString();
        }
        #endregion //Hashing Extensions

        #region Version Extensions
        /// <summary>
        /// Converts a Version into an equivalent Int64
        /// </summary>
        /// <param name="version">The Version, expects four digits</param>
        /// <returns>An equivalent Int64, Major version at byte 0-16, Minor at 16-32, etc</returns>
        public static Int64 ToInteger(this Version version)
        {
            return (
                          ((Int64)version.Major << 48)
                        + ((Int64)version.Minor << 32)
                        + ((Int64)version.Build << 16)
                        + ((Int64)version.Revision));
        }

        /// <summary>
        /// Converts an Int64 into a Version
        /// </summary>
        /// <param name="version">The Int64 to convert</param>
        /// <returns>The Version object represented by the Int64</returns>
        public static Version IntegerToVersion(this Int64 version)
        {
            // Each 16-bit field is masked after the shift, so a part above 32767 is not
            // sign-extended to a negative.
            Int32 Major    = (int) (version >> 48 & 0xFFFF);
            Int32 Minor    = (int) (version << 16 >> 48 & 0xFFFF);
            Int32 Build    = (int) (version << 32 >> 48 & 0xFFFF);
            Int32 Revision = (int) (version << 48 >> 48 & 0xFFFF);

            return new Version(Major, Minor, Build, Revision);
        }
        #endregion //Version Extensions

        #region General Extensions

        /// <summary>
        /// Returns the DescriptionAttribute text for the value, else its name; a combined flags
        /// value has no field, so fi is null and this throws.
        /// </summary>
        public static string GetDescription(this Enum value)
        {
            FieldInfo fi = value.GetType().GetField(value.ToString());

            DescriptionAttribute[] attributes =
                (DescriptionAttribute[]) fi.GetCustomAttributes(typeof (DescriptionAttribute), false);

            return attributes.Length > 0 ? attributes[0].Description : value.ToString();
        }

        /// <summary>
        /// Compares two objects for null equality
        /// </summary>
        /// <param name="o1">The first object to compare</param>
        /// <param name="o2">The object to compare against</param>
        /// <returns>True if both are null or o1 equals o2, false otherwise</returns>
        public static bool NullSafeEquals(this object o1, object o2)
        {
            // Null equals only null; otherwise the first object's Equals decides.
            if (o1 == null && o2 != null)
                return false;

            if (o2 == null && o1 != null)
                return false;

            if (o1 == null && o2 == null)
                return true;

            // Both are non-null here, so the call cannot throw for null.
            return o1.Equals(o2);
        }

        /// <summary>
        /// Returns a null if the string is empty or has only whitespace.
        /// </summary>
        /// <param name="str">string to test</param>
        /// <returns>null (if empty), or str if not empty</returns>
        public static string EmptyStringToNull(this string str)
        {
            // Trims as a side effect, so non-empty input comes back without surrounding
            // whitespace.
            if (str == null)
                return null;
            str = str.Trim();
            if (str.Length == 0)
                return null;
            else
                return str;
        }

        /// <summary>
        /// Converts a nullable value to null if the value is a zero int
        /// </summary>
        /// <param name="value">The value to convert</param>
        /// <returns>Null if the initial value is 0, otherwise the value</returns>
        public static int? ZeroIntToNull(this int value)
        {
            // Useful for treating 0 as "no value", such as an unset key.
            if (value == 0)
                return null;
            return value;
        }

        /// <summary>
        /// Converts a string into the corresponding typed object
        /// </summary>
        /// <param name="p">The string to convert</param>
        /// <param name="type">The type it will be converted to</param>
        /// <returns>The converted string</returns>
        public static object ConvertToType(this String p, Type type)
        {
            //Start comparing a supported types
            if (type.Equals(typeof(Int64)))
            {
                // Each Parse uses the current culture and throws FormatException or
                // OverflowException on bad input; a null string throws ArgumentNullException,
                // except for String where null is returned.
                return Int64.Parse(p);
            }
            else if (type.Equals(typeof(Int32)))
            {
                return Int32.Parse(p);
            }
            else if (type.Equals(typeof(Int16)))
            {
                return Int16.Parse(p);
            }
            else if (type.Equals(typeof(Byte)))
            {
                return Byte.Parse(p);
            }
            else if (type.Equals(typeof(DateTime)))
            {
                return DateTime.Parse(p);
            }
            else if (type.Equals(typeof(String)))
            {
                return p;
            }
            else if (type.Equals(typeof(Double)))
            {
                return Double.Parse(p);
            }
            else if (type.Equals(typeof(Single)))
            {
                return float.Parse(p);
            }

            // Nullable types and enums are not matched and end here.
            throw new InvalidOperationException(FrameworkSharedConstants.ErrorMessages.UtilityMethods.CreateTypeConversionNotSupportedMessage(typeof(String), type));
        }

        /// <summary>
        /// Compute if a method is a property
        /// </summary>
        /// <param name="method">The method to check</param>
        /// <returns>True if the method is a property, false otherwise</returns>
        public static bool IsProperty(this MethodBase method)
        {
            // Also true for other special methods whose names start this way; event accessors use
            // add_ and remove_ and are excluded.
            return method.IsSpecialName && (method.Name.StartsWith("get_") || method.Name.StartsWith("set_"));
        }
        #endregion //General Extensions
    }
}
