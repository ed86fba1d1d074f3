/*
 * Registers FreightIndexEditor with its item and view info types. Unlike the combo item, it builds
 * a new editor on every CreateEditor call, so no editor state is shared between cells.
 */
using System;
using System.ComponentModel;
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraEditors.Registrator;
using DevExpress.XtraEditors.Repository;

namespace Zenvedex.UI.Controls.GridCellEditors {
    [UserRepositoryItem("Register")]
    public class RepositoryItemFreightIndexEditor : RepositoryItemTextEdit {
        /// <summary>
        /// Internal name used for the editor
        /// </summary>
        internal const string EditorName = "FreightIndexEditor";

        static RepositoryItemFreightIndexEditor() {
            Register();
        }

        public static void Register() {
            EditorRegistrationInfo.Default.Editors.Add(
               new EditorClassInfo(EditorName,
                typeof(FreightIndexEditor),
                typeof(RepositoryItemFreightIndexEditor),
                typeof(FreightIndexEditorViewInfo),
                new TextEditPainter(),
                true, null)
               );
        }

        #region Editor

        /// <summary>
        /// The display text is the value's ToString, which for a FreightIndexValue comes from that
        /// type; null shows as empty.
        /// </summary>
        public override string GetDisplayText(object editValue) {
            if (editValue != null) return editValue.ToString();
            return "";
        }

        public override DevExpress.XtraEditors.BaseEdit CreateEditor() {
            FreightIndexEditor editor = new FreightIndexEditor();
            return editor;
        }

        #endregion
        public override string EditorTypeName {
            get { return EditorName; }
        }

        public override void Assign(RepositoryItem item) {
            this.BeginUpdate();
            try {
                RepositoryItemFreightIndexEditor xtraEditorItem = item as RepositoryItemFreightIndexEditor;
                // Items of any other type are ignored; EndUpdate still runs in the finally block.
                if (xtraEditorItem == null) return;

                base.Assign(item);
            }
            finally {
                this.EndUpdate();
            }
        }

        /// <summary>
        /// Only forwards to the base class, so the change event is raised as the base raises it.
        /// </summary>
        protected override void RaiseEditValueChanged(EventArgs e) {
            base.RaiseEditValueChanged(e);
        }

    }
}
