#region Using Directives

using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Linq;

using Zenvedex.nTier.Framework.Shared.Communication;

#endregion //Using Directives

namespace Zenvedex.nTier.Framework.Shared.Utilities
{
    /// <summary>
    /// Contains static methods that are used by multiple classes throughout the application
    /// </summary>
    public static class UtilityMethods
    {
        #region Class Methods
        /// <summary>
        /// Returns a list of all the types in the assembly that implement the provided interface
        /// </summary>
        /// <param name="interfaceType">The interface the list types should implement</param>
        /// <param name="containingAssembly">The assembly to find types implementing the interface</param>
        /// <returns>A list of all the matching types</returns>
        public static List<Type> GetAllTypesThatImplementInterface(Type interfaceType, Assembly containingAssembly)
        {
            // Only types whose interface list includes the exact interface are kept; the interface
            // type itself is never added, since it does not list itself.
            List<Type> matchingTypes = new List<Type>();

            // GetTypes throws ReflectionTypeLoadException if any type in the assembly cannot be
            // loaded, so one bad type fails the whole search.
            foreach (Type type in containingAssembly.GetTypes())
            {
                //Add the class to the types the implement the interface
                if (type.GetInterfaces().Contains(interfaceType))
                {
                    matchingTypes.Add(type);
                }
            }

            return matchingTypes;
        }

        /// <summary>
        /// Copies all values with matching property names from one object to another
        /// </summary>
        /// <param name="from">The object to copy from</param>
        /// <param name="to">The object to copy to</param>
        /// <param name="exclude">Properties to not copy</param>
        public static void CopyMatchingProperties(Object from, Object to, params string[] exclude)
        {
            //Get the properties for the from object, ignore exception ones
            List<PropertyInfo> propertyList = new List<PropertyInfo>(from.GetType().GetProperties());

            //Ignore exception list
            if (exclude != null)
            {
                foreach (string propertyName in exclude)
                {
                    // Matching is exact and case-sensitive; a name that matches no property is
                    // ignored.
                    propertyList.RemoveAll(key => key.Name.Equals(propertyName));
                }
            }

            //Get from and to types
            Type fromType = from.GetType();
            // The target type is looked up by name per property, so the two objects need not share
            // a type; only names have to match.
            Type toType = to.GetType();

            // Lists are skipped here, and any other reference value is assigned as is, so both
            // objects end up sharing the same child instance.
            foreach (PropertyInfo propertyInfo in propertyList)
            {
                //Get the value from the from object
                Object propValue = propertyInfo.GetValue(from, null);

                //Skip children object lists
                if (propValue is IList)
                    continue;

                //Get the property info from the to object
                PropertyInfo toProp = toType.GetProperty(propertyInfo.Name);

                //Copy the value to object
                if (toProp != null && toProp.CanWrite)
                    toProp.SetValue(to, propValue, null);
            }
        }

