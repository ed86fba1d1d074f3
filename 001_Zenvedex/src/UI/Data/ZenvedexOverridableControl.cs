namespace Zenvedex.UI.Data
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;

    using DevExpress.XtraEditors;

    using Zenvedex.UI.Tools;
    using Zenvedex.UI.Dialogs;

    /// <summary>
    /// This class provides a way to override values.
    /// </summary>
    public class ZenvedexOverridableControl : ZenvedexDataControl
    {
        #region Properties

        /// <summary>
        /// Represents the check box to enable or disable overrides for a text box.
        /// </summary>
        protected CheckEdit checkEditOverride;

        /// <summary>
        /// Set around programmatic writes to the check box so the handler skips the confirmation
        /// dialog and does not write the flag back into the record.
        /// </summary>
        private bool lockOverrideChangedEvents = false;

        /// <summary>
        /// This event is triggered if the checkbox has changed.
        /// </summary>
        public event OverrideChangedDelegate OverrideChanged;

        /// <summary>
        /// Returns and sets the control that contains the checkbox.
        /// </summary>
        protected Control ControlContainingCheckEditOverride
        {
            get
            {
                return checkEditOverride.Parent;
            }
            set
            {
                // Detach from the current parent first so the check box is never in two control
                // collections at once.
                if (ControlContainingCheckEditOverride != null)
                    checkEditOverride.Parent.Controls.Remove(checkEditOverride);

                value.Controls.Add(checkEditOverride);
            }
        }

        /// <summary>
        /// See <see cref="ZenvedexUserControl.EditValue"/>.
        /// </summary>
        public override object EditValue
        {
            get { return base.EditValue; }
            set
            {
                base.EditValue = value;

                if (!DesignTime.IsDesignTime)
                {
                    try
                    {
                        // The check box is shown only when the bound type exposes an override
                        // member; any other type, or a null type, hides it.
                        if (EditValueObjectType != null && ObjFunctions.GetFunctions(base.EditValue, EditValueObjectType).OverrideObject != null)
                        {
                            checkEditOverride.Visible = true;

                            // will not raise the CheckChanged event
                            lockOverrideChangedEvents = true;
                            // The check box mirrors the record's current override flag; the lock
                            // stops this load from being treated as a user change.
                            checkEditOverride.EditValue = ObjFunctions.GetFunctions(base.EditValue, EditValueObjectType).OverrideObject.GetValue(base.EditValue);
                            lockOverrideChangedEvents = false;
                        }
                        else
                            checkEditOverride.Visible = false;
                    }
                    catch (System.ArgumentException)
                    {
                        // An ArgumentException from resolving the override member is treated as
                        // "not overridable" and just hides the check box.
                        checkEditOverride.Visible = false;
                    }
                }
            }
        }
        #endregion

        #region Constructor

        /// <summary>
        ///	Default constructor.
        /// </summary>
        public ZenvedexOverridableControl()
        {
            Init();
        }

        #endregion

        /// <summary>
        /// See <see cref="Control.OnLoad"/>.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
			base.OnLoad(e);
        }

        /// <summary>
        /// See <see cref="Control.OnLayout"/>.
        /// </summary>
        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);

            // Keeps the check box 5 pixels from the right edge of its container and 2 pixels from
            // the top; with the 66 pixel width in a 300 pixel container it sits at x = 229.
            if (ControlContainingCheckEditOverride != null)
                checkEditOverride.Location = new Point(ControlContainingCheckEditOverride.Width - checkEditOverride.Width - 5, 2);
        }

        #region Events

        private void checkEditOverride_CheckedChanged(object sender, EventArgs e)
        {
            // Only a user clearing the box asks for confirmation; programmatic changes and
            // checking the box never do.
            if (!lockOverrideChangedEvents && !checkEditOverride.Checked) // if it's not set manually and it's overridden show dialog
            {   // handle the user confirmation
                if (UserInteractionDialogs.ShowMessageDialog("All overridden values will be lost. Continue?", "Confirm", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                {
                    // Restoring the check re-enters this handler with Checked true, which raises
                    // OverrideChanged and re-enables the inputs before this call returns.
                    checkEditOverride.Checked = true;
                    return;
                }
            }

            OverrideEventArgs overrideArgs = new OverrideEventArgs();
            overrideArgs.Override = checkEditOverride.Checked;

            // Subscribers may change Override or set CancelOverride, so the result is read back
            // from the args afterwards.
            OnOverrideChanged(overrideArgs); // raise the custom event
            
            /* the returned argument */
            if (overrideArgs.CancelOverride && !lockOverrideChangedEvents)
            {
                // Flipping the box back re-enters this handler under the lock, so a cancel still
                // ends with the inputs matching the restored state, with no confirmation and no
                // second cancel.
                lockOverrideChangedEvents = true;
                checkEditOverride.Checked = !checkEditOverride.Checked;
                lockOverrideChangedEvents = false;
            }
            else
            {
                ControlStateChangeArgs controlStateArgs = new ControlStateChangeArgs();
                // Inputs follow the Override value returned by subscribers, which may differ from
                // the check box state.
                controlStateArgs.Enabled = overrideArgs.Override;

                // The check box itself stays enabled, otherwise overriding could never be switched
                // back on.
                controlStateArgs.IgnoreControls.Add(checkEditOverride);

                OnControlsStateChanged(controlStateArgs); // fire an event to enable or disable all controls except those in the list

                // During a programmatic load the flag already holds this value, so it is not
                // written back.
                if (!lockOverrideChangedEvents)
                    ObjFunctions.GetFunctions(base.EditValue, EditValueObjectType).OverrideObject.SetValue(base.EditValue, checkEditOverride.Checked);
            }

            // Runs even after a cancel, so the panel always shows the record's current values.
            ReadValues(EditValueObject); // refresh the interface
        }

        /// <summary>
        /// Triggers the OverrideChanged event.
        /// </summary>
        /// <param name="e">The event args to be passed to the subscribers.</param>
        protected virtual void OnOverrideChanged(OverrideEventArgs e)
        {
            if (OverrideChanged != null)
                OverrideChanged(this, e);
        }
        #endregion

        /// <summary>
        /// Initializes the override controls.
        /// </summary>
        private void Init()
        {
            checkEditOverride = new CheckEdit();

            // checkEditOverride

            checkEditOverride.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            checkEditOverride.Name = "checkEditOverride";
            checkEditOverride.Properties.Caption = "Override";
            checkEditOverride.Properties.GlyphAlignment = DevExpress.Utils.HorzAlignment.Far;
            checkEditOverride.Properties.NullStyle = DevExpress.XtraEditors.Controls.StyleIndeterminate.Unchecked;
            checkEditOverride.Size = new Size(66, 19);
            checkEditOverride.TabIndex = 0;
            // Starts checked, so the inputs start in the overridden (enabled) state until a record
            // is bound.
            checkEditOverride.Checked = true;
            checkEditOverride.CheckedChanged += new EventHandler(checkEditOverride_CheckedChanged);

            checkEditOverride.VisibleChanged += new EventHandler(checkEditOverride_VisibleChanged);

            // this control by default will be inserted in the main ground control
            groupControlMain.Controls.Add(checkEditOverride);
        }

        private void checkEditOverride_VisibleChanged(object sender, EventArgs e)
        {
        }

        #region unused

        /// <summary>
        /// See <see cref="ZenvedexUserControl.EditValueObjectType"/>.
        /// </summary>
        protected internal override Type EditValueObjectType
        {
            // Returning null here makes the EditValue setter always hide the check box unless a
            // derived class supplies a type.
            get { return null; }
        }
        #endregion
    }
}
