/*
 * Hosts a PortZone control inside a DevExpress BaseEdit so it can work as an in-place editor, and
 * keeps the editor's EditValue (a PortZoneValue holding a zone and a port) in step with that
 * control. Values assigned from outside are copied and pushed into the control by WriteToPortZone.
 * Edits made in the control flow back through control_ValueChanged and ReadFromMoney into the
 * stored value. PortZoneEditViewInfo supplies the text shown when the editor is not active, taken
 * from the value's ToString.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Accessibility;
using DevExpress.Data;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraEditors.Registrator;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.ViewInfo;
using Zenvedex.Data.Types;
using Zenvedex.Logging;
using static Zenvedex.UI.Controls.Initial.Rate;

namespace Zenvedex.UI.Controls.GridCellEditors
{
    public class PortZoneEditor : BaseEdit
    {
        /// <summary>
        /// The inner control that does the actual editing; it is created once per editor in the
        /// constructor and docked to fill the editor.
        /// </summary>
        private PortZone control;

        static PortZoneEditor()
        {
            // Adds the editor registration held by RepositoryItemRateEditor before the first
            // PortZoneEditor is created or any static member is used.
            RepositoryItemRateEditor.Register();
        }

        public PortZoneEditor()
        {
            control = new PortZone();
            control.Dock = DockStyle.Fill;
            // Handlers are attached before ResetAndPrefill, so any ValueChanged raised by the
            // reset already reaches control_ValueChanged.
            control.ValueChanged += new EventHandler(this.control_ValueChanged);
            control.KeyDown += new KeyEventHandler(this.control_KeyDown);
            control.ResetAndPrefill();
            this.Controls.Add(control);
        }

        private void control_KeyDown(object sender, KeyEventArgs e)
        {
            // Key presses in the inner control are raised again on the editor itself, so handlers
            // attached to the editor, such as a hosting grid's, still see them.
            this.OnKeyDown(e);
        }

        private void control_ValueChanged(object sender, EventArgs e)
        {
            // The control's zone and port are copied into the stored value first, and only then is
            // the edit flagged; if no value was ever assigned, only IsModified changes.
            this.ReadFromMoney();

            this.IsModified = true;
        }
        
        protected override Control InnerControl
        {
            get { return control; }
        }

        public int FieldID
        {
            get
            {
                return control.FieldId;
            }

            set
            {
                control.FieldId = value;
            }
        }

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            // Focus given to the editor is passed straight on to the inner control, so typing goes
            // there.
            control.Focus();
        }

        #region Values

        protected override bool CompareEditValue(object val1, object val2, bool parse)
        {
            // Two nulls count as different here; otherwise equality is whatever
            // PortZoneValue.Equals decides.
            if (val1 == null || val2 == null)
                return false;

            return val1.Equals(val2);
        }

        public override object EditValue
        {
            get { return base.EditValue; }
            set
            {
                // Anything that is not a PortZoneValue, null included, is stored as a
                // PortZoneValue with null zone and port.
                PortZoneValue valueToSet = value as PortZoneValue;
                if (valueToSet == null)
                {
                    base.EditValue = new PortZoneValue(null, null);
                }
                else
                {
                    // A new instance is built from the incoming zone and port, so the editor keeps
                    // its own object rather than the caller's.
                    base.EditValue = new PortZoneValue(valueToSet.Zone, valueToSet.Port);
                }
                // The control is updated after the stored value is set, because WriteToPortZone
                // reads the value back through PortZoneValue.
                WriteToPortZone();
            }
        }

        public PortZoneValue PortZoneValue
        {
            get { return this.EditValue as PortZoneValue; }
        }

        private void WriteToPortZone()
        {
            if (this.PortZoneValue != null)
            {
                this.control.Position = this.PortZoneValue.Port;
                this.control.Zone = this.PortZoneValue.Zone;
            }
        }

        private void ReadFromMoney()
        {
            if (this.PortZoneValue != null)
            {
                // The stored value is replaced only when the port or zone differs; for example, a
                // stored port P with the control now at Q yields a new PortZoneValue with the
                // control's zone and Q. fEditValue is set directly rather than through EditValue,
                // so WriteToPortZone does not run and the control is not written back while it is
                // reporting its own change.
                if (this.PortZoneValue.Port != this.control.Position || this.PortZoneValue.Zone != this.control.Zone)
                {
                    this.fEditValue = new PortZoneValue(this.control.Zone, this.control.Position);
                }
            }
        }
        #endregion

        public override string EditorTypeName
        {
            get { return "RateEditor"; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public new RepositoryItemRateEditor Properties
        {
            get { return base.Properties as RepositoryItemRateEditor; }
        }
    }

    public class PortZoneEditViewInfo : TextEditViewInfo
    {
        private ILogger logger;

        public PortZoneEditViewInfo(RepositoryItem item)
            : base(item)
        {
            this.logger = LoggerFactory.Instance.CreateLogger();
        }

        protected override ToolTipControlInfo CalcTextToolTipInfo(Point point)
        {
            try
            {
                // Any exception from the base tooltip calculation is swallowed and null is
                // returned, so a failure never propagates out of tooltip handling.
                object result = base.CalcTextToolTipInfo(point);
                return result as ToolTipControlInfo;
            }
            catch (Exception)
            {
                return null;
            }
        }

        public override string DisplayText
        {
            get
            {
                // A null value displays as an empty string; otherwise the text comes from the
                // value's ToString.
                if (this.EditValue == null)
                    return "";
                else
                    return this.EditValue.ToString();
            }
        }

        protected override string GetDisplayText()
        {
            // Routes the base class's text request through DisplayText, so both return the same
            // string.
            return DisplayText;
        }

        protected override DevExpress.Utils.AppearanceDefault CreateDefaultAppearance()
        {
            return new DevExpress.Utils.AppearanceDefault();
        }
    }
}
