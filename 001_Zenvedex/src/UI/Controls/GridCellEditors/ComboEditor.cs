/*
 * Grid cell editor that replaces the text box of a TextEdit with an inner combo control and keeps
 * the two in step. Values set from outside go through the EditValue setter into the combo, and the
 * stored value is then read back from it. User picks flow the other way through the
 * selection-change handler, which also marks the editor modified. In coded mode the value is a
 * code string; otherwise it is the selected item itself. Lookup settings and parameters pass
 * straight through to the combo, and decoded code texts are cached per editor.
 */
using System;
using System.Collections.Generic;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors;
using System.Windows.Forms;

namespace Zenvedex.UI.Controls.GridCellEditors {
  public class ComboEditor : TextEdit {
    private ComboBox control;
    public Exception caughtInitilzer;

    /// <summary>
    /// Registers the editor with the registry before the first instance exists, so the grid can map
    /// the editor name to these types.
    /// </summary>
    static ComboEditor() {
      RepositoryItemComboEditor.Register();
    }

    public bool UseCodedEditValue { get; set; }

    /// <summary>
    /// Cache of the code-to-text lookups GetDecodeValue found; it is never cleared here, so entries
    /// live as long as this editor.
    /// </summary>
    public Dictionary<string, string> CustomCodeDecodeList = new Dictionary<string, string>();

    public ComboEditor()
      : base() {

      // Drops the child controls the base editor created, so only the combo added below fills the
      // cell.
      Controls.Clear();

      control = new ComboBox();
      control.Dock = System.Windows.Forms.DockStyle.Fill;
      control.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
      control.SelectedIndexChanged += new EventHandler(control_ValueChanged);
      control.KeyDown += new KeyEventHandler(control_KeyDown);
      Controls.Add(control);

    }
    public override string Text {
      get {
        return control.Text;
      }
      set {
        control.Text = value;
      }
    }
    /// <summary>
    /// Writing EditValue here goes through the setter below, which pushes the value back into the
    /// combo and stores what the combo then reports.
    /// </summary>
    private void control_ValueChanged(object sender, EventArgs e) {
      if (UseCodedEditValue) {
        EditValue = control.CodeValue;
      } else {
        EditValue = control.SelectedItem;
      }
      IsModified = true;
    }
    private void control_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e) {
      // Tab is always passed on to the grid. Enter and Escape are passed on only while the list is
      // closed, so keys used inside the open list do not end the cell edit. Keys.Enter and
      // Keys.Return are the same value.
      if (!e.Handled && (e.KeyCode == Keys.Tab || ((e.KeyCode == Keys.Enter || e.KeyCode == Keys.Return || e.KeyCode == Keys.Escape) && !control.DroppedDown))) { OnKeyDown(e); }
    }
    protected override void OnGotFocus(EventArgs e) {
      base.OnGotFocus(e);
      control.Focus();
    }
    /// <summary>
    /// Reading this property also moves focus into the combo.
    /// </summary>
    protected override Control InnerControl {
      get {
        control.Focus();
        return control;
      }
    }

    public bool Editable {
      get {
        return control.Editable;
      }
      set {
        control.Editable = value;
      }
    }

    public DevExpress.XtraEditors.Controls.TextEditStyles TextEditStyle 
    {
      get {
        return control.Properties.TextEditStyle;
      }
      set {
        control.Properties.TextEditStyle = value;
      }
    }

    [System.ComponentModel.Browsable(true)]
    public int LookupRef {
      get {
        return control.LookupRef;
      }
      set {
        control.LookupRef = value;
      }
    }

    [System.ComponentModel.Browsable(true)]
    public string Param1 {
      get { return control.Parameter1; }
      // Changing the first parameter reloads the combo's entries; the other two parameters only
      // store their value.
      set {
        control.Parameter1 = value;
        control.ResetAndPrefill();
      }
    }

    [System.ComponentModel.Browsable(true)]
    public string Param2 {
      get { return control.Parameter2; }
      set { control.Parameter2 = value; }
    }

    [System.ComponentModel.Browsable(true)]
    public string Param3 {
      get { return control.Parameter3; }
      set { control.Parameter3 = value; }
    }

    [System.ComponentModel.Browsable(true)]
    public bool AllowMultipleCodeEntries {
      get {
        return control.AllowMultipleCodeEntries;
      }
      set { control.AllowMultipleCodeEntries = value; }
    }

    [System.ComponentModel.Browsable(true)]
    public int FieldID {
      get { return control.FieldId; }
      set { control.FieldId = value; }
    }

    [System.ComponentModel.Browsable(true)]
    public bool UseZeroAsValidCodeValue {
      get {
        return control.UseZeroAsValidCodeValue;
      }
      set {
        control.UseZeroAsValidCodeValue = value;
      }
    }

    [System.ComponentModel.Browsable(true)]
    [System.ComponentModel.DefaultValue(ComboBoxStyle.Simple)]
    public ComboBoxStyle DropDownStyle {
      get {
        return control.DropDownStyle;
      }
      set {
        control.DropDownStyle = value;
      }
    }


    protected override bool CompareEditValue(object val1, object val2, bool parse) {
      // A null on either side counts as different, so even two nulls are not treated as equal.
      if (val1 == null || val2 == null) return false;
      return val1.Equals(val2);
    }

    public override object EditValue {
      get { return base.EditValue; }
      set {
        // Example in coded mode: setting 5 writes "5" to the combo's CodeValue and stores whatever
        // CodeValue the combo then returns. A null value, even in coded mode, takes the other
        // branch and sets SelectedItem to null.
        if (UseCodedEditValue && value != null) {
          control.CodeValue = value.ToString();
          base.EditValue = control.CodeValue;
        } else {
          control.SelectedItem = value;
          base.EditValue = control.SelectedItem;
        }
      }
    }
    public string DecodedValue {
      get {
        return control.DecodeValue;
      }
    }

    /// <summary>
    /// A code is looked up until its text is found; after that the cached text is used. A null
    /// code throws from ContainsKey.
    /// </summary>
    public string GetDecodeValue(string code) {
      if (CustomCodeDecodeList.ContainsKey(code)) {
        return CustomCodeDecodeList[code];
      }
      string value = control.GetDecodeValue(code);
      if (!string.IsNullOrEmpty(value)) CustomCodeDecodeList.Add(code, value);
      return value;
    }

    public string GetCurrentCodeValue() {
      return control.CodeValue;
    }

    /// <summary>
    /// Only tells whether GetDecodeValue has cached a code, not whether the combo could decode it.
    /// </summary>
    public bool DecodeListContains(string code) {
      return CustomCodeDecodeList.ContainsKey(code);
    }

    public override string EditorTypeName {
      get { return RepositoryItemComboEditor.EditorName; }
    }

    internal void ResetAndPrefill() {
      control.ResetAndPrefill();
    }
  }
}
