//    File: ComboBox.cs
// Summary: Control with formatting, granulatiry and integration with DeltaField and Lookup.
//          Defaultvalues of base combobox are changed.

using System;
using System.ComponentModel;
using System.Globalization;
using System.Collections;
using System.Drawing;
using System.Collections.Specialized;
using System.Windows.Forms;
using System.Collections.Generic;

using DevExpress.XtraEditors;
using Zenvedex.nTier.VOps.Client.UI.Controls.Tools;
using Zenvedex.nTier.VOps.Client.Runtime;
using Zenvedex.nTier.VOps.Client.Data;
using Zenvedex.nTier.VOps.Client.Runtime.Tools;
using Zenvedex.nTier.VOps.Client.Database.Tools;
using Zenvedex.nTier.VOps.Client.Database.Logon;
using Zenvedex.nTier.VOps.Client.Logging;
using static Zenvedex.nTier.VOps.Client.Data.Obsolete.DebugControl;
using C1.Win.C1FlexGrid;
using FieldDebug = Zenvedex.UI.Controls.FieldDebug;
using MandatoryProvider = Zenvedex.UI.Controls.Tools.MandatoryProvider;
using NoteProvider = Zenvedex.UI.Controls.Tools.NoteProvider;
using ComboBoxData = Zenvedex.UI.Controls.Tools.ComboBoxData;
using Init = Zenvedex.UI.Controls.Tools.Init;
using Validation = Zenvedex.Runtime.Tools.Validation;
using ValidationType = Zenvedex.Runtime.Tools.ValidationType;

namespace Zenvedex.nTier.VOps.Client.UI.Controls
{
    /// <summary>
    /// Specialises the DevExpress combobox editor.
    /// </summary>
    [ToolboxBitmap("")]
    public class ComboBox : DevExpress.XtraEditors.ComboBoxEdit, ILookupDeltaField, IDeltaField, IZenvedexControl, C1.Win.C1FlexGrid.IC1EmbeddedEditor
    {
        /// <summary>
        /// Field definition loaded from FieldId by RefreshDeltaFieldInfo and RefreshFieldInfo. It
        /// stays null until a nonzero FieldId is set while a logon is established, and
        /// EmptyAllowed, UserMandatory, ResetAndPrefill and the Text setter all branch on that
        /// null.
        /// </summary>
        internal DeltaField deltaField;
        private int deltaFieldId;
        private bool emptyAllowed;
        /// <summary>
        /// Source of the code/decode pairs shown in the list. The Init methods or RefreshFieldInfo
        /// set it; while it is null, OnEnter builds it on first focus and the CodeValue setter
        /// falls back to OnlyDisplayValue.
        /// </summary>
        private Zenvedex.nTier.VOps.Client.Data.Lookup lookup;
        private bool editable;
        private bool validateAgainstList;

        private String parameter1;
        private String parameter2;
        private String parameter3;

        private bool prefill;
        /// <summary>
        /// Set once PopulateComboBox has filled the items from a lookup; the CodeValue and
        /// DecodeValue getters and GetDecodeValue read the lookup only after this is true.
        /// </summary>
        private bool populated;
        /// <summary>
        /// Outcome of the last list or mandatory check; Valid combines it with a live
        /// MandatorySatisfied check.
        /// </summary>
        private bool valid = true;

        private FieldDebug fielddebug;

        private DefaultLookupTableFactory.Table defaultLookup;
        private int lookupRefId;
        /// <summary>
        /// Last code given to the CodeValue setter, or the text captured in OnEnter; the CodeValue
        /// getter returns it while the list is not yet populated.
        /// </summary>
        private string codevalue;
        /// <summary>
        /// True while code rather than the user changes the text (PopulateComboBox,
        /// OnlyDisplayValue, RefreshDeltaFieldInfo); OnValidating then skips the base call, so its
        /// own checks still run but the base validation does not.
        /// </summary>
        private bool updatevalue;
        /// <summary>
        /// When set, RefreshFieldInfo appends "=" to the typed text it passes to the lookup cache
        /// as a filter. OnEnter and the three-character typing path set it; both Tab paths in
        /// OnKeyUp clear it.
        /// </summary>
        private bool addEquals;
        /// <summary>
        /// True from OnEnter until a Tab key press or a key-up that matches no branch in OnKeyUp.
        /// It keeps the short-text Tab branch of OnKeyUp from running on the key-up of the Tab that
        /// moved focus here; that key-up lands in the final else and clears the flag.
        /// </summary>
        private bool entering;

        /// <summary>
        /// Only stored and returned; nothing else in the class reads it.
        /// </summary>
        private bool formattingEnabled;
        /// <summary>
        /// Backing value for DropDownStyle; the setter also maps it onto the DevExpress
        /// TextEditStyle.
        /// </summary>
        private System.Windows.Forms.ComboBoxStyle dropDownStyle;

        /// <summary>
        /// 
        /// </summary>
        public ComboBox() : base()
        {
            // Defaults differ from the base editor: empty allowed, editable, checked against the
            // list, and prefill on. Sorted false keeps the items in lookup order, so outside the
            // multiple-code mode an item's position matches its position in the code/decode list,
            // which CodeValue and DecodeValue rely on.
            emptyAllowed = true;
            editable = true;
            validateAgainstList = true;
            prefill = true;
            Sorted = false;
            defaultLookup = DefaultLookupTableFactory.Table.None;
        }

        /// <summary>
        /// 
        /// </summary>
        [DefaultValue(false)]
        public bool AllowMultipleCodeEntries
        { get; set; }

        /// <summary>
        /// 
        /// </summary>
        [Browsable(true), DefaultValue(0), Category("IDeltaField"), Description("Maps the control to an entry in the DeltaField table")]
        public int FieldId
        {
            get { return this.deltaFieldId; }

            set
            {
                // Storing the id and then reloading means that, once logged on, assigning FieldId
                // can disable the control, attach notes and run the mandatory check at once.
                deltaFieldId = value;

                RefreshDeltaFieldInfo();
            }
        }

