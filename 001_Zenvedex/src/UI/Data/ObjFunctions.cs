/*
 * Finds, by reflection and a naming convention, how a source object reaches related objects of a
 * destination type, and caches the result per pair of full type names. GetFunctions first looks
 * for a list property named from both short type names. If that list exists, it also needs
 * matching add and remove methods. If not, it needs a single accessor property named from the
 * destination type. In both cases an optional override flag property is looked up beside the
 * chosen member. The instance methods then invoke the stored members on a given object.
 */
using System.Reflection;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

namespace Zenvedex.UI.Data {
    /// <summary>
    /// One instance holds either the list members or the single accessor, never both, so callers
    /// check ObjectAccessor for null to tell the two shapes apart.
    /// </summary>
    internal class ObjFunctions {
        /// <summary>
        /// Keyed by full type names, so two types with the same Name in different namespaces keep
        /// their own entries.
        /// </summary>
        internal static Dictionary<string, ObjFunctions> TypeFunctions = new Dictionary<string, ObjFunctions>();

        private PropertyInfo overrideObject;

        private PropertyInfo objectAccessor;

        private MethodInfo removeObject;

        private MethodInfo addObject;

        private PropertyInfo listProperty;

        private ObjFunctions() { }

        /// <summary>
        /// For source type Order and destination Line, the key is "NS.Order_NS.Line", the list
        /// property tried is "OrderID_Line_list", and the fallback accessor is "LineID". A cache
        /// hit returns at once without looking up the members again.
        /// </summary>
        internal static ObjFunctions GetFunctions(object fromObj, System.Type destT) {
            string keyName = GetKeyName(fromObj.GetType(), destT);
            if (TypeFunctions.ContainsKey(keyName)) {
                return TypeFunctions[keyName];
            }
            System.Type sourceT = fromObj.GetType();
            ObjFunctions result = new ObjFunctions();
            // GetProperty(string) only finds public properties, so a non-public list property
            // leads to the accessor path.
            result.ListProperty = sourceT.GetProperty(GetListName(sourceT, destT));
            if (result.ListProperty == null) {
                result.ObjectAccessor = sourceT.GetProperty(GetObjectName(destT));
                if (result.ObjectAccessor == null) {
                    // An ArgumentNullException is thrown here so that
                    // ZenvedexDataControl.EditValueObject can catch it and fall back to the edited
                    // object itself.
                    throw new System.ArgumentNullException("Property Accessor not found on object '" + sourceT.Name + "' for object '" + destT.Name + "'.");
                }
                // OverrideObject may stay null, and then GetOverriden and SetOverride cannot be
                // used for this pair.
                result.OverrideObject = sourceT.GetProperty(GetOverrideName(result.ObjectAccessor.Name));
            }
            else {
                // The lookup is by name only: a list property "Lines" needs a public method
                // "Lines_add".
                result.AddObject = sourceT.GetMethod(GetAdder(result.ListProperty));
                if (result.AddObject == null) {
                    throw new System.ArgumentNullException("Adder not found for '" + result.ListProperty.Name
                                                            + "' for object '" + destT.FullName + "'.");
                }
                result.RemoveObject = sourceT.GetMethod(GetRemover(result.ListProperty));
                if (result.RemoveObject == null) {
                    throw new System.ArgumentNullException("Remover not found for '" + result.ListProperty.Name
                                                            + "' for object '" + destT.FullName + "'.");
                }
                result.OverrideObject = sourceT.GetProperty(GetOverrideName(result.ListProperty.Name));
            }
            // Every failing path throws before this line, so only complete lookups are cached and
            // a failed pair is looked up again on the next call.
            TypeFunctions.Add(keyName, result);
            return result;
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [System.ComponentModel.Browsable(false)]
        internal PropertyInfo OverrideObject {
            get { return overrideObject; }
            private set { overrideObject = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [System.ComponentModel.Browsable(false)]
        public PropertyInfo ObjectAccessor {
            get { return objectAccessor; }
            set { objectAccessor = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [System.ComponentModel.Browsable(false)]
        internal MethodInfo RemoveObject {
            get { return removeObject; }
            private set { removeObject = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [System.ComponentModel.Browsable(false)]
        internal MethodInfo AddObject {
            get { return addObject; }
            private set { addObject = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [System.ComponentModel.Browsable(false)]
        internal PropertyInfo ListProperty {
            get { return listProperty; }
            private set { listProperty = value; }
        }

        /// <summary>
        /// Only valid for the list shape. On the accessor shape ListProperty is null.
        /// </summary>
        internal IList ListValue(object obj) {
            return (IList)ListProperty.GetValue(obj, null);
        }

        internal void RemoveValue(object obj, object val) {
            RemoveObject.Invoke(obj, new object[] { val });
        }

        internal void AddValue(object obj, object val) {
            AddObject.Invoke(obj, new object[] { val });
        }

        /// <summary>
        /// The override property must hold a bool, because the value is unboxed directly.
        /// </summary>
        internal bool GetOverriden(object obj) {
            return (bool)OverrideObject.GetValue(obj, null);
        }

        internal void SetOverride(object obj, bool or) {
            OverrideObject.SetValue(obj, or, null);
        }

        private static string GetRemover(PropertyInfo ListProperty) {
            return string.Format("{0}_remove", ListProperty.Name);
        }

        private static string GetAdder(PropertyInfo ListProperty) {
            return string.Format("{0}_add", ListProperty.Name);
        }

        /// <summary>
        /// This uses short Name values, unlike GetKeyName. Two types with the same Name but
        /// different namespaces therefore look for the same property names while keeping separate
        /// cache entries.
        /// </summary>
        private static string GetListName(System.Type sourceT, System.Type destT) {
            return string.Format("{0}ID_{1}_list", sourceT.Name, destT.Name);
        }

        private static string GetKeyName(System.Type sourceT, System.Type destT) {
            return string.Format("{0}_{1}", sourceT.FullName, destT.FullName);
        }

        /// <summary>
        /// The accessor name comes from the destination type alone, e.g. "LineID" for Line.
        /// </summary>
        private static string GetObjectName(System.Type destT) {
            return string.Format("{0}ID", destT.Name);
        }

        private static string GetOverrideName(string accessor) {
            return string.Format("{0}_override", accessor);
        }
    }
}
