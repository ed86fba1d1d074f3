namespace Zenvedex.nTier.Framework.Shared
{
	using System.Collections;
	using System.Collections.Generic;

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
	public interface IObjectBaseList<T> : IList where T : ObjectBase
	{
		/// <summary>
		/// Gets the dead objects.
		/// </summary>
		/// <value>The deleted objects.</value>
        List<T> DeletedList
        {
            // Read-only reference, but the caller can still change the list's contents.
            get;
        }

		/// <summary>
		/// Adds a list of objects to this instance.
		/// </summary>
		/// <param name="range">The list of objects to add.</param>
        void AddRange(IEnumerable<T> range);

        /// <summary>
        /// Finds an object by its object id value.
        /// </summary>
        /// <param name="objectID">The object id.</param>
        /// <returns>The existing object if found or null.</returns>
        T FindObjectByID(int objectID);

        /// <summary>
        /// Gets the index of the first item that matches the object id.
        /// </summary>
        /// <param name="objectID">The source object to search for.</param>
        /// <returns>The index of an item that matches the source object id or -1 if not found.</returns>
        int IndexOf(int objectID);

        /// <summary>
        /// Determines if the source item is in the list of items marked for death.
        /// </summary>
        /// <param name="source">The object to determine if its in the dead list.</param>
        /// <returns>true if the item is dead and in the deleted list otherwise false.</returns>
        bool IsDeleted(T source);

        /// <summary>
        /// Gets or sets the parent object for this item.
        /// </summary>
        /// <value>The parent.</value>
        object Owner
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the IVauleObject at the specified position in the ObjectBaseList.
        /// </summary>
        /// <param name="index">The index in the list where we want to get the references.</param>
        /// <returns></returns>
        T GetAt(int index);

        /// <summary>
        /// Sets the value at the specified position in the ObjectBaseList.
        /// </summary>
        /// <param name="index">The index in the list where we want to set the value.</param>
        /// <param name="value">The value to set.</param>
        void SetAt(int index, T value);

        /// <summary>
        /// Defines an event handler for the object deleted from the list situation.
        /// </summary>
        event ItemDeltedDelegate OnItemDeleted;

        /// <summary>
        /// Defines a event handler for the object added to the list situation.
        /// </summary>
        event ItemAddedDelegate OnItemAdded;

        /// <summary>
        /// Its range is an untyped IEnumerable, so handlers must cast the items.
        /// </summary>
        event ItemsAddedDelegate OnItemsAdded;

        event ItemsDeletedDelegate OnItemsDeleted;
    }

    /// <summary>
    /// Handlers receive the base ObjectBase type, not T.
    /// </summary>
    public delegate void ItemAddedDelegate(ObjectBase domObj);

    public delegate void ItemDeltedDelegate(ObjectBase domObj);

    /// <summary>
    /// Used for bulk adds; see ObjectBaseList.AddRange.
    /// </summary>
    public delegate void ItemsAddedDelegate(IEnumerable range);

    /// <summary>
    /// Used for bulk removals; the range is a snapshot of the removed items.
    /// </summary>
    public delegate void ItemsDeletedDelegate(IEnumerable range);
}
