using System;
using System.ComponentModel;
using System.Security.Permissions;
using System.Reflection;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Zenvedex.UI.Data {
    /// <summary>
    /// Implements a <see cref="BindingSource"/> component that extends the base binding component to intercept
    /// items on the "Remove" or "RemoveAt" methodes. This allows the data parent
    /// to perform cleanup of any related objects.
    /// </summary>
    public class ZenvedexBindingSource : BindingSource {
        /// <summary>
        /// Shared by every binding source in the process; the lock guards registration against
        /// concurrent use.
        /// </summary>
        private static List<IObjectCreator> ObjectCreators;

        static ZenvedexBindingSource() {
            ObjectCreators = new List<IObjectCreator>();
        }

        /// <summary>
        /// Registering the same creator twice has no effect, so each creator is asked at most once
        /// per new item.
        /// </summary>
        public static void RegistorObjectCreator(IObjectCreator objCreator) {
            lock (ObjectCreators) {
                if (!ObjectCreators.Contains(objCreator)) {
                    ObjectCreators.Add(objCreator);
                }
            }
        }

        public static void DeregistorObjectCreator(IObjectCreator objCreator) {
            lock (ObjectCreators) {
                ObjectCreators.Remove(objCreator);
            }
        }

        private bool allowDelete = true;

        private object dataParent;

        /// <summary>
        /// Allows to delete the parent object
        /// </summary>
        [
        DefaultValue(true),
        Category("Behavior"),
        Browsable(true)
        ]
        public bool AllowDelete {
            get { return allowDelete; }
            set { allowDelete = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        internal object DataParent {
            get { return dataParent; }
            set { dataParent = value; }
        }

        /// <summary>
        /// Initializes a new instance of the BindingSource class.
        /// </summary>
        public ZenvedexBindingSource()
            : base() {
        }

        /// <summary>
        /// Initializes a new instance of the BindingSource class with the specified container.
        /// </summary>
        /// <param name="container">The new BindingSource's container.</param>
        public ZenvedexBindingSource(IContainer container)
            : base(container) {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="T:System.Windows.Forms.BindingSource"/> class with the specified data source and data member.
        /// </summary>
        /// <param name="dataSource">An <see cref="T:System.Object"/> that represents the data source. </param>
        /// <param name="dataMember">A <see cref="T:System.String"/> that represents the data member, within the data source, to bind to.</param>
        public ZenvedexBindingSource(object dataSource, string dataMember)
            : base(dataSource, dataMember) {
        }

        /// <summary>
        /// Raised before the parent's remove method is called, so setting Cancel keeps the item in
        /// this list and in the parent's collection.
        /// </summary>
        public event RemovingItemHandler RemovingItem;

        private bool fireRemovingItem(object item) {
            RemovingItemEventArgs eventArgs = new RemovingItemEventArgs(item);
            OnRemovingItem(eventArgs);
            return !eventArgs.Cancel;
        }

        public override void Remove(object value) {
            if (fireRemovingItem(value)) {
                base.Remove(value);
            }
        }

        public override void RemoveAt(int index) {
            // The item is read before removal because the event needs the object, not its index.
            if (fireRemovingItem(this[index])) {
                base.RemoveAt(index);
            }
        }

        protected override void OnDataSourceChanged(EventArgs e) {
            // Clears the cached item type and CreateNew method so they are worked out again for
            // the new source.
            DataSourceType = null;
            base.OnDataSourceChanged(e);
        }

        protected void OnRemovingItem(RemovingItemEventArgs e) {
            if (RemovingItem != null) {
                RemovingItem(this, e);
            }

            if (DataParent != null && !e.Cancel) {
                // The parent is updated only when no handler cancelled.
                ObjFunctions.GetFunctions(DataParent, DataSourceType).RemoveValue(DataParent, e.Item);
            }
        }

        /// <summary>
        /// Creators are tried in registration order and the first non-null result wins; then a
        /// static generic CreateNew&lt;T&gt; on the type or a base type; then the type's default
        /// constructor.
        /// </summary>
        protected override void OnAddingNew(AddingNewEventArgs e) {
            if (DataSourceType != null) {
                object result = null;
                lock (ObjectCreators) {
                    foreach (IObjectCreator objCreator in ObjectCreators) {
                        result = objCreator.CreateNew(DataSourceType, DataParent);
                        if (result != null) {
                            break;
                        }
                    }
                }
                if (result != null) {
                    e.NewObject = result;
                }
                else if (CreateNewMethod != null) {
                    e.NewObject = CreateNewMethod.Invoke(null, null);
                }
                else {
                    e.NewObject = Activator.CreateInstance(DataSourceType);
                }

                if (DataParent != null) {
                    // The new object is added to the parent's collection as soon as it is created,
                    // before the binding source commits it.
                    ObjFunctions.GetFunctions(DataParent, DataSourceType).AddValue(DataParent, e.NewObject);
                }
            }

            base.OnAddingNew(e);
        }

        private MethodInfo createNewMethod = null;
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        private MethodInfo CreateNewMethod {
            get {
                if (DataSourceType != null && createNewMethod == null) {
                    System.Type curT = DataSourceType;
                    // Walks up the base types. When a type has several generic CreateNew
                    // overloads, the last one found is used.
                    do {
                        MethodInfo[] methodInfos = curT.GetMethods();
                        foreach (MethodInfo methodInfo in methodInfos) {
                            if (methodInfo.Name == "CreateNew" && methodInfo.IsGenericMethod) {
                                createNewMethod = methodInfo.MakeGenericMethod(new System.Type[] { DataSourceType });
                            }
                        }
                        if (createNewMethod == null) {
                            curT = curT.BaseType;
                        }
                    } while (createNewMethod == null && curT != null);
                }
                return createNewMethod;
            }
            set {
                calculatedDataSourceType = null;
                createNewMethod = null;
            }
        }

        private System.Type calculatedDataSourceType = null;
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        internal System.Type DataSourceType {
            get {
                if (calculatedDataSourceType == null && DataSource != null) {
                    System.Type dataSourceType = DataSource.GetType();
                    // Reads UnderlyingSystemType through reflection, so a DataSource that is
                    // itself a Type gives that type, and any other object gives its list item type.
                    PropertyInfo underlyingTypeProperty = dataSourceType.GetProperty("UnderlyingSystemType");
                    calculatedDataSourceType = underlyingTypeProperty == null ? ListBindingHelper.GetListItemType(DataSource) : (System.Type)underlyingTypeProperty.GetValue(DataSource, null);
                }
                return calculatedDataSourceType;
            }
            set {
                calculatedDataSourceType = null;
                createNewMethod = null;
            }
        }
    }
}
