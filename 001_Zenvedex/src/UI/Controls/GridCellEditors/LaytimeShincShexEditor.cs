/*
 * Hosts a LaytimeShincShex control inside a DevExpress BaseEdit so it can serve as a grid cell
 * editor. Values flow both ways. Setting EditValue builds a fresh LaytimeShincShexValue, copies
 * the incoming fields into it and pushes it to the inner control. The control's ValueChanged event
 * copies its value back as a new object and marks the editor modified. Key presses and focus are
 * passed on from the editor to the inner control.
 */
using System;
using DevExpress.XtraEditors;
using Zenvedex.UI.Controls;
using System.Windows.Forms;
using Zenvedex.Data.Types;
using Zenvedex.Logging;

namespace Zenvedex.UI.Controls.GridCellEditors
{
    public class LaytimeShincShexEditor: BaseEdit
    {
        private LaytimeShincShex control;
        private ILogger logger;

        static LaytimeShincShexEditor()
        {
            RepositoryItemLaytimeShincShexEditor.Register();
        }

        public LaytimeShincShexEditor() {
            control = new LaytimeShincShex();
            control.Dock = DockStyle.Fill;

            control.ValueChanged += new EventHandler(control_ValueChanged);
            control.KeyDown += new KeyEventHandler(control_KeyDown);

            // Removes any child controls the base edit holds before adding the docked inner
            // control, so it is the only child and fills the editor.
            base.Controls.Clear();
            base.Controls.Add(control);

            logger = LoggerFactory.Instance.CreateLogger();
        }

        private void control_KeyDown(object sender, KeyEventArgs e)
        {
            OnKeyDown(e);
        }

        private void control_ValueChanged(object sender, EventArgs e)
        {
            ReadFromLaytimeShincShex();
            IsModified = true;
        }

        protected override System.Windows.Forms.Control InnerControl
        {
            get
            {
                return control;
            }
        }

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);

            control.Focus();
        }


        /// <summary>
        /// One or two nulls count as different, so a change to or from null is always reported as a
        /// change; otherwise the value type's Equals decides.
        /// </summary>
        protected override bool CompareEditValue(object val1, object val2, bool parse) {
            if (val1 == null || val2 == null)
                return false;
            return val1.Equals(val2);
        }

        public override object EditValue
        {
            get
            {
                return base.EditValue;
            }

            set
            {
                
                LaytimeShincShexValue val = value as LaytimeShincShexValue;

                // A new object is stored even when the incoming value is null or not a
                // LaytimeShincShexValue, so the editor then holds a default value rather than
                // null.
                base.EditValue = new LaytimeShincShexValue();
                
                if (val != null)
                {
                    Value.DayFrom = val.DayFrom;
                    Value.DayTo = val.DayTo;
                    Value.TimeFrom = val.TimeFrom;
                    Value.TimeTo = val.TimeTo;
                    Value.Type = val.Type;
                    }
                
                WriteToLaytimeShincShex();
            }
        }

        public LaytimeShincShexValue Value { get { return base.EditValue as LaytimeShincShexValue; } }

        private void WriteToLaytimeShincShex() {

            if (Value != null) {
                control.Value = Value;
            }
        }

        private void ReadFromLaytimeShincShex() {
            if (Value != null){
                // Writes the stored field directly instead of going through the EditValue setter,
                // so the new value is not pushed back into the inner control.
                if (!Value.Equals(control.Value))
                    fEditValue = new LaytimeShincShexValue(control.Value);
            }
        }

        public override string EditorTypeName
        {
            get { return "LaytimeShincShexEditor"; }
        }

       
      
        [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
        public RepositoryItemLaytimeShincShexEditor Properties
        {
            get { return base.Properties as RepositoryItemLaytimeShincShexEditor; }
        }

      
    }
}
