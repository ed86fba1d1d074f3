/*
 * Combines a free-text position box backed by a database lookup with a zone drop-down, and tracks
 * whether the pair is acceptable through the portValid and zoneValid flags. Typing one character
 * in the position box loads matching positions, each paired with its zone, into
 * positionAndZoneList and the drop-down. Leaving the position box resolves the text against that
 * list and fills in the zone. The zoneInternalUpdate flag marks zone changes made by this code, so
 * the TextChanged handler does not clear zoneValid for them. Which validation flag is set decides
 * what Valid and IsEmpty check, and the C1FlexGrid editor methods move the pair in and out of a
 * grid cell as "position (zone)".
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.Data.SqlClient;
using Zenvedex.UI.Controls.Tools;
using C1.Win.C1FlexGrid;
using C1.Win.C1FlexGrid.Util;
using System.Text.RegularExpressions;

namespace Zenvedex.UI.Controls.Initial
{
    [ToolboxBitmap(typeof(Decimal), "Resources.PortZone.bmp")]
    public class PortZone : UserControl, IDeltaField, IZenvedexControl, IC1EmbeddedEditor
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Set once the zone lookup list has been loaded on first entry to the zone box after
        /// logon, so that load happens at most once per control.
        /// </summary>
        private bool controlInitialised = false;
        protected ComboBox zoneComboBox;
        protected DevExpress.XtraEditors.ComboBoxEdit positionComboBox;
        private Zenvedex.Data.DeltaField deltaFieldInfo = null;
        private int deltaFieldId = 0;
        private bool isEmptyAllowed = false;
        /// <summary>
        /// Passed through to GetPositionAndZone on every position search; both searches in this
        /// control use TankerPortZoneData whatever this value is.
        /// </summary>
        private WildCardTable wildCardTable = WildCardTable.VesselPort;
        private SqlConnection connection;

        private bool validateForZoneRequired = false;
        private bool validateForPositionAndZoneRequired = false;
        private bool validateForPositionOrZoneRequired = false;
        /// <summary>
        /// Set true when the position came from a lookup result, was accepted as free text, or was
        /// assigned through the Position setter; cleared only when the position box is emptied.
        /// </summary>
        private bool portValid = false;
        /// <summary>
        /// Set true by a lookup match or the Zone setter; cleared by typing in the zone box and by
        /// a zone that does not match the selected position.
        /// </summary>
        private bool zoneValid = false;
        /// <summary>
        /// True while this code changes the zone box text or selection, so zoneComboBox_TextChanged
        /// leaves zoneValid alone.
        /// </summary>
        private bool zoneInternalUpdate = false;
        private bool bWildCardSetOnPopulate = false;
        /// <summary>
        /// Last accepted position and zone; the Position and Zone getters return these, not the
        /// live box text.
        /// </summary>
        private string position = "";
        private string zone = "";

        /// <summary>
        /// Keyed by position name with the matching zone as value; the position drop-down items are
        /// added from its keys in order, so an item index is also an index into this list.
        /// </summary>
        private SortedList positionAndZoneList = new SortedList();
        /// <summary>
        /// Gates rebuilding the drop-down and adopting a single match in
        /// positionComboBox_Validating; it starts true and is set back to true at the end of every
        /// position validation.
        /// </summary>
        private bool validatePosition = true;

        #region enums
        /// <summary>
        /// DryZone, SnpZone and OffShoreZone share the value 121, so they select the same list once
        /// cast to int; this control only ever uses TankerZone.
        /// </summary>
        public enum LookupRef
        {
            None = 0,
            DryZone = 121,
            SnpZone = 121,
            OffShoreZone = 121,
            GasZone = 149,
            TankerZone = 139
        }

        public enum WildCardTable
        {
            VesselPort,
            AutoZone
        }
        #endregion

        /// <summary>
        /// InitializeComponent sets Prefill to false, so the lookup reference and Prefill are set
        /// after it to take effect; the zone box is always tied to the TankerZone list (139).
        /// </summary>
        public PortZone()
        {
            // This call is required by the Windows.Forms Designer.

            InitializeComponent();
            this.zoneComboBox.LookupRef = (int)LookupRef.TankerZone;
            this.zoneComboBox.Prefill = true;
        }

        /// <summary>
        /// Field metadata is loaded here rather than in the constructor, where FieldId is still 0.
        /// </summary>
        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e); 
            Initialise();
        }

        public void ResetAndPrefill()
        {
            this.zoneComboBox.ResetAndPrefill(); 
        }
       
        /// <summary>
        /// Checks the validation modes in a fixed order and the first flag that is set decides;
        /// with none set the result is false, so Valid is false too. Zone-required needs a valid,
        /// non-blank zone and a position that is valid or blank; position-and-zone needs both
        /// flags; position-or-zone needs either flag, but zone text that failed validation rejects
        /// outright, e.g. zone text "X" with zoneValid false gives false even when portValid is
        /// true.
        /// </summary>
        private bool PortZoneCombinationValid
        {
            get
            {
                if (this.ValidateForZoneRequired)
                {
                    if (this.zoneValid && (this.portValid || String.IsNullOrEmpty(this.positionComboBox.Text.Trim())))
                    {
                        return (!String.IsNullOrEmpty(this.zoneComboBox.Text.Trim()));
                    }
                    return false;
                }

                if (this.ValidateForPositionAndZoneRequired)
                {
                    return (this.portValid && this.zoneValid);
                }
                if (this.ValidateForPositionOrZoneRequired)
                {
                    if (!(String.IsNullOrEmpty(this.zoneComboBox.Text.Trim())) && (!this.zoneValid)) return false;
                    return (this.portValid || this.zoneValid);
                }
                return false;
            }
        }

        /// <summary>
        /// These three flags choose the rule in PortZoneCombinationValid and IsEmpty; if several
        /// are set, zone-required wins, then position-and-zone.
        /// </summary>
        [Browsable(true)]
        [DefaultValue(false)]
        public bool ValidateForZoneRequired
        {
            get { return this.validateForZoneRequired; }
            set { this.validateForZoneRequired = value; }
        }
        
        [Browsable(true)]
        [DefaultValue(false)]
        public bool ValidateForPositionAndZoneRequired
        {
            get { return this.validateForPositionAndZoneRequired; }
            set { this.validateForPositionAndZoneRequired = value; }
        }

        [Browsable(true)]
        [DefaultValue(false)]
        public bool ValidateForPositionOrZoneRequired
        {
            get { return this.validateForPositionOrZoneRequired; }
            set { this.validateForPositionOrZoneRequired = value; }
        }

        #region IDeltaField Members

        [Browsable(true)]
        [DefaultValue(0)]
        [Description("Maps the control to an entry the DeltaField table")]
        [Category("IDeltaField")]
        public int FieldId
        {
            get
            {
                return deltaFieldId;
            }
            set
            {
                deltaFieldId = value;
            }
        }

        /// <summary>
        /// Reads the metadata loaded by Initialise; deltaFieldInfo stays null until then.
        /// </summary>
        [Browsable(false)]
        public int FieldSize
        {
            get
            {
                return deltaFieldInfo.FieldSize;
            }
        }

        #endregion

        #region IZenvedexControl Members

        [Browsable(false)]
        public int HelpContext
        {
            get
            {
                return 0; // not implemented
            }
        }

        /// <summary>
        /// Follows the same mode order as PortZoneCombinationValid: zone-required looks only at the
        /// zone box, position-and-zone counts as empty when either box is blank, and
        /// position-or-zone only when both are. With no mode set it reports not empty, so
        /// MandatorySatisfied holds.
        /// </summary>
        [Browsable(false)]
        public bool IsEmpty
        {
            get
            {
                if (this.ValidateForZoneRequired)
                {
                    return this.zoneComboBox.Text.Trim().Length == 0;
                }
                if (this.ValidateForPositionAndZoneRequired)
                {
                    return 
                        this.positionComboBox.Text.Trim().Length == 0 || 
                        this.zoneComboBox.Text.Trim().Length == 0;
                }
                if (this.ValidateForPositionOrZoneRequired)
                {
                    return 
                        this.positionComboBox.Text.Trim().Length == 0 && 
                        this.zoneComboBox.Text.Trim().Length == 0;
                }
                return false;
            }
        }
        [Category("Behavior")]
        [Description("Can the control be empty?")]
        [DefaultValue(false)]
        public bool EmptyAllowed
        {
            get
            {
                return isEmptyAllowed;
            }
            set
            {
                isEmptyAllowed = value;
            }
        }

        /// <summary>
        /// Loads DeltaField metadata only once logon is established and FieldId is non-zero;
        /// otherwise deltaFieldInfo keeps its current value.
        /// </summary>
        public void Initialise()
        {
            if (Zenvedex.Database.Logon.Logon.Established && FieldId != 0)
            {
                deltaFieldInfo = new Zenvedex.Data.DeltaField(FieldId);
                deltaFieldId = FieldId;
            }
        }

        /// <summary>
        /// The pair check and the mandatory check must both pass.
        /// </summary>
        public bool Valid
        {
            get 
            { 
                return PortZoneCombinationValid && this.MandatorySatisfied; 
            }
        }
        
        public bool MandatorySatisfied
        {
            get
            {
                return this.EmptyAllowed || !this.IsEmpty;
            }
        }
        #endregion

        #region Text Fields

        [Browsable(true)]
        [DefaultValue(WildCardTable.VesselPort)]
        [Category("Behavior")]
        [Description("A port name/position")]
        public string Position
        {
            get { return this.position; }
            // Assigning from code marks the position valid without any lookup and leaves the zone
            // unchanged.
            set 
            {
                this.position = value;
                this.positionComboBox.Text = this.position;

                this.portValid = true; // because it was set from out of dropdown source
            }
        }

        [Browsable(true)]
        [DefaultValue("")]
        [Category("Behavior")]
        [Description("A shipping zone")]
        public string Zone
        {
            get { return this.zone; }
            // The text change is wrapped in zoneInternalUpdate so the TextChanged handler does not
            // reset zoneValid before it is set true here.
            set 
            {
                this.zone = value;
                this.zoneInternalUpdate = true;
                this.zoneComboBox.Text = this.zone;
                this.zoneValid = true; // because it was set from out of dropdown source
                this.zoneInternalUpdate = false;
            }
        }

        [Browsable(true)]
        [Category("Behavior")]
        [Description("Zenvedex table to use for wild card position searches")]
        [DefaultValue(WildCardTable.VesselPort)]
        public WildCardTable TableForWildCardSearch //could have wild card position but not zone search
        {
            get { return this.wildCardTable; }
            set { this.wildCardTable = value; }
        }

        [Browsable(false)]
        public override string Text
        {
            // Position and zone joined by a space and trimmed, so a blank zone gives just the
            // position and two blanks give an empty string.
            get { return (this.positionComboBox.Text + " " + this.zoneComboBox.Text).Trim() ; }
        }

        [Browsable(false)]
        public SqlConnection SqlConnection
        {
            get { return this.connection; }
            set { this.connection = value; }
        }

        /// <summary>
        /// When true, PopulatePositionComboBox appends "=" to the first character before searching.
        /// </summary>
        [Browsable(false)]
        public bool WildCardSetOnPopulate
        {
            get { return this.bWildCardSetOnPopulate; }
            set { this.bWildCardSetOnPopulate = value; }
        }
        #endregion

        /// <summary>
        /// zoneInternalUpdate stays set for the whole handler so the selection changes below do not
        /// clear zoneValid. The stored zone is then reselected; FindStringExact returns -1 when
        /// nothing matches exactly, which clears the selection.
        /// </summary>
        private void zoneComboBox_Enter(object sender, EventArgs e)
        {
            this.zoneInternalUpdate = true;

            if (Zenvedex.Database.Logon.Logon.Established && !this.controlInitialised)
            {
                this.zoneComboBox.InitLookupRef((int)LookupRef.TankerZone);
                this.controlInitialised = true;
            }
            if (!String.IsNullOrEmpty(this.zone))
            {
                this.zoneComboBox.SelectedIndex = this.zoneComboBox.FindStringExact(this.zone);
            }
            else
            {
                this.zoneComboBox.SelectedIndex = -1;
            }
            this.zoneInternalUpdate = false;
        }

        /// <summary>
        /// Height is locked to the position box; the zone box keeps 65 pixels and the position box
        /// takes the rest less a 6-pixel gap, e.g. a width of 291 gives a position box of 220.
        /// </summary>
        private void PortZone_Resize(object sender, EventArgs e)
        {
            this.Height = this.positionComboBox.Height;
            this.zoneComboBox.Width = 65;
            this.positionComboBox.Width = this.Width - this.zoneComboBox.Width - 6;

        }

        protected override void OnValidating(CancelEventArgs e)
        {
            base.OnValidating(e);
        }

        /// <summary>
        /// Resolves the typed position first against the current drop-down items, then against a
        /// fresh lookup, and sets position, zone and both flags from whichever result applies.
        /// </summary>
        private void positionComboBox_Validating(object sender, CancelEventArgs e)
        {
           
            string sPositionName = this.positionComboBox.Text.Trim();
            PortZoneData oPortZones = new TankerPortZoneData();
            int i = -1; //set false
            // Exact, case-sensitive match on the trimmed text; i stays -1 when no item matches.
            for (int j = 0; j < this.positionComboBox.Properties.Items.Count; j++)
            {
                if (this.positionComboBox.Properties.Items[j].ToString().Equals(sPositionName))
                {
                    i = j;
                    break;
                }
            }
            
            if (i == -1)
            {
                // No item matched, so the list is fetched again for the full text and the items
                // are rebuilt from its keys.
                oPortZones.GetPositionAndZone(this.positionComboBox.Text, this.positionAndZoneList, this.wildCardTable, this.connection);
                this.positionComboBox.Properties.Items.Clear();

                if (this.validatePosition)//This is used when the grid col spinner sets the position text directly
                {

                    this.positionComboBox.Properties.BeginUpdate();
                    try
                    {
                        for (int j = 0; j < this.positionAndZoneList.Count; j++)
                        {
                            this.positionComboBox.Properties.Items.Add(this.positionAndZoneList.GetKey(j).ToString());
                        }
                    }
                    finally
                    {
                        this.positionComboBox.Properties.EndUpdate();
                    }
                }
                // A single match is adopted together with its zone, and focus moves on to the zone
                // box.
                if (this.positionAndZoneList.Count == 1 && this.validatePosition)
                {
                    this.position = this.positionAndZoneList.GetKey(0).ToString();
                    this.positionComboBox.SelectedIndex = 0;
                    this.zone = this.positionAndZoneList.GetByIndex(0).ToString();
                    this.zoneComboBox.Focus();
                    this.portValid = true;
                    this.zoneValid = true;
                }
                else if (this.positionAndZoneList.Count > 1 )//special case or = at end of Position text
                {
                    // Several matches: validation is cancelled so focus stays in the box, the
                    // first entry is preselected unless the text ends with "=", and the list is
                    // opened for a choice.
                    e.Cancel = true;
                    if (!this.positionComboBox.Text.EndsWith("="))
                        this.positionComboBox.SelectedIndex = 0;
                    this.positionComboBox.ShowPopup();
                }
                else
                {
                    // No match: the typed text is kept as a free position with no zone, and both
                    // flags are set valid.
                    this.position = this.positionComboBox.Text.Trim();
                    this.zone = string.Empty;
                    this.portValid = true;
                    this.zoneValid = true;
                    this.positionComboBox.SelectedIndex = -1;
                }
            }
            else
            {
                // The text matched item i, which shares its index with positionAndZoneList, so the
                // key and zone at i are taken.
                this.position = this.positionAndZoneList.GetKey(i).ToString();
                this.zone = this.positionAndZoneList.GetByIndex(i).ToString();
                this.portValid = true;
                this.zoneValid = true;
            }

            // If the box has been emptied while a position is still stored, position and zone are
            // cleared and both flags set invalid; the zone selection change is wrapped in
            // zoneInternalUpdate.
            if (String.IsNullOrEmpty(sPositionName) && 
                String.Compare(sPositionName, this.position, true, System.Globalization.CultureInfo.InvariantCulture) != 0)
            {
                this.position = string.Empty;
                this.zone = string.Empty;
                this.zoneInternalUpdate = true;
                this.zoneComboBox.SelectedIndex = -1;
                this.zoneInternalUpdate = false;
                this.portValid = false;
                this.zoneValid = false;             
            }
            this.validatePosition = true;
        }

        /// <summary>
        /// Accepts the zone when both boxes have a selection and the zone text equals, ignoring
        /// case, the zone paired with the selected position. Otherwise the text is stored anyway:
        /// with no position selected both flags become valid, and with a position selected the
        /// mismatched zone is marked invalid.
        /// </summary>
        private void zoneComboBox_Validating(object sender, CancelEventArgs e)
        {
            if (this.zoneComboBox.SelectedIndex != -1 && positionComboBox.SelectedIndex != -1
                && String.Compare(this.zoneComboBox.Text.Trim(), this.positionAndZoneList.GetByIndex(positionComboBox.SelectedIndex).ToString(), true) == 0)
            {
                this.zone = this.zoneComboBox.Text.Trim();
                this.zoneValid = true;
            }
            else
            {
                zone = this.zoneComboBox.Text.Trim();
                if (this.positionComboBox.SelectedIndex == -1)
                {
                    this.portValid = true;
                    this.zoneValid = true;
                }
                else
                {
                    this.zoneValid = false;
                }
            }
        }

        /// <summary>
        /// Three cases: one character just typed (not Backspace) restarts the list from that
        /// character; text whose characters after the first are all selected with the caret at 1,
        /// e.g. "Abc" with "bc" selected after auto-completion, also restarts it; an empty box
        /// clears the items. Auto-complete is switched off first in each case.
        /// </summary>
        private void positionComboBox_KeyUp(object sender, KeyEventArgs e)
        {
            // if the control is empty, reset the cboList
            if (this.positionComboBox.Text.Length == 1 && e.KeyCode != Keys.Back)
            {
                this.positionComboBox.Properties.AutoComplete = false;
                this.PopulatePositionComboBox();
                this.positionComboBox.ShowPopup();
            }
            // if the whole control is text and highlight (selected), drop the list until the type new text
            else if (this.positionComboBox.Text.Length != 0 && this.positionComboBox.Text.Length == this.positionComboBox.SelectedText.Length + 1 && this.positionComboBox.SelectionStart == 1)
            {
                this.positionComboBox.Properties.AutoComplete = false;
                this.PopulatePositionComboBox();
                this.positionComboBox.ShowPopup();
            }
            else if (this.positionComboBox.Text.Length == 0)
            {
                this.positionComboBox.Properties.AutoComplete = false;
                this.positionComboBox.Properties.Items.Clear();
            }
        }

        /// <summary>
        /// Cuts the text down to its first character and, unless that is "=", looks up positions
        /// from it and rebuilds the items from the positionAndZoneList keys; auto-complete is
        /// switched back on only in that branch.
        /// </summary>
        private void PopulatePositionComboBox()
        {
            if (this.positionComboBox.Text.Length >= 1)
            {
                string sNewWindow;
                int i;
                PortZoneData oPortZones = new TankerPortZoneData();

                sNewWindow = this.positionComboBox.Text[0].ToString();

                if (this.positionComboBox.Text.Length > 1)
                    this.positionComboBox.Text = sNewWindow;

                // if the text is not empty
                if (sNewWindow != "=")
                {
                    if (this.WildCardSetOnPopulate)
                    {
                        // With WildCardSetOnPopulate, a first character "A" is searched as "A=".
                        oPortZones.GetPositionAndZone(sNewWindow + "=", this.positionAndZoneList, this.wildCardTable, this.connection);
                    }
                    else
                    {
                        oPortZones.GetPositionAndZone(sNewWindow, this.positionAndZoneList, this.wildCardTable, this.connection);
                    }

                    this.positionComboBox.Properties.Items.Clear();
                    this.positionComboBox.Properties.AutoComplete = false;

                    // BeginUpdate and EndUpdate sit in try/finally so updating always ends even if
                    // adding an item throws.
                    this.positionComboBox.Properties.BeginUpdate();
                    try
                    {
                        for (i = 0; i < this.positionAndZoneList.Count; i++)
                        {
                            this.positionComboBox.Properties.Items.Add(this.positionAndZoneList.GetKey(i).ToString());
                        }
                    }
                    finally
                    {
                        this.positionComboBox.Properties.EndUpdate();
                    }

                    this.positionComboBox.Properties.AutoComplete = true;
                }
              }
            // Puts the caret after the remaining text.
            this.positionComboBox.Select(this.positionComboBox.Text.Length, 1);
        }

        #region C1FlexGridHelpers
        public string C1EditorFormat(object value, string mask)
        {
            return (string)value;
        }

        public System.Drawing.Design.UITypeEditorEditStyle C1EditorGetStyle()
        {
            return System.Drawing.Design.UITypeEditorEditStyle.None;
        }

        /// <summary>
        /// Produces the "position (zone)" form that C1EditorInitialize parses back, e.g. Position
        /// "Abc" and Zone "Z1" give "Abc (Z1)".
        /// </summary>
        public object C1EditorGetValue()
        {
            return this.Position + " (" + this.Zone + ")";
        }

        /// <summary>
        /// Assigns through the Position and Zone setters, so both are marked valid; null, or text
        /// not in the "position (zone)" form, clears both.
        /// </summary>
        public void C1EditorInitialize(object value, IDictionary editorAttributes)
        {
            if (value != null)
            {

                // The first group is greedy, so "A (B) (C)" splits into "A (B)" and "C". The zone
                // may be empty, so "Hamburg ()" gives Hamburg with no zone.
                string pattern = @"(.+) \((.*)\)";
                Regex r = new Regex(pattern);
                Match m = r.Match((string)value);

                if (m.Success)
                {
                    this.Position = m.Groups[1].ToString();
                    this.Zone = m.Groups[2].ToString();
                }
                else
                {
                    this.Position = string.Empty;
                    this.Zone = string.Empty;
                }
            }
            else
            {
                this.Position = string.Empty;
                this.Zone = string.Empty;
            }
        }

        /// <summary>
        /// Tab finishes editing only from inside the zone box, so Tab in the position box moves on
        /// to the zone; Enter and Return are the same key code in WinForms, and Escape also
        /// finishes.
        /// </summary>
        public bool C1EditorKeyDownFinishEdit(KeyEventArgs e)
        {
            //TAB key stops the editor
            if (e.KeyCode == System.Windows.Forms.Keys.Tab && this.zoneComboBox.ContainsFocus)
            {
                return true;
            }
            else if (e.KeyCode == System.Windows.Forms.Keys.Enter || e.KeyCode == System.Windows.Forms.Keys.Return)
            {
                return true;
            }
            else if (e.KeyCode == System.Windows.Forms.Keys.Escape)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Makes the control fill the grid cell rectangle it is given.
        /// </summary>
        public void C1EditorUpdateBounds(System.Drawing.Rectangle rc)
        {
            this.Top = rc.Top;
            this.Left = rc.Left;
            this.Height = rc.Height;
            this.Width = rc.Width;
        }

        /// <summary>
        /// Always accepts the value; Valid is not consulted here.
        /// </summary>
        public bool C1EditorValueIsValid()
        {
            return true;
        }
        #endregion

        /// <summary>
        /// Typing in the zone box marks the zone unchecked until zoneComboBox_Validating runs,
        /// except for internal updates and an emptied box.
        /// </summary>
        private void zoneComboBox_TextChanged(object sender, EventArgs e)
        {
            if (!zoneInternalUpdate && this.zoneComboBox.Text != string.Empty)
            {
                this.zoneValid = false;
            }
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.positionComboBox = new DevExpress.XtraEditors.ComboBoxEdit();
            this.zoneComboBox = new ComboBox();
            ((System.ComponentModel.ISupportInitialize)(this.positionComboBox.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.zoneComboBox.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // positionComboBox
            // 
            this.positionComboBox.Dock = System.Windows.Forms.DockStyle.Left;
            this.positionComboBox.Location = new System.Drawing.Point(0, 0);
            this.positionComboBox.Name = "positionComboBox";
            this.positionComboBox.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.positionComboBox.Size = new System.Drawing.Size(203, 20);
            this.positionComboBox.TabIndex = 1;
            this.positionComboBox.Validating += new System.ComponentModel.CancelEventHandler(this.positionComboBox_Validating);
            this.positionComboBox.KeyUp += new System.Windows.Forms.KeyEventHandler(this.positionComboBox_KeyUp);
            // 
            // zoneComboBox
            // 
            this.zoneComboBox.Dock = System.Windows.Forms.DockStyle.Right;
            this.zoneComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDown;
            this.zoneComboBox.Editable = true;
            this.zoneComboBox.FormattingEnabled = true;
            this.zoneComboBox.Location = new System.Drawing.Point(209, 0);
            this.zoneComboBox.MaxLength = 0;
            this.zoneComboBox.Name = "zoneComboBox";
            this.zoneComboBox.Parameter1 = null;
            this.zoneComboBox.Parameter2 = null;
            this.zoneComboBox.Parameter3 = null;
            this.zoneComboBox.Prefill = false;
            this.zoneComboBox.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.zoneComboBox.Properties.Sorted = true;
            this.zoneComboBox.Size = new System.Drawing.Size(82, 20);
            this.zoneComboBox.Sorted = true;
            this.zoneComboBox.SqlConnection = null;
            this.zoneComboBox.TabIndex = 2;
            this.zoneComboBox.ValidateAgainstList = true;
            this.zoneComboBox.Validating += new System.ComponentModel.CancelEventHandler(this.zoneComboBox_Validating);
            this.zoneComboBox.Enter += new System.EventHandler(this.zoneComboBox_Enter);
            this.zoneComboBox.TextChanged += new System.EventHandler(this.zoneComboBox_TextChanged);
            // 
            // PortZone
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.positionComboBox);
            this.Controls.Add(this.zoneComboBox);
            this.Name = "PortZone";
            this.Size = new System.Drawing.Size(291, 22);
            this.Resize += new System.EventHandler(this.PortZone_Resize);
            ((System.ComponentModel.ISupportInitialize)(this.positionComboBox.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.zoneComboBox.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
