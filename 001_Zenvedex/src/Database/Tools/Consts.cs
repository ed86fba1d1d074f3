/*
 * Holds one static DateTime field, shared and writable by any code.
 */
namespace Zenvedex.Database.Tools
{
    using System;
    using System.Runtime.CompilerServices;

    public class Consts
    {
        public static DateTime DbDateTimeMinValue = new DateTime(1753, 1, 1, 12, 0, 0);
    }
}
