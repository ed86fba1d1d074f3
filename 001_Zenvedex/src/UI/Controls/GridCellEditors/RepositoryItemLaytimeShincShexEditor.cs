/*
 * Repository item that registers LaytimeShincShexEditor with DevExpress under the name
 * LaytimeShincShexEditor, drawn with LaytimeShincShexEditorViewInfo and the stock TextEditPainter.
 * The static constructor performs the registration when the type is first used. Each CreateEditor
 * call builds a fresh editor. Display text is the value's ToString, or empty for null.
 */
using System;
using DevExpress.XtraEditors.Registrator;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraEditors.ViewInfo;

namespace Zenvedex.UI.Controls.GridCellEditors
{
    [UserRepositoryItem("Register")]
    public class RepositoryItemLaytimeShincShexEditor : RepositoryItemTextEdit
    {
        internal const string EditorName = "LaytimeShincShexEditor";

        static RepositoryItemLaytimeShincShexEditor()
        {
            RepositoryItemLaytimeShincShexEditor.Register();
        }

        public RepositoryItemLaytimeShincShexEditor() {
        }

        public static void Register()
        {
            // Each call adds an entry to the default editor registration list.
            EditorRegistrationInfo.Default.Editors.Add(new EditorClassInfo(EditorName,
               typeof(LaytimeShincShexEditor), typeof(RepositoryItemLaytimeShincShexEditor),
               typeof(LaytimeShincShexEditorViewInfo), new TextEditPainter(), true));

        }

        // Return a new instance of the LaytimeShincShexEditor editor
        // associated with this repository item type. 
        public override DevExpress.XtraEditors.BaseEdit CreateEditor()
        {
            LaytimeShincShexEditor ed = new LaytimeShincShexEditor();
            return ed;
        }

        // Return the text displayed in the cells.
        public override string GetDisplayText(object editValue)
        {
            if(editValue != null)
                return editValue.ToString();
            return "";
        }

        // Override the EditorTypeName property - it's used to
        // identify editors of this type in Registration Info. 
        public override string EditorTypeName
        {
            get
            {
                return EditorName;
            }
        }

        /// <summary>
        /// Base settings are copied first. The type check that follows has no further settings to
        /// copy, so any RepositoryItem source is accepted.
        /// </summary>
        public override void Assign(RepositoryItem item)
        {
            BeginUpdate();
            try
            {
                base.Assign(item);
                RepositoryItemLaytimeShincShexEditor source = item as RepositoryItemLaytimeShincShexEditor;
                if (source == null) return;
            }
            finally
            {
                EndUpdate();
            }
        }

        protected override void RaiseEditValueChanged(EventArgs e)
        {
            base.RaiseEditValueChanged(e);

        }
    }
}