        [Browsable(false)]
        public int FieldSize
        {
            get
            {
                // Reads deltaField directly, so it needs a nonzero FieldId loaded while logged on.
                return deltaField.FieldSize;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        [Browsable(true), DefaultValue(0), Category("ILookupDeltaField"), Description("Maps the control to an entry in the LookupRef table")]
        public int LookupRef
        {
            get { return this.lookupRefId; }

            set
            {
                
                // Only stored. It takes effect at the next RefreshFieldInfo (through
                // ResetAndPrefill), which uses it when FieldId is zero.
                lookupRefId = value;
            }
        }

        /// <summary>
        /// Has no meaning but must be here and return zero
        /// because I still don't know how .NET help really does activate.
        /// </summary>
        [Browsable(false)]
        public int HelpContext
        {
            get { return 0; }
        }

        /// <summary>
        /// Returns True only when control is empty.  Must be read only.
        /// </summary>
        [Browsable(false)]
        public bool IsEmpty
        {
            // Whitespace counts as empty: "  " trims to length 0 and reports true.
            get { return this.Text.Trim().Length == 0; }
        }

        /// <summary>
        /// 
        /// </summary>
        [Browsable(true), DefaultValue(true), Description("Can the control be empty?"), Category("Behavior")]
        public bool EmptyAllowed
        {
            get { return emptyAllowed; }

            set
            {
                // A mandatory field forces false whatever is assigned. For example, assigning true
                // while deltaField.Mandatory is true stores false; assigning false always stores
                // false.
                if (deltaField != null)
                    emptyAllowed = value && !deltaField.Mandatory;
                else
                    emptyAllowed = value;
            }
        }

        /// <summary>
        /// Returns the mandatory attribute from delta field table if the control has a valid field id, 
        /// If no valid field has been identified return false.
        /// </summary>
        public bool UserMandatory
        {
            get
            {
                // Without a loaded field definition the control reports not mandatory, even if
                // EmptyAllowed was set to false by hand.
                if (deltaField == null)
                    return false;
                else
                    return deltaField.Mandatory;
            }
        }

        /// <summary>
        /// Called by VisualBasic when form is initialised.
        /// </summary>
        public void Initialise()
        {
        }

        /// <summary>
        /// For internal use
        /// </summary>
        public bool Valid
        {
            // Because the mandatory part is evaluated live, an empty field with EmptyAllowed false
            // reads invalid even before any validation has run.
            get { return valid && MandatorySatisfied; }
        }

        /// <summary>
        /// 
        /// </summary>
        public bool MandatorySatisfied
        {
            // Satisfied when empty is allowed or there is text. With EmptyAllowed false and Text "
            // ", IsEmpty is true, so this is false.
            get { return (EmptyAllowed || !IsEmpty); }
        }

        #region IC1EmbeddedEditor
        /// <summary>
        /// 
        /// </summary>
        /// <param name="value"></param>
        /// <param name="mask"></param>
        /// <returns></returns>
        public virtual string C1EditorFormat(object value, string mask)
        {
            // A null value is logged and yields null instead of throwing, so the grid keeps
            // running.
            if (value == null)
            {
                LoggerFactory.Instance.CreateLogger().Log("Zenvedex.nTier.VOps.Client.UI.Controls.ComboBox", new ArgumentNullException("value"), LogType.Error);
                return null;
            }
            return value.ToString();
        }

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public virtual System.Drawing.Design.UITypeEditorEditStyle C1EditorGetStyle()
        {
            // Reports a drop-down edit style to the grid only while the popup is actually visible.
            if (DroppedDown)
            {
                return System.Drawing.Design.UITypeEditorEditStyle.DropDown;
            }
            return System.Drawing.Design.UITypeEditorEditStyle.None;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public virtual object C1EditorGetValue()
        {
            // Prefers the decode value of the selected item. DecodeValue returns "" when nothing
            // is selected or the list is not populated, so the raw text is handed back in those
            // cases.
            if (!string.IsNullOrEmpty(DecodeValue))
            {
                return DecodeValue;
            }
            return Text;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="value"></param>
        /// <param name="editorAttributes"></param>
        public virtual void C1EditorInitialize(object value, IDictionary editorAttributes)
        {
            if (value == null)
            {
                LoggerFactory.Instance.CreateLogger().Log("Zenvedex.nTier.VOps.Client.UI.Controls.ComboBox", new ArgumentNullException("value"), LogType.Error);
                return;
            }
            // Goes through the overridden Text setter, so a bound control validates the grid's
            // value as it arrives.
            Text = value.ToString();
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="e"></param>
        /// <returns></returns>
        public virtual bool C1EditorKeyDownFinishEdit(KeyEventArgs e)
        {
            if (e == null)
            {
                LoggerFactory.Instance.CreateLogger().Log("Zenvedex.nTier.VOps.Client.UI.Controls.ComboBox", new ArgumentNullException("e"), LogType.Error);
                return false;
            }
            // Tab or Return ends grid editing; any other key stays inside the editor.
            if (e.KeyCode == Keys.Tab || e.KeyCode == Keys.Return)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="rc"></param>
        public virtual void C1EditorUpdateBounds(Rectangle rc)
        {
            // Copies the cell rectangle so the editor covers the grid cell exactly.
            Top = rc.Top;
            Left = rc.Left;
            Width = rc.Width;
            Height = rc.Height;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public virtual bool C1EditorValueIsValid()
        {
            // Accepts every value here; list and mandatory checks are tracked separately through
            // Valid.
            return true;
        }
        #endregion

        /// <summary>
        /// True sets the dropdownstyle to dropdown, false to dropdownlist.
        /// </summary>
        [Browsable(true)]
        public Boolean Editable
        {
            get { return editable; }

            set
            {
                // True maps to DropDown, which shows the text editor; false maps to DropDownList,
                // which hides it. The DropDownStyle setter applies this to Properties.
                if (value == true)
                {
                    DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDown;
                }
                else
                {
                    DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
                }

                editable = value;
            }
        }

        /// <summary>
        /// In some combo boxes, for examples the basedata, a value of 0 must be selectable.
        /// Setting this property to true converts any error to '-1' instead of '0'. 
        /// </summary>
        public Boolean UseZeroAsValidCodeValue
        {
            get;
            set;
        }

        /// <summary>
        /// For internal use only
        /// </summary>
        public void ResetAndPrefill()
        {
            // Records whether no field definition was loaded before the refresh. Only when this
            // call loads a mandatory field for the first time does it run validation, so the
            // mandatory marker appears once without re-validating on later refreshes.
            bool valueset = deltaField == null;
            // RefreshFieldInfo must run first because it creates or refreshes the lookup that
            // PopulateComboBox reads.
            RefreshFieldInfo();
            PopulateComboBox();
            if (valueset && deltaField != null)
            {
                if (deltaField.Mandatory)
                {
                    OnValidating(new System.ComponentModel.CancelEventArgs(false));
                }
            }
        }


        /// <summary>
        /// For internal use only
        /// </summary>
        /// <param name="lookupRefId"></param>
        public void InitLookupRef(int lookupRefId)
        {
            // The lookup takes a snapshot of EmptyAllowed and the three parameters, so set those
            // before calling. Afterwards only Parameter1 is pushed into the existing lookup.
            lookup = new Zenvedex.nTier.VOps.Client.Data.Lookup(lookupRefId, EmptyAllowed, parameter1, parameter2, parameter3, Name);
            PopulateComboBox();
        }

        /// <summary>
        /// For internal use only
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="codeColumnName"></param>
        /// <param name="decodeColumnName"></param>
        /// <param name="andClause"></param>
        /// <param name="orderByCols"></param>
        public void InitManualLookup(String tableName, String codeColumnName, String decodeColumnName, String andClause, String[] orderByCols)
        {
            lookup = new Zenvedex.nTier.VOps.Client.Data.Lookup(tableName, codeColumnName, decodeColumnName, andClause, orderByCols, EmptyAllowed, parameter1, parameter2, parameter3, Name);
            PopulateComboBox();
        }

        /// <summary>
        /// For internal use only
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="codeColumnName"></param>
        public void InitManualLookup(String tableName, String codeColumnName)
        {
            lookup = new Zenvedex.nTier.VOps.Client.Data.Lookup(tableName, codeColumnName, EmptyAllowed, parameter1, parameter2, parameter3, Name);
            PopulateComboBox();
        }

        /// <summary>
        /// For internal use only
        /// </summary>
        protected virtual void PopulateComboBox()
        {
            // With no lookup but items already present, those items are left as they are. With no
            // lookup and no items, it clears, logs the missing lookup and leaves populated false.
            if (lookup == null && Items.Count != 0)
            {
                return;
            }
            // Marks the following text and item changes as programmatic so OnValidating does not
            // make the base validation call.
            updatevalue = true;
            if (prefill)
            {
                // Clears the text only with prefill. Without prefill the typed text is the search
                // filter and is kept.
                Text = string.Empty;
            }

            Items.Clear();
            Sorted = false;

            if (lookup == null)
            {
                const string msg = "Zenvedex combobox has not created an instance of class Lookup (lookup).\nCannot populate combobox.";
                LoggerFactory.Instance.CreateLogger().Log("Zenvedex.nTier.VOps.Client.UI.Controls.ComboBox", new ZenvedexException(msg), LogType.Error);

            }
            else if (lookup.CodeDecodeList == null)
            {
                string msg = string.Format("Zenvedex combobox {0} has not created an instance of class NameValueCollection (codeDecodeList).{1}{2}", Name,
                                   "\n", "Cannot populate combobox.");
                LoggerFactory.Instance.CreateLogger().Log("Zenvedex.nTier.VOps.Client.UI.Controls.ComboBox", new ZenvedexException(msg), LogType.Error);
            }
            else
            {
                BeginUpdate();
                // Each key contributes one item, or all its values in multiple-code mode. For
                // example, key "A" with values ["x","y"] adds "y" in single mode (the second value
                // when there is more than one) and both "x" and "y" in multiple mode.
                for (int i = 0; i < lookup.CodeDecodeList.Count; i++)
                {
                    var valueList = lookup.CodeDecodeList.GetValues(i);
                    if (AllowMultipleCodeEntries)
                    {
                        foreach (string s in valueList)
                        {
                            Items.Add(s);
                        }
                    }
                    else if (valueList.Length > 1)
                    {
                        Items.Add(valueList[1]);
                    }
                    else
                    {
                        Items.Add(valueList[0]);
                    }
                }
                // Multiple-code items are sorted with the default comparer, so positions no longer
                // match the code/decode list; the CodeValue getter therefore searches by value in
                // this mode.
                if (this.AllowMultipleCodeEntries)
                {
                    var itemList = new List<object>();

                    foreach (object item in this.Properties.Items)
                    {
                        itemList.Add(item);
                    }
                    itemList.Sort();
                    Properties.Items.Clear();

                    foreach (object item in itemList)
                    {
                        Properties.Items.Add(item);
                    }
                }
                EndUpdate();
                // Auto-complete is switched on only for prefilled lists, where the full list is
                // present to complete against.
                if (!Properties.AutoComplete && prefill)
                {
                    Properties.AutoComplete = true;
                }
                populated = true;
            }
            updatevalue = false;
        }

        #region Overrides
        /// <summary>
        /// 
        /// </summary>
        /// <param name="e"></param>
        protected override void OnEnter(EventArgs e)
        {
            // Only runs while no lookup exists, so the list is loaded lazily on first focus. Any
            // text already present is kept as the code to reselect once the list is loaded.
            if (lookup == null)
            {
                BeginUpdate();
                if (codevalue == null || string.IsNullOrEmpty(codevalue))
                {
                    codevalue = Text;
                }

                // Reduces to prefill or non-empty text: with prefill off and an empty box nothing
                // is loaded, because there is no filter to search with. addEquals makes the filter
                // the text plus "=".
                if (prefill || !prefill & !string.IsNullOrEmpty(Text))
                {                    
                    addEquals = true;
                    ResetAndPrefill();
                }

                if (codevalue != null && !string.IsNullOrEmpty(codevalue))
                {
                    // Reapplying the code selects the matching item in the freshly filled list;
                    // ResetAndPrefill may have cleared the text.
                    CodeValue = codevalue;
                }

                EndUpdate();
            }
            entering = true;
            base.OnEnter(e);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="keyData"></param>
        /// <returns></returns>
        protected override bool IsInputKey(Keys keyData)
        {
            // Without prefill, Tab is kept as an input key while the text contains "=" or is
            // shorter than three characters, so focus stays and OnKeyUp receives the Tab to run
            // its search. For example, "ab" returns true, while "abcd" is left to the base.
            if (keyData == Keys.Tab && !prefill)
            {
                if (Text.Contains("=") || Text.Length < 3)
                {
                    return true;
                }
            }
            return base.IsInputKey(keyData);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="e"></param>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            // In an empty box, Up or Down opens the popup so the user can browse without typing.
            if (string.IsNullOrEmpty(Text))
            {
                if (e.KeyCode == Keys.Up || e.KeyCode == Keys.Down)
                {
                    this.ShowPopup();
                }
            }
            base.OnKeyDown(e);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="e"></param>
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            // The Tab character is swallowed so it is not inserted as text, and entering is
            // cleared.
            if (e.KeyChar == '\t')
            {
                entering = false;
                e.Handled = true;
            }
            base.OnKeyPress(e);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="sourceException"></param>
        /// <returns></returns>
        protected override bool OnInvalidValue(Exception sourceException)
        {
            // When the control considers itself valid, the base invalid-value handling is bypassed
            // by returning true.
            if (Valid)
            {
                return true;
            }
            return base.OnInvalidValue(sourceException);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="e"></param>
        protected override void OnKeyUp(KeyEventArgs e)
        {
            // Tab after an "=" search: prefill is switched on for good, the list is reloaded
            // without the "=" filter, and one obvious choice is picked automatically.
            if (e.KeyCode == Keys.Tab && Text.Contains("="))
            {
                prefill = true;
                addEquals = false;
                DroppedDown = false;
                ResetAndPrefill();
                
                if (Items.Count == 1 && EmptyAllowed == false)
                { 
                    // One item with empty not allowed selects it; two items with empty allowed
                    // selects the second. Either way focus moves on through the grandparent
                    // container if there is one, otherwise the parent.
                    SelectedIndex = 0;
                    (Parent.Parent ?? Parent).SelectNextControl(this, true, true, true, true);
                }
                else if (Items.Count == 2 && EmptyAllowed)
                {
                    SelectedIndex = 1;
                    (Parent.Parent ?? Parent).SelectNextControl(this, true, true, true, true);
                }
                else
                {
                    // With no single choice, the text is cleared and the list opened for the user
                    // to pick from.
                    SelectionStart = this.Text.Length;
                    Text = "";
                    DroppedDown = true;
                }
            }
            else
            {
                // Typing a third letter, digit or space (not Backspace or Tab) with nothing
                // selected loads the list filtered by the text plus "=" and opens it. The text and
                // caret are saved and restored because ResetAndPrefill can clear them.
                if (Text.Length == 3 && !Text.Contains("=")
                    && (char.IsLetterOrDigit((Char)e.KeyValue) || char.IsWhiteSpace((Char)e.KeyValue))
                    && e.KeyCode != Keys.Back && e.KeyCode != Keys.Tab && SelectedIndex < 0)
                {
                    // For example, with prefill off, typing "abc" passes the filter "abc=" to the
                    // lookup cache.
                    addEquals = true;
                    int start = SelectionStart;
                    string temp = Text;
                    ResetAndPrefill();
                    DroppedDown = true;
                    Text = temp;
                    SelectionStart = start;
                }
                else if (Text.Length < 3 && !Text.Contains("=") && e.KeyCode == Keys.Tab && !entering)
                {
                    addEquals = false;
                    DroppedDown = false;
                    ResetAndPrefill();
                    if (Items.Count == 1 && EmptyAllowed == false)
                    {
                        SelectedIndex = 0;
                    }
                    else if (Items.Count == 2 && EmptyAllowed)
                    {
                        SelectedIndex = 1;
                    }
                    (Parent.Parent ?? Parent).SelectNextControl(this, true, true, true, true);
                }
                else
                {
                    // Any other key ends the entering phase, so the next short-text Tab is treated
                    // as a real search request.
                    entering = false;
                }
            }
            base.OnKeyUp(e);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="e"></param>
        protected override void OnLeave(EventArgs e)
        {
            // Validity is reset and recomputed on every leave. Only the mandatory failure sets the
            // error marker and the route in the validation list; a text not in the list just marks
            // the control invalid.
            valid = true;
            DroppedDown = false;
            if (!EmptyAllowed && IsEmpty)
            {
                valid = false;
                MandatoryProvider.SetError(this, "Mandatory field");
                if (!string.IsNullOrEmpty(Name))
                {
                    Validation.ValidateControl(Init.ValidationList, this, "Mandatory field", ValidationType.Mandatory, Init.FindRoute(this));
                }
            }
            else if (this.ValidateAgainstList && Items.IndexOf(Text) == -1 && this.SelectedIndex == -1 && !string.IsNullOrEmpty(Text))
            {
                // The list check here uses only the exact IndexOf and the selected index, without
                // the case-insensitive search OnValidating adds.
                valid = false;
            }
            base.OnLeave(e);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="text"></param>
        /// <param name="startindex"></param>
        /// <param name="endindex"></param>
        /// <returns></returns>
        private bool CompareTextWithList(string text, int startindex, int endindex)
        {
            // Binary search over Items[startindex..endindex] inclusive, comparing
            // case-insensitively in the invariant culture. The halving relies on the items being
            // in ascending order under that comparison. It returns false when there are no items.
            if (Items.Count != 0)
            {
                // Two adjacent positions are checked directly at both ends, which ends the
                // recursion: the midpoint would equal startindex and the range would never shrink.
                if (startindex == endindex - 1)
                {
                    return string.Compare(text, (string)Items[startindex], true, CultureInfo.InvariantCulture) == 0
                        || string.Compare(text, (string)Items[endindex], true, CultureInfo.InvariantCulture) == 0;
                }
                if (startindex != endindex && !string.IsNullOrEmpty(text))
                {
                    // For example, with items ["Apple","Banana","Cherry"] and text "cherry": the
                    // range 0..2 has midpoint 1, and "c" is greater than "B", so the search
                    // recurses on 1..2. That range is adjacent, so the check matches Items[2] and
                    // returns true.
                    var compareIndex = (endindex - startindex)/2 + startindex;

                    // The first letters are compared before the whole strings; only a tie on the
                    // first letter leads to the full comparison.
                    var firstletterCompare = string.Compare(text.Substring(0, 1),
                                                            ((string)(Items[compareIndex])).Substring(0, 1),
                                                            ignoreCase: true,
                                                            culture: CultureInfo.InvariantCulture);

                    if (firstletterCompare < 0)
                    {
                        return CompareTextWithList(text, startindex, compareIndex);
                    }
                    if (firstletterCompare > 0)
                    {
                        return CompareTextWithList(text, compareIndex, endindex);
                    }
                    var stringCompare = string.Compare(text, (string)Items[compareIndex], true, CultureInfo.InvariantCulture);

                    if (stringCompare < 0)
                    {
                        return CompareTextWithList(text, startindex, compareIndex);
                    }
                    if (stringCompare > 0)
                    {
                        return CompareTextWithList(text, compareIndex, endindex);
                    }
                    return true;
                }
                // Reached when startindex equals endindex (a single item) or the text is empty; it
                // then checks only the item at startindex.
                if (string.Compare(text, (string)Items[startindex], true, CultureInfo.InvariantCulture) == 0)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="e"></param>
        protected override void OnValidating(CancelEventArgs e)
        {
            // Earlier errors are cleared first, so a field that has become valid loses its marker
            // and its entry in the validation list.
            valid = true;
            MandatoryProvider.SetError(this, string.Empty);
            if (!string.IsNullOrEmpty(Name))
            {
                Validation.ValidateControl(Init.ValidationList, this, string.Empty, ValidationType.Mandatory, null);
            }

            if (!EmptyAllowed && IsEmpty)
            {
                valid = false;
                MandatoryProvider.SetError(this, "Mandatory field");

                if (!string.IsNullOrEmpty(Name))
                {
                    Validation.ValidateControl(Init.ValidationList, this, "Mandatory field", ValidationType.Mandatory, Init.FindRoute(this));
                }
            }
            else if (ValidateAgainstList && Items.IndexOf(Text) == -1 && !CompareTextWithList(Text, 0, Items.Count - 1) && !string.IsNullOrEmpty(Text))
            {
                valid = false;
            }
            // Programmatic updates skip the base call; the checks above still run.
            if (!updatevalue)
            {
                base.OnValidating(e);
            }
        }
        #endregion

        /// <summary>
        /// Allows for the getting and setting of the selected item of the <see cref="ComboBox.VeryMinimalComboBox"/>
        /// as a string based code value.
        /// </summary>
        ///<remarks>
        /// The <see cref="CodeValue"/> needs to be set fom within the NameValueCollectionDisplayComboBox control.
        /// </remarks>
        [Bindable(BindableSupport.Yes, BindingDirection.TwoWay), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public string CodeValue
        {
            get
            {
                // Before population the stored code is returned unchanged.
                if (populated)
                {
                    int temp, startindex;
                    // In multiple-code mode the first key whose values contain the text gives the
                    // code.
                    if (AllowMultipleCodeEntries)
                    {
                        for (int i = 0; i < lookup.CodeDecodeList.Count; i++)
                        {
                            if (Array.IndexOf(lookup.CodeDecodeList.GetValues(i), Text) != -1)
                                return lookup.CodeDecodeList.GetKey(i).ToString();
                        }
                    }
                    try
                    {
                        // Otherwise the text's position in Items is used as the key position in
                        // the list. Text that is not in the list gives -1, and the out-of-range
                        // exception is handled below.
                        return lookup.CodeDecodeList.GetKey(Items.IndexOf(Text)).ToString();
                    }
                    catch (ArgumentOutOfRangeException)
                    {
                        // The first real key is at 1 when an empty entry is allowed, otherwise at
                        // 0.
                        if (EmptyAllowed && populated)
                            startindex = 1;
                        else
                            startindex = 0;

                        // If that key is numeric, an unknown text yields "0", or "-1" when
                        // UseZeroAsValidCodeValue is set; otherwise it yields "". For example,
                        // with keys ["", "10", "20"], empty allowed and text "zzz", key "10"
                        // parses and the result is "0". With keys ["", "AB"] the result is "".
                        if (lookup.CodeDecodeList.Count > startindex && lookup.CodeDecodeList.Count > 0 && int.TryParse(lookup.CodeDecodeList.GetKey(startindex), out temp))
                        {
                            return UseZeroAsValidCodeValue ? "-1" : "0";
                        }
                        return "";
                    }
                }
                return codevalue;
            }
            set
            {
                // Without a lookup, only a default-table decode can be displayed; no item is
                // selected.
                if (lookup == null)
                {
                    OnlyDisplayValue(value);
                }
                else if (lookup.CodeDecodeList == null)
                {
                    string msg = string.Format("Zenvedex combobox {0} has not created an instance of class NameValueCollection (codeDecodeList).\nCannot set CodeValue: {1}", Name, value);
                    LoggerFactory.Instance.CreateLogger().Log("Zenvedex.nTier.VOps.Client.UI.Controls.ComboBox", new ZenvedexException(msg), LogType.Error);
                }
                else if ((!UseZeroAsValidCodeValue && value == "0") || string.IsNullOrEmpty(value))
                {
                     SelectedIndex = -1;
                }
                else //supposed normal operation
                {
                    try
                    {
                        // An unknown code makes GetValues return null, and using it throws
                        // NullReferenceException, which is caught below to try adding the code.
                        string[] decodeValues = lookup.CodeDecodeList.GetValues(value);
                        // Picks the same decode that PopulateComboBox added for the key, the
                        // second value in single mode when there are several, so the IndexOf below
                        // finds the item.
                        string decodeValue = (!AllowMultipleCodeEntries && decodeValues.Length > 1) ? decodeValues[1] : decodeValues[0];
                        SelectedIndex = Items.IndexOf(decodeValue);
                    }
                    catch (NullReferenceException)
                    {
                        TryAddingCodeDecodeValues(value);
                    }
                }
                // The code is stored, and the control marked valid, in every branch, including the
                // one that only logs.
                codevalue = value;
                valid = true;
            }
        }

        /// <summary>
        /// Handles a code the lookup does not contain. When the lookup's code and decode columns
        /// are the same, the code is added as its own decode, the list rebuilt and the new item
        /// selected. Otherwise a configured DefaultLookup supplies the decode. With neither,
        /// nothing changes.
        /// </summary>
        private void TryAddingCodeDecodeValues(string codeValue)
        {
            // values do not exist in the lookup-table but can be set if the lookup table had a code and decode value that are equal
            if (lookup.CodeAndDecodeColumnNamesEqual && lookup.CodeColumnName != null)
            {
                lookup.CodeDecodeList.Add(codeValue, codeValue);
                // Rebuilding with prefill clears the text, so the selection is set afterwards to
                // show the added item.
                PopulateComboBox();
                SelectedIndex = Items.IndexOf(codeValue);
            }
            else // values do not exist in lookup table and must be exactly like the ones in a column of the lookup table
            {
                if (DefaultLookup != DefaultLookupTableFactory.Table.None)
                {
                    var tempTable = DefaultLookupTableFactory.GetDefaultLookUpFrom(DefaultLookup);
                    var decodeValue = tempTable.GetDecodeValue(codeValue);
                    lookup.CodeDecodeList.Add(codeValue, decodeValue);
                    PopulateComboBox();
                    SelectedIndex = Items.IndexOf(decodeValue);
                }
            }
        }

        /// <summary>
        /// This property indicates which lookup table will be used when the table has the same value
        /// in the code- and decodecolumn.  When the value of code is 'ABC' and the decode value is not in
        /// the items of the combobox, the ABC value is returned when getting the code value.
        /// </summary>
        [Browsable(true), DefaultValue(DefaultLookupTableFactory.Table.None)]
        public DefaultLookupTableFactory.Table DefaultLookup
        {
            get
            {
                // Table.None switches off both default-table fallbacks, in
                // TryAddingCodeDecodeValues and in OnlyDisplayValue.
                return defaultLookup;
            }
            set
            {
                defaultLookup = value;
            }
        }

        /// <summary>
        /// Allows for the getting and setting of the selected item of the <see cref="ComboBox.VeryMinimalComboBox"/>
        /// as a decode value.
        /// </summary>
        ///<remarks>
        /// The <see cref="DecodeValue"/> needs to be set fom within the NameValueCollectionDisplayComboBox control.
        /// </remarks>
        [Bindable(BindableSupport.Yes, BindingDirection.TwoWay), Browsable(false)]
        public string DecodeValue
        {
            get
            {
                // Requires a selection and a populated list. It uses the text's position in Items
                // as the position in the code/decode list, so it relies on the same order kept by
                // unsorted single-code mode.
                if (populated && (SelectedIndex != -1))
                    return lookup.CodeDecodeList[Items.IndexOf(this.Text)].ToString();
                else
                    return "";
            }
        }

        /// <summary>
        /// Returns the value of the Lookup.CodeDecodeList based on the code key
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public String GetDecodeValue(string code)
        {
            // Looks the code up as a key; returns "" before the list is populated.
            if (populated == true)
                return lookup.CodeDecodeList[code];
            else
                return "";
        }

        /// <summary>
        /// If this proprrty is true and the entered value does not correspond to any of the items in the
        /// lookup table, the control generates a validation error.  Must be true for example when
        /// validation against a reference data table exists, even if no Grid is used.
        /// </summary>
        [Browsable(true)]
        public Boolean ValidateAgainstList
        {
            get { return validateAgainstList; }

            set { validateAgainstList = value; }
        }

        /// <summary>
        /// Returns the full organisation name based of the entered CodeValue.
        /// </summary>
        [Browsable(false)]
        public string OrganisationFullName
        {
            get
            {
                ComboBoxData tempCombo = new ComboBoxData();
                // Requires a numeric code: int.Parse throws on an empty or non-numeric CodeValue
                // such as "".
                return tempCombo.OrganisationFullName(int.Parse(this.CodeValue, CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        /// Stores a xml parameter string that specifies parameters to the complex lookup values
        /// when Parameter1 is set to &#60;input&#62;, Parameter2 set to a group of grid columns, or
        /// Parameter3 is set to a custom sql statement. <para />
        /// If the lookup is a lookup table, the parameter is --redundant-- and is overruled
        /// by this control.
        /// </summary>
        [Browsable(true)]
        public String Parameter1
        {
            get { return parameter1; }
            set
            {
                // Besides storing the value, pushes it into an existing lookup so the next reload
                // uses it.
                parameter1 = value;
                if (lookup != null)
                {
                    lookup.Parameter1 = value;
                }
            }
        }

        /// <summary>
        /// Stores a xml parameter string that specifies parameters to the complex lookup values
        /// when Parameter1 is set to &#60;input&#62;, Parameter2 set to a group of grid columns, or
        /// Parameter3 is set to a custom sql statement.
        /// </summary>
        [Browsable(true)]
        public String Parameter2
        {
            get { return parameter2; }

            // Only stored; it reaches a lookup only when one is next created or refreshed.
            set { parameter2 = value; }
        }

        /// <summary>
        /// Stores a sql select statement that specifies parameters to the complex lookup values
        /// when Parameter1 is set to &#60;input&#62;, Parameter2 set to a group of grid columns, or
        /// Parameter3 is set to a custom sql statement.
        /// </summary>
        [Browsable(true)]
        public String Parameter3
        {
            get { return parameter3; }

            // Only stored, like Parameter2.
            set { parameter3 = value; }
        }

        /// <summary>
        /// Tells the Combobox that information entered automatically in the Lookup table
        /// before the user enters it.  Mainly used for full text (LIKE '%text%') tables, where
        /// a partly or empty entreabled is not desired.
        /// </summary>
        [Browsable(true), DefaultValue(true)]
        public Boolean Prefill
        {
            get { return prefill; }

            // Chooses between loading the full list up front and loading by the typed text.
            // IsInputKey, OnKeyUp, PopulateComboBox and RefreshFieldInfo all branch on it.
            set { prefill = value; }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseHover(EventArgs e)
        {
            // The tip is kept so OnMouseLeave can close it.
            if (DebugFieldsSwitch.Enabled)
                fielddebug = FieldDebug.ShowFieldTip(this);
            base.OnMouseHover(e);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseLeave(EventArgs e)
        {
            if (fielddebug != null)
                fielddebug.Close();
            base.OnMouseLeave(e);
        }

        /// <summary>
        /// Refresh the field properties as they are based on the deltafieldid field.
        /// </summary>
        public virtual void RefreshDeltaFieldInfo()
        {
            // Does nothing without an established logon or with FieldId zero.
            if (Logon.Established)
            {
                if (FieldId != 0)
                {
                    deltaField = new DeltaField(FieldId);
                    MaxLength = deltaField.FieldSize;

                    // A mandatory field definition narrows emptyAllowed to false.
                    emptyAllowed = EmptyAllowed && !deltaField.Mandatory;

                    // A disabled field returns early, so no notes are shown and no mandatory check
                    // runs.
                    if (deltaField.Disabled)
                    {
                        Enabled = false;
                        return;
                    }
                    if (!string.IsNullOrEmpty(deltaField.Notes))
                    {
                        NoteProvider.SetError(this, deltaField.Notes);
                    }
                    if (deltaField != null && deltaField.Mandatory == true)
                    {
                        // The updatevalue guard shows the mandatory marker without making the base
                        // validation call.
                        updatevalue = true;
                        OnValidating(new System.ComponentModel.CancelEventArgs(false));
                        updatevalue = false;
                    }
                }
            }
        }

        /// <summary>
        /// Refresh the combobox lookup based on the delt field properties.
        /// </summary>
        public virtual void RefreshFieldInfo()
        {
            // With addEquals set, the filter passed to the cache is the text plus "=". For
            // example, Text "abc" gives "abc=".
            string addedEqual;
            
            if (addEquals)
            {
                addedEqual = "=";
            }
            else
            {
                addedEqual = "";
            }

            if (Logon.Established)
            {
                if (FieldId != 0)
                {
                    deltaField = new DeltaField(FieldId);
                    MaxLength = deltaField.FieldSize;
                    
                    // The first load uses GetLookUpInfo and later loads use GetLookUpInfoRefresh.
                    // With prefill off the typed text is passed as the filter; with prefill on it
                    // is not.
                    if (lookup == null)
                    {
                        if (this.prefill == true)
                        {
                            this.lookup = LookUpCache.GetLookUpInfo(deltaField.LookupReference, this.EmptyAllowed, parameter1, parameter2, parameter3, Name);
                        }
                        else if (this.prefill == false)
                        {
                            this.lookup = LookUpCache.GetLookUpInfo(deltaField.LookupReference, this.EmptyAllowed, parameter1, parameter2, parameter3, Name, this.Text + addedEqual);
                        }
                    }
                    else
                    {
                        if (prefill == true)
                        {
                            this.lookup = LookUpCache.GetLookUpInfoRefresh(deltaField.LookupReference, this.EmptyAllowed, parameter1, parameter2, parameter3, Name, prefill);
                        }
                        else if (this.prefill == false)
                        {
                            this.lookup = LookUpCache.GetLookUpInfoRefresh(deltaField.LookupReference, this.EmptyAllowed, parameter1, parameter2, parameter3, Name, Text + addedEqual, prefill);
                        }
                    }

                    // Narrows emptyAllowed after the lookup is built, so the lookup receives the
                    // value from before the narrowing.
                    emptyAllowed = EmptyAllowed && !deltaField.Mandatory;


                    // Notes are shown only on enabled fields.
                    if (deltaField.Disabled == true)
                    {
                        Enabled = false;
                    }
                    else if (!string.IsNullOrEmpty(deltaField.Notes))
                    {
                        NoteProvider.SetError(this, deltaField.Notes);
                    }
                }
                else
                    if (LookupRef != 0)
                    {
                        // Without a FieldId the LookupRef id chooses the lookup. No field
                        // definition is loaded, so emptyAllowed and the enabled state are left
                        // unchanged.
                        if (lookup == null)
                        {
                            if (this.prefill == true)
                            {
                                this.lookup = LookUpCache.GetLookUpInfo(lookupRefId, this.EmptyAllowed, parameter1, parameter2, parameter3, Name);
                            }
                            else if (this.prefill == false)
                            {
                                this.lookup = LookUpCache.GetLookUpInfo(lookupRefId, this.EmptyAllowed, parameter1, parameter2, parameter3, Name, this.Text + addedEqual);
                            }
                        }
                        else
                        {
                            if (prefill == true)
                            {
                                this.lookup = LookUpCache.GetLookUpInfoRefresh(lookupRefId, this.EmptyAllowed, parameter1, parameter2, parameter3, Name, prefill);
                            }
                            else if (this.prefill == false)
                            {
                                this.lookup = LookUpCache.GetLookUpInfoRefresh(lookupRefId, this.EmptyAllowed, parameter1, parameter2, parameter3, Name, Text + addedEqual, prefill);
                            }
                        }

                    }
            }
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="codeValue"></param>
        /// <returns></returns>
        private bool OnlyDisplayValue(string codeValue)
        {
            // The return value tells whether a default table was used; without one the text is
            // left as it is.
            if (DefaultLookup != DefaultLookupTableFactory.Table.None)
            {
                // Guards the text assignment so OnValidating, which the Text setter calls when
                // deltaField is set, skips the base call.
                updatevalue = true;
                var tempTable = DefaultLookupTableFactory.GetDefaultLookUpFrom(DefaultLookup);
                var decodeValue = tempTable.GetDecodeValue(codeValue);
                this.Text = decodeValue;
                updatevalue = false;
                return true;
            }
            return false;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="e"></param>
        protected override void OnEnabledChanged(EventArgs e)
        {
            // Only forwards to the base editor.
            base.OnEnabledChanged(e);
        }

        /// <summary>
        /// 
        /// </summary>
        [Bindable(true, BindingDirection.TwoWay)]
        public override string Text
        {
            get { return base.Text; }
            set
            {
                // True when a non-empty text is being cleared; the clear must still be validated,
                // for example for a mandatory field.
                bool tempSetNull = ((value == null || string.IsNullOrEmpty(value.ToString())) && !string.IsNullOrEmpty(base.Text));
                base.Text = value;
                // Only controls bound to a field definition or a lookup check on each text change.
                // For example, "A" set to "" runs OnValidating, while "" set to "" just marks
                // valid according to EmptyAllowed.
                if (deltaField != null || lookup != null)
                {
                    if (value != null && !string.IsNullOrEmpty(value.ToString()) || tempSetNull)
                    {
                        OnValidating(new System.ComponentModel.CancelEventArgs(false));
                    }
                    else if (!EmptyAllowed)
                    {
                        valid = false;
                    }
                    else
                    {
                        valid = true;
                    }
                }
            }
        }

        /// <summary>
        /// 
        /// </summary>
        [DefaultValue(false)]
        public bool FormattingEnabled
        {
            get { return formattingEnabled; }

            set { formattingEnabled = value; }
        }

        #region Hidden members from DevEx

        /// <summary>
        /// 
        /// </summary>
        [DefaultValue(ComboBoxStyle.DropDownList), EditorBrowsable(EditorBrowsableState.Never)]
        public ComboBoxStyle DropDownStyle
        {
            get
            {
                return dropDownStyle;
            }
            set
            {
                // DropDown and Simple both show the text editor; DropDownList hides it so only
                // list picks are possible.
                if (value == ComboBoxStyle.DropDown || value == ComboBoxStyle.Simple)
                    Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.Standard;
                else if (value == ComboBoxStyle.DropDownList)
                    Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;

                dropDownStyle = value;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        [Localizable(true), Category("Data"), Description("Gets the collection of items displayed by the current combo box editor."), Editor("System.Windows.Forms.Design.StringCollectionEditor, System.Design", typeof(System.Drawing.Design.UITypeEditor)), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DevExpress.XtraEditors.Controls.ComboBoxItemCollection Items
        {
            // Same collection as Properties.Items, kept under the standard combobox name.
            get { return this.Properties.Items; }
        }

        /// <summary>
        /// 
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new bool DroppedDown
        {
            // Reports dropped down only when the popup form exists and is visible.
            get { return base.PopupForm != null && base.PopupForm.Visible; }
            set
            {
                if (value)
                {
                    base.ShowPopup();
                }
                else
                {
                    // Hides the popup form directly; when no popup has been created yet there is
                    // nothing to hide.
                    if (base.PopupForm != null)
                    {
                        base.PopupForm.Visible = false;
                    }
                }
            }
        }

        /// <summary>
        /// 
        /// </summary>
        [DefaultValue(false), EditorBrowsable(EditorBrowsableState.Never)]
        public bool Sorted
        {
            get { return this.Properties.Sorted; }
            set
            {
                // Forwards to the DevExpress properties. The constructor and PopulateComboBox set
                // it to false to keep lookup order.
                this.Properties.Sorted = value;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int MaxLength
        {
            get
            {
                // Reads the length limit through the text-edit repository item; the field refresh
                // methods set it from FieldSize.
                return ((DevExpress.XtraEditors.Repository.RepositoryItemTextEdit)Properties).MaxLength;
            }
            set
            {
                ((DevExpress.XtraEditors.Repository.RepositoryItemTextEdit)Properties).MaxLength = value;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int FindStringExact(string s)
        {
            // Returns the index of the first item whose text equals s case-sensitively under the
            // invariant culture; null items are skipped and -1 means no match.
            for (int i = 0; i < (Properties.Items.Count); i++)
            {
                if ((Properties.Items[i] != null) && (Properties.Items[i].ToString().Equals(s, StringComparison.InvariantCulture)))
                {
                    return i;
                }
            }
            return -1;
        }

        #endregion
    }
}
