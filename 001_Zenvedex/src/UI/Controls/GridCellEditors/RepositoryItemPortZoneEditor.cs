/*
 * Repository item that registers PortZoneEditor with DevExpress under the name PortZoneEditor,
 * using PortZoneEditViewInfo and the stock TextEditPainter; unlike the other items here, it
 * derives directly from RepositoryItem. Its FieldID lives on a lazily made PortZoneEditor that
 * serves as a settings holder. Each CreateEditor call builds a new editor that gets a copy of that
 * FieldID. Display text is the value's ToString, or empty for null.
 */
using System.ComponentModel;
using DevExpress.XtraEditors.Registrator;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraEditors.ViewInfo;

namespace Zenvedex.UI.Controls.GridCellEditors
{
    [UserRepositoryItem("Register")]
    public class RepositoryItemPortZoneEditor : RepositoryItem
    {
        internal const string EditorName = "PortZoneEditor";

        private PortZoneEditor editor = null;

        static RepositoryItemPortZoneEditor()
        {
            Register();
        }

        public RepositoryItemPortZoneEditor() {
        }

        public static void Register()
        {
            EditorRegistrationInfo.Default.Editors.Add(new EditorClassInfo(EditorName,
                typeof(PortZoneEditor), typeof(RepositoryItemPortZoneEditor),
                typeof(PortZoneEditViewInfo), new TextEditPainter(), true));
        }

        /// <summary>
        /// Lazily creates one PortZoneEditor that holds the item's settings.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        internal PortZoneEditor Editor
        {
            get
            {
                if (editor == null)
                    editor = new PortZoneEditor();

                return editor;
            }
            private set
            {
                editor = value;

            }
        }

        public override DevExpress.XtraEditors.BaseEdit CreateEditor()
        {
            PortZoneEditor created = new PortZoneEditor();
            // FieldID is copied when the editor is made, so a later FieldID change on the item
            // does not reach editors already created.
            created.FieldID = Editor.FieldID;
            return created;
        }

        public int FieldID
        {
            get
            {

                return Editor.FieldID;

            }
            set
            {
                Editor.FieldID = value;

            }
        }
        public override string GetDisplayText(object editValue)
        {
            if (editValue == null)
                return "";

            return editValue.ToString();


        }

        public override string EditorTypeName
        {
            get { return EditorName; }
        }

        public override void Assign(RepositoryItem item)
        {
            BeginUpdate();
            try
            {
                RepositoryItemPortZoneEditor source = item as RepositoryItemPortZoneEditor;
                // Items of another type are ignored without copying base settings; EndUpdate still
                // runs.
                if (source == null)
                    return;

                // Takes the source's settings editor itself, so both items then share one FieldID
                // holder and a change through either shows in both.
                Editor = source.Editor;
                base.Assign(item);
            }
            finally
            {
                EndUpdate();
            }
        }
    }



}
