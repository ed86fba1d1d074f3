// Stand-in for DevExpress (DevExpress.XtraEditors.Registrator), written from this project's callers; not DevExpress code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.ViewInfo;

namespace DevExpress.XtraEditors.Registrator
{
    /// <summary>The registry of editors: editor type name to editor, settings and view-info types.</summary>
    public class EditorRegistrationInfo
    {
        private static readonly EditorRegistrationInfo defaultInfo = new EditorRegistrationInfo();

        private readonly EditorClassInfoCollection editors = new EditorClassInfoCollection();
        private readonly HashSet<Assembly> scannedAssemblies = new HashSet<Assembly>();

        public EditorRegistrationInfo()
        {
            editors.Add(new EditorClassInfo("TextEdit", typeof(TextEdit), typeof(RepositoryItemTextEdit), typeof(TextEditViewInfo), new TextEditPainter(), true));
            editors.Add(new EditorClassInfo("ButtonEdit", typeof(ButtonEdit), typeof(RepositoryItemButtonEdit), typeof(ButtonEditViewInfo), new ButtonEditPainter(), true, null, typeof(DevExpress.Accessibility.ButtonEditAccessible)));
            editors.Add(new EditorClassInfo("PopupBaseEdit", typeof(PopupBaseEdit), typeof(RepositoryItemPopupBase), typeof(ButtonEditViewInfo), new ButtonEditPainter(), false, null, typeof(DevExpress.Accessibility.PopupEditAccessible)));
            editors.Add(new EditorClassInfo("ComboBoxEdit", typeof(ComboBoxEdit), typeof(RepositoryItemComboBox), typeof(ButtonEditViewInfo), new ButtonEditPainter(), true, null, typeof(DevExpress.Accessibility.PopupEditAccessible)));
            editors.Add(new EditorClassInfo("DateEdit", typeof(DateEdit), typeof(RepositoryItemDateEdit), typeof(DateEditViewInfo), new ButtonEditPainter(), true, EditImageIndexes.DateEdit, typeof(DevExpress.Accessibility.PopupEditAccessible)));
            editors.Add(new EditorClassInfo("HyperLinkEdit", typeof(HyperLinkEdit), typeof(RepositoryItemHyperLinkEdit), typeof(ButtonEditViewInfo), new ButtonEditPainter(), true));
            editors.Add(new EditorClassInfo("MemoEdit", typeof(MemoEdit), typeof(RepositoryItemMemoEdit), typeof(TextEditViewInfo), new TextEditPainter(), true));
            editors.Add(new EditorClassInfo("ProgressBarControl", typeof(ProgressBarControl), typeof(RepositoryItemProgressBar), typeof(BaseEditViewInfo), new BaseEditPainter(), true));
            editors.Add(new EditorClassInfo("CheckEdit", typeof(CheckEdit), typeof(RepositoryItemCheckEdit), typeof(BaseEditViewInfo), new BaseEditPainter(), true));
        }

        public static EditorRegistrationInfo Default
        {
            get { return defaultInfo; }
        }

        public EditorClassInfoCollection Editors
        {
            get { return editors; }
        }

        /// <summary>
        /// The registration for an editor: by its EditorTypeName (running the registration methods
        /// named by [UserRepositoryItem] in the editor's assembly if the name is not known yet),
        /// else the registration of the nearest registered base type of the editor.
        /// </summary>
        internal EditorClassInfo Find(string editorTypeName, Type editorType)
        {
            EditorClassInfo info = editors[editorTypeName];
            if (info == null && editorType != null && RegisterUserRepositoryItems(editorType.Assembly))
            {
                info = editors[editorTypeName];
            }
            if (info != null)
            {
                return info;
            }
            for (Type type = editorType; type != null && type != typeof(object); type = type.BaseType)
            {
                info = editors.FindByEditorType(type);
                if (info != null)
                {
                    return info;
                }
            }
            return null;
        }

        /// <summary>
        /// Calls the static registration method named by [UserRepositoryItem] on each repository
        /// item class of an assembly (once per assembly). False if the assembly was scanned before.
        /// </summary>
        private bool RegisterUserRepositoryItems(Assembly assembly)
        {
            lock (scannedAssemblies)
            {
                if (!scannedAssemblies.Add(assembly))
                {
                    return false;
                }
            }
            Type[] types;
            try
            {
                types = assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                types = e.Types;
            }
            foreach (Type type in types)
            {
                UserRepositoryItemAttribute attribute = type == null ? null : (UserRepositoryItemAttribute)Attribute.GetCustomAttribute(type, typeof(UserRepositoryItemAttribute), false);
                if (attribute == null || string.IsNullOrEmpty(attribute.RegisterMethodName))
                {
                    continue;
                }
                MethodInfo register = type.GetMethod(attribute.RegisterMethodName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static, null, Type.EmptyTypes, null);
                try
                {
                    if (register != null)
                    {
                        register.Invoke(null, null);
                    }
                }
                catch (Exception)
                {
                    // A registration that fails leaves that editor to the base-type registration.
                }
            }
            return true;
        }
    }

