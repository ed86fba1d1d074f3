namespace Zenvedex.nTier.Framework.Shared
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using Communication;

	/// <summary>
	/// This class is a collection of ObjectBase objects and any related function for the object.
    /// Note that the value type must inherit and implement ObjectBase and its methods that define
    /// any validation for the class.
	/// </summary>
    /// <typeparam name="T">The type of object used to create the collection.</typeparam>
    /// <remarks>
    /// All domain objects must implement a method to add an existing DomainObject to their internal
    /// lists collection. ObjectBaseList&lt;T,V&gt;.AddInternalObjectBase should not be used to add
    /// new domain objects because the internal method does not determing if an object exists nor does
    /// it setup the internal object parent.  This is used to preserve object graphs but any new domain
    /// object that is created must be added using the standard AddBaseObject method which will set the
    /// objected parent and add the object to the lists collection to maintain all object graph architecture.
    ///
    /// All domain objects must implement a method to return an existing domain object by its key value.
    /// This function is used prior to calling AddInternalObjectBase to check for the existence of an object.
    /// In most cases AddInternalObjectBase would be called inside a IF statement that checks for an existing
    /// object for a key value that is governed internally by another service.
    /// </remarks>
    public class ObjectBaseList<T> : List<T>, IObjectBaseList<T>
        where T : ObjectBase
    {
        /// <summary>
        /// Created empty and never filled by this class; IsDeleted only checks membership.
        /// </summary>
        public List<T> DeletedList { get; private set; }
        public object Owner { get; set; }
        /// <summary>
        /// The new keyword only hides List.Insert, so calls made through a List&lt;T&gt; or IList
        /// reference still insert.
        /// </summary>
        public new void Insert(int index, T item)
        {
            throw new InvalidOperationException("Inserts are not supported");
        }
        public ObjectBaseList() : base()
        {
            DeletedList = new List<T>();
        }
        #region Collection Mutators

        /// <summary>
        /// The finalizer only writes a debug trace, yet it still makes every instance wait for
        /// finalization before it is collected.
        /// </summary>
        ~ObjectBaseList()
        {
            System.Diagnostics.Debug.WriteLine("Destructor for :" + this.GetType().ToString());
        }
        /// <summary>
        /// Clears the ObjectBaseList
        /// </summary>
        public new void Clear()
        {
            // Raised once per item before the list is emptied, so handlers can still see the items
            // in the list.
            if (this.OnItemDeleted != null)
            {
                foreach (T removeObj in this)
                {
                    this.OnItemDeleted(removeObj);
                }
            }
            base.Clear();
        }

        public new void AddRange(IEnumerable<T> range)
        {
            // The sequence is enumerated twice, here and by the handler, so a one-shot enumerable
            // gives the handler nothing.
            base.AddRange(range);
            if (this.OnItemsAdded != null)
            {
                this.OnItemsAdded(range);
            }
        }

        public new void RemoveRange(int index, int count)
        {
            // The range is copied before removal so handlers receive the removed items.
            var temp = GetRange(index, count);
            base.RemoveRange(index, count);
            if (this.OnItemsDeleted != null)
            {
                this.OnItemsDeleted(temp);
            }
        }

        /// <summary>
        /// removes all items from the list that match the condition defined by the predicate.
        /// </summary>
        /// <param name="match">a predicate that describes the condition to test to remove each item.</param>
        /// <returns>The number of items removed from the IList&lt;T&gt;.</returns>
        public new int RemoveAll(Predicate<T> match)
        {
            // The matches are collected before removing, so match is evaluated twice per item and
            // must give the same answer each time.
            var range = this.FindAll(match);
            var count= base.RemoveAll(match);
            if (this.OnItemsDeleted != null)
            {
                this.OnItemsDeleted(range);
            }
            return count;
        }
        #endregion Collection Mutators

        #region Collection Management Events

        /// <summary>
        /// Defines a event handler for the object added to the list situation.
        /// </summary>
        public event ItemAddedDelegate OnItemAdded;

        /// <summary>
        /// Defines an event handler for the object deleted from the list situation.
        /// </summary>
        public event ItemDeltedDelegate OnItemDeleted;

        /// <summary>
        /// Raised only by AddRange; single adds raise no event here.
        /// </summary>
        public event ItemsAddedDelegate OnItemsAdded;

        /// <summary>
        /// Raised by RemoveRange and RemoveAll; RemoveAll raises it even when nothing matched.
        /// </summary>
        public event ItemsDeletedDelegate OnItemsDeleted;
        #endregion Collection Management Events

        #region Collection Methods

        /// <summary>
        /// Finds an object by its object id value.
        /// </summary>
        /// <param name="objectID">The object id.</param>
        /// <remarks>All domain objects must implement the get object by id.</remarks>
        /// <returns>The existing object if found or null.</returns>
        public T FindObjectByID(int objectID)
        {
            // Returns the first match, or default(T), meaning null for this reference type.
            return this.Find(v => v.ID == objectID);
        }

        /// <summary>
        /// Finds the first index value that has the same id as the source.
        /// </summary>
        /// <param name="objectID">The source object.</param>
        /// <returns>The index of the item that matches the id or -1 if not found.</returns>
        public int IndexOf(int objectID)
        {
            // This overload takes an ID, unlike List.IndexOf(T), which compares by item.
            return this.FindIndex(v => v.ID == objectID);
        }

        /// <summary>
        /// Determines if an item is in the deleted list.
        /// </summary>
        /// <param name="source">The item to check.</param>
        /// <returns>true if the item is marked for death, otherwise false.</returns>
        public bool IsDeleted(T source)
        {
            // Uses reference equality unless T overrides Equals.
            return DeletedList.Contains(source);
        }
        #endregion Collection Methods

        /// <summary>
        /// Gets the IVauleObject at the specified position in the ObjectBaseList.
        /// </summary>
        /// <param name="index">The index in the list where we want to get the references.</param>
        /// <returns></returns>
        public T GetAt(int index)
        {
            // Throws ArgumentOutOfRangeException for indices outside 0..Count-1.
            return this[index];
        }

        /// <summary>
        /// Sets the value at the specified position in the ObjectBaseList.
        /// </summary>
        /// <param name="index">The index in the list where we want to set the value.</param>
        /// <param name="value">The value to set.</param>
        public void SetAt(int index, T value)
        {
            // Replaces the item in place without raising any event.
            this[index] = value;
        }
    }
}
