/*
 * Repository item for a date and time cell that keeps one lazily created DateTimeEditor. It copies
 * that editor's display format, edit format, mask and Vista settings onto itself, so grid cells
 * display values the way the editor would. The copy runs when the editor is created, when
 * AcceptsTime changes, in Assign and after loading. It also carries a static reflection helper
 * that writes an object's public properties and fields, recursively, into a StringBuilder.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Text;
using DevExpress.Data;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraEditors.Registrator;
using DevExpress.XtraEditors.Repository;

namespace Zenvedex.UI.Controls.GridCellEditors 
{
  /// <summary>
  /// Inherited RepositoryITemEditor
  /// </summary>
  [UserRepositoryItem("Register")]
  public class RepositoryItemDateTimeEditor : RepositoryItemDateEdit 
  {
        /// <summary>
        /// Internal name used for the editor
        /// </summary>
        internal const string EditorName = "DateTimeEditor";

        private DateTimeEditor editor;
        static RepositoryItemDateTimeEditor() {
            Register();
        }

        /// <summary>
        /// Kept on the item so the getter answers without touching the editor; defaults to true.
        /// </summary>
        private bool acceptsTime = true;

        #region Editor parameters not available via editor 

        public int FieldID {
            get { return Editor.FieldId; }
            set { Editor.FieldId = value; }
        }

        [DefaultValue(true)]
        public bool AcceptsTime {
            get {
                return acceptsTime;
            }
            set {
                // The editor is told first and its formats are re-read afterwards, so the item's
                // formats follow whatever the editor uses for the new setting.
                acceptsTime = value;
                Editor.AcceptsTime = value;
                ReadFormat(Editor);
                    
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        internal DateTimeEditor Editor {
            get {
                
                if (editor == null) {
                    editor = new DateTimeEditor();
                     // A predefined combo button is added once, when the editor is created.
                     editor.Properties.Buttons.AddRange(new EditorButton[] {new EditorButton(ButtonPredefines.Combo) });
                    ReadFormat(editor);
                }
                return editor;
            }
            private set { editor = value; } // Do not remove private otherwise no designer can be attached
        }

        #endregion
        /// <summary>
        /// Creates editor the grid asks for when editing value
        /// </summary>
        /// <returns></returns>
        public override DevExpress.XtraEditors.BaseEdit CreateEditor() {

            // Returns the same instance on every call, so all cells edited with this item share
            // one editor.
            return Editor;
        }

        /// <summary>
        /// Registers editor
        /// </summary>
        public static void Register() {
            EditorRegistrationInfo.Default.Editors.Add(
               new EditorClassInfo(EditorName,
                typeof(DateTimeEditor),
                typeof(RepositoryItemDateTimeEditor),
                typeof(DevExpress.XtraEditors.ViewInfo.DateEditViewInfo),
                new ButtonEditPainter(),
                true, EditImageIndexes.DateEdit,
                typeof(DevExpress.Accessibility.PopupEditAccessible))
               );
        }
        /// <summary>
        /// Returns editor type name
        /// </summary>
        public override string EditorTypeName {
            get {
                return EditorName;
            }
        }
        /// <summary>
        /// Copies repository item from spesified repo item.
        /// </summary>
        /// <param name="item"></param>
        public override void Assign(RepositoryItem item) {
            this.BeginUpdate();
            try {
                RepositoryItemDateTimeEditor cellEditor = item as RepositoryItemDateTimeEditor;
                if (cellEditor == null) return;
                // Shares the source's editor and takes its formats before the base copy of the
                // remaining settings runs.
                Editor = cellEditor.Editor;
                ReadFormat(cellEditor.Editor);

                base.Assign(item);
            }
            finally {
                this.EndUpdate();
            }

            

        }

        protected override void OnLoaded() {
            base.OnLoaded();
            // After loading, copies the formats again from the shared editor; CreateEditor always
            // returns that DateTimeEditor, so the cast holds.
            ReadFormat(CreateEditor() as DateTimeEditor);
        }

        /// <summary>
        /// Copies setting by setting from the editor's Properties onto this item; the editor passed
        /// in must not be null.
        /// </summary>
        private void ReadFormat(DateTimeEditor editor) 
        {  
            this.DisplayFormat.FormatString = editor.Properties.DisplayFormat.FormatString;
            this.DisplayFormat.FormatType = editor.Properties.DisplayFormat.FormatType;
            this.DisplayFormat.Format = editor.Properties.DisplayFormat.Format;
            this.EditFormat.FormatString = editor.Properties.EditFormat.FormatString;
            this.EditFormat.FormatType = editor.Properties.EditFormat.FormatType;
            this.EditFormat.Format = editor.Properties.EditFormat.Format;
            this.Mask.EditMask = editor.Properties.Mask.EditMask;
            this.Mask.MaskType = editor.Properties.Mask.MaskType;
            this.Mask.AutoComplete = editor.Properties.Mask.AutoComplete;
            this.VistaDisplayMode = editor.Properties.VistaDisplayMode;
            this.VistaEditTime = editor.Properties.VistaEditTime;
        }
        /// <summary>
        /// Shared by all calls, nested ones included; it is reset for each member before use.
        /// </summary>
        private static bool mustPrint = false;
        public static void WriteAllProperties(object e, string fromWhere, StringBuilder buildMe, int deepness) 
        {
            // Depth guard: starting at 0, nesting goes down to depth 3 and a call at depth 4
            // returns at once, which also ends reference cycles.
            if (deepness == 4) return;


            Type t = e.GetType();
            // GetMembers lists only public members; methods, events and other member kinds are
            // skipped because only properties and fields set mustPrint.
            foreach (MemberInfo m in t.GetMembers())
            {
                object f = null;
                mustPrint = false;
                try
                {
                    if (m is PropertyInfo)
                    {
                        // Reading an indexed property with no arguments throws
                        // TargetParameterCountException, which the catch below skips; other
                        // exceptions propagate.
                        f = (m as PropertyInfo).GetValue(e, null);
                        mustPrint = true;
                    }
                    else if (m is FieldInfo)
                    {
                        f = (m as FieldInfo).GetValue(e);
                        mustPrint = true;
                    }
                    if (mustPrint)
                    {
                        if (f == null) f = "null";
                        buildMe.Append(fromWhere);
                        buildMe.Append(".");
                        buildMe.Append(m.Name);
                        buildMe.Append(" = ");
                        buildMe.AppendLine(f.ToString());
                        // Strings and these numeric and bool types are printed but not descended
                        // into. Any other value, enums and DateTime included, is walked one level
                        // deeper under a dotted path such as root.Mask.EditMask.
                        if (f != null && !(f is string) && !(f is int) && !(f is decimal) && !(f is bool) && !(f is double) && !(f is long) && !(f is short) && !(f is byte))
                        {
                            WriteAllProperties(f, fromWhere + "." + m.Name, buildMe, deepness + 1);
                        }
                    }
                }
                catch (System.Reflection.TargetParameterCountException)
                {
                }
            }
        }
  }
}
