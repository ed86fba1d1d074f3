/*
 * Grid cell editor that hosts a freight index control and mirrors a FreightIndexValue pair of
 * value and unit. Setting EditValue stores a fresh copy and writes it into the control. When the
 * control reports a change, the new pair is read back into the stored value without passing
 * through the setter, and the editor is marked modified.
 */
using System;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors;
using Zenvedex.Data.Types;
using System.Windows.Forms;
using Zenvedex.Database.Logon;
using Zenvedex.Logging;

namespace Zenvedex.UI.Controls.GridCellEditors {
    public class FreightIndexEditor : BaseEdit {
        private FreightIndex control;

        static FreightIndexEditor() {
            RepositoryItemFreightIndexEditor.Register();
        }

        /// <summary>
        /// Initializes an instance of FreightIndexEditor
        /// </summary>
        public FreightIndexEditor()
            : base() {

            control = new FreightIndex();
            control.Dock = DockStyle.Fill;
            control.KeyDown += new KeyEventHandler(control_KeyDown);

            control.ValueChanged += new EventHandler(control_ValueChanged);
            Controls.Clear();
            this.Controls.Add(control);
            // Entries are preloaded only when a logon session exists.
            if (Logon.Established) {
                control.ResetAndPrefill();
            }
            logger = LoggerFactory.Instance.CreateLogger();
        }
        private void control_ValueChanged(object sender, EventArgs e) {
            ReadFromFreightIndex();
            IsModified = true;
        }

        protected override Control InnerControl {
            get {
                return control;
            }
        }
        protected override void OnGotFocus(EventArgs e) {
            base.OnGotFocus(e);
            control.Focus();
        }
        private void control_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e) {
            // Every key is forwarded to the grid, with no dropdown check as in the combo editor.
            OnKeyDown(e);
        }

        protected override bool CompareEditValue(object val1, object val2, bool parse) {
            if (val1 == null || val2 == null) return false;
            return val1.Equals(val2);
        }

        public override object EditValue {
            get { return base.EditValue; }
            set {
                // Anything that isn't a FreightIndexValue, null included, becomes an empty pair.
                // After any set, the stored value is therefore never null and never the caller's
                // own instance.
                FreightIndexValue fiValue = value as FreightIndexValue;
                if (fiValue == null) {
                    base.EditValue = new FreightIndexValue(null, null);
                }
                else {
                    base.EditValue = new FreightIndexValue(fiValue.Value, fiValue.Unit);
                }
                WriteToFreightIndex();
            }
        }

        public FreightIndexValue FreightIndexValue {
            get { return base.EditValue as FreightIndexValue; }
        }

        private void WriteToFreightIndex() {
            if (FreightIndexValue != null) {
                control.Value = FreightIndexValue.Value;
                control.Unit = FreightIndexValue.Unit;
            }
        }

        /// <summary>
        /// Example: a stored Value of 10 and a control Value of 12 give a new pair of 12 and the
        /// control's unit. If value and unit both match, the stored object is kept.
        /// </summary>
        private void ReadFromFreightIndex() {
            if (FreightIndexValue != null) {
                decimal? original = FreightIndexValue.Value;
                decimal? current = control.Value;
                if (original != current || FreightIndexValue.Unit != control.Unit) {
                    // Assigning the field skips the EditValue setter, so the control is not
                    // written back to while it is raising its own change.
                    fEditValue = new FreightIndexValue(control.Value, control.Unit);
                }
            }
        }

        public override string EditorTypeName {
            get {
                return RepositoryItemFreightIndexEditor.EditorName;
            }
        }

        [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
        public new RepositoryItemFreightIndexEditor Properties {
            get { return base.Properties as RepositoryItemFreightIndexEditor; }
        }

        private ILogger logger;
    }
}
