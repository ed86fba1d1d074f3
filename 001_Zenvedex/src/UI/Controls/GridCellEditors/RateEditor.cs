/*
 * Wraps a Rate control as a DevExpress in-place editor whose EditValue is a RateValue made of a
 * value and a unit, and registers it with the editor registry under the name "RateEditor".
 * RepositoryItemRateEditor holds the settings a grid column keeps, chiefly the rate-type lookup,
 * and creates RateEditor instances that carry it. RateEditViewInfo renders the value as text when
 * no editor is active. Assigned values are copied into the control by WriteToRate, and control
 * changes come back through rate_ValueChanged and ReadFromRate. Changing RateTypeLookup resets the
 * control but carries the current value and unit across.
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
    public class RateEditor : BaseEdit
    {
        /// <summary>
        /// The inner Rate control that performs the editing; it is owned by this editor and added
        /// to its Controls.
        /// </summary>
        private Rate rate;

        static RateEditor()
        {
            // Ensures the editor registration exists before any RateEditor is used.
            RepositoryItemRateEditor.Register();
        }

        public RateEditor()
        {
            rate = new Rate();
            rate.Dock = DockStyle.Fill;
            // ValueChanged feeds edits back into EditValue, and KeyDown is forwarded so the host
            // sees keys typed in the inner control.
            rate.ValueChanged += new EventHandler(this.rate_ValueChanged);
            rate.KeyDown += new KeyEventHandler(this.rate_KeyDown);
            this.Controls.Add(rate);
        }

        private void rate_KeyDown(object sender, KeyEventArgs e)
        {
            this.OnKeyDown(e);
        }

        private void rate_ValueChanged(object sender, EventArgs e)
        {
            // The stored value is synced from the control before the edit is flagged; without an
            // assigned value only IsModified changes.
            this.ReadFromRate();

            this.IsModified = true;
        }

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            rate.Focus();
        }

        protected override Control InnerControl
        {
            get { return rate; }
        }

        public RateLookup RateTypeParameter
        {
            set
            {
                // This property is write-only: the parameter is passed straight to the Rate
                // control and not kept here.
                rate.RateTypeParameter = value;
            }
        }

        public int RateTypeLookup
        {
            get
            {
                return rate.RateTypeLookup;
            }
            set
            {
                // Assigning the same lookup does nothing, so the control is not reset and typed
                // input survives.
                if (rate.RateTypeLookup != value)
                {
                    RateValue lastValue = null;
                    if (RateValue != null)
                    {
                        // The current value and unit are captured as a copy before the reset, so
                        // they survive even if ResetAndPrefill raises ValueChanged and
                        // ReadFromRate replaces the stored value.
                        lastValue = new RateValue(RateValue.Value, RateValue.Unit);
                    }
                    rate.RateTypeLookup = value;
                    rate.ResetAndPrefill();
                    if (lastValue != null)
                    {
                        // Restores the unit, then the value, then pulls both back into the stored
                        // value; for example, a stored value V with unit U is still V in U after
                        // the lookup changes.
                        rate.RateUnit = lastValue.Unit;
                        rate.Value = lastValue.Value;
                        this.ReadFromRate();
                    }
                }
            }
        }

        #region Values

        protected override bool CompareEditValue(object val1, object val2, bool parse)
        {
            // Null on either side means not equal, so even two nulls compare as different.
            if (val1 == null || val2 == null)
                return false;

            return val1.Equals(val2);
        }

        public override object EditValue
        {
            get { return base.EditValue; }
            set
            {
                // Input that is not a RateValue, including null, becomes RateValue(null, null); a
                // real value is copied into a new instance before being pushed to the control.
                RateValue valueToSet = value as RateValue;
                if (valueToSet == null)
                {
                    base.EditValue = new RateValue(null, null);
                }
                else
                {
                    base.EditValue = new RateValue(valueToSet.Value, valueToSet.Unit);
                }
                WriteToRate();
            }
        }

        public RateValue RateValue
        {
            get { return this.EditValue as RateValue; }
        }

        private void WriteToRate()
        {
            if (this.RateValue != null)
            {
                this.rate.Value = this.RateValue.Value;
                this.rate.RateUnit = this.RateValue.Unit;
            }
        }

        private void ReadFromRate()
        {
            if (this.RateValue != null)
            {
                // Only a differing unit or value produces a new RateValue. fEditValue is assigned
                // directly, so WriteToRate is not re-entered while the control is reporting its
                // own change.
                if (this.RateValue.Unit != this.rate.RateUnit || this.RateValue.Value != this.rate.Value)
                {
                    this.fEditValue = new RateValue(this.rate.Value, this.rate.RateUnit);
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

    /// <summary>
    /// The attribute names the static Register method below for DevExpress design-time
    /// registration.
    /// </summary>
    [UserRepositoryItem("Register")]
    public class RepositoryItemRateEditor : RepositoryItem
    {
        internal const string EditorName = "RateEditor";
        /// <summary>
        /// The rate-type lookup is kept on the repository item so every editor it creates starts
        /// with it.
        /// </summary>
        private int lookupRef;

        static RepositoryItemRateEditor()
        {
            // Registration also runs when this repository item type is first used, so grids that
            // only reference the item still find the editor.
            RepositoryItemRateEditor.Register();
        }

        public RepositoryItemRateEditor() 
        {

        }

        public static void Register()
        {
            // Maps the name "RateEditor" to the editor, repository item and view-info types, with
            // a TextEditPainter drawing the inactive cell as text, so the grid can build each part
            // from the repository item.
            EditorRegistrationInfo.Default.Editors.Add(new EditorClassInfo(
                EditorName,
                typeof(RateEditor),
                typeof(RepositoryItemRateEditor),
                typeof(RateEditViewInfo),
                new TextEditPainter(),
                true,
                null
            ));
        }

        public override string GetDisplayText(object editValue)
        {
            // Null shows as empty text; any other value uses its own ToString, matching
            // RateEditViewInfo.
            if (editValue == null)
                return "";

            return editValue.ToString();
        }

        public override string EditorTypeName
        {
            get { return EditorName; }
        }

        public override BaseEdit CreateEditor()
        {
            // The item's lookup goes through the editor's RateTypeLookup setter, which resets and
            // prefills the Rate control only when it differs from the control's current lookup.
            return new RateEditor() { RateTypeLookup = this.lookupRef };
        }

        public int RateTypeLookup
        {
            get
            {
                return this.lookupRef;
            }
            set
            {
                this.lookupRef = value;
            }
        }

        public override void Assign(RepositoryItem item)
        {
            // If item is not a RepositoryItemRateEditor, the method returns without calling
            // base.Assign, yet the finally block still runs EndUpdate, so BeginUpdate and
            // EndUpdate stay paired.
            BeginUpdate();
            try
            {
                var source = item as RepositoryItemRateEditor;
                if (source == null)
                    return;
                // The lookup is copied before the base properties, and both happen inside one
                // update bracket.
                RateTypeLookup = source.RateTypeLookup;
                base.Assign(item);
            }
            finally
            {
                EndUpdate();
            }
        }
    }

    public class RateEditViewInfo : TextEditViewInfo
    {
        private ILogger logger;

        public RateEditViewInfo(RepositoryItem item)
            : base(item)
        {
            this.logger = LoggerFactory.Instance.CreateLogger();
        }

        protected override ToolTipControlInfo CalcTextToolTipInfo(Point point)
        {
            try
            {
                // Any exception from the base tooltip calculation is swallowed and null is
                // returned instead.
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
                // A null value shows as empty text; otherwise the value's ToString is used, the
                // same rule as RepositoryItemRateEditor.GetDisplayText.
                if (this.EditValue == null)
                    return "";
                else
                    return this.EditValue.ToString();
            }
        }

        protected override string GetDisplayText()
        {
            return DisplayText;
        }

        protected override DevExpress.Utils.AppearanceDefault CreateDefaultAppearance()
        {
            return new DevExpress.Utils.AppearanceDefault();
        }
    }
}
