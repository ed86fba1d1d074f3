using System;
using System.Reflection;
using System.ComponentModel;

namespace Zenvedex.Runtime.Tools
{
    public static class Utils
    {
        public static String FillWithLeadingZeros(object num, int numChars)
        {
            string s = num.ToString();
            while (s.Length < numChars) s = "0" + s;
            return s;
        }

        public static string GetHexidecimalStringFromHash(byte[] data)
        {
            System.Text.StringBuilder builder = new System.Text.StringBuilder();

            for (int i = 0; i < data.Length; i++)
            {
                // "x2" writes two lowercase digits per byte, so 0x0A becomes "0a". An empty array
                // gives an empty string.
                builder.Append(data[i].ToString("x2"));
            }

            return builder.ToString();
        }

        public static long VersionToInteger(System.Version version)
        {
            return ((long)version.Major << 48) + ((long)version.Minor << 32) + ((long)version.Build << 16) + ((long)version.Revision);
        }

        public static System.Version VersionIntegerToVersion(this long version)
        {
            // The top 16 bits hold the major number, so no mask is needed here.
            int major = (int)(version >> 48);
            // The left shift drops the higher parts and the right shift brings this part down. The
            // mask clears any copied sign bits, so 0x0001000200030004 gives minor 2.
            int minor = (int)((version << 16) >> 48) & 0xFFFF;
            int build = (int)((version << 32) >> 48) & 0xFFFF;
            int revision = (int)((version << 48) >> 48) & 0xFFFF;

            return new System.Version(major, minor, build, revision);
        }

        public static String GetEnumDescription(this System.Enum value)
        {
            // Get the Description attribute value for the enum value
            System.Reflection.FieldInfo fi = value.GetType().GetField(value.ToString());
            DescriptionAttribute[] attributes = fi == null ? new DescriptionAttribute[0] : (DescriptionAttribute[])fi.GetCustomAttributes(typeof(DescriptionAttribute), false);
            if (attributes.Length > 0)
                return attributes[0].Description;
            else
                return value.ToString();
        } // GetEnumDescription


        /// <summary>
        /// Extension method to get an attribute from a class
        /// </summary>
        /// <typeparam name="T">The attribute type (class) that is being inquired.</typeparam>
        /// <param name="value">The value being inquired, referencing, or extended</param>
        public static T GetCustomAttribute<T>(this System.Reflection.PropertyInfo value) where T : class
        {
            object[] attributes = value.GetCustomAttributes(typeof(T), false);

            if (attributes == null || attributes.Length == 0)
                return null;
            else
                return (T)attributes[0];
        }// GetCustomAttribute

        // Compare two items to see if they are the same value
        public static bool NullSafeEquals(object o1, object o2)
        {
            if (o1 == null && o2 != null) return false;
            if (o2 == null && o1 != null) return false;
            if (o1 == null && o2 == null) return true;
            // Both values are non-null here, and o1's own Equals decides the result.
            return o1.Equals(o2);
        }// NullSafeEquals

        /// <summary>
        /// Extension method to return null if a string is empty as opposed to just an empty string
        /// </summary>
        public static String EmptyStringToNull(this String str)
        {
            if (str == null) return null;
            // The result is trimmed, and text that is only whitespace becomes null.
            str = str.Trim();
            if (str.Length == 0) return null;
            return str;
        }

        /// <summary>
        /// Extension method to return null if an int is 0 as opposed to just 0
        /// </summary>
        public static Nullable<int> ZeroIntToNull(this int value)
        {
            if (value == 0) return null;
            return value;
        }

        public static object ConvertToType(string p, Type type)
        {
            if (type.Equals(typeof(Int64)))
                return Int64.Parse(p);
            if (type.Equals(typeof(Int32)))
                return Int32.Parse(p);
            if (type.Equals(typeof(Int16)))
                return Int16.Parse(p);
            if (type.Equals(typeof(byte)))
                return byte.Parse(p);
            if (type.Equals(typeof(DateTime)))
                return DateTime.Parse(p);
            if (type.Equals(typeof(string)))
                return p;

            // Types not listed give null rather than an error. Text that does not parse throws
            // from Parse.
            return null;
        }
    }// class Utils
}// namespace
