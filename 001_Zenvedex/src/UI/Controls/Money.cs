/*
 * Extends a money control made of an amount editor and a currency combo with a ValueChanged event.
 * The event fires when the amount text or the currency selection changes, but not while Value or
 * Currency is being assigned in code, because lockEvents blocks it during those setters. Key
 * presses on the control are passed to the currency combo, and key downs in the amount editor that
 * end a grid edit are raised again as the control's own KeyDown.
 */
namespace Zenvedex.UI.Controls
{
    using C1.Win.C1FlexGrid;
    using DevExpress.Data;
    using DevExpress.XtraEditors;
    using DevExpress.XtraEditors.Repository;
    using Zenvedex.UI.Controls.Tools;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Design;
    using System.Windows.Forms;

    public class Money : Zenvedex.UI.Controls.Initial.Money
    {
        /// <summary>
        /// Holds the ValueChanged subscribers through the custom add and remove accessors.
        /// </summary>
        private EventHandler cc;
        private bool lockEvents = false;

        public event EventHandler ValueChanged
        {
            add { cc += value; }
            remove { cc -= value; }
        }

        public Money()
        {
            Initialise();

            this.KeyPress += new KeyPressEventHandler(Money_KeyPress);
            decimalMoney.KeyDown += new KeyEventHandler(decimalMoney_KeyDown);
            decimalMoney.TextChanged += new EventHandler(value_changed);
            comboboxCurrency.SelectedIndexChanged += new EventHandler(value_changed);
        }

        void value_changed(object sender, EventArgs e)
        {
            // Fires with this control as the sender, not the inner editor or combo.
            if (cc != null && !lockEvents)
                cc.Invoke(this, new EventArgs());
        }

       [Bindable(true,BindingDirection.TwoWay)]
        public new decimal? Value
        {
            get
            {
                return base.Value;
            }
            set
            {
                // Blocks ValueChanged while the base setter changes the inner controls, so that
                // bound data written from code does not echo back as a user change.
                lockEvents = true;
                base.Value = value;
                lockEvents = false;
            }
        }

        [Bindable(true, BindingDirection.TwoWay)]
        public new string Currency
        {
            get
            {
                return base.Currency;
            }
            set
            {
                lockEvents = true;
                base.Currency = value;
                lockEvents = false;
            }
        }

        private void decimalMoney_KeyDown(object sender, KeyEventArgs e)
        {
            // Forwards the key only when the finish-edit check accepts it, so a grid hosting this
            // control sees the key that ends editing.
            if (this.C1EditorKeyDownFinishEdit(e))
                this.OnKeyDown(e);
        }

        void Money_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Focus moves to the currency combo first, so the combo's handler acts on the focused
            // combo.
            this.comboboxCurrency.Focus();
            comboboxCurrency_KeyPress(sender, e);
        }
        
        private void InitializeComponent()
        {
            this.SuspendLayout();

            this.decimalMoney.Location = new Point(51, 0);
            //
            // Money
            //
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.Name = "Money";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// Exposes the inner currency combo, so callers can attach to it directly.
        /// </summary>
        public ComboBox CurrencyCombo
        {
            get
            {
                return comboboxCurrency;
            }
        }

        public Decimal DecimalMoney
        {
            get
            {
                return decimalMoney;
            }
        }
    }
}
