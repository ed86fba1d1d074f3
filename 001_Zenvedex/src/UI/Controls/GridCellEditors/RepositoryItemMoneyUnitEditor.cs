/*
 * Repository item that registers MoneyUnitEditor with DevExpress under the name MoneyUnitEditor,
 * using MoneyUnitEditViewInfo and the stock TextEditPainter. It carries a UnitLookupRef setting,
 * 313 unless changed, which each new MoneyUnitEditor receives through its constructor. Assign
 * copies that setting from another item of this type before copying the base settings.
 */
using System;
using DevExpress.XtraEditors.Registrator;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraEditors.ViewInfo;

namespace Zenvedex.UI.Controls.GridCellEditors
{
    [UserRepositoryItem("Register")]
    public class RepositoryItemMoneyUnitEditor : RepositoryItemTextEdit
    {
        internal const string EditorName = "MoneyUnitEditor";

        /// <summary>
        /// Default lookup reference handed to every editor this item creates until UnitLookupRef is
        /// set.
        /// </summary>
        private int unitLookupRef = 313;

        static RepositoryItemMoneyUnitEditor()
        {
            Register();
        }

        public RepositoryItemMoneyUnitEditor() {
        }

        public static void Register()
        {
            EditorRegistrationInfo.Default.Editors.Add(new EditorClassInfo(EditorName,
                typeof(MoneyUnitEditor), typeof(RepositoryItemMoneyUnitEditor),
                typeof(MoneyUnitEditViewInfo), new TextEditPainter(), true));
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

        public override DevExpress.XtraEditors.BaseEdit CreateEditor()
        {
            // The lookup reference is read at creation time, so changing UnitLookupRef later
            // affects only editors created afterwards.
            MoneyUnitEditor ed = new MoneyUnitEditor(UnitLookupRef);

            return ed;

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

        public int UnitLookupRef
        {
            get { return unitLookupRef; }
            set { unitLookupRef = value; }
        }

        public override void Assign(RepositoryItem item)
        {
            BeginUpdate();
            try
            {
                RepositoryItemMoneyUnitEditor source = item as RepositoryItemMoneyUnitEditor;
                // A source of another type is skipped before anything is copied; EndUpdate still
                // runs in the finally block.
                if (source == null) return;
                this.UnitLookupRef = source.UnitLookupRef;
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
