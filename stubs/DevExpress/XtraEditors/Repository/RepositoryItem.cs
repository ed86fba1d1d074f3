// Stand-in for DevExpress (DevExpress.XtraEditors.Repository), written from this project's callers; not DevExpress code.
using System;
using System.ComponentModel;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Registrator;

namespace DevExpress.XtraEditors.Repository
{
    /// <summary>
    /// The settings of an editor ("Properties"), shared between a standalone editor and the cells
    /// of a grid. The editor type belonging to an item is found through EditorTypeName in
    /// EditorRegistrationInfo.Default.
    /// </summary>
    public class RepositoryItem : Component, ISupportInitialize
    {
        private static readonly object editValueChanged = new object();

        private readonly AppearanceObject appearance = new AppearanceObject();
        private readonly UserLookAndFeel lookAndFeel = new UserLookAndFeel();
        private bool readOnly;
        private BorderStyles borderStyle = BorderStyles.Default;
        private int updateCount;
        private int initCount;
        private bool loaded;

        public RepositoryItem()
        {
            appearance.Changed += (s, e) => OnPropertiesChanged();
        }

        public AppearanceObject Appearance
        {
            get { return appearance; }
        }

        public UserLookAndFeel LookAndFeel
        {
            get { return lookAndFeel; }
        }

        public bool ReadOnly
        {
            get { return readOnly; }
            set
            {
                readOnly = value;
                OnPropertiesChanged();
            }
        }

        public BorderStyles BorderStyle
        {
            get { return borderStyle; }
            set
            {
                borderStyle = value;
                OnPropertiesChanged();
            }
        }

        public string Name { get; set; }

        public object Tag { get; set; }

        /// <summary>Name under which the editor of this item is registered.</summary>
        public virtual string EditorTypeName
        {
            get { return string.Empty; }
        }

        /// <summary>The editor control this item belongs to (null for items used by grids).</summary>
        public BaseEdit OwnerEdit
        {
            get { return Owner; }
        }

        internal BaseEdit Owner { get; set; }

        internal bool IsLockUpdate
        {
            get { return updateCount > 0 || initCount > 0; }
        }

        /// <summary>Creates the editor registered for EditorTypeName.</summary>
        public virtual BaseEdit CreateEditor()
        {
            EditorClassInfo info = EditorRegistrationInfo.Default.Editors[EditorTypeName];
            if (info == null || info.EditorType == null)
            {
                throw new InvalidOperationException("No editor is registered under the name '" + EditorTypeName + "'.");
            }
            return (BaseEdit)Activator.CreateInstance(info.EditorType);
        }

        /// <summary>The text shown for a value.</summary>
        public virtual string GetDisplayText(object editValue)
        {
            if (editValue == null || editValue is DBNull)
            {
                return string.Empty;
            }
            return editValue.ToString();
        }

        /// <summary>Copies the settings of another item.</summary>
        public virtual void Assign(RepositoryItem item)
        {
            if (item == null || item == this)
            {
                return;
            }
            BeginUpdate();
            try
            {
                appearance.Assign(item.appearance);
                lookAndFeel.Assign(item.lookAndFeel);
                readOnly = item.readOnly;
                borderStyle = item.borderStyle;
                Name = item.Name;
                Tag = item.Tag;
                Events.AddHandler(editValueChanged, item.Events[editValueChanged]);
            }
            finally
            {
                EndUpdate();
            }
        }

        public void BeginInit()
        {
            initCount++;
        }

        public void EndInit()
        {
            if (initCount > 0 && --initCount == 0)
            {
                OnPropertiesChanged();
            }
        }

        public void BeginUpdate()
        {
            updateCount++;
        }

        public void EndUpdate()
        {
            if (updateCount > 0 && --updateCount == 0)
            {
                OnPropertiesChanged();
            }
        }

        /// <summary>Called once when the editor owning this item has been created.</summary>
        protected virtual void OnLoaded()
        {
        }

        /// <summary>Raises EditValueChanged with the owner editor as sender.</summary>
        protected virtual void RaiseEditValueChanged(EventArgs e)
        {
            EventHandler handler = (EventHandler)Events[editValueChanged];
            if (handler != null)
            {
                handler(Owner != null ? (object)Owner : this, e);
            }
        }

        internal void NotifyLoaded()
        {
            if (!loaded)
            {
                loaded = true;
                OnLoaded();
            }
        }

        internal void NotifyEditValueChanged(EventArgs e)
        {
            RaiseEditValueChanged(e);
        }

        /// <summary>Tells the owner editor to show changed settings.</summary>
        internal void OnPropertiesChanged()
        {
            if (!IsLockUpdate && Owner != null)
            {
                Owner.ApplyProperties();
            }
        }
    }
}
