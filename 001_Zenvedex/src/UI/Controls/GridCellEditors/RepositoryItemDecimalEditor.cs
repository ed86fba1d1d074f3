using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Registrator;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraEditors.Controls;
using System.ComponentModel;

namespace Zenvedex.UI.Controls.GridCellEditors {
  /// <summary>
  /// Inherited RepositoryITemEditor
  /// </summary>
  [UserRepositoryItem("Register")]
  public class RepositoryItemDecimalEditor : RepositoryItemTextEdit {

    /// <summary>
    /// Internal name used for the editor
    /// </summary>
    internal const string EditorName = "DecimalEditor";


    /// <summary>
    /// Created lazily, and shared with other items through Assign.
    /// </summary>
    private DecimalEditor editor;

    static RepositoryItemDecimalEditor() {
      Register();
    }





    #region Editor parameters not available via editor

    /// <summary>
    /// Reads and writes go straight to the editor, so this property creates the editor on first
    /// access.
    /// </summary>
    [DefaultValue(null)]
    public int FieldID {
      get { return Editor.FieldId; }
      set { Editor.FieldId = value; }
    }


    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    internal DecimalEditor Editor {
      get {
        if (editor == null) editor = new DecimalEditor();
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

      // The same DecimalEditor instance is returned on every call.
      return Editor;
    }

    /// <summary>
    /// Registers editor
    /// </summary>
    public static void Register() {
      // Uses the standard text view info and painter, so a cell that is not being edited draws as
      // plain text.
      EditorRegistrationInfo.Default.Editors.Add(
         new EditorClassInfo(EditorName,
          typeof(DecimalEditor),
          typeof(RepositoryItemDecimalEditor),
          typeof(TextEditViewInfo),
          new TextEditPainter(),
          true, null)
         );
    }
    /// <summary>
    /// Null shows as an empty string; numbers show in their default ToString form.
    /// </summary>
    public override string GetDisplayText(object editValue) {
      if (editValue == null) return "";
      return editValue.ToString();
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
        RepositoryItemDecimalEditor cellEditor = item as RepositoryItemDecimalEditor;
        // An item of another type leaves this item unchanged.
        if (cellEditor == null) return;
        // The source's editor is shared rather than copied.
        Editor = cellEditor.Editor;
        base.Assign(item);
      } finally {
        this.EndUpdate();
      }


    }
  }
}