        /// <summary>
        /// Copies all values with matching property names from one object to another
        /// </summary>
        /// <param name="from">The object to copy from</param>
        /// <param name="to">The object to copy to</param>
        /// <param name="exclude">Properties to not copy</param>
        public static void CopyMatchingPropertiesAndLists(Object from, Object to, bool init, params string[] exclude)
        {
            // A call with init true starts a new clone graph: the static tracking table is cleared
            // and the root pair is recorded first, so cycles back to the root resolve to the new
            // copy.
            if (init)
            {
                // The tracking table is one dictionary a thread, so clones on different threads
                // do not share it.
                ClearTrackingList();
                SetTrackedCreated(from, to);
            }
            else
                SetTracking(from);

            //Get from and to types
            Type fromType = from.GetType();
            // fromType is used below to look up an Add method for list items; toType resolves the
            // target properties by name.
            Type toType = to.GetType();

            //Get the properties for the from object, ignore exception ones
            List<PropertyInfo> propertyList = new List<PropertyInfo>(from.GetType().GetProperties());
            // Keyed by the list instance itself, so two properties returning the same list object
            // are processed once.
            Dictionary<IList, PropertyInfo> listsToProcess = new Dictionary<IList, PropertyInfo>();

            //Ignore exception list
            if (exclude != null)
            {
                foreach (string propertyName in exclude)
                {
                    propertyList.RemoveAll(key => key.Name.Equals(propertyName));
                }
            }

            foreach (PropertyInfo propertyInfo in propertyList)
            {
                //Get the value from the from object
                Object propValue = propertyInfo.GetValue(from, null);

                //Get the property info from the to object
                PropertyInfo toProp = toType.GetProperty(propertyInfo.Name);

                //Handle Lists
                if (propValue is IList)
                {
                    // Lists are deferred until every scalar and child object is copied, so list
                    // items cloned later can find children already tracked.
                    listsToProcess[(IList)propValue] = propertyInfo;
                    continue;
                }

                //Determine if clone needed
                if (propValue is DTOBase)
                {
                    //If already tracking, grab cloned instance
                    Object cloned = null;
                    // A DTO met again in the same graph reuses its first clone, which keeps shared
                    // references shared and stops endless recursion on cycles.
                    if (AlreadyTracking(propValue))
                    {
                        cloned = GetCloned(propValue);
                    }
                    else
                    {
                        //Clone the source object and track it
                        cloned = Activator.CreateInstance(propValue.GetType());
                        // The pair is recorded before recursing, so a child that points back to
                        // this object gets this clone rather than starting another.
                        SetTrackedCreated(propValue, cloned);
                        // Activator.CreateInstance needs a public parameterless constructor on the
                        // DTO type, and the same exclude names apply at every level.
                        CopyMatchingPropertiesAndLists(propValue, cloned, false, exclude);
                    }

                    // Like the branch below, only a property present and writable on the target is set.
                    if (toProp != null && toProp.CanWrite)
                        toProp.SetValue(to, cloned, null);
                }
                else if (toProp != null && toProp.CanWrite)
                {
                    toProp.SetValue(to, propValue, null);
                }
            }

            //Process the lists
            foreach (IList items in listsToProcess.Keys)
            {
                //Cloned list if any
                IList clonedList = (IList)toType.GetProperty(listsToProcess[items].Name)?.GetValue(to, null);
                // Empty source lists are skipped, and so is a target without that list; the items
                // are added to whatever list the target already holds for that property.
                if (clonedList != null && items.Count > 0)
                {
                    foreach (object item in items)
                    {
                        // For a DTO item, an "Add" + item type name method is looked up on the
                        // source type and invoked on the target, so both must share that method.
                        if (item is DTOBase)
                        {
                            //Determine if clone needed, should use an add method if available
                            MethodInfo addMethodInfo = fromType.GetMethod("Add" + item.GetType().Name);

                            Object cloned = null;
                            if (AlreadyTracking(item))
                            {
                                cloned = GetCloned(item);
                            }
                            else
                            {
                                //Clone the source object and track it
                                cloned = Activator.CreateInstance(item.GetType());
                                SetTrackedCreated(item, cloned);
                                CopyMatchingPropertiesAndLists(item, cloned, false, exclude);
                            }

                            //Add object to the list
                            if (addMethodInfo != null)
                                addMethodInfo.Invoke(to, new object[] { cloned });
                            else
                                clonedList.Add(cloned);
                        }
                        else
                            clonedList.Add(item);
                    }
                }
            }
        }

        /// <summary>
        /// Determines if the object is already tracked for cloning
        /// </summary>
        /// <param name="orgObj">The object to check</param>
        /// <returns>True if the object is already tracked</returns>
        private static bool AlreadyTracking(Object orgObj)
        {
            // Lazily created in every helper so they work even if the static field was left null.
            if (objectsTracking == null)
            {
                objectsTracking = new Dictionary<object, object>();
            }

            return objectsTracking.ContainsKey(orgObj);
        }

        /// <summary>
        /// Sets the object in the tracking list
        /// </summary>
        /// <param name="orgObj">The object to track</param>
        private static void SetTracking(object orgObj)
        {
            if (objectsTracking == null)
            {
                objectsTracking = new Dictionary<object, object>();
            }

            if (!objectsTracking.ContainsKey(orgObj))
            {
                // Records the object with no clone; a later GetCloned for it returns null.
                objectsTracking.Add(orgObj, null);
            }
        }

