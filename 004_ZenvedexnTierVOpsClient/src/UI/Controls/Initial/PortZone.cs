/*
 * Pairs a position combo box with a zone combo box and fills in the zone that belongs to each
 * chosen position, looking positions up through TankerPortZoneData. Typing a first character in
 * the position box queries the database and fills its drop-down. Leaving that box checks the text
 * against the list, querying again if it is not listed, and stores the matching zone. The fields
 * position, zone, portValid and zoneValid hold the accepted values and flags that Valid, IsEmpty
 * and the grid editor methods read. A zoneInternalUpdate flag marks zone changes made in code so
 * the TextChanged handler does not clear zoneValid. The C1 editor methods let the control serve as
 * an embedded grid cell editor, using a "position (zone)" text form.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Collections;
using Zenvedex.nTier.VOps.Client.Database.Logon;
using Zenvedex.nTier.VOps.Client.UI.Controls.Tools;
using System.Text.RegularExpressions;
using System.Globalization;
using System.Data.SqlClient;
using System.Drawing;
using System.ComponentModel;
using System.ComponentModel.Design;
using Zenvedex.nTier.VOps.Shared;
using DevExpress.XtraEditors;
using C1.Win.C1FlexGrid;

namespace Zenvedex.nTier.VOps.Client.UI.Controls.Initial
{
    /// <summary>
    /// Summary description for PortZone.
    /// Supports:
    /// Load position and zone - behaves similar to the MFC version - searches based on wild cards, ie a tanker port zone that starts with VA:
    /// Load port position only - sets positionComboBox.Text
    /// Load port zone only - sets zoneComboBox.Text
    /// Validate for position and zone required.  a UI example for this is in VESSBOX.
    /// Validate for zone required.  a UI example for this is in tanker port zone speciifed in Historical Posn. Request form.
    /// By default, Position and Zone must be populated when used at run time i.e. EmptyAllowed = false at logon time.
    /// Controls are not populated when shown for first time in design mode i.e. IDeltaField.FieldId = 0 in design mode.
    /// 
    /// Design Notes:
    /// If position gets reset from previous value don't reset zone as it may still be valid
    /// </summary>
    [ToolboxItem(false), ToolboxBitmap(typeof(decimal), "Resources.PortZone.bmp")]
    public class PortZone : UserControl, IDeltaField, IZenvedexControl, IC1EmbeddedEditor
    {
        /// <summary>
        /// Holds designer components, if any; Dispose releases them.
        /// </summary>
        private IContainer components;
        protected ComboBox zoneComboBox;
        protected ComboBoxEdit positionComboBox;

        /// <summary>
        /// Set by the first zoneComboBox_Enter after logon, so the zone lookup is initialised only
        /// once.
        /// </summary>
        private bool controlInitialised = false;

        // The DeltaField table entry that this control is mapped to
        private Zenvedex.nTier.VOps.Client.Data.DeltaField deltaFieldInfo;

        // Holds the value of the deltafield id
        private int deltaFieldId = 0;

        // EmptyAllowed property
        private bool isEmptyAllowed;

        /// <summary>
        /// Values are passed to the zone combo box as lookup references. DryZone, SnpZone and
        /// OffShoreZone share one value, so converting 121 back to this enum cannot tell them
        /// apart.
        /// </summary>
        public enum LookupRef
        {
            None        = 0, // Handles scenario when table not found in control configuration
            DryZone     = 121,
            SnpZone     = 121,
            OffShoreZone= 121,
            GasZone     = 149,
            TankerZone  = 139
        }

        public enum WildCardTable
        {
            VesselPort = 0,
            AutoZone = 1
        }

        // TableForWildCardSearch property
        private WildCardTable wildCardTable = WildCardTable.VesselPort;

        // Database connection
        private SqlConnection connection;

        // Flags particular combinations of edit boxes to be validated
        private bool validateForZoneRequired = true;
        /// <summary>
        /// Only takes effect when ValidateForZoneRequired is false, because that flag is tested
        /// first in PortZoneCombinationValid and IsEmpty.
        /// </summary>
        private bool validateForPositionAndZoneRequired = false;
        /// <summary>
        /// Only takes effect when both ValidateForZoneRequired and
        /// ValidateForPositionAndZoneRequired are false.
        /// </summary>
        private bool validateForPositionOrZoneRequired = false;

        // Internal state
        private bool portValid = false;
        /// <summary>
        /// Cleared by zoneComboBox_TextChanged when the user types a zone, and set again by the
        /// Validating handlers or the Zone setter.
        /// </summary>
        private bool zoneValid = false;

        /// <summary>
        /// The accepted position and zone, which can differ from what the combo boxes currently
        /// show until their Validating handlers run.
        /// </summary>
        private string position = "";
        private string zone = "";

        /// <summary>
        /// Filled by TankerPortZoneData.GetPositionAndZone. The code reads its keys as positions
        /// and the values at the same index as their zones. positionComboBox items are added from
        /// the keys in index order, so an item index is also an index into this list.
        /// </summary>
        private SortedList positionAndZoneList = new SortedList();

        /// <summary>
        /// Reset to true at the end of every position validation; both refill branches in
        /// positionComboBox_Validating depend on it being true.
        /// </summary>
        private bool validatePosition = true;
        private bool zoneInternalUpdate = false;
        private bool bWildCardSetOnPopulate = false;

	    protected override void Dispose( bool disposing )
	    {
		    if( disposing && (components != null) )
		    {
			    components.Dispose();
		    }
		    base.Dispose( disposing );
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

        /// <summary>
        /// Sets the zone lookup reference to TankerZone and turns on Prefill before the control is
        /// shown.
        /// </summary>
        public PortZone()
        {
            InitializeComponent();

            zoneComboBox.LookupRef = (int)LookupRef.TankerZone;
            zoneComboBox.Prefill = true;
        }

        /// <summary>
        /// Creating the handle is the point where Initialise runs, so the DeltaField mapping
        /// depends on FieldId and logon being set before the control is first displayed.
        /// </summary>
        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);

            Initialise();
        }

        public void ResetAndPrefill()
        {
            zoneComboBox.ResetAndPrefill();
        }

        /// <summary>
        /// Checks the flags in order, so only the first flag that is set applies. In the default
        /// zone-required mode, an empty position with a valid, non-empty zone passes, as does a
        /// valid position with a valid zone. In the either-or mode, a typed zone that is not valid
        /// fails even when the position is valid. If no flag is set, the result is false.
        /// </summary>
        private bool PortZoneCombinationValid
        {
            get
            {
                if (ValidateForZoneRequired)
                {
                    if ((zoneValid) && ((portValid == true) || (string.IsNullOrEmpty(positionComboBox.Text.Trim()) == true)) && (string.IsNullOrEmpty(zoneComboBox.Text.Trim()) == false))
                        return true;
                    else
                        return false;
                }
                else if (ValidateForPositionAndZoneRequired)
                {
                    if ((portValid == true) && (zoneValid == true))
                        return true;
                    else
                        return false;
                }
                else if (ValidateForPositionOrZoneRequired)
                {
                    if ((string.IsNullOrEmpty(zoneComboBox.Text.Trim()) == false) && (zoneValid == false))
                        return false;

                    if ((portValid == true) || (zoneValid == true))
                        return true;
                    else
                        return false;
                }
                else
                    return false;
            }
        }

        #region Properties ----------------------------
        [Browsable(true),
        DefaultValue(true)]
        public bool ValidateForZoneRequired
        {
            get { return validateForZoneRequired; }
            set { validateForZoneRequired = value; }
        }

        [Browsable(true),
        DefaultValue(false)]
        public bool ValidateForPositionAndZoneRequired
        {
            get { return validateForPositionAndZoneRequired; }
            set { validateForPositionAndZoneRequired = value; }
        }

        [Browsable(true),
        DefaultValue(false)]
        public bool ValidateForPositionOrZoneRequired
        {
            get { return validateForPositionOrZoneRequired; }
            set { validateForPositionOrZoneRequired = value; }
        }

        [Browsable(true)]
        [DefaultValue(0)]
        [Category("IDeltaField")]
        [Description("Maps the control to an entry the DeltaField table")]
        public int FieldId
        {
            get { return deltaFieldId; }
            set { deltaFieldId = value; }
        }

        [Browsable(false)]
        public int FieldSize
        {
            // Reads deltaFieldInfo, which only Initialise creates, and only when logon is
            // established and FieldId is non-zero; before that the field is null.
            get { return deltaFieldInfo.FieldSize; }
        }

        [Browsable(false)]
        public int HelpContext
        {
            get { return 0; }
        }

        [Browsable(false)]
        public bool IsEmpty
        {
            // Uses the same flag order as PortZoneCombinationValid. For example, in the default
            // mode an empty zone counts as empty even when a position is typed.
            get
            {
                if (ValidateForZoneRequired)
                {
                    if (string.IsNullOrEmpty(zoneComboBox.Text.Trim()))
                        return true;
                    else
                        return false;
                }
                else if (ValidateForPositionAndZoneRequired)
                {
                    if (string.IsNullOrEmpty(positionComboBox.Text.Trim()) || string.IsNullOrEmpty(zoneComboBox.Text.Trim()))
                        return true;
                    else
                        return false;
                }
                else if (ValidateForPositionOrZoneRequired)
                {
                    if (string.IsNullOrEmpty(positionComboBox.Text.Trim()) && string.IsNullOrEmpty(zoneComboBox.Text.Trim()))
                        return true;
                }
                return false;
            }
        }

        [Category("Behavior")]
        [Description("Can the control be empty?")]
        [DefaultValue(false)]
        public bool EmptyAllowed
        {
            get { return isEmptyAllowed; }
            set { isEmptyAllowed = value; }
        }
        #endregion

        /// <summary>
        /// Builds the DeltaField entry for FieldId. It does nothing at design time or before logon,
        /// which leaves deltaFieldInfo null.
        /// </summary>
        public void Initialise()
        {
            // Only load of allowed once Logon established and populated deltaFieldId via design
            if (Logon.Established && FieldId != 0 /* i.e. UI not in design mode */)
            {
                deltaFieldInfo = new Zenvedex.nTier.VOps.Client.Data.DeltaField(FieldId);
                deltaFieldId = FieldId;
            }
        }

        /// <summary>
        /// Both the mandatory rule and the flag-selected combination rule must pass.
        /// </summary>
        public bool Valid
        {
            get
            {
                if (MandatorySatisfied == true && PortZoneCombinationValid == true)
                    return true;
                else
                    return false;
            }
        }

        public bool MandatorySatisfied
        {
            get
            {
                // Empty input is acceptable only when EmptyAllowed is set; otherwise IsEmpty must
                // be false.
                if (EmptyAllowed == true || IsEmpty == false)
                    return true;
                else
                    return false;
            }
        }

        [Category("Behavior")]
        [DefaultValue(WildCardTable.VesselPort)]
        [Description("A port name/position")]
        [Browsable(true)]
        public string Position
        {
            get { return position; }
            set
            {
                position = value;

                // positionComboBox's Text property not current version.
                positionComboBox.Text = position;

                // A value set in code is marked valid without checking it against the lookup list.
                portValid = true;
            }
        }

    	[Category("Behavior")]
        [DefaultValue("")]
        [Description("A shipping zone")]
        [Browsable(true)]
        public string Zone
        {
            get { return zone; }
            set 
            {
                // The flag stops zoneComboBox_TextChanged from clearing zoneValid while the text
                // is assigned below.
                zoneInternalUpdate = true;
                zone = value;

                // zoneComboBox's Text property not current version.
                zoneComboBox.Text = zone;

                zoneValid = true;
                zoneInternalUpdate = false;
            }
        }

		[Category("Behavior")]
        [Browsable(true)]
		[DefaultValue(WildCardTable.VesselPort)]
        [Description("Zenvedex table to use for wild card position searches")]
		public WildCardTable TableForWildCardSearch
        {
			get { return wildCardTable; } 
			set { wildCardTable = value; }
        }

        [Browsable(false)]
        public override string Text 
		{
			// Joins the two box texts with a space and trims, so position "ABC" with no zone gives
			// "ABC".
			get { return (positionComboBox.Text + " " + zoneComboBox.Text).Trim(); }
		}

        [Browsable(false)]
        public SqlConnection SqlConnection
        {
            get 
            {
                return connection;
            }
            set 
            {
				connection = value;
            }
        }

        [Browsable(false)]
        public bool WildCardSetOnPopulate
        {
            get
            {
                return bWildCardSetOnPopulate;
            }
            set
            {
                bWildCardSetOnPopulate = value;
            }
        }

        /// <summary>
        /// Raises zoneInternalUpdate for the whole handler so that changing the selection does not
        /// mark the zone invalid.
        /// </summary>
        private void zoneComboBox_Enter(object sender, EventArgs e)
        {
            zoneInternalUpdate = true;

            // Initialise the zone lookup once the logon has been established
            if (Logon.Established && controlInitialised == false)
            {
                zoneComboBox.InitLookupRef((int)LookupRef.TankerZone);
                controlInitialised = true;
            }

            // FindStringExact returns -1 when the stored zone is not in the list, which leaves
            // nothing selected.
            if (string.IsNullOrEmpty(zone) == false)
                zoneComboBox.SelectedIndex = zoneComboBox.FindStringExact(zone);
            else
                zoneComboBox.SelectedIndex = -1;

            zoneInternalUpdate = false;
        }

        private void PortZone_Resize(object sender, EventArgs e)
        {
            // The height follows the position box. Width example: at the default 291 pixels the
            // zone box gets 65 and the position box gets 291 - 65 - 6 = 220.
            this.Height = positionComboBox.Height;

            zoneComboBox.Width = 65;                                // Size of "BA Barge""
            positionComboBox.Width = this.Width - zoneComboBox.Width - /* Padding */ 3 - 3;    // Remainder for port minus padding of 3 either side
        }

        protected override void OnValidating(CancelEventArgs e)
        {
            base.OnValidating(e);
        }

        private void positionComboBox_Validating(object sender, CancelEventArgs e)
        {
            // Trimmed text is used for the list match, but the database query below is given the
            // untrimmed text.
            string enteredText = positionComboBox.Text.Trim();

            PortZoneData tankerPZ = new TankerPortZoneData();

            int index = -1;
            // Looks for an exact, case-sensitive match among the current drop-down items; a match
            // means the item was loaded earlier from positionAndZoneList.
            for (int j = 0; j < positionComboBox.Properties.Items.Count; j++)
            {
                if (positionComboBox.Properties.Items[j].ToString().Equals(enteredText))
                {
                    index = j;
                    break;
                }
            }

            // Deals with case where it's not already on the combo box list i.e. query of DB reconstructs table.
            if (index == -1)
            {
                // Refills positionAndZoneList from the database using the typed text, a trailing
                // "=" included, and rebuilds the drop-down from its keys.
                tankerPZ.GetPositionAndZone(positionComboBox.Text, positionAndZoneList, wildCardTable, connection);

                positionComboBox.Properties.Items.Clear();

                if (validatePosition == true)
                {
                    // Choice of:
                    //  No wild card search,ie starts with <.datafieldId/position>
                    //  Wild card search, ie starts with <.datafieldId/position>= 
                    positionComboBox.Properties.BeginUpdate();
                    try
                    {
                        for (int i = 0; i < positionAndZoneList.Count; i++)
                            positionComboBox.Properties.Items.Add(positionAndZoneList.GetKey(i).ToString());
                    }
                    finally
                    {
                        positionComboBox.Properties.EndUpdate();
                    }
                }

                // A single match is accepted at once: its zone is taken from the list and focus
                // moves to the zone box.
                if (positionAndZoneList.Count == 1 && validatePosition == true)
                {
                    position = positionAndZoneList.GetKey(0).ToString();

                    positionComboBox.SelectedIndex = 0;
                    zone = positionAndZoneList.GetByIndex(0).ToString();
                    zoneComboBox.Focus();

                    portValid = true;
                    zoneValid = true;
                }
                else if (positionAndZoneList.Count > 1)
                {
                    // Several matches keep focus in the position box and open the drop-down. The
                    // first entry is preselected unless the text ends with "=".
                    e.Cancel = true;

                    if (positionComboBox.Text.EndsWith("=") == false)
                        positionComboBox.SelectedIndex = 0;

                    positionComboBox.ShowPopup();
                }
                else
                {
                    // No match: the typed text is accepted as the position with an empty zone, and
                    // both are marked valid.
                    position = positionComboBox.Text.Trim();
                    zone = string.Empty;

                    portValid = true;
                    zoneValid = true;

                    positionComboBox.SelectedIndex = -1;
                }
            }
            else
            {
                // Uses the matched item index directly in positionAndZoneList, which relies on the
                // items having been filled from the list in key order.
                position = positionAndZoneList.GetKey(index).ToString();
                zone = positionAndZoneList.GetByIndex(index).ToString();

                portValid = true;
                zoneValid = true;
            }

            // Reached when the box is empty while a position is still held. Both values and the
            // zone selection are cleared, the zone change is shielded from TextChanged, and both
            // flags are set false.
            if (string.IsNullOrEmpty(enteredText) && string.Compare(enteredText, position, ignoreCase: true, culture: CultureInfo.InvariantCulture) != 0)
            {
                position = string.Empty;
                zone = string.Empty;
                zoneInternalUpdate = true;
                zoneComboBox.SelectedIndex = -1;
                zoneInternalUpdate = false;

                portValid = false;
                zoneValid = false;
            }

            validatePosition = true;
        }

        private void zoneComboBox_Validating(object sender, CancelEventArgs e)
        {
            // The zone is valid only when it matches, ignoring case, the zone stored for the
            // selected position. For example, if "ABC" maps to "XY", then typing "xy" passes.
            if
            (
                zoneComboBox.SelectedIndex != -1
                &&
                positionComboBox.SelectedIndex != -1
                &&
                string.Compare(zoneComboBox.Text.Trim(), positionAndZoneList.GetByIndex(positionComboBox.SelectedIndex).ToString(), ignoreCase: true) == 0
            )
            {
                zone = zoneComboBox.Text.Trim();
                zoneValid = true;
            }
            else if (positionComboBox.SelectedIndex == -1)
            {
                /*
                 * Both port and zone are validated against the master list in positionComboBox_Validating.
                 * If the zone were marked invalid here whenever an unlisted zone is typed, this situation could
                 * not be distinguished from a valid position followed by a valid zone, which would then stop
                 * the record from being saved.
                 */
                zone = zoneComboBox.Text.Trim();
                // No position is selected here, so both flags are set true and the typed zone is
                // kept as it stands.
                portValid = true;
                zoneValid = true;
            }
            else
            {
                // A position is selected, but the zone does not match its listed zone.
                zone = zoneComboBox.Text.Trim();
                zoneValid = false;
            }
        }

        private void positionComboBox_KeyUp(object sender, KeyEventArgs e)
        {

            // The first character typed, other than Backspace, starts a fresh database lookup and
            // opens the list.
            if (positionComboBox.Text.Length == 1 && e.KeyCode != Keys.Back)
            {
                positionComboBox.Properties.AutoComplete = false;
                PopulatePositionComboBox();
                positionComboBox.ShowPopup();
            }
            else if (positionComboBox.Text.Length > 0
                     && positionComboBox.Text.Length == positionComboBox.SelectedText.Length + 1
                     && positionComboBox.SelectionStart == 1)
            {
                positionComboBox.Properties.AutoComplete = false;
                PopulatePositionComboBox();
                positionComboBox.ShowPopup();
            }

            // Clearing the text also empties the drop-down, so the next character triggers a new
            // lookup.
            if (positionComboBox.Text.Length == 0)
            {
                positionComboBox.Properties.AutoComplete = false;
                positionComboBox.Properties.Items.Clear();
            }
        }

        private void PopulatePositionComboBox()
        {
            if (positionComboBox.Text.Length >= 1)
            {
                string enteredText;
                // Only the first character drives the query; any longer text is cut back to it
                // before the lookup.
                enteredText = positionComboBox.Text[0].ToString();

                PortZoneData tankerPZ = new TankerPortZoneData();

                // If the user presses a normal key we strip out all text following
                if (positionComboBox.Text.Length > 1)
                {
                    positionComboBox.Text = enteredText;
                }

                // An "=" on its own does not query the database. With WildCardSetOnPopulate set,
                // the first character is sent with "=" appended.
                if (enteredText != "=")
                {
                    if (WildCardSetOnPopulate == true)
                    {
                        tankerPZ.GetPositionAndZone(enteredText + "=", positionAndZoneList, wildCardTable, connection);
                    }
                    else
                    {
                        tankerPZ.GetPositionAndZone(enteredText, positionAndZoneList, wildCardTable, connection);
                    }

                    positionComboBox.Properties.Items.Clear();
                    // Autocomplete stays off while the items are replaced and is turned back on
                    // after EndUpdate.
                    positionComboBox.Properties.AutoComplete = false;

                    // Choice of:
                    //  No wild card search,ie starts with <.datafieldId/position>
                    //  Wild card search, ie starts with <.datafieldId/position>= 
                    positionComboBox.Properties.BeginUpdate();
                    try
                    {
                        for (int i = 0; i < positionAndZoneList.Count; i++)
                            positionComboBox.Properties.Items.Add(positionAndZoneList.GetKey(i).ToString());
                    }
                    finally
                    {
                        positionComboBox.Properties.EndUpdate();
                    }

                    positionComboBox.Properties.AutoComplete = true;
                }
            }

            // Places the selection start after the last character so that typing goes on from the
            // end.
            positionComboBox.Select(positionComboBox.Text.Length, 1);
        }


        #region C1 Specific methods.

        public string C1EditorFormat(object value, string mask)
        {
            // Casts the cell value to string without formatting; the mask is ignored.
            return (string)value;
        }

        public System.Drawing.Design.UITypeEditorEditStyle C1EditorGetStyle()
        {
            return System.Drawing.Design.UITypeEditorEditStyle.None;
        }

        public object C1EditorGetValue()
        {
            // Produces "position (zone)", the form that C1EditorInitialize parses back. For
            // example, Position "ABC" with Zone "XY" gives "ABC (XY)".
            return this.Position + " (" + this.Zone + ")";
        }

        public void C1EditorInitialize(object value, IDictionary editorAttributes)
        {
            if (value != null)
            {
                // The greedy first group takes everything before the last " (" that is followed by
                // ")" at the end, so "ABC (XY)" gives "ABC" and "XY", and "ABC ()" gives an empty
                // zone.
                string lRegExString = @"(.+) \((.*)\)";
                Regex rx = new Regex(lRegExString);
                Match match = rx.Match((string)value);

                if (match.Success)
                {
                    // Setting the values through the properties also updates both boxes and marks
                    // both values valid.
                    this.Position = match.Groups[1].ToString();
                    this.Zone = match.Groups[2].ToString();
                }
                else
                {
                    // Text that does not match the pattern, such as a bare "ABC", clears both
                    // values instead of keeping a partial one.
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

        public bool C1EditorKeyDownFinishEdit(KeyEventArgs e)
        {
            // Tab ends the edit only from the zone box, so a Tab in the position box moves on to
            // the zone box within the control.
            if ((e.KeyCode == Keys.Tab) && (this.zoneComboBox.ContainsFocus == true))
            {
                return true;
            }
            else if ((e.KeyCode == Keys.Return) || (e.KeyCode == Keys.Return))
            {
                return true;
            }
            else if (e.KeyCode == Keys.Escape)
            {
                return true;
            }

            return false;
        }

        public void C1EditorUpdateBounds(Rectangle rc)
        {
            // Copies the grid cell rectangle onto the control; the Resize handler then resets the
            // height to the position box height and splits the width between the boxes.
            this.Top = rc.Top;
            this.Left = rc.Left;
            this.Height = rc.Height;
            this.Width = rc.Width;
        }

        public bool C1EditorValueIsValid()
        {
            // Returns true regardless of state, so grid edits are accepted without using the Valid
            // property.
            return true;
        }

        #endregion

        private void zoneComboBox_TextChanged(object sender, EventArgs e)
        {
            // A non-empty zone typed by the user is marked invalid until zoneComboBox_Validating
            // checks it; text set with zoneInternalUpdate raised is skipped.
            if (zoneInternalUpdate == false && zoneComboBox.Text != string.Empty)
            {
                zoneValid = false;
            }
        }
    }
}
