/*
 * Records which named properties have changed, keeping the value each had when first changed and
 * the latest value set. An entry is created only when a new value differs from the old. Later
 * calls update only the new value, and the entry is dropped once the value matches the original
 * again. Entries are held in a SortedList, so they come back in property-name order.
 */
using System;
using System.Collections.Generic;


namespace Zenvedex.Database.Tools
{
    public class ChangedPropertyCollection
    {
        /// <summary>
        /// One entry per property name, kept sorted by name.
        /// </summary>
        SortedList<string, ChangedProperty> changedProperties;

        public ChangedPropertyCollection()
        {
            this.changedProperties = new SortedList<string, ChangedProperty>();
        }

        /// <summary>
        /// Returns null when the property has no recorded change, including when it has been set
        /// back to its original value.
        /// </summary>
        public ChangedProperty HasPropertyChanged(string propertyName)
        {
            if (this.changedProperties.ContainsKey(propertyName))
            {
                return this.changedProperties[propertyName];
            }
            else
                return null;
        }

        /// <summary>
        /// Example: Add("Name","a","b") records a to b. Add("Name","b","c") keeps the old value a
        /// and records c, ignoring the old-value argument. Add("Name","c","a") then removes the
        /// entry.
        /// </summary>
        public void Add(string propertyName, object oldValue, object newValue)
        {
            if (!changedProperties.ContainsKey(propertyName))
            {
                // This test handles nulls before calling Equals, so null to null records nothing
                // and null to a value records a change.
                if ((oldValue == null && newValue != null) || (newValue == null && oldValue != null) ||
                        ((oldValue != null) && (!oldValue.Equals(newValue))))
                    this.changedProperties.Add(propertyName,
                                new ChangedProperty(propertyName, oldValue, newValue));
            }
            else
            {
                ChangedProperty property = this.changedProperties[propertyName];
                property.NewValue = newValue;
               
                //following block of code will clear the modified value if the gone back to the original value
                if ((property.NewValue == null && property.OldValue == null) ||
                    ((property.NewValue != null) && (property.NewValue.Equals(property.OldValue))) ||
                    ((property.OldValue != null) && (property.OldValue.Equals(property.NewValue))))
                {
                    this.changedProperties.Remove(propertyName);
                }
            }
        }

        public void Clear()
        {
            this.changedProperties.Clear();
        }

        public int Count
        {
            get { return this.changedProperties.Count; }
        }

        public List<ChangedProperty> GetChangedProperties()
        {
            // Returns a new list in name order; changing the list does not affect this collection,
            // but the ChangedProperty objects are the same instances.
            List<ChangedProperty> list = new List<ChangedProperty>(this.changedProperties.Values);
            return list;
        }

        /// <summary>
        /// OldValue is fixed when the entry is created; only NewValue can change later.
        /// </summary>
        public class ChangedProperty
        {
            private string s_PropertyName;
            private object o_OldValue;
            private object o_NewValue;

            public ChangedProperty(string propertyName, object oldValue, object newValue)
            {
                s_PropertyName = propertyName;
                o_OldValue = oldValue;
                o_NewValue = newValue;
            }

            public string PropertyName
            {
                get { return s_PropertyName; }
            }

            public object OldValue
            {
                get { return o_OldValue; }
            }

            public object NewValue
            {
                get { return o_NewValue; }
                set { o_NewValue = value; }
            }
        }
    }
}
