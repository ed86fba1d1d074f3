using System;
using System.ComponentModel;
using System.Security.Permissions;

namespace Zenvedex.UI.Data {
    /// <summary>
    /// This class is intended for use by data forms to allow the user to work with
    /// objects. The class relies on a standard naming convention in the underlying
    /// data objects to be able to assume
    /// that a number of items are at work behind the scenes.
    /// This class maps the correct data objects and aggregations such that
    /// user controls inerited from this class can use the EditValueObject to access the
    /// underlying model. The <see cref="ZenvedexUserControl"/> inherits from UserControl
    /// and will allow the developer to drag it into a WindowsForm.
    /// </summary>
    public class ZenvedexDataControl : ZenvedexUserControl {

        public ZenvedexDataControl() : base() { }

        /// <summary>
        /// Subclasses must override this member and ReadValues and WriteValues; the base versions
        /// throw.
        /// </summary>
        protected internal virtual System.Type EditValueObjectType { get { throw new System.NotSupportedException("EditValueObjectType must be overridden."); } }

        protected virtual void ReadValues(object obj) { throw new System.NotSupportedException("ReadValues must be overridden."); }
        protected virtual void WriteValues(object obj) { throw new System.NotSupportedException("WriteValues must be overridden."); }

        /// <summary>
        /// Writes the edited values back into the model on every validation, but not in the
        /// designer.
        /// </summary>
        protected override void OnValidating(System.ComponentModel.CancelEventArgs e) {
            if (!Tools.DesignTime.IsDesignTime) {
                WriteValues(EditValueObject);
            }
            base.OnValidating(e);
        }

        public override object EditValue {
            get {
                return base.EditValue;
            }
            set {
                base.EditValue = value;
                // Setting EditValue loads the controls at once, so EditValueObjectType must be
                // usable before the first value is assigned.
                ReadValues(EditValueObject);
            }
        }
 
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        protected object EditValueObject {
            get {
                try {
                    if (base.EditValue == null) {
                        // This exception is not an ArgumentNullException, so it passes through the
                        // catch below.
                        throw new ValueNotSetException(this, "has not been set!", "EditValue");
                    }
                    ObjFunctions functions = ObjFunctions.GetFunctions(base.EditValue, this.EditValueObjectType);
                    if (functions.ObjectAccessor != null) {
                        return functions.ObjectAccessor.GetValue(base.EditValue, null);
                    }
                    else {
                        return functions.ListValue(base.EditValue);
                    }
                }
                catch (System.ArgumentNullException e) {
                    /* Bit of a HACK, but if we're a single object to anything anyway just return ourselves */
                    if (base.EditValue.GetType() == this.EditValueObjectType) {
                        return base.EditValue;
                    }
                    else {
                        throw new Runtime.ZenvedexException("EditValueObject not set. Please see inner exception.", e);
                    }
                }
            }
        }

        protected internal delegate bool MustAddObject(object obj, System.Windows.Forms.BindingSource bindingSource);

        protected internal static void MergeDataList<T>(object fromObj, System.Windows.Forms.BindingSource bindingSource) {
            MergeDataList<T>(fromObj, bindingSource, null);
        }

        protected internal static void MergeDataList<T>(object fromObj, System.Windows.Forms.BindingSource bindingSource, MustAddObject checkCondition) {
            MergeDataList(typeof(T), fromObj, bindingSource, checkCondition);
        }

        protected internal static void MergeDataList(System.Type editType, object fromObj, System.Windows.Forms.BindingSource bindingSource) {
            MergeDataList(editType, fromObj, bindingSource, null);
        }

        protected internal static void MergeDataList(System.Type editType, object fromObj, System.Windows.Forms.BindingSource bindingSource, MustAddObject checkCondition) {
            // Binding is suspended so the clear and the refill do not raise a refresh for each
            // item.
            bindingSource.SuspendBinding();
            bindingSource.Clear();
            if (fromObj != null) {
                if (bindingSource is ZenvedexBindingSource) {
                    (bindingSource as ZenvedexBindingSource).DataParent = fromObj;
                }
                System.Collections.IList destList = ObjFunctions.GetFunctions(fromObj, editType).ListValue(fromObj);
                // Each Add goes through the binding source and does not call the parent's add
                // method; that method is only called for new items in OnAddingNew.
                foreach (object item in destList) {
                    if (checkCondition == null || checkCondition(item, bindingSource)) {
                        bindingSource.Add(item);
                    }
                }
            }
            else if (bindingSource is ZenvedexBindingSource) {
                (bindingSource as ZenvedexBindingSource).DataParent = null;
            }

            bindingSource.ResumeBinding();
            bindingSource.ResetBindings(false);
        }


    }

}
