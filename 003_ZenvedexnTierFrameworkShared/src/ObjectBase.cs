/*
 * Base class for domain objects that tracks load, update and validation state and records each
 * property edit in a ChangedPropertyCollection. Setters marked with PropertyChange are handled by
 * PropertyChangeAttribute, which records the old and new values and moves UpdateState between
 * Dirty and Clean unless LoadState is Loading. The copy and clone methods put the target into
 * Loading while they copy, so copied values are not recorded as edits. HasThisOrChildChanged and
 * InvokeOnSelfAndChildren walk the object graph breadth first through list-valued properties, and
 * a visited list stops cycles. Equality compares UniqueGUID while either object is new (ID <= 0)
 * and compares ID once both objects are stored.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using log4net;
using Zenvedex.nTier.Framework.Shared.Runtime;
using Zenvedex.nTier.Framework.Shared.Utilities;

namespace Zenvedex.nTier.Framework.Shared
{
    [DataContract]
    public abstract class ObjectBase
    {
        #region Member Variables
        /// <summary>
        /// ThreadStatic gives each thread its own list, but the initializer runs on only one
        /// thread, so other threads start with null; AlreadyUpdating and SetUpdating therefore
        /// create the list on demand.
        /// </summary>
        [ThreadStatic]
        private static List<ObjectBase> objectsUpdating = new List<ObjectBase>();

        private FrameworkSharedConstants.Enums.ObjectBaseLoadState loadState;
        private FrameworkSharedConstants.Enums.ObjectBaseUpdateState updateState;
        private FrameworkSharedConstants.Enums.ObjectBaseValidationState validationState;
        private ChangedPropertyCollection changedPropertyCollection;
        /// <summary>
        /// DateTime.MinValue here means "never set"; the Modified getter maps that value to
        /// FrameworkSharedConstants.SQLMinDateTime.
        /// </summary>
        private DateTime modified;
        
        #endregion

        #region Constructors
        /// <summary>
        /// Each instance gets a fresh GUID string, so unsaved objects that all have ID 0 can still
        /// be told apart in Equals.
        /// </summary>
        protected ObjectBase()
        {
            changedPropertyCollection = new ChangedPropertyCollection();
            UniqueGUID = Guid.NewGuid().ToString();
        }
        #endregion
        
        #region Public Properties
        /// <summary>
        /// These strings are member names for lookups by name; a value works with reflection calls
        /// such as InvokeOnSelfAndChildren only if it matches a member's exact spelling.
        /// </summary>
        public class MemberNames
        {
            public const string ResetUpdateSate = "ResetUpdateSate";
            public const string RecursiveResetUpdateSate = "RecursiveResetUpdateSate";
            public const string ChangedProperties = "ChangedProperties";
            public const string ID = "ID";
            public const string VersionNumber = "VersionNumber";
            public const string Modified = "Modified";
            public const string ModifiedBy = "ModifiedBy";
            public const string DateTime = "DateTime";
            public const string UniqueGUID = "UniqueGUID";
            public const string UpdateState = "UpdateState";
            public const string LoadState = "LoadState";
        }

        /// <summary>
        /// The setter is protected, so only derived types assign the key; IsNew and Equals treat a
        /// value of 0 or less as not yet stored.
        /// </summary>
        [PropertyChange]
        public virtual int ID { get; protected set; }

        [PropertyChange]
        public virtual int VersionNumber { get; set; }

        [PropertyChange]
        public virtual int ModifiedBy { get; set; }

        [PropertyChange]
        public virtual DateTime Modified
        {
            // An unset field (DateTime.MinValue) reads back as SQLMinDateTime, so callers never
            // see a date earlier than that constant.
            get { return (modified == DateTime.MinValue ? FrameworkSharedConstants.SQLMinDateTime : modified); }
            set { modified = value; }
        }

        public virtual string UniqueGUID { get; set; }

        public virtual FrameworkSharedConstants.Enums.ObjectBaseLoadState LoadState
        {
            get { return loadState; }
            set { loadState = value; }
        }

        public virtual FrameworkSharedConstants.Enums.ObjectBaseUpdateState UpdateState
        {
            get { return updateState; }
            set
            {
                // Assigning the current value does nothing, and every assignment is silently
                // ignored while the object is Loading, so copy and clone steps cannot change the
                // state.
                if (UpdateState == value || LoadState == FrameworkSharedConstants.Enums.ObjectBaseLoadState.Loading)
                    return;

                // A New object may not become Dirty; PropertyChangeAttribute avoids this by
                // changing state only for objects with ID > 0.
                if (UpdateState == FrameworkSharedConstants.Enums.ObjectBaseUpdateState.New &&
                    value == FrameworkSharedConstants.Enums.ObjectBaseUpdateState.Dirty) throw new StateTransitionException();

                updateState = value;
            }
        }

        public virtual FrameworkSharedConstants.Enums.ObjectBaseValidationState ValidationState
        {
            get { return validationState; }
            set { validationState = value; }
        }

        public virtual ChangedPropertyCollection ChangedProperties
        {
            get { return changedPropertyCollection; }
        }

        #endregion

        #region ObjectBase Methods

        #region CopyTo

        /// <summary>
        /// Marking the destination as Loading makes its PropertyChange setters skip change
        /// recording during the copy; afterwards it is always set to Loaded, whatever its earlier
        /// state was.
        /// </summary>
        public virtual void CopyTo(object destination, params string[] exclude)
        {
            ObjectBase dest = destination as ObjectBase;
            if (dest != null) dest.LoadState = FrameworkSharedConstants.Enums.ObjectBaseLoadState.Loading;

            UtilityMethods.CopyMatchingProperties(this, destination, exclude);

            if (dest != null) dest.LoadState = FrameworkSharedConstants.Enums.ObjectBaseLoadState.Loaded;
        }

        /// <summary>
        /// This works like CopyTo but also passes list properties through
        /// CopyMatchingPropertiesAndLists.
        /// </summary>
        public virtual void DeepCopyTo(object destination, params string[] exclude)
        {
            ObjectBase dest = destination as ObjectBase;
            if (dest != null) dest.LoadState = FrameworkSharedConstants.Enums.ObjectBaseLoadState.Loading;

            UtilityMethods.CopyMatchingPropertiesAndLists(this, destination, true, exclude);

            if (dest != null) dest.LoadState = FrameworkSharedConstants.Enums.ObjectBaseLoadState.Loaded;
        }

        #endregion

        #region CloneTo

        /// <summary>
        /// Creates T with its parameterless constructor, copies the properties, and then gives the
        /// clone this object's change records, so HasChanged gives the same answer on both; a null
        /// exclude becomes an empty array.
        /// </summary>
        public virtual T CloneTo<T>(params string[] exclude) where T : ObjectBase
        {
            T newObject = CreateNew<T>();

            if (newObject != null) newObject.LoadState = FrameworkSharedConstants.Enums.ObjectBaseLoadState.Loading;
            CopyTo(newObject, exclude ?? new string[0]);
            // The records are rebuilt into a new collection, so later edits on the clone or the
            // source do not change the other's change list.
            newObject.changedPropertyCollection = CopyChangedProperties(ChangedProperties);
            if (newObject != null) newObject.LoadState = FrameworkSharedConstants.Enums.ObjectBaseLoadState.Loaded;
            return newObject;
        }

        public virtual T DeepCloneTo<T>(params string[] exclude) where T : ObjectBase
        {
            T newObject = CreateNew<T>();

            if (newObject != null) newObject.LoadState = FrameworkSharedConstants.Enums.ObjectBaseLoadState.Loading;
            DeepCopyTo(newObject, exclude ?? new string[0]);
            newObject.changedPropertyCollection = CopyChangedProperties(ChangedProperties);
            if (newObject != null) newObject.LoadState = FrameworkSharedConstants.Enums.ObjectBaseLoadState.Loaded;
            return newObject;
        }

        #endregion

        #region UpdateTracking

        /// <summary>
        /// Clears this thread's visited list, then visits this object and every ObjectBase held in
        /// a list-valued property, breadth first, and returns true at the first object that has
        /// recorded changes. For example, if A holds [B, C] and only B has changed, A is checked, B
        /// and C are queued, and the method returns true at B. Only IList values are followed; an
        /// ObjectBase held directly in a property is read but not queued.
        /// </summary>
        public virtual bool HasThisOrChildChanged()
        {
            ClearTrackingList();

            // Breadth first search
            Queue<ObjectBase> breadthFirstSearchQueue = new Queue<ObjectBase>();
            breadthFirstSearchQueue.Enqueue(this);

            // Breadth first search
            while (breadthFirstSearchQueue.Count > 0)
            {
                ObjectBase current = breadthFirstSearchQueue.Dequeue();

                // Prevent infinite recursion
                if (AlreadyUpdating(current)) continue;
                // The visited check uses List.Contains, which calls the overridden Equals, so two
                // instances with the same ID count as one node and only the first one reached is
                // checked.
                SetUpdating(current);

                // Check current node
                if (current.HasChanged()) return true;

                // Find this object's ObjectBase properties and add them to the queue
                foreach (PropertyInfo pi in current.GetType().GetProperties())
                {
                    // Every public property getter runs during the walk, so getters with side
                    // effects run as well.
                    object obj = pi.GetValue(current, null);

                    // Handle IList type property (e.g. ArrayList)
                    IList objList = obj as IList;
                    if (objList != null)
                    {
                        foreach (object item in objList)
                        {
                            ObjectBase objBase = item as ObjectBase;
                            if (objBase != null)
                            {
                                breadthFirstSearchQueue.Enqueue(objBase);
                            }
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Looks up the object in the current thread's list; the list is created empty if this
        /// thread has not used it yet.
        /// </summary>
        protected internal virtual bool AlreadyUpdating(ObjectBase domObj)
        {
            if (objectsUpdating == null)
            {
                objectsUpdating = new List<ObjectBase>();
            }

            return objectsUpdating.Contains(domObj);
        }

        /// <summary>
        /// Adds the object only if an equal one is not already in the list, so each entry appears
        /// at most once.
        /// </summary>
        protected internal virtual void SetUpdating(ObjectBase domObj)
        {
            if (objectsUpdating == null)
            {
                objectsUpdating = new List<ObjectBase>();
            }

            if (!objectsUpdating.Contains(domObj))
            {
                objectsUpdating.Add(domObj);
            }
        }

        protected internal virtual void ClearTrackingList()
        {
            if (objectsUpdating != null)
            {
                objectsUpdating.Clear();
            }
        }
        #endregion

        #region Update Methods

        public virtual bool IsNew()
        {
            return ID <= 0;
        }

        public virtual bool HasChanged()
        {
            return changedPropertyCollection.Count > 0;
        }

        /// <summary>
        /// Acts only when the object is Deleted: it becomes New if ID &lt;= 0, else Dirty if
        /// changes exist, else Clean. For example, ID 9 with no changes gives Clean. Clean is
        /// written to the field directly, so it applies even during Loading, while New and Dirty go
        /// through the setter and are ignored during Loading.
        /// </summary>
        public virtual void ResetUpdateSate()
        {
            if (UpdateState == FrameworkSharedConstants.Enums.ObjectBaseUpdateState.Deleted)
            {
                if (IsNew()) UpdateState = FrameworkSharedConstants.Enums.ObjectBaseUpdateState.New;
                else if (HasChanged()) UpdateState = FrameworkSharedConstants.Enums.ObjectBaseUpdateState.Dirty;
                else updateState = FrameworkSharedConstants.Enums.ObjectBaseUpdateState.Clean;
            }
        }

        /// <summary>
        /// Calls ResetUpdateSate on this object and on every object reached through list-valued
        /// properties.
        /// </summary>
        public virtual void RecursiveResetUpdateState()
        {
            InvokeOnSelfAndChildren("ResetUpdateSate");
        }

        #endregion

        /// <summary>
        /// Calls the named public method with the given arguments on this object and on each
        /// ObjectBase reachable through list-typed properties, breadth first. It keeps its own
        /// local visited list, so it does not disturb the thread list that HasThisOrChildChanged
        /// uses. GetMethod matches the exact name; if no method has that name, the null result
        /// makes Invoke throw, and if several overloads share the name, the lookup throws.
        /// </summary>
        public virtual void InvokeOnSelfAndChildren(string methodName, params object[] parameters)
        {
            List<ObjectBase> trackingList = new List<ObjectBase>();

            // Breadth first search
            Queue<ObjectBase> breadthFirstSearchQueue = new Queue<ObjectBase>();
            breadthFirstSearchQueue.Enqueue(this);

            // Breadth first search
            while (breadthFirstSearchQueue.Count > 0)
            {
                ObjectBase current = breadthFirstSearchQueue.Dequeue();

                // Prevent infinite recursion
                if (trackingList.Contains(current)) continue;
                // Contains uses the overridden Equals, so objects equal by ID or GUID are visited
                // only once.
                trackingList.Add(current);

                // Handle current node
                current.GetType().GetMethod(methodName).Invoke(current, parameters);

                // Find this object's propertys as ObjectBase and add them to the queue
                PropertyInfo[] pis = current.GetType().GetProperties();
                foreach (PropertyInfo pi in pis)
                {
                    // Handle IList type property (e.g. ArrayList)
                    if (pi.PropertyType.GetInterfaces().Contains(typeof(IList)))
                    {
                        // The check uses the declared property type rather than the runtime value,
                        // and a null list is treated as empty.
                        foreach (object obj in (IList)pi.GetValue(current, null) ?? new object[0])
                        {
                            ObjectBase objBase = obj as ObjectBase;
                            // Items that are not ObjectBase are skipped; later items are still
                            // queued.
                            if (objBase == null) continue;

                            breadthFirstSearchQueue.Enqueue(objBase);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Objects are equal only if they are of the same type or one type derives from the other.
        /// For example, a Customer and a subclass of Customer can be equal, but two sibling
        /// subclasses never are.
        /// </summary>
        public override bool Equals(object obj)
        {
            // Check for null and compare run-time types.
            ObjectBase other = obj as ObjectBase;

            if (other == null) return false;

            if (!GetType().IsSubclassOf(other.GetType()) && !other.GetType().IsSubclassOf(GetType()) && GetType() != other.GetType()) return false;

            // While either object is unsaved, identity is the GUID; once both are stored, two
            // separate instances loaded with ID 7 are equal.
            if (IsNew() || other.IsNew()) return UniqueGUID.Equals(other.UniqueGUID);

            return ID == other.ID;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #endregion

        #region Private Methods
        
        /// <summary>
        /// Each entry is re-added through Add; entries in an existing collection always differ in
        /// old and new value, so every one is kept.
        /// </summary>
        private ChangedPropertyCollection CopyChangedProperties(ChangedPropertyCollection cpcs)
        {
            ChangedPropertyCollection newCPC = new ChangedPropertyCollection();
            foreach (ChangedProperty p in cpcs)
            {
                newCPC.Add(p.PropertyName, p.OldValue, p.NewValue);
            }

            return newCPC;
        }

        #endregion

        #region Protected Methods
        
        /// <summary>
        /// Only removes the item; the owner arguments are not used.
        /// </summary>
        protected void RemoveItemFromList(IList list, object listOwner, string itemOwnerPropertyName, object item)
        {
            list.Remove(item);
        }

        /// <summary>
        /// Reads the item's owner property by name and throws ExceptionBase if the item already
        /// belongs to a different owner. The item is added only if the list does not already
        /// contain it, and the owner is assigned only when it was null. If the named property does
        /// not exist, GetProperty returns null and the call throws.
        /// </summary>
        protected void AddItemToList(IList list, object listOwner, string itemOwnerPropertyName, object item)
        {
            object itemOwner = item.GetType().GetProperty(itemOwnerPropertyName).GetValue(item, null);

            if (itemOwner  != null && !itemOwner.Equals(listOwner))
                throw new ExceptionBase(FrameworkSharedConstants.ErrorMessages.ObjectBase.CreateItemOwnerChangeMessage(item.GetType().Name, listOwner.GetType().Name));

            if (!list.Contains(item)) list.Add(item);
            if (itemOwner == null)
                item.GetType().GetProperty(itemOwnerPropertyName).SetValue(item, listOwner, null);
        }
        #endregion

        #region Creation Methods

        /// <summary>
        /// T must be a concrete type with a parameterless constructor; Activator.CreateInstance
        /// throws for abstract types.
        /// </summary>
        public static T CreateNew<T>() where T : ObjectBase
        {
            return (T) CreateNew(typeof (T));
        }

        public static ObjectBase CreateNew(Type type)
        {
            return (ObjectBase) Activator.CreateInstance(type);
        }

        #endregion
    }
}