    /// <summary>The registered editors, by name. Registering a name again replaces the entry.</summary>
    public class EditorClassInfoCollection : IEnumerable<EditorClassInfo>
    {
        private readonly List<EditorClassInfo> items = new List<EditorClassInfo>();

        /// <summary>The editor registered under a name, or null.</summary>
        public EditorClassInfo this[string name]
        {
            get
            {
                lock (items)
                {
                    return items.Find(i => string.Equals(i.Name, name, StringComparison.Ordinal));
                }
            }
        }

        public void Add(EditorClassInfo info)
        {
            if (info == null)
            {
                throw new ArgumentNullException("info");
            }
            lock (items)
            {
                int index = items.FindIndex(i => string.Equals(i.Name, info.Name, StringComparison.Ordinal));
                if (index >= 0)
                {
                    items[index] = info;
                }
                else
                {
                    items.Add(info);
                }
            }
        }

        internal EditorClassInfo FindByEditorType(Type editorType)
        {
            lock (items)
            {
                return items.Find(i => i.EditorType == editorType);
            }
        }

        public IEnumerator<EditorClassInfo> GetEnumerator()
        {
            lock (items)
            {
                return new List<EditorClassInfo>(items).GetEnumerator();
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>One registered editor: its name and the types that make it up.</summary>
    public class EditorClassInfo
    {
        public EditorClassInfo(string name, Type editorType, Type repositoryItemType, Type viewInfoType, BaseEditPainter painter, bool designTimeVisible)
            : this(name, editorType, repositoryItemType, viewInfoType, painter, designTimeVisible, (Image)null, null)
        {
        }

        public EditorClassInfo(string name, Type editorType, Type repositoryItemType, Type viewInfoType, BaseEditPainter painter, bool designTimeVisible, Image image)
            : this(name, editorType, repositoryItemType, viewInfoType, painter, designTimeVisible, image, null)
        {
        }

        public EditorClassInfo(string name, Type editorType, Type repositoryItemType, Type viewInfoType, BaseEditPainter painter, bool designTimeVisible, EditImageIndexes imageIndex, Type accessibleType)
            : this(name, editorType, repositoryItemType, viewInfoType, painter, designTimeVisible, (Image)null, accessibleType)
        {
            ImageIndex = imageIndex;
        }

        public EditorClassInfo(string name, Type editorType, Type repositoryItemType, Type viewInfoType, BaseEditPainter painter, bool designTimeVisible, Image image, Type accessibleType)
        {
            Name = name;
            EditorType = editorType;
            RepositoryType = repositoryItemType;
            ViewInfoType = viewInfoType;
            Painter = painter;
            DesignTimeVisible = designTimeVisible;
            Image = image;
            AccessibleType = accessibleType;
        }

        public string Name { get; private set; }

        public Type EditorType { get; private set; }

        public Type RepositoryType { get; private set; }

        public Type ViewInfoType { get; private set; }

        public BaseEditPainter Painter { get; private set; }

        public bool DesignTimeVisible { get; private set; }

        public Image Image { get; private set; }

        public EditImageIndexes ImageIndex { get; private set; }

        public Type AccessibleType { get; private set; }

        public RepositoryItem CreateRepositoryItem()
        {
            return (RepositoryItem)Activator.CreateInstance(RepositoryType);
        }

        /// <summary>Creates the view info for an item (view-info types take the item in their constructor).</summary>
        public BaseEditViewInfo CreateViewInfo(RepositoryItem item)
        {
            return ViewInfoType == null ? null : (BaseEditViewInfo)Activator.CreateInstance(ViewInfoType, item);
        }
    }

    /// <summary>Marks a repository item class and names its static registration method.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class UserRepositoryItemAttribute : Attribute
    {
        public UserRepositoryItemAttribute(string registerMethodName)
        {
            RegisterMethodName = registerMethodName;
        }

        public string RegisterMethodName { get; private set; }
    }

    /// <summary>Toolbox image of a registered editor.</summary>
    public enum EditImageIndexes
    {
        TextEdit,
        DateEdit
    }
}
