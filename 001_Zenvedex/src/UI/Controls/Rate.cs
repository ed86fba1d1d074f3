/*
 * Wraps an inherited rate editor, made of a unit combo box and a decimal text box, and adds a
 * ValueChanged event that fires when either part changes. The RateUnit and Value setters raise
 * lockEvents around their work, so values set from code do not fire ValueChanged. A key press on
 * the control moves focus to the number box and appends numeric characters to it. Tab, Enter and
 * Escape in the unit combo are passed on to the control's own KeyDown.
 */
using System;
using System.Windows.Forms;
using Zenvedex.Runtime.Tools;
using Zenvedex.UI.Controls.Initial;


namespace Zenvedex.UI.Controls
{
    public class Rate : Initial.Rate
    {
		#region Constants

        /// <summary>
        /// Characters that Rate_KeyPress appends to the number box; any other key press still moves
        /// focus there but adds nothing.
        /// </summary>
        private const string NumericString = "1234567890.+-";

        #endregion

		#region events

        private EventHandler valueChangedHandler;

        public event EventHandler ValueChanged
        {
            add
            {
                EventHandler oldHandler;
                EventHandler newHandler;

                // Compare-exchange loop: if another thread replaced the delegate between the read
                // and the swap, the loop retries with the new value, so that subscription is not
                // overwritten.
                do
                {
                    oldHandler = valueChangedHandler;
                    newHandler = (EventHandler) Delegate.Combine(oldHandler, value);
                } while (System.Threading.Interlocked.CompareExchange
                             (ref valueChangedHandler, newHandler, oldHandler) != oldHandler);
            }
            remove
            {
                EventHandler oldHandler;
                EventHandler newHandler;

                do
                {
                    oldHandler = valueChangedHandler;
                    newHandler = (EventHandler) Delegate.Remove(oldHandler, value);
                } while (System.Threading.Interlocked.CompareExchange
                             (ref valueChangedHandler, newHandler, oldHandler) != oldHandler);
            }
        }

        #endregion

        /// <summary>
        /// True only while the RateUnit or Value setter runs, so rate_ValueChanged stays silent for
        /// changes made from code.
        /// </summary>
        private bool lockEvents;

        //Rates Control

        public Rate()
        {
			Initialise();
            KeyPress += new KeyPressEventHandler(Rate_KeyPress);
			this.zenveDexComboBoxRateUnit.KeyDown += new KeyEventHandler(zenveDexComboBoxRateUnit_KeyDown);
            // Both child edits feed the same handler, so a change of unit or of number raises a
            // single ValueChanged from this control.
            this.zenveDexComboBoxRateUnit.SelectedIndexChanged += new EventHandler(rate_ValueChanged);
            this.decimalRate.TextChanged += new EventHandler(rate_ValueChanged);
        }

        private void rate_ValueChanged(object sender, EventArgs e)
        {
            if (valueChangedHandler != null && !lockEvents)
                valueChangedHandler.Invoke(this, new EventArgs());
        }

        public string RateUnit
        {
            get
            {
                return base.RateUnit;
            }
            set
            {
                lockEvents = true;
                // A null unit clears the combo's selection with index -1 instead of being passed
                // to the base property.
                if (value == null)
                    zenveDexComboBoxRateUnit.SelectedIndex = -1;
                else
                    base.RateUnit = value;
                lockEvents = false;
            }
        }

        /// <summary>
        /// Hides the base Value so the setter can wrap the assignment in lockEvents.
        /// </summary>
        public new decimal? Value
        {
            get
            {
                return base.Value;
            }
            set
            {
                lockEvents = true;
                base.Value = value;
                lockEvents = false;
            }
        }

        public Initial.Rate.RateLookup RateTypeParameter
        {
            // The enum's description is wrapped in single quotes before it becomes the combo's
            // first parameter.
            set { zenveDexComboBoxRateUnit.Parameter1 = "'" + Utils.GetEnumDescription(value) + "'"; }
        }

        public int RateTypeLookup
        {
            get { return zenveDexComboBoxRateUnit.LookupRef; }
            set { zenveDexComboBoxRateUnit.LookupRef = value; }
        }

        //events

        public void zenveDexComboBoxRateUnit_KeyDown(object sender, KeyEventArgs e)
        {
			//código a ser mantido para que a busca de RateType não seja prematuramente interrompida quando o usuário digitar TAB para passar para o campo de valores
            if (e.KeyData == Keys.Tab
                || ((e.KeyCode == Keys.Enter || e.KeyCode == Keys.Return)
                    && !zenveDexComboBoxRateUnit.DroppedDown)
                || (e.KeyData == Keys.Escape
                    && Valid))
            {
                // Forwarded only for Tab, for Enter or Return while the list is closed, and for
                // Escape when Valid is true.
                OnKeyDown(e);
            }
        }

        public void Rate_KeyPress(object sender, KeyPressEventArgs e)
        {
            decimalRate.Focus();

            // IndexOf returns -1 for characters outside NumericString, so '5' is appended and 'a'
            // is dropped.
            if (NumericString.IndexOf(e.KeyChar) > -1)
                decimalRate.AppendText(e.KeyChar.ToString());
        }
	}
}