        /// <summary>
        /// Tracks the objects original and clone
        /// </summary>
        /// <param name="tracked">The original object</param>
        /// <param name="cloned">The cloned object</param>
        private static void SetTrackedCreated(Object tracked, Object cloned)
        {
            if (objectsTracking == null)
            {
                objectsTracking = new Dictionary<object, object>();
            }

            if (!objectsTracking.ContainsKey(tracked))
            {
                objectsTracking.Add(tracked, cloned);
            }
            else
            {
                // Re-recording an original replaces its earlier clone rather than throwing.
                objectsTracking[tracked] = cloned;
            }
        }

        /// <summary>
        /// Gets the cloned instance of the tracked object
        /// </summary>
        /// <param name="tracked">The original object</param>
        /// <returns>The cloned object</returns>
        private static object GetCloned(Object tracked)
        {
            // Throws KeyNotFoundException for an object that was never tracked; callers check
            // AlreadyTracking first.
            return objectsTracking[tracked];
        }

        /// <summary>
        /// Clears out the tracking list
        /// </summary>
        private static void ClearTrackingList()
        {
            if (objectsTracking == null)
            {
                objectsTracking = new Dictionary<object, object>();
            }
            else
            {
                objectsTracking.Clear();
            }
        }

        /// <summary>
        /// Checks to see if NUnit is running
        /// </summary>
        /// <returns>True if NUnit is running, false otherwise</returns>
        public static bool IsNUnitRunning()
        {
            //Check the flag set by the NUnit test setup
            if (UtilityMethods.IsRunningNUnitTestDirectly)
            {
                // Only the static flag is consulted; nothing inspects the running process.
                return true;
            }

            //Not running in NUnit
            return false;
        }

        /// <summary>
        /// Reverse's a provided string
        /// </summary>
        /// <param name="str">The string to reverse</param>
        /// <returns>The source string in reverse</returns>
        public static string ReverseString(string str)
        {
            // Null in gives null out; an empty string returns an empty string.
            if (str == null)
            {
                return null;
            }
            else
            {
                char[] temp = str.ToCharArray();
                // Reverses UTF-16 code units, so surrogate pairs and combining marks come out
                // split or reordered.
                Array.Reverse(temp);
                return new String(temp);
            }
        }

        /// <summary>
        /// Similar to String.Format, but uses named format items instead of numbered. E.g.:
        /// string.Format("{City}, {State}, {Zip:}", new Dictionary<string,object>(){{"City", "Houston"}, {"State", "TX"}, {"Zip", "77019"}});
        /// </summary>
        /// <param name="format">The format string.</param>
        /// <param name="values">Accepts anything that implements IDictionary(string, object) -- like a HybridDictionary, NameValueCollection, Hashtable, Dictionary(string, object), etc</param>
        public static string StringFormat(string format, IDictionary<string, object> values)
        {
            // Lazy match up to the first closing brace, so nested braces are not supported;
            // "{a}{b}" yields keys "a" and "b".
            var matches = Regex.Matches(format, @"\{(.+?)\}");
            // Duplicate placeholders give duplicate keys; the later Replace calls then find
            // nothing left to change.
            List<string> keys = (from Match matche in matches select matche.Groups[1].Value).ToList();

            return keys.Aggregate(
                format,
                (current, key) =>
                    {
                        // A colon at position 0 counts as no format, so the whole key including
                        // the colon is looked up in values.
                        int colonIndex = key.IndexOf(':');
                        // E.g. key "Amount:N2" formats values["Amount"] with "N2"; a missing key
                        // throws KeyNotFoundException and a null value without a format throws
                        // NullReferenceException.
                        return current.Replace(
                            "{" + key + "}",
                            colonIndex > 0
                                ? string.Format("{0:" + key.Substring(colonIndex + 1) + "}", values[key.Substring(0, colonIndex)])
                                : values[key].ToString());
                    });
        }
        #endregion //Class Methods

        #region Class Data
        /// <summary>
        /// Tracking hash of objects for cloning routines; one a thread, created by the helpers on
        /// other threads than the first
        /// </summary>
        [ThreadStatic]
        private static Dictionary<Object, Object> objectsTracking = new Dictionary<Object, Object>();

        /// <summary>
        /// Used by the NUnit TestFixtureSetup to indicate we should set the conifguration to running unit tests
        /// </summary>
        public static bool IsRunningNUnitTestDirectly = false;
        #endregion //Class Data
    }
}
