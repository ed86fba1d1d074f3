/*
 * Combines an amount box, a unit list, a percent label and a terms list into one variance editor
 * that can also be embedded as a FlexGrid cell editor. Setting VarType rearranges the layout,
 * picks the lookup references and delta field ids for each child, shows either the unit list or
 * the percent label, and then refills the lists. The grid drives the editor through the
 * IC1EmbeddedEditor methods: it initialises the editor with a value, sizes it to the cell, asks
 * which keys end editing, and reads back the combined text. ResetAndPrefill reloads the lists only
 * after a logon is established.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Drawing;

using C1.Win.C1FlexGrid;

using Zenvedex.Database.Logon;
using Zenvedex.Database;
using Zenvedex.UI.Controls.Tools;
using Zenvedex.Data;

namespace Zenvedex.UI.Controls
{
    /// <summary>
    /// Variance
    /// </summary>
    public partial class Variance : UserControl, IDeltaField, IZenvedexControl, IC1EmbeddedEditor
    {
        #region Enums

        /// <summary>
        /// LookupRef for parameters
        /// </summary>
        public enum LookupRef
        {
            /// <summary>
            /// zero / none
            /// </summary>
            None = 0,
            /// <summary>
            /// Duration
            /// </summary>
            Duration = 137,
            /// <summary>
            /// Tonnage
            /// </summary>
            Tonnage = 184
        }

        #endregion

        #region Constructors

        public Variance()
        {
            InitializeComponent();
        }

        #endregion

        #region Events

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);

            this.Initialise();
        }

        /// <summary>
        /// Locks the control height to the terms list height and stretches the amount box to match,
        /// so a height set from outside, including one from C1EditorUpdateBounds, is replaced.
        /// </summary>
        private void Variance_Resize(object sender, EventArgs e)
        {
            this.Height = this.zenveDexComboBoxVarType.Height;

            this.decimalRangeVar.Height = this.Height;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Returns or sets the edit value
        /// </summary>
        public decimal? Var
        {
            get
            {
                return this.decimalRangeVar.Value;
            }
            set
            {
                this.decimalRangeVar.Value = value;
            }
        }

        [Browsable(false)]
        public string VarUnit
        {
            get
            {
                return (this.zenvedexComboboxVarUnit.Text);
            }
            set
            {
                this.zenvedexComboboxVarUnit.Text = value;
            }
        }

        public string VarTerms
        {
            get { return this.zenveDexComboBoxVarType.Text; }
            set { this.zenveDexComboBoxVarType.Text = value; }
        }

        [Category("IDeltaField")]
        [Browsable(true)]
        [Description("Maps the control to an entry the DeltaField table")]
        [DefaultValue(0)]
        public int FieldId
        {
            get
            {
                return this.deltaFieldId;
            }
            set
            {
                this.deltaFieldId = value;
            }
        }

        [Browsable(false)]
        public int FieldSize
        {
            get { return this.deltaFieldInfo.FieldSize; }
        }

        [Browsable(false)]
        public int HelpContext
        {
            get { return 0; }
        }

        [Browsable(false)]
        public bool Valid
        {
            // True only when the amount, unit and terms controls all report valid; the unit list
            // is checked even while it is hidden in tonnage mode.
            get
            {
                return this.decimalRangeVar.Valid &&
                    this.zenvedexComboboxVarUnit.Valid &&
                    this.zenveDexComboBoxVarType.Valid;
            }
        }

        public override string Text
        {
            get
            {
                // Joins the amount, unit and terms texts with single spaces; e.g. amount "5", unit
                // "d" and terms "x" give "5 d x". An empty part still leaves its separator, giving
                // two adjacent spaces.
                return this.decimalRangeVar.Text + " " +
                    this.zenvedexComboboxVarUnit.Text + " " +
                    this.zenveDexComboBoxVarType.Text;
            }
        }

        #endregion

        #region IC1EmbeddedEditor Members

        public string C1EditorFormat(object value, string mask)
        {
            return (string)value;
        }

        public UITypeEditorEditStyle C1EditorGetStyle()
        {
            // Reports a drop-down style to the grid only while the unit list is open; otherwise it
            // reports none.
            if (this.zenvedexComboboxVarUnit.DroppedDown)
            {
                return UITypeEditorEditStyle.DropDown;
            }
            else
            {
                return UITypeEditorEditStyle.None;
            }
        }

        public object C1EditorGetValue()
        {
            return this.Text;
        }

        public void C1EditorInitialize(object value, System.Collections.IDictionary editorAttributes)
        {
            // Seeds the text from the cell value, then reloads the lists for the current VarType.
            this.Text = Convert.ToString(value);

            this.ResetAndPrefill();
        }

        /// <summary>
        /// Tab ends editing only while focus is in the unit list, Return ends it unless the unit
        /// list is dropped down so the key can pick an item, and Escape always ends it; every other
        /// key stays with the editor.
        /// </summary>
        public bool C1EditorKeyDownFinishEdit(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Tab &&
                this.zenvedexComboboxVarUnit.ContainsFocus)
            {
                return true;
            }

            if ((e.KeyCode == Keys.Return || e.KeyCode == Keys.Return))
            {
                if (!this.zenvedexComboboxVarUnit.DroppedDown)
                {
                    return true;
                }
            }

            if (e.KeyCode == Keys.Escape)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Matches the control to the cell rectangle; setting Height raises Resize, which then
        /// resets the height to the terms list height.
        /// </summary>
        public void C1EditorUpdateBounds(Rectangle rc)
        {
            this.Top = rc.Top;
            this.Left = rc.Left;
            this.Height = rc.Height;
            this.Width = rc.Width;
        }

        public bool C1EditorValueIsValid()
        {
            return true;
        }

        #endregion

        #region IDeltaControlLinker Members

        public void Initialise()
        {
        }

        public void ResetAndPrefill()
        {
            // Without an established logon neither list is refilled. In tonnage mode the unit list
            // is hidden, so only the terms list is refilled.
            if (Logon.Established)
            {
                if (this.VarType != LookupRef.Tonnage)
                {
                    this.zenvedexComboboxVarUnit.ResetAndPrefill();
                }

                this.zenveDexComboBoxVarType.ResetAndPrefill();
            }
        }

        #endregion

        #region Public

        /// <summary>
        /// Can the control be empty?
        /// </summary>
        [DefaultValue(false)]
        [Category("Behavior")]
        [Description("Can the control be empty?")]
        public bool EmptyAllowed
        {
            get
            {
                return this.isEmptyAllowed;
            }
            set
            {
                this.isEmptyAllowed = value;
            }
        }

        [Browsable(false)]
        public bool IsEmpty
        {
            get
            {
                // Empty when the amount or (except for tonnage, whose unit is hidden) the unit text
                // is empty; the terms text is not checked.
                return string.IsNullOrEmpty(this.decimalRangeVar.Text) ||
                    (this.VarType != LookupRef.Tonnage && string.IsNullOrEmpty(this.zenvedexComboboxVarUnit.Text));
            }
        }

        [Browsable(true)]
        [Category("Data")]
        [Description("Is this a duration or tonnage variance?")]
        public LookupRef VarType
        {
            // VarType is not stored separately: it is read back from the unit list's lookup
            // reference, so it reflects whatever value the setter last wrote there.
            get { return (LookupRef)this.zenvedexComboboxVarUnit.LookupRef; }

            set
            {
                //make sure it's within bounds
                this.zenveDexComboBoxVarType.Left = this.zenvedexComboboxVarUnit.Right + 5;
                // The default layout places the terms list 5 pixels right of the unit list and
                // stretches it to the right edge; e.g. with a 256-wide control and the unit list
                // ending at 151, the terms list starts at 156 and is 100 wide. Duration mode keeps
                // this layout.
                this.zenveDexComboBoxVarType.Size = new Size(this.Width - this.zenveDexComboBoxVarType.Left, this.Height);

                if (value == LookupRef.Tonnage)
                {
                    // Tonnage hides the unit list, so the terms list moves to 5 pixels right of
                    // the percent label instead.
                    this.zenveDexComboBoxVarType.Left = this.labelPercent.Right + 5;
                    this.zenveDexComboBoxVarType.Size = new Size(this.Width - this.zenveDexComboBoxVarType.Left, this.Height);

                    // Tonnage gives the unit list the tonnage lookup and the terms list its own
                    // reference, maps the amount and terms to their delta fields, sets the hidden
                    // unit list's field to 0 and takes it out of the tab order.
                    this.zenvedexComboboxVarUnit.LookupRef = (int)LookupRef.Tonnage;
                    this.zenveDexComboBoxVarType.LookupRef = 303;

                    this.decimalRangeVar.FieldId = 67052;
                    this.zenvedexComboboxVarUnit.FieldId = 0;
                    this.zenvedexComboboxVarUnit.Visible = false;
                    this.zenvedexComboboxVarUnit.TabStop = false;

                    this.labelPercent.Visible = true;
                    this.zenveDexComboBoxVarType.FieldId = 67053;
                }
                else if (value == LookupRef.Duration)
                {
                    // Duration clears any unit text, shows the unit list and puts it in the tab
                    // order, hides the percent label, then gives all three children delta fields.
                    this.zenvedexComboboxVarUnit.LookupRef = (int)LookupRef.Duration;
                    this.zenveDexComboBoxVarType.LookupRef = 321;

                    this.decimalRangeVar.FieldId = 67047;
                    this.zenvedexComboboxVarUnit.Text =  string.Empty;
                    this.zenvedexComboboxVarUnit.Visible = true;
                    this.zenvedexComboboxVarUnit.TabStop = true;

                    this.labelPercent.Visible = false;

                    this.zenvedexComboboxVarUnit.FieldId = 67048;
                    this.zenveDexComboBoxVarType.FieldId = 67049;
                }
                else
                {
                    // Any other value clears the lookup references and field ids but leaves
                    // visibility, tab order and text as the previous mode set them.
                    this.zenvedexComboboxVarUnit.LookupRef = (int)LookupRef.None;
                    this.zenveDexComboBoxVarType.LookupRef = (int)LookupRef.None;

                    this.decimalRangeVar.FieldId = 0;
                    this.zenvedexComboboxVarUnit.FieldId = 0;
                    this.zenveDexComboBoxVarType.FieldId = 0;
                }

                // Refills the lists so they match the newly chosen lookup references.
                this.ResetAndPrefill();
            }
        }
        #endregion

        #region Private

        bool isEmptyAllowed;

        #endregion

        #region Private IDeltaControl

        private DeltaField deltaFieldInfo;
        /// <summary>
        /// Backs FieldId, the entry this control maps to in the delta field table.
        /// </summary>
        private int deltaFieldId;
        #endregion
    }
}
