/*
 * Keeps a record of property changes, one entry per property name, sorted by name. Add ignores
 * assignments that do not change the value, keeps the first old value on later edits, and drops
 * the entry once the value returns to that original. ChangedProperty holds the name, the original
 * value and the latest value. The generic collection interface is implemented explicitly and
 * routes to the same name-keyed store.
 */
using System;
using System.Collections.Generic;

namespace Zenvedex.nTier.Framework.Shared.Runtime
{
    /// <summary>
    /// A collection of ChangedProperty instances.
    /// </summary>
    public class ChangedPropertyCollection : ICollection<ChangedProperty>
    {
        #region Member Variable

        /// <summary>
        /// Keyed by property name, so each property has at most one entry, and enumeration follows
        /// key order.
        /// </summary>
        private SortedList<string, ChangedProperty> changedProperties;

        #endregion

        #region Constructors
        
        public ChangedPropertyCollection()
        {
            changedProperties = new SortedList<string, ChangedProperty>();
        }
        
        #endregion

        #region Methods

        /// <summary>
        /// Returns the change record for the name, or null if that property has no recorded change.
        /// </summary>
        public ChangedProperty HasPropertyChanged(string propertyName)
        {
            if (changedProperties.ContainsKey(propertyName))
                return changedProperties[propertyName];

            return null;
        }

        /// <summary>
        /// Example: Add("Name","a","b") records a→b; Add("Name","b","c") keeps OldValue "a" and
        /// sets NewValue "c"; Add("Name","c","a") removes the entry because the value is back to
        /// the original.
        /// </summary>
        public void Add(string propertyName, object oldValue, object newValue)
        {
            if (!changedProperties.ContainsKey(propertyName))
            {
                // A new entry is created when exactly one of the two values is null, or when both
                // are non-null and not Equal; two nulls record nothing.
                if ((oldValue == null && newValue != null ||
                     (newValue == null && oldValue != null) ||
                     (!((oldValue == null && newValue == null) ||
                         (oldValue == null && newValue != null) ||
                         (newValue == null && oldValue != null))) &&
                     !oldValue.Equals(newValue))) // Add change only if value has actually changed
                {
                    changedProperties.Add(propertyName, new ChangedProperty(propertyName, oldValue, newValue));
                }
            }
            else // Update change only if value has actually changed
            {
                ChangedProperty changedProperty = changedProperties[propertyName];
                // For an existing entry, the oldValue argument is not used; the original old value
                // is kept.
                changedProperty.NewValue = newValue; // Update new value

                // Equals is tried in both directions, so a NewValue or OldValue that is null on
                // only one side is still handled without a null call.
                if ((changedProperty.NewValue == null && changedProperty.OldValue == null) || // Now set to old value, so no change
                    (changedProperty.NewValue != null && changedProperty.NewValue.Equals(changedProperty.OldValue)) ||
                    (changedProperty.OldValue != null && changedProperty.OldValue.Equals(changedProperty.NewValue)))
                {
                    changedProperties.Remove(propertyName);
                }
            }
        }

        public void Clear()
        {
            changedProperties.Clear();
        }

        public int Count
        {
            get { return changedProperties.Count; }
        }

        #endregion

        #region ICollection<ChangedProperty> Implementation

        /// <summary>
        /// The item runs through the same filter and is stored as a new ChangedProperty, so an item
        /// whose old and new values are equal is dropped.
        /// </summary>
        void ICollection<ChangedProperty>.Add(ChangedProperty item)
        {
            Add(item.PropertyName, item.OldValue, item.NewValue);
        }

        void ICollection<ChangedProperty>.Clear()
        {
            changedProperties.Clear();
        }

        /// <summary>
        /// Matches by property name only, not by the values.
        /// </summary>
        bool ICollection<ChangedProperty>.Contains(ChangedProperty item)
        {
            return changedProperties.ContainsKey(item.PropertyName);
        }

        /// <summary>
        /// Values are written in key order starting at arrayIndex, and the bounds are not checked,
        /// so an array that is too short throws.
        /// </summary>
        void ICollection<ChangedProperty>.CopyTo(ChangedProperty[] array, int arrayIndex)
        {
            for (int i = 0; i < changedProperties.Count; i++)
            {
                array[arrayIndex + i] = changedProperties.Values[i];
            }
        }

        int ICollection<ChangedProperty>.Count
        {
            get { return changedProperties.Count; }
        }

        bool ICollection<ChangedProperty>.IsReadOnly
        {
            get { return false; }
        }

        /// <summary>
        /// Removes by property name, whatever values the passed item holds.
        /// </summary>
        bool ICollection<ChangedProperty>.Remove(ChangedProperty item)
        {
            return changedProperties.Remove(item.PropertyName);
        }

        /// <summary>
        /// Yields the entries in property-name sort order.
        /// </summary>
        System.Collections.Generic.IEnumerator<ChangedProperty> System.Collections.Generic.IEnumerable<ChangedProperty>.GetEnumerator()
        {
            return changedProperties.Values.GetEnumerator();
        }

        #endregion

        #region IEnumerable Implementation

        /// <summary>
        /// The non-generic enumerator yields the ChangedProperty objects, like the generic one.
        /// </summary>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return changedProperties.Values.GetEnumerator();
        }

        #endregion
        #region Public Methods

        /// <summary>
        /// Shows only the number of entries, for example {Count=2}.
        /// </summary>
        public override string ToString()
        {
            return "{Count=" + Count + "}";
        }

        #endregion

        /// <summary>
        /// Does nothing if the name has no entry.
        /// </summary>
        public void Remove(string propertyName)
        {
            if (changedProperties.ContainsKey(propertyName))
                changedProperties.Remove(propertyName);
        }
    }

    /// <summary>
    /// Maintains a single property change.
    /// </summary>
    public class ChangedProperty
    {
        private string propertyName;
        private object oldValue;
        private object newValue;

        public ChangedProperty(string propertyName, object oldValue, object newValue)
        {
            this.propertyName = propertyName;
            this.oldValue = oldValue;
            this.newValue = newValue;
        }

        public string PropertyName
        {
            get { return propertyName; }
        }

        public object OldValue
        {
            get { return oldValue; }
        }

        /// <summary>
        /// Only NewValue can change after construction; the collection relies on OldValue keeping
        /// the original value.
        /// </summary>
        public object NewValue
        {
            get { return newValue; }
            set { newValue = value; }
        }

        public override string ToString()
        {
            return "{OldValue=" + OldValue + ", NewValue=" + NewValue + "}";
        }
    }
}
