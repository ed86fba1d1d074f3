using System;
using System.Linq;
using System.Windows.Forms;
using Zenvedex.UI.Controls.Tools;

namespace Zenvedex.UI.Controls {
    /// <summary>
    /// Controle para entrada de índice de frete (unidade e valor)
    /// </summary>
    public partial class FreightIndex : UserControl {

        /// <summary>
        /// Evento disparado quando o valor do controle é alterado
        /// </summary>
        public event EventHandler ValueChanged;
        /// <summary>
        /// While true, setting Unit or Value does not raise ValueChanged, so only user edits notify
        /// the host.
        /// </summary>
        bool lockEvents;
        /// <summary>
        /// True from entering this control until the value box gets focus; only then does a digit
        /// typed in the unit list jump there.
        /// </summary>
        bool shouldEnter;

        /// <summary>
        /// Construtor padrão
        /// </summary>
        public FreightIndex() {
            shouldEnter = false;
            lockEvents = false;
            InitializeComponent();
            this.comboRate.SelectedIndexChanged += new EventHandler(value_changed);
            this.decimal1.TextChanged += new EventHandler(value_changed);
        }

        private void value_changed(object sender, EventArgs e) {
            if (ValueChanged != null && !lockEvents) {
                ValueChanged(this, new EventArgs());
            }
        }

        /// <summary>
        /// Representa a unidade no controle
        /// </summary>
        public string Unit {
            get { return this.comboRate.Text; ;
            }
            set {
                lockEvents = true;
                this.comboRate.Text = value;
                lockEvents = false;
            }
        }

        /// <summary>
        /// Representa o valor no controle
        /// </summary>
        public decimal? Value {
            get { return this.decimal1.Value; ;
            }
            set {
                lockEvents = true;
                this.decimal1.Value = value;
                lockEvents = false;
            }
        }

        /// <summary>
        /// Reinicia e preenche a lista de unidades
        /// </summary>
        public void ResetAndPrefill() {
            comboRate.ResetAndPrefill();
        }

        private void decimal1_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e) {
            // Passed on as KeyDown of this control so the host form can handle these keys.
            if (e.KeyData == Keys.Escape | e.KeyData == Keys.Enter | e.KeyData == Keys.Return | e.KeyData == Keys.Tab) {
                this.OnKeyDown(new KeyEventArgs(e.KeyData));
            }
        }

        private void comboRate_KeyPress(object sender, KeyPressEventArgs e) {

            int num = 0;
            // Verifica se valor digitado é numérico
            if (int.TryParse(e.KeyChar.ToString(),out num) && shouldEnter) {
                shouldEnter = false;
                this.decimal1.Select();
                this.decimal1.Focus();
                // Replaces any existing value with the typed digit and puts the caret after it, so
                // typing continues.
                this.decimal1.Text = e.KeyChar.ToString();
                this.decimal1.SelectionStart = this.decimal1.Text.Length;
                // Keeps the unit list from also using the digit to change its selection.
                e.Handled = true;
            }
        }

        private void FreightIndex_Enter(object sender, EventArgs e) {
            shouldEnter = true;
        }

        private void decimal1_Enter(object sender, EventArgs e) {
            // Once the value box has focus, digits in the unit list select units again.
            this.shouldEnter = false;
        }
    }
}
