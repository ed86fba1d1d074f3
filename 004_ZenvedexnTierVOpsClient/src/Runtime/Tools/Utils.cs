using System;
using System.Linq;
using System.Text;
using System.ComponentModel;
using System.Reflection;

namespace Zenvedex.nTier.VOps.Client.Runtime.Tools
{
    public static class Utils
    {
        /// <summary>
        /// Pads on the left with '0' until the text is numChars long; longer text is returned
        /// unchanged. Example: (42, 5) gives "00042", (123456, 3) gives "123456".
        /// </summary>
        public static string FillWithLeadingZeros(Object num, int numChars)
        {
            string strNum = num.ToString();

            while (strNum.Length < numChars)
                strNum = "0" + strNum;
            return strNum;
        }
        public static string GetHexidecimalStringFromHash(byte[] data)
        {
            StringBuilder sBuilder = new StringBuilder();

            // Loop through each byte of the hashed data 
            // and format each one as a hexadecimal string.
            for (int i = 0; i < data.Length; i++)
            {
                // "x2" gives two lowercase hex digits per byte, so the result is twice the array
                // length; 0x0A becomes "0a".
                sBuilder.Append(data[i].ToString("x2"));
            }

            // Return the hexadecimal string.
            return sBuilder.ToString();
        }
        public static long VersionToInteger(Version version)
        {
            //16 bits for revision (0-65535)
            //16 bits for build (0-65535)
            //16 bits for minor (0-65535)
            //16 bits for major (0-65535)

            return
                ((long)version.Major << 48) +
                ((long)version.Minor << 32) +
                ((long)version.Build << 16) +
                ((long)version.Revision);
        }
        /// <summary>
        /// Reverses VersionToInteger: each field is shifted down and masked to its 16 bits, so fields
        /// of 32768 and more keep their value. Example: 0x0001000200030004 gives 1.2.3.4.
        /// </summary>
        public static Version VersionIntegerToVersion(this long version)
        {
            int major = (int)((version >> 48) & 0xFFFF);
            int minor = (int)((version >> 32) & 0xFFFF);
            int build = (int)((version >> 16) & 0xFFFF);
            int revision = (int)(version & 0xFFFF);

            Version ver = new Version(major, minor, build, revision);

            return ver;
        } 
       /// <summary>
       /// Returns the [Description] text of the enum member, or the value's name when it has none
       /// (the number of a value that names no member).
       /// </summary>
       public static string GetEnumDescription(this Enum value) {
            FieldInfo field = value.GetType().GetField(value.ToString());
            if (field == null) return value.ToString();
            DescriptionAttribute[] attributes =
                                 (DescriptionAttribute[])field.GetCustomAttributes(typeof(DescriptionAttribute), false);
            if (attributes.Length > 0) return attributes[0].Description;
            return value.ToString();
        }
        /// <summary>
        /// Only attributes declared on the property itself count (inherit is false). Returns the
        /// first match, or null when there is none.
        /// </summary>
        public static T GetCustomAttribute<T>(this System.Reflection.PropertyInfo value) where T : class
        {
            T att = default(T);
            object[] objs = value.GetCustomAttributes(typeof(T), false);
            if (objs != null && objs.Length > 0) att = (T)objs[0];
            return att;
        }
        /// <summary>
        /// Two nulls are equal and one null is unequal; otherwise o1.Equals decides.
        /// </summary>
        public static bool NullSafeEquals(object o1, object o2)
        {
            if (o1 == null && o2 != null)
                return false;
            if (o2 == null && o1 != null)
                return false;
            if (o1 == null && o2 == null)
                return true;

            return o1.Equals(o2);
        }
        /// <summary>
        /// Null, empty and whitespace-only all become null, and other text comes back trimmed, so
        /// callers only need a null check.
        /// </summary>
        public static string EmptyStringToNull(this string str)
        {
            if (str == null)
                return null;

            str = str.Trim();
            if (str.Length == 0)
                return null;

            return str;
        }
        /// <summary>
        /// Treats 0 as "no value".
        /// </summary>
        public static int? ZeroIntToNull(this int value)
        {
            if (value == 0)
                return null;
            else
                return value;
        }
        /// <summary>
        /// Parses with the current culture and throws from Parse on bad text. Types not listed,
        /// nullable ones included, give null.
        /// </summary>
        public static object ConvertToType(string p, Type type)
        {
            if (type.Equals(typeof(long)))
                return Int64.Parse(p);
            else if (type.Equals(typeof(int)))
                return Int32.Parse(p);
            else if (type.Equals(typeof(short)))
                return Int16.Parse(p);
            else if (type.Equals(typeof(byte)))
                return Byte.Parse(p);
            else if (type.Equals(typeof(DateTime)))
                return DateTime.Parse(p);
            else if (type.Equals(typeof(string)))
                return p;

            return null;
        }
    }
}
