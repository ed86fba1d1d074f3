/*
 * Composite editor for a numeric range with a unit: two decimal boxes for the lower and upper
 * bounds, a dash label, and a unit combo box. It can be placed on a form or embedded as a FlexGrid
 * cell editor. The RangeType property chooses which field ids the three child controls map to and
 * what filter the unit list uses. The list is refilled only once a logon is established.
 * Range_Resize lays out the children, and the grid positions the control through
 * C1EditorUpdateBounds, which changes its size.
 */
using System;
using Zenvedex.UI.Controls.Tools;
using C1.Win.C1FlexGrid;
using System.Windows.Forms;

namespace Zenvedex.UI.Controls
{
    public class Range : UserControl, IDeltaField, IZenvedexControl, IC1EmbeddedEditor
    {
        public Range()
        {
            InitializeComponent();
        }

        #region Events

        /// <summary>
        /// Initialise runs only after the base class has created the window handle.
        /// </summary>
        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);

            Initialise();
        }

        /// <summary>
        /// Runs when focus leaves the upper box and raises it to the lower bound if it is smaller.
        /// For example, min 10 and max 4 sets max to 10. A missing bound is left alone, and the
        /// lower box has no matching check.
        /// </summary>
        private void decimalRangeMax_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            decimal? max = this.decimalRangeMax.Value;
            decimal? min = this.decimalRangeMin.Value;
            if (max < min && max.HasValue && min.HasValue)
                this.decimalRangeMax.Value = this.decimalRangeMin.Value;
        }

        /// <summary>
        /// Fixes the unit box at 50 and the dash label at 13, then splits what is left, minus 10
        /// pixels of gaps, evenly between the two decimal boxes. For example, at width 200 each box
        /// gets (200-50-13-10)/2 = 63. With the label at 26, the upper box starts at 41 and the
        /// unit box at 110.
        /// </summary>
        private void Range_Resize(object sender, EventArgs e)
        {

            this.zenvedexComboboxRangeUnit.Width = 50;
            this.label1.Width = 13;
           this.decimalRangeMin.Left = 0;
            // Integer division drops any odd pixel. The decimal boxes' MinimumSize of 26 and
            // MaximumSize of 100 can override the computed width.
            this.decimalRangeMin.Width = (this.Width - this.zenvedexComboboxRangeUnit.Width - this.label1.Width - 10) / 2;
            this.decimalRangeMax.Width = this.decimalRangeMin.Width;

            // The label's Left is not set here, so the upper box is placed from wherever the label
            // currently sits.
            this.decimalRangeMax.Left = this.label1.Left + this.label1.Width + 2;
            this.zenvedexComboboxRangeUnit.Left = this.decimalRangeMax.Left + this.decimalRangeMax.Width + 6;
        }

        #endregion Events
        #region Private Fields

        private bool isEmptyAllowed;
        /// <summary>
        /// Read only by FieldSize, which reports -1 while this is null.
        /// </summary>
        private Zenvedex.Data.DeltaField deltaFieldInfo;
        private int deltaFieldId;
        private RangeTypes rangeType;

        #endregion Private Fields
        #region Properties

        public int DecimalPlaces
        {
            get { return decimalRangeMin.DecimalPlaces; }
            // Switches both boxes to the "N" format before setting the places, and the getter
            // reports only the lower box.
            set
            {
                this.decimalRangeMax.Format = "N";
                this.decimalRangeMin.Format = "N";
                decimalRangeMin.DecimalPlaces = value;
                decimalRangeMax.DecimalPlaces = value;
            }
        }

        public decimal? MinRange
        {
            get { return decimalRangeMin.Value; }
            set { decimalRangeMin.Value = value; }
        }

        public decimal? MaxRange
        {
            get { return decimalRangeMax.Value; }
            set { decimalRangeMax.Value = value; }
        }

        [System.ComponentModel.Browsable(false)]
        public string RangeUnit
        {
            get { return this.zenvedexComboboxRangeUnit.Text; }
            set { this.zenvedexComboboxRangeUnit.Text = value; }
        }

        #endregion Properties

        #region IDeltaField
        [System.ComponentModel.Category("IDeltaField")]
        [System.ComponentModel.DefaultValue(0)]
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Description("Maps the control to an entry the DeltaField table")]
        public int FieldId
        {
            get { return this.deltaFieldId; }
            set { deltaFieldId = value; }
        }

        [System.ComponentModel.Browsable(false)]
        public int FieldSize
        {
            get { return deltaFieldInfo == null ? -1 : deltaFieldInfo.FieldSize; }
        }

        [System.ComponentModel.Browsable(false)]
        public int HelpContext
        {
            get { return 0; }
        }

        [System.ComponentModel.Browsable(false)]
        public bool Valid
        {
            // Valid only when all three child controls report valid.
            get { return this.decimalRangeMin.Valid  && 
                         this.decimalRangeMax.Valid  && 
                         this.zenvedexComboboxRangeUnit.Valid; }
        }

        public override string Text
        {
            get
            {
                // Joins lower, upper and unit with single spaces, so 1, 5 and X give "1 5 X". An
                // empty part leaves a double space.
                return this.decimalRangeMin.Text + " " + this.decimalRangeMax.Text + " " + this.zenvedexComboboxRangeUnit.Text;
            }
        }
        #endregion IDeltaField

        #region IC1IDeltaField

        public string C1EditorFormat(object value, string mask)
        {
            // Casts rather than converts, so the grid is expected to hand over a string.
            return (string)value;
        }

        public System.Drawing.Design.UITypeEditorEditStyle C1EditorGetStyle()
        {
            // Reports a drop-down style only while the unit list is actually open.
            if (this.zenvedexComboboxRangeUnit.DroppedDown)
                return System.Drawing.Design.UITypeEditorEditStyle.DropDown;
            else
                return System.Drawing.Design.UITypeEditorEditStyle.None;
        }

        public object C1EditorGetValue()
        {
            return this.Text;
        }

        public void C1EditorInitialize(object value, System.Collections.IDictionary editorAttributes)
        {
            this.Text = Convert.ToString(value);
            this.ResetAndPrefill();
        }

        /// <summary>
        /// Tab ends the edit only from the unit box, which is last in tab order. Return ends it
        /// only while the unit list is closed, so Enter can pick an item. Escape always ends it.
        /// </summary>
        public bool C1EditorKeyDownFinishEdit(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Tab && zenvedexComboboxRangeUnit.ContainsFocus)
                return true;

            if ((e.KeyCode == Keys.Return || e.KeyCode == Keys.Return) && !this.zenvedexComboboxRangeUnit.DroppedDown)
                return true;

            if (e.KeyCode == Keys.Escape)
                return true;

            return false;
        }

        /// <summary>
        /// The grid passes the cell rectangle, and setting Width raises Resize, which lays out the
        /// children again.
        /// </summary>
        public void C1EditorUpdateBounds(System.Drawing.Rectangle rc)
        {
            Top = rc.Top;
            Left = rc.Left;
            Height = rc.Height;
            Width = rc.Width;
        }

        public bool C1EditorValueIsValid()
        {
            return true;
        }

        #endregion IC1IDeltaField

        #region Public Methods

        public void Initialise()
        {

        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Refills the unit list only when a logon is established, so the control can be created
        /// and laid out without a connection.
        /// </summary>
        public void ResetAndPrefill()
        {
            if (Zenvedex.Database.Logon.Logon.Established)
                zenvedexComboboxRangeUnit.ResetAndPrefill();
        }

        #endregion Public Methods

        [System.ComponentModel.DefaultValue(false)]
        [System.ComponentModel.Category("Behavior")]
        [System.ComponentModel.Description("Can the control be empty?")]
        public bool EmptyAllowed
        {
            get { return isEmptyAllowed; }
            set { isEmptyAllowed = value; }
        }

        [System.ComponentModel.Browsable(false)]
        public bool IsEmpty
        {
            get
            {
                // Empty if any one of the three parts has no text, so a range with no unit counts
                // as empty.
                return string.IsNullOrEmpty(this.decimalRangeMin.Text) ||
                        string.IsNullOrEmpty(this.decimalRangeMax.Text) ||
                        string.IsNullOrEmpty(this.zenvedexComboboxRangeUnit.Text);
            }
        }


        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Category("Data")]
        [System.ComponentModel.Description("Is this a duration or tonnage control?")]
        public RangeTypes RangeType
        {
            get { return rangeType; }
            set
            {
                // The unit text is saved first because refilling or clearing the list below can
                // change it. It is written back at the end.
                string unit = this.zenvedexComboboxRangeUnit.Text;
                rangeType = value;
                switch (value)
                {
                    // The three tonnage types share the same field ids and differ only in the
                    // filter passed to the unit list.
                    case RangeTypes.TankTonnage:
                        decimalRangeMin.FieldId = 62003;
                        decimalRangeMax.FieldId = 62003;
                        zenvedexComboboxRangeUnit.FieldId = 62004;
                        zenvedexComboboxRangeUnit.Parameter1 = "'Tanker'";
                        break;
                    case RangeTypes.DryTonnage:
                        decimalRangeMin.FieldId = 62003;
                        decimalRangeMax.FieldId = 62003;
                        zenvedexComboboxRangeUnit.FieldId = 62004;
                        zenvedexComboboxRangeUnit.Parameter1 = "'Dry'";
                        break;
                    case RangeTypes.GasTonnage:
                        decimalRangeMin.FieldId = 62003;
                        decimalRangeMax.FieldId = 62003;
                        zenvedexComboboxRangeUnit.FieldId = 62004;
                        zenvedexComboboxRangeUnit.Parameter1 = "'Gas'";
                        break;
                    // Duration is the only type with different field ids for the lower and upper
                    // boxes.
                    case RangeTypes.Duration:
                        decimalRangeMin.FieldId = 67045;
                        decimalRangeMax.FieldId = 67044;
                        zenvedexComboboxRangeUnit.FieldId = 67046;
                        zenvedexComboboxRangeUnit.Parameter1 = null;
                        break;
                    default:
                        decimalRangeMin.FieldId = 0;
                        decimalRangeMax.FieldId = 0;
                        zenvedexComboboxRangeUnit.FieldId = 0;
                        zenvedexComboboxRangeUnit.Parameter1 = null;
                        break;
                }

                // None clears the unit list instead of refilling it. Every other type requeries,
                // but only once a logon exists.
                if (value != RangeTypes.None)
                    ResetAndPrefill();
                else
                    zenvedexComboboxRangeUnit.Items.Clear();

                this.zenvedexComboboxRangeUnit.Text = unit;

            }
        }
        /// <summary>
        /// None is the field's default, so a new control has no field ids assigned by this property
        /// until RangeType is set.
        /// </summary>
        public enum RangeTypes { None, Duration, TankTonnage, DryTonnage, GasTonnage }

        #region Component Designer generated code

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label label1;
        protected Decimal decimalRangeMax;
        protected Decimal decimalRangeMin;
        protected ComboBox zenvedexComboboxRangeUnit;

        /// <summary>
        /// Tab order runs lower, upper, unit. Only the upper box has a Validating handler, and
        /// Resize is wired so Range_Resize runs on every size change.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.decimalRangeMax = new Decimal();
            this.decimalRangeMin = new Decimal();
            this.zenvedexComboboxRangeUnit = new ComboBox();
            ((System.ComponentModel.ISupportInitialize)(this.decimalRangeMax.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.decimalRangeMin.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.zenvedexComboboxRangeUnit.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.label1.Location = new System.Drawing.Point(26, 3);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(13, 16);
            this.label1.TabIndex = 7;
            this.label1.Text = " -";
            // 
            // decimalRangeMax
            // 
            this.decimalRangeMax.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.decimalRangeMax.DecimalPlaces = 3;
            this.decimalRangeMax.EditValue = "";
            this.decimalRangeMax.Location = new System.Drawing.Point(39, 0);
            this.decimalRangeMax.MaximumSize = new System.Drawing.Size(100, 21);
            this.decimalRangeMax.MaxLength = 0;
            this.decimalRangeMax.MinimumSize = new System.Drawing.Size(26, 21);
            this.decimalRangeMax.Name = "decimalRangeMax";
            this.decimalRangeMax.Properties.Appearance.Options.UseTextOptions = true;
            this.decimalRangeMax.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.decimalRangeMax.Size = new System.Drawing.Size(26, 20);
            this.decimalRangeMax.TabIndex = 5;
            this.decimalRangeMax.Value = null;
            this.decimalRangeMax.Validating += new System.ComponentModel.CancelEventHandler(this.decimalRangeMax_Validating);
            // 
            // decimalRangeMin
            // 
            this.decimalRangeMin.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.decimalRangeMin.DecimalPlaces = 3;
            this.decimalRangeMin.EditValue = "";
            this.decimalRangeMin.Location = new System.Drawing.Point(0, 0);
            this.decimalRangeMin.MaximumSize = new System.Drawing.Size(100, 21);
            this.decimalRangeMin.MaxLength = 0;
            this.decimalRangeMin.MinimumSize = new System.Drawing.Size(26, 21);
            this.decimalRangeMin.Name = "decimalRangeMin";
            this.decimalRangeMin.Properties.Appearance.Options.UseTextOptions = true;
            this.decimalRangeMin.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.decimalRangeMin.Size = new System.Drawing.Size(26, 20);
            this.decimalRangeMin.TabIndex = 4;
            this.decimalRangeMin.Value = null;
            // 
            // zenvedexComboboxRangeUnit
            // 
            this.zenvedexComboboxRangeUnit.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.zenvedexComboboxRangeUnit.Editable = false;
            this.zenvedexComboboxRangeUnit.Location = new System.Drawing.Point(71, 0);
            this.zenvedexComboboxRangeUnit.MaxLength = 0;
            this.zenvedexComboboxRangeUnit.Name = "zenvedexComboboxRangeUnit";
            this.zenvedexComboboxRangeUnit.Parameter1 = null;
            this.zenvedexComboboxRangeUnit.Parameter2 = null;
            this.zenvedexComboboxRangeUnit.Parameter3 = null;
            this.zenvedexComboboxRangeUnit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            this.zenvedexComboboxRangeUnit.Size = new System.Drawing.Size(50, 20);
            this.zenvedexComboboxRangeUnit.SqlConnection = null;
            this.zenvedexComboboxRangeUnit.TabIndex = 6;
            this.zenvedexComboboxRangeUnit.UseZeroAsValidCodeValue = false;
            this.zenvedexComboboxRangeUnit.ValidateAgainstList = true;
            // 
            // Range
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.decimalRangeMax);
            this.Controls.Add(this.decimalRangeMin);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.zenvedexComboboxRangeUnit);
            this.MinimumSize = new System.Drawing.Size(121, 21);
            this.Name = "Range";
            this.Size = new System.Drawing.Size(121, 21);
            this.Resize += new System.EventHandler(this.Range_Resize);
            ((System.ComponentModel.ISupportInitialize)(this.decimalRangeMax.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.decimalRangeMin.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.zenvedexComboboxRangeUnit.Properties)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
