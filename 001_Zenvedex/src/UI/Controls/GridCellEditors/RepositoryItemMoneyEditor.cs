/*
 * Repository item that registers MoneyEditor with DevExpress under the name MoneyEditor, with
 * MoneyEditViewInfo for drawing and the stock TextEditPainter. The static constructor performs the
 * registration when the type is first used. CreateEditor returns a new MoneyEditor each time, and
 * cell text is the value's ToString, or empty for null.
 */
using System;
using DevExpress.XtraEditors.Registrator;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraEditors.ViewInfo;

namespace Zenvedex.UI.Controls.GridCellEditors
{
    [UserRepositoryItem("Register")]
    public class RepositoryItemMoneyEditor : RepositoryItemTextEdit
    {
        internal const string EditorName = "MoneyEditor";

        static RepositoryItemMoneyEditor()
        {
            RepositoryItemMoneyEditor.Register();
        }

        public RepositoryItemMoneyEditor() {
        }

        public static void Register()
        {
            EditorRegistrationInfo.Default.Editors.Add(new EditorClassInfo(EditorName,
               typeof(MoneyEditor), typeof(RepositoryItemMoneyEditor),
               typeof(MoneyEditViewInfo), new TextEditPainter(), true));

        }

        // Return the text displayed in the cells.
        public override string GetDisplayText(object editValue)
        {
            if (editValue != null)
            {   
                return editValue.ToString();
            }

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
        /// A fresh editor per call means editors made from this item share no state.
        /// </summary>
        public override DevExpress.XtraEditors.BaseEdit CreateEditor()
        {
            MoneyEditor ed = new MoneyEditor();

            return ed;

        }

        public override void Assign(RepositoryItem item)
        {
            BeginUpdate();
            try
            {
               
                // The source is checked before base.Assign, so assigning from an item of another
                // type copies nothing at all; EndUpdate still runs through the finally block.
                RepositoryItemMoneyEditor source = item as RepositoryItemMoneyEditor;
               
                if (source == null) return;

                base.Assign(item);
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
