/*
 * Repository item that registers the Laycan grid cell editor with DevExpress under the name
 * LaycanEditor, using the stock TextEditViewInfo and TextEditPainter. It lazily creates one
 * LaycanEditor that holds its FieldID, and CreateEditor returns that same instance on every call.
 * Assign copies another item of this type by taking over its editor instance before copying the
 * base settings.
 */
using System.ComponentModel;
using DevExpress.XtraEditors.Registrator;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraEditors.ViewInfo;

namespace Zenvedex.UI.Controls.GridCellEditors
{
    [UserRepositoryItem("Register")]
    public class RepositoryItemLaycanEditor : RepositoryItemTextEdit
    {
        internal const string EditorName = "LaycanEditor";

        private LaycanEditor editor = null;

        static RepositoryItemLaycanEditor()
        {
            RepositoryItemLaycanEditor.Register();
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        internal LaycanEditor Editor
        {
            get
            {
                if (editor == null)
                    editor = new LaycanEditor();

                return editor;
            }
            private set
            {
                editor = value;

            }
        }

        /// <summary>
        /// Reads and writes the field id on the shared editor, creating the editor on first use.
        /// </summary>
        public int FieldID
        {
            get
            {

                return Editor.FieldId;

            }
            set
            {
                Editor.FieldId = value;

            }
        }
        public override DevExpress.XtraEditors.BaseEdit CreateEditor()
        {
            return Editor;
        }

        public static void Register()
        {
            EditorRegistrationInfo.Default.Editors.Add(new EditorClassInfo(EditorName,
               typeof(LaycanEditor), typeof(RepositoryItemLaycanEditor),
               typeof(TextEditViewInfo), new TextEditPainter(), true));

        }

        public override string GetDisplayText(object editValue)
        {
            if (editValue == null)
            {
                return "";
            }

            return editValue.ToString();
        }

        public override string EditorTypeName
        {
            get { return EditorName; }
        }

        public override void Assign(RepositoryItem item)
        {
            this.BeginUpdate();
            try
            {
                RepositoryItemLaycanEditor source = item as RepositoryItemLaycanEditor;
                // An item of another type is ignored entirely: the base settings are not copied
                // either, though EndUpdate still runs from the finally block.
                if (source == null)
                    return;

                // After this both items share one LaycanEditor, so a later FieldID change through
                // either one affects both.
                Editor = source.Editor;

                base.Assign(item);
            }
            finally
            {
                this.EndUpdate();
            }
        }
    }



}
