// Stand-in for DevExpress (DevExpress.XtraGrid), written from this project's callers; not DevExpress code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;

namespace DevExpress.XtraGrid
{
    /// <summary>Resolves a data source (list, list source, single object) to its rows and fields (Mono lacks parts of ListBindingHelper).</summary>
    internal static class DataSourceHelper
    {
        /// <summary>The list of rows of the source: an IList, the list of an IListSource, or a one-item list for a single object.</summary>
        public static IList GetList(object source, string dataMember)
        {
            if (source == null)
            {
                return null;
            }
            object resolved = Unwrap(source);
            if (!string.IsNullOrEmpty(dataMember))
            {
                PropertyDescriptor member = null;
                object owner = resolved;
                ITypedList typed = resolved as ITypedList;
                IList ownerList = resolved as IList;
                if (typed != null && ownerList != null && ownerList.Count > 0)
                {
                    member = typed.GetItemProperties(null).Find(dataMember, true);
                    owner = ownerList[0];
                }
                if (member == null)
                {
                    member = TypeDescriptor.GetProperties(resolved).Find(dataMember, true);
                    owner = resolved;
                }
                resolved = member != null ? Unwrap(member.GetValue(owner)) : null;
                if (resolved == null)
                {
                    return null;
                }
            }
            IList list = resolved as IList;
            if (list != null)
            {
                return list;
            }
            ArrayList items = new ArrayList();
            IEnumerable enumerable = resolved as IEnumerable;
            if (enumerable != null && !(resolved is string))
            {
                foreach (object item in enumerable)
                {
                    items.Add(item);
                }
            }
            else
            {
                items.Add(resolved);
            }
            return ArrayList.ReadOnly(items);
        }

        /// <summary>The fields of the rows of the list.</summary>
        public static PropertyDescriptorCollection GetItemProperties(IList list, object source)
        {
            if (list == null)
            {
                return null;
            }
            ITypedList typed = list as ITypedList;
            if (typed != null)
            {
                return typed.GetItemProperties(null);
            }
            Type itemType = GetItemType(list);
            if (itemType != null && itemType != typeof(object))
            {
                return TypeDescriptor.GetProperties(itemType);
            }
            if (list.Count > 0 && list[0] != null)
            {
                return TypeDescriptor.GetProperties(list[0]);
            }
            return source != null && !(source is IEnumerable) ? TypeDescriptor.GetProperties(source) : new PropertyDescriptorCollection(null);
        }

        /// <summary>The declared type of the items of the list (from its indexer or IList&lt;T&gt;), or null.</summary>
        public static Type GetItemType(IList list)
        {
            if (list == null)
            {
                return null;
            }
            foreach (Type type in list.GetType().GetInterfaces())
            {
                if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(IList<>))
                {
                    return type.GetGenericArguments()[0];
                }
            }
            foreach (PropertyInfo property in list.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                ParameterInfo[] parameters = property.GetIndexParameters();
                if (parameters.Length == 1 && parameters[0].ParameterType == typeof(int) && property.PropertyType != typeof(object))
                {
                    return property.PropertyType;
                }
            }
            return list.Count > 0 && list[0] != null ? list[0].GetType() : null;
        }

        private static object Unwrap(object source)
        {
            IListSource listSource = source as IListSource;
            return listSource != null ? listSource.GetList() : source;
        }
    }
}
