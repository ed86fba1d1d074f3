/*
 * Wraps its content in a docked DevExpress GroupControl that can show a selection check box at its
 * top-left corner. Changing that check box raises SelectedChanged, then enables or disables the
 * group's child controls to match. A ControlStateChange handler can mark the change handled or
 * list controls to leave alone. Layout is suspended in the constructor and resumed asynchronously
 * once the window handle exists. EditValue holds the bound data object, and the parent lookups
 * walk Parent links to find an ancestor whose EditValue has an exact runtime type.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors.DXErrorProvider;
using System.ComponentModel.Design;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors;

namespace Zenvedex.nTier.VOps.Client.UI.Data
{
    /// <summary>
    /// ParentControlDesigner lets the forms designer drop child controls onto this control at
    /// design time.
    /// </summary>
    [Designer("System.Windows.Forms.Design.ParentControlDesigner, System.Design", typeof(IDesigner))]
    public class ZenvedexUserControl : XtraUserControl
    {
        #region Constructors
        public ZenvedexUserControl()
        {
            // Layout stays suspended until OnHandleCreated posts ResumeLayout, so building the
            // child controls does not trigger repeated layout passes.
            this.SuspendLayout();
            Init();
        }
        #endregion

        #region Attributes

        /// <summary>
        /// Subclasses put their content in this group. Its direct children are the controls that
        /// OnControlsStateChanged enables or disables.
        /// </summary>
        protected GroupControl groupControlMain;
        private CheckEdit checkEditSelected;

        private bool showGroupBox = true;
        /// <summary>
        /// Holds the border style while the group box is hidden, and null means nothing is saved.
        /// It starts at Default, so showing the box before ever hiding it sets the border to
        /// Default.
        /// </summary>
        private BorderStyles? groupBoxBorder = BorderStyles.Default;

        private bool selectable = false;

        #endregion

        #region Events

        public event ControlStateChangeDelegate ControlStateChange;
        public event EventHandler SelectedChanged;

        #endregion

        #region Properties

        /// <summary>
        /// This is a plain auto-property and raises no change notification. The parent lookups
        /// below compare its runtime type.
        /// </summary>
        [Bindable(true, BindingDirection.TwoWay)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public virtual object EditValue { set; get; }
        #endregion
       
        #region Methods

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            // BeginInvoke queues ResumeLayout on the message loop, so the resumed layout runs
            // after handle creation finishes instead of inside it.
            this.BeginInvoke(new MethodInvoker(this.ResumeLayout));
        }

        #region Properties

        [DefaultValue(true)]
        [Category("Zenvedex")]
        public bool ShowGroupBox
        {
            get
            {
                return this.showGroupBox;
            }

            set
            {
                // The caption and border are updated at once, so toggling this property works both
                // in the designer and at runtime.
                this.showGroupBox = value;
                SetGroupControlMainValues();
            }
        }

        [Category("Zenvedex")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public virtual string Heading
        {
            get
            {
                // When Selectable is true this returns the text with its four-space prefix.
                // SetGroupBoxText trims the text before adding the prefix, so the prefix never
                // builds up.
                return this.groupControlMain.Text;
            }

            set
            {
                SetGroupBoxText(value);
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [DefaultValue(false)]
        [Category("Zenvedex")]
        public virtual Boolean Selectable
        {
            get
            {
                return this.selectable;
            }

            set
            {
                this.checkEditSelected.Visible = value;
                this.selectable = value;
                // Re-applying the heading adds or removes the four-space indent that keeps the
                // caption clear of the check box. For example, "Orders" with Selectable set to
                // true shows as "    Orders", and setting it back to false trims it to "Orders".
                this.SetGroupBoxText(this.Heading);
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Category("Zenvedex")]
        [DefaultValue(false)]
        public virtual Boolean Selected
        {
            get
            {
                return this.checkEditSelected.Checked;
            }

            set
            {
                // Both branches end in OnSelectedChanged. A real change gets there through the
                // CheckedChanged handler, and an unchanged value calls it directly, so listeners
                // and the enabled state are refreshed in either case.
                if(this.checkEditSelected.Checked != value)
                {
                    this.checkEditSelected.Checked = value;
                }
                else
                {
                    this.OnSelectedChanged(new EventArgs());
                }
                
            }
        }

        [DefaultValue(DevExpress.XtraEditors.Controls.CheckStyles.Circle7)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Category("Appearance")]
        public DevExpress.XtraEditors.Controls.CheckStyles SelectedStyle
        {
            get
            {
                // The check style is read from and written to the check box's properties, and Init
                // starts it at Circle7.
                return this.checkEditSelected.Properties.CheckStyle;
            }
            set
            {
                this.checkEditSelected.Properties.CheckStyle = value;
            }
        }
        

        #endregion

        #region ControlStateChange related methods

        protected virtual void OnControlsStateChanged(ControlStateChangeArgs e)
        {
            // Handlers run first so they can set Handled or add controls to IgnoreControls before
            // the default enable and disable step.
            if (ControlStateChange != null)
            {
                ControlStateChange(this, e);
            }

            if (!e.Handled)
            {
                // Only direct children of the group are changed, and nested controls follow their
                // container. The check box is skipped so the user can still select the control
                // again.
                foreach (Control control in this.groupControlMain.Controls)
                {
                    if (!e.IgnoreControls.Contains(control) && control != this.checkEditSelected)
                    {
                        control.Enabled = e.Enabled;
                    }
                }
            }
        }

        protected virtual void OnSelectedChanged(EventArgs e)
        {
            if(this.SelectedChanged != null)
            {
                // Subscribers get a new EventArgs instead of the e passed in.
                this.SelectedChanged(this, new EventArgs());
            }

            ControlStateChangeArgs args = new ControlStateChangeArgs();
            // Child controls are enabled while the control is selected and disabled while it is
            // not.
            args.Enabled = this.Selected;

            this.OnControlsStateChanged(args);
        }

        #endregion

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // The heading is re-applied after loading so the caption matches the Selectable value
            // set during initialization.
            this.SetGroupBoxText(Heading);
        }

        private void SetGroupBoxText(string value)
        {
            // A null heading clears the caption, and any other value is trimmed before the prefix
            // is added.
            if (this.Selectable && value != null)
                this.groupControlMain.Text = "    " + value.Trim();
            else if (value != null)
                this.groupControlMain.Text = value.Trim();
            else
                groupControlMain.Text = "";
        }

        private void SetGroupControlMainValues()
        {
            // Hiding the caption also strips the border, so the group box is fully invisible.
            // Showing it restores the border that was saved when it was hidden.
            groupControlMain.ShowCaption = ShowGroupBox;

            if (!ShowGroupBox)
            {
                //Save BorderStyle state
                groupBoxBorder = groupControlMain.BorderStyle;

                //Make sure no border is displayed
                groupControlMain.BorderStyle = BorderStyles.NoBorder;
            }
            else
            {
                //If BorderStyle was saved, restore it
                if (groupBoxBorder != null)
                    groupControlMain.BorderStyle = (BorderStyles)groupBoxBorder;

                //Forget BorderStyle save state
                groupBoxBorder = null;
            }
        }

        #region EditValue getter methods

        /// <summary>
        /// Walks up the parents to the nearest ZenvedexUserControl whose EditValue is exactly T, so
        /// subclasses of T do not match. Throws NullReferenceException when none is found.
        /// </summary>
        protected T GetParentEditValue<T>() 
        {
            Control current = this.Parent;
            while (current != null)
            {
                if (current is ZenvedexUserControl && ((ZenvedexUserControl)current).EditValue != null && ((ZenvedexUserControl)current).EditValue.GetType() == typeof(T))
                {
                    return (T)((ZenvedexUserControl)current).EditValue;
                }

                current = current.Parent;
            }

            throw new System.NullReferenceException("Parent object not found");
        }


        /// <summary>
        /// This uses the same exact-type match as GetParentEditValue but returns the ancestor
        /// control itself. It throws NullReferenceException when no ancestor matches.
        /// </summary>
        protected ZenvedexUserControl GetParent<T>() 
        {
            Control current = this.Parent;
            while (current != null)
            {
                if (current is ZenvedexUserControl && ((ZenvedexUserControl)current).EditValue != null && ((ZenvedexUserControl)current).EditValue.GetType() == typeof(T))
                {
                    return (ZenvedexUserControl)current;
                }

                current = current.Parent;
            }

            throw new System.NullReferenceException("Parent object not found");
        }
        #endregion EditValue getter methods

        #region Init

        private void Init()
        {
            this.groupControlMain = new DevExpress.XtraEditors.GroupControl();
            this.checkEditSelected = new DevExpress.XtraEditors.CheckEdit();

            ((System.ComponentModel.ISupportInitialize)(this.groupControlMain)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditSelected.Properties)).BeginInit();

            //
            // groupControlMain
            // 
            this.groupControlMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupControlMain.Location = new System.Drawing.Point(0, 0);
            this.groupControlMain.Name = "groupControlMain";
            this.groupControlMain.TabIndex = 0;
            this.groupControlMain.Text = "Zenvedex User Control";
            // The check box sits inside the group at (2,2), over the caption area, which is why
            // SetGroupBoxText indents the caption when Selectable is true.
            this.groupControlMain.Controls.Add(checkEditSelected);

            //
            // checkEditSelected
            //
            this.checkEditSelected.CheckedChanged += new System.EventHandler(this.checkEditSelected_CheckedChanged);
            this.checkEditSelected.Location = new System.Drawing.Point(2, 2);
            this.checkEditSelected.Name = "checkEditSelected";
            this.checkEditSelected.TabIndex = 1;
            this.checkEditSelected.Text = "";
            // Circle7 and the hidden state match the DefaultValue attributes on SelectedStyle and
            // Selectable.
            this.checkEditSelected.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Circle7;
            this.checkEditSelected.Size = new System.Drawing.Size(19,19);
            this.checkEditSelected.Visible = false;

            //
            // ZenvedexUserControl
            //
            this.Controls.Add(this.groupControlMain);
            this.Name = "ZenvedexUserControl";

            ((System.ComponentModel.ISupportInitialize)(this.groupControlMain)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditSelected.Properties)).EndInit();
        }

        /// <summary>
        /// Clicks by the user and changes made in code both reach OnSelectedChanged through this
        /// handler.
        /// </summary>
        private void checkEditSelected_CheckedChanged(object sender, EventArgs e)
        {
            this.OnSelectedChanged(new EventArgs());
        }

        #endregion
        
        #endregion
    }
}
