using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using System;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;

namespace Zenvedex.UI.Data {

    /// <summary>
    /// Uses the parent designer so that child controls can be dropped onto the panel at design
    /// time.
    /// </summary>
    [DesignerAttribute("System.Windows.Forms.Design.ParentControlDesigner, System.Design", typeof(IDesigner))]
    public class ZenvedexUserControl : XtraUserControl {
        protected GroupControl groupControlMain;
        private CheckEdit checkEditSelected;

        /// <summary>
        /// Fires when the control has changed its state
        /// </summary>
        public event ControlStateChangeDelegate ControlStateChange;

        /// <summary>
        /// Fires when the Selected state has been changed.
        /// </summary>
        public event EventHandler SelectedChanged;

        public ZenvedexUserControl()
            : base() {
            // Layout stays suspended until the handle exists; OnHandleCreated queues the matching
            // ResumeLayout.
            this.SuspendLayout();
            Init();
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [System.ComponentModel.Browsable(false)]
        [Bindable(BindableSupport.Yes, BindingDirection.TwoWay)]
        virtual public object EditValue { get; set; }

        protected override void OnHandleCreated(EventArgs e) {
            base.OnHandleCreated(e);
            // Queued with BeginInvoke so layout resumes after the handle-creation message has
            // finished.
            BeginInvoke((MethodInvoker)ResumeLayout);
        }

        private bool showGroupBox = true;
        /// <summary>
        /// true to show the group box, otherwise false.
        /// </summary>
        [DefaultValue(true)]
        [Category("Zenvedex")]
        public bool ShowGroupBox {
            get { return showGroupBox; }
            set {
                showGroupBox = value;
                SetGroupControlMainValues();
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Category("Zenvedex")]
        public virtual string Heading {
            get { return groupControlMain.Text; }
            set { SetGroupBoxText(value); }
        }

        private bool selectable;
        /// <summary>
        /// Sets the control to have a selection check box
        /// </summary>
        [
        DefaultValue(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
        Category("Zenvedex")]
        public virtual bool Selectable {
            get { return selectable; }
            set {
                checkEditSelected.Visible = value;
                selectable = value;
                // Applies the heading again so the indent that leaves room for the tick box is
                // added or removed.
                SetGroupBoxText(Heading);
            }
        }

        /// <summary>
        /// Gets or Sets the selected state of the control
        /// </summary>
        [
        DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
        DefaultValue(false),
        Category("Zenvedex")
        ]
        public virtual bool Selected {
            get { return checkEditSelected.Checked; }
            set
            {
                // Setting the same value still raises SelectedChanged, so callers can force the
                // enabled state to be applied again. A changed value raises it through
                // CheckedChanged.
                if (checkEditSelected.Checked != value)
                {
                    checkEditSelected.Checked = value;
                }
                else
                {
                    OnSelectedChanged(new EventArgs());
                }
            }
        }

        [
        DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
        DefaultValue(CheckStyles.Default),
        Category("Appearance")
        ]
        public CheckStyles SelectedStyle {
            get { return checkEditSelected.Properties.CheckStyle; }
            set { checkEditSelected.Properties.CheckStyle = value; }
        }

        /// <summary>
        /// Imitates the CheckedChanged event of a radio botton on a group box
        /// </summary>
        /// <param name="args">The args for the event</param>
        protected virtual void OnControlsStateChanged(ControlStateChangeArgs args) {
            if (ControlStateChange != null) {
                ControlStateChange(this, args);
            }
            if (!args.Handled) {
                foreach (Control c in groupControlMain.Controls) {
                    if (!args.IgnoreControls.Contains(c) && c != checkEditSelected) {
                        c.Enabled = args.Enabled;
                    }
                }
            }
        }

        protected virtual void OnSelectedChanged(EventArgs e) {
            if (SelectedChanged != null) {
                // Passes a new EventArgs, not the one received.
                SelectedChanged(this, new EventArgs());
            }
            ControlStateChangeArgs args = new ControlStateChangeArgs();
            args.Enabled = Selected;
            OnControlsStateChanged(args);
        }

        protected override void OnLoad(EventArgs e) {
            base.OnLoad(e);
            SetGroupBoxText(Heading);
        }

        private void SetGroupBoxText(string value) {
            if (Selectable && value != null) {
                // The four leading spaces keep the caption clear of the tick box placed at (2,2).
                groupControlMain.Text = "    " + value.Trim();
            }
            else if (value != null) {
                groupControlMain.Text = value.Trim();
            }
            else {
                groupControlMain.Text = "";
            }
        }

        private System.Nullable<DevExpress.XtraEditors.Controls.BorderStyles> groupBoxBorder = new Nullable<BorderStyles>(BorderStyles.Default);
        /// <summary>
        /// Keeps the border style while the caption is hidden and puts it back when shown. Hiding
        /// twice in a row keeps the style stored first.
        /// </summary>
        private void SetGroupControlMainValues() {
            groupControlMain.ShowCaption = ShowGroupBox;
            if (!ShowGroupBox) {
                if (groupControlMain.BorderStyle != BorderStyles.NoBorder)
                    groupBoxBorder = new Nullable<BorderStyles>(groupControlMain.BorderStyle);
                groupControlMain.BorderStyle = BorderStyles.NoBorder;
            }
            else {
                if (groupBoxBorder != null) {
                    groupControlMain.BorderStyle = groupBoxBorder.Value;
                }
                groupBoxBorder = null;
            }
        }

        /// <summary>
        /// returns the parent edit value if it is of the type requested. Otherwise check further up the ladder for a parent
        /// edit value that is of the type requested. If none is found, a NullReference exception is thrown.
        /// </summary>
        /// <typeparam name="T">Type to search for.</typeparam>
        /// <returns>the parents EditValue that is of the type specified.</returns>
        protected T GetParentEditValue<T>() {
            for (Control parent = Parent; parent != null; parent = parent.Parent) {
                ZenvedexUserControl userControl = parent as ZenvedexUserControl;
                // The type must match exactly; subclasses of T are skipped.
                if (userControl != null && userControl.EditValue != null && userControl.EditValue.GetType() == typeof(T)) {
                    return (T)userControl.EditValue;
                }
            }
            // Throws NullReferenceException, not returns null, when no ancestor matches.
            throw new System.NullReferenceException("Parent object not found");
        }

        /// <summary>
        /// returns the parent edit value if it is of the type requested. Otherwise check further up the ladder for a parent
        /// edit value that is of the type requested. If none is found, a NullReference exception is thrown.
        /// </summary>
        /// <typeparam name="T">Type to search for.</typeparam>
        /// <returns>the parent control with the editvalue of the specified type.</returns>
        protected ZenvedexUserControl GetParent<T>() {
            for (Control parent = Parent; parent != null; parent = parent.Parent) {
                if (parent is ZenvedexUserControl) {
                    ZenvedexUserControl baseControl = parent as ZenvedexUserControl;
                    if (baseControl.EditValue != null && baseControl.EditValue.GetType() == typeof(T)) {
                        return parent as ZenvedexUserControl;
                    }
                }
            }
            throw new System.NullReferenceException("Parent object not found");
        }

        private void Init() {
            this.groupControlMain = new DevExpress.XtraEditors.GroupControl();
            this.checkEditSelected = new DevExpress.XtraEditors.CheckEdit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlMain)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditSelected.Properties)).BeginInit();

            this.groupControlMain.Dock = DockStyle.Fill;
            this.groupControlMain.Location = new System.Drawing.Point(0, 0);
            this.groupControlMain.Name = "groupControlMain";
            this.groupControlMain.TabIndex = 0;
            this.groupControlMain.Text = "Zenvedex User Control";
            this.groupControlMain.Controls.Add(this.checkEditSelected);

            this.checkEditSelected.CheckedChanged += new System.EventHandler(checkEditSelected_CheckedChanged);
            this.checkEditSelected.Location = new System.Drawing.Point(2, 2);
            this.checkEditSelected.Name = "checkEditSelected";
            this.checkEditSelected.TabIndex = 1;
            this.checkEditSelected.Text = "";
            this.checkEditSelected.Properties.CheckStyle = CheckStyles.Default;
            this.checkEditSelected.Size = new System.Drawing.Size(19, 19);
            this.checkEditSelected.Visible = false;

            this.Controls.Add(this.groupControlMain);
            this.Name = "ZenvedexUserControl";
            ((System.ComponentModel.ISupportInitialize)(this.groupControlMain)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditSelected.Properties)).EndInit();
        }

        private void checkEditSelected_CheckedChanged(object sender, EventArgs e) {
            OnSelectedChanged(new EventArgs());
        }
    }
}
