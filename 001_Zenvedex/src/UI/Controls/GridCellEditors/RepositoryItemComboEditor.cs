/*
 * Repository item that registers ComboEditor and its view info with the editor registry and hands
 * the grid one lazily created ComboEditor. Its lookup and coding settings live on that editor
 * rather than on the item, so reading or writing any of them creates it. Every CreateEditor call
 * refreshes the combo's entries and returns the same instance. Assign makes the target share the
 * source's editor.
 */
using System.ComponentModel;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Registrator;

namespace Zenvedex.UI.Controls.GridCellEditors {
  /// <summary>
  /// Inherited RepositoryITemEditor
  /// </summary>
  [UserRepositoryItem("Register")]
  public class RepositoryItemComboEditor : RepositoryItemTextEdit {
    /// <summary>
    /// Internal name used for the editor
    /// </summary>
    internal const string EditorName = "ComboEditor";
    static RepositoryItemComboEditor() {
      Register();
    }
    private ComboEditor editor;
    #region Editor parameters not available via editor

    [DefaultValue(null)]
    public string Param1 {
      get { return Editor.Param1; }
      set { Editor.Param1 = value; }
    }
    [DefaultValue(null)]
    public string Param2 {
      get { return Editor.Param2; }
      set { Editor.Param2 = value; }
    }
    [DefaultValue(null)]
    public string Param3 {
      get { return Editor.Param3; }
      set { Editor.Param3 = value; }
    }
    [DefaultValue(null)]
    public int LookupRef {
      get { return Editor.LookupRef; }
      set { Editor.LookupRef = value; }
    }
    [DefaultValue(0)]
    public int FieldID {
      get { return Editor.FieldID; }
      set { Editor.FieldID = value; }
    }

    [DefaultValue(false)]
    public bool UseCodedEditValue {
      get { return Editor.UseCodedEditValue; }
      set { Editor.UseCodedEditValue = value; }
    }

    [DefaultValue(false)]
    public bool UseZeroAsValidCodeValue {
      get { return Editor.UseZeroAsValidCodeValue; }
      set { Editor.UseZeroAsValidCodeValue = value; }
    }

    [DefaultValue(false)]
    public bool AllowMultipleCodeEntries {
      get { return Editor.AllowMultipleCodeEntries; }
      set { Editor.AllowMultipleCodeEntries = value; }
    }

    [DefaultValue(DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor)]
    public DevExpress.XtraEditors.Controls.TextEditStyles TextEditStyle {
      get { return Editor.TextEditStyle; }
      set { Editor.TextEditStyle = value; }
    }
    #endregion
    /// <summary>
    /// Creates editor the grid asks for when editing value
    /// </summary>
    /// <returns></returns>
    public override DevExpress.XtraEditors.BaseEdit CreateEditor() {
      // The entries are refilled each time a cell starts editing, because the single instance is
      // reused across cells.
      Editor.ResetAndPrefill();
      return Editor;
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    internal ComboEditor Editor {
      get {
        // Created on first use; from then on every setting and every edited cell go through this
        // one instance.
        if (editor == null) editor = new ComboEditor();
        return editor;
      }
      private set { editor = value; } // Do not remove private otherwise no designer can be attached
    }



    /// <summary>
    /// Registers editor
    /// </summary>
    public static void Register() {
      // Ties the editor name to the editor, item and view info types and a text painter;
      // ComboEditViewInfo does the code decoding for display.
      EditorRegistrationInfo.Default.Editors.Add(
         new EditorClassInfo(EditorName,
          typeof(ComboEditor),
          typeof(RepositoryItemComboEditor),
          typeof(ComboEditViewInfo),
          new DevExpress.XtraEditors.Drawing.TextEditPainter(),
          true, null)
         );
    }
    /// <summary>
    /// Shows the raw value text, without decoding codes.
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
        RepositoryItemComboEditor cellEditor = item as RepositoryItemComboEditor;
        // Items of other types are ignored; the finally block still ends the update.
        if (cellEditor == null) return;
        // The source's editor instance is shared, not copied, so both items change together
        // afterwards.
        Editor = cellEditor.Editor;
        base.Assign(item);
      }
      finally {
        this.EndUpdate();
      }
    }
  }
}
