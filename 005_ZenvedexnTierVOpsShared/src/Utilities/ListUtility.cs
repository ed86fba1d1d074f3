/*
 * Sums a double property over an untyped list by reflection, and copies an untyped list into a
 * typed one by casting.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace Zenvedex.nTier.VOps.Shared.Utilities
{
    public static class ListUtility
    {
        public static double SumpPropertyInList(IEnumerable list, PropertyInfo propertyToSum)
        {
            double sum = 0;

            foreach (Object item in list)
            {
                // Unboxes to double, so the property must return exactly double; an int or a null
                // value throws.
                sum += (double)propertyToSum.GetValue(item, null);
            }

            return sum;
        }

        public static IList<T> ConvertListToGeneric<T>(IList list)
        {
            List<T> typedList = new List<T>();

            // An element that cannot be cast to T throws.
            foreach (T item in list)
            {
                typedList.Add(item);
            }

            return typedList;
        }
    }
}
