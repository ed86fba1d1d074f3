/*
 * Implements a PostSharp method-boundary aspect that records a property assignment on an
 * ObjectBase before the setter body runs. It takes the property name from the setter method name,
 * reads the current value by reflection as the old value, and passes it with the incoming argument
 * to the object's ChangedProperties. For stored objects that are not Deleted, it then sets
 * UpdateState to Dirty or Clean depending on whether any changes remain.
 */
using System;
using log4net;
using PostSharp.Aspects;
using Zenvedex.nTier.Framework.Shared;

namespace Zenvedex.nTier.Framework.Shared.Runtime
{
    /// <summary>
    /// Strict multicast inheritance carries the aspect onto overrides of the marked setters in
    /// derived types.
    /// </summary>
    [MulticastAttributeUsage(MulticastTargets.Method, AllowExternal = false,
        AllowMultiple = false, Inheritance = MulticastInheritance.Strict, PersistMetaData = true)]
    [Serializable]
    public class PropertyChangeAttribute : OnMethodBoundaryAspect
    {
        /// <summary>
        /// OnEntry runs before the setter assigns anything, so the getter used below still returns
        /// the old value.
        /// </summary>
        public override void OnEntry(MethodExecutionArgs args)
        {
            ObjectBase domObj = args.Instance as ObjectBase;
            // Nothing is recorded while the object is Loading, which is how copies and clones
            // avoid logging edits.
            if (domObj != null && (domObj.LoadState != FrameworkSharedConstants.Enums.ObjectBaseLoadState.Loading))
            {
                string propertyName = args.Method.Name;

                if (propertyName.StartsWith("set_", StringComparison.InvariantCultureIgnoreCase))
                {
                    // For example, "set_Name" becomes "Name", the name used both as the property
                    // lookup and as the change key.
                    propertyName = propertyName.Substring(4);
                }
                var type = domObj.GetType();
                var changedProperties = (ChangedPropertyCollection)type.GetProperty("ChangedProperties").GetValue(domObj, null);
                if (changedProperties != null)
                {
                    // args.Arguments[0] is the value being assigned; the property getter supplies
                    // the current value.
                    changedProperties.Add(propertyName, type.GetProperty(propertyName).GetValue(domObj, null), args.Arguments[0]);
                }

                // New objects (ID <= 0) keep their state, which avoids the New to Dirty transition
                // that the UpdateState setter rejects. For example, a Clean object with ID 5 whose
                // Name changes from "a" to "b" becomes Dirty, and setting Name back to "a" empties
                // the list and makes it Clean again.
                if (changedProperties != null && !domObj.IsNew() && domObj.UpdateState != FrameworkSharedConstants.Enums.ObjectBaseUpdateState.Deleted)
                {
                    if (changedProperties.Count > 0)
                        domObj.UpdateState = FrameworkSharedConstants.Enums.ObjectBaseUpdateState.Dirty;
                    else domObj.UpdateState = FrameworkSharedConstants.Enums.ObjectBaseUpdateState.Clean;
                }
            }
        }
    }
}
