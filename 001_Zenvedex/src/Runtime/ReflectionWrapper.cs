using System;
using System.Reflection;


namespace Zenvedex.Runtime
{
    /// <summary>
    /// Encapsulates calls into common reflection classes.
    /// </summary>
    public static class ReflectionWrapper
    {
        #region Static Methods
        /// <summary>
        /// Using the Reflection libray get and the property value.
        /// </summary>
        /// <param name="t"></param>
        /// <param name="o"></param>
        /// <param name="propertyName"></param>
        /// <returns></returns>
        public static object PropertyGetValue(Type t, object o, string propertyName)
        {
            // GetProperty returns null for an unknown or non-public name, which makes this line
            // throw NullReferenceException. A write-only property gives null, the same as a
            // property whose value is null.
            if (t.GetProperty(propertyName).CanRead)
            {
                // o may be null only for a static property.
                return t.GetProperty(propertyName).GetValue(o, null);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Uses PropertyGetValue(Type, Object, string).
        /// </summary>
        /// <param name="o"></param>
        /// <param name="propertyName"></param>
        /// <returns></returns>
        public static object PropertyGetValue(object o, string propertyName)
        {
            return PropertyGetValue(o.GetType(), o, propertyName);
        }

        /// <summary>
        /// Using the Reflection library get a hold of the property and set the value.
        /// </summary>
        /// <param name="t"></param>
        /// <param name="o"></param>
        /// <param name="propertyName"></param>
        /// <param name="value"></param>
        public static void PropertySetValue(Type t, object o, string propertyName, object value)
        {
            // A read-only property is skipped with no error, so the caller can't tell the value
            // wasn't set.
            if (t.GetProperty(propertyName).CanWrite)
            {
                t.GetProperty(propertyName).SetValue(o, value, null);
            }
        }

        /// <summary>
        /// Uses PropertySetValue(Type, Object, string, object).
        /// </summary>
        /// <param name="o"></param>
        /// <param name="propertyName"></param>
        /// <param name="value"></param>
        public static void PropertySetValue(object o, string propertyName, object value)
        {
            PropertySetValue(o.GetType(), o, propertyName, value);
        }

        /// <summary>
        /// Using the Reflection library get the method and invoke the method.
        /// </summary>
        /// <param name="t"></param>
        /// <param name="o"></param>
        /// <param name="methodName"></param>
        /// <param name="parameterTypes"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public static object InvokeMethod(Type t, object o, string methodName, Type[] parameterTypes, object[] parameters)
        {
            if (parameters == null)
            {
                // Without parameter types, GetMethod throws AmbiguousMatchException when the name
                // is overloaded. The method found must take no arguments.
                return t.GetMethod(methodName).Invoke(o, null);
            }
            else
            {
                return t.GetMethod(methodName, parameterTypes).Invoke(o, parameters);
            }
        }

        /// <summary>
        /// Uses InvokeMethod(Type, Object, string, Type[], object[]).
        /// </summary>
        /// <param name="o"></param>
        /// <param name="methodName"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public static object InvokeMethod(object o, string methodName, params object[] parameters)
        {
            Type[] parameterTypes;

            if (parameters == null)
            {
                return InvokeMethod(o.GetType(), o, methodName, null, null);
            }
            else
            {
                // Types come from the arguments' runtime types; a null argument has no runtime
                // type, so the call is bound by the default binder instead. Calling with no
                // arguments passes an empty array, not null, which finds the parameterless overload.
                parameterTypes = new Type[parameters.Length];
                for (int i = 0; i < parameters.Length; i++)
                {
                    if (parameters[i] == null)
                    {
                        return o.GetType().InvokeMember(methodName, BindingFlags.InvokeMethod | BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static, null, o, parameters);
                    }
                    parameterTypes[i] = parameters[i].GetType();
                }
                return InvokeMethod(o.GetType(), o, methodName, parameterTypes, parameters);
            }

        }
        #endregion
    }
}
