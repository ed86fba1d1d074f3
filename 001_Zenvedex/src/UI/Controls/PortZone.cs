/*
 * A WinForms control that combines a position combo box and a zone combo box, and raises
 * ValueChanged when the user changes either selection. Changes made through the Position or Zone
 * setters do not raise it. Selected keys pressed in the zone box are passed on to the control's
 * own KeyDown, and focus is sent to the position box.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;

namespace Zenvedex.UI.Controls
{
    public class PortZone : Initial.PortZone
    {

        private EventHandler valueChangedHandler;
        /// <summary>
        /// Set to true only while a Position or Zone setter runs, so selection changes caused by
        /// code do not raise ValueChanged.
        /// </summary>
        private bool lockEvents;

        public event EventHandler ValueChanged
        {
            add
            {
                EventHandler eventHanlder;
                EventHandler eventHandler2 = valueChangedHandler;
                // Lock-free update: if another thread replaced the delegate after it was read,
                // CompareExchange returns that newer value and the loop combines again, so no
                // subscription is lost.
                do
                {
                    eventHanlder = eventHandler2;
                    EventHandler value2 = (EventHandler)Delegate.Combine(eventHanlder, value);
                    eventHandler2 = System.Threading.Interlocked.CompareExchange(ref valueChangedHandler, value2, eventHanlder);
                }
                while (eventHandler2 != eventHanlder);
            }
            remove
            {
                EventHandler eventHanlder;
                EventHandler eventHandler2 = valueChangedHandler;
                do
                {
                    eventHanlder = eventHandler2;
                    EventHandler value2 = (EventHandler)Delegate.Remove(eventHanlder, value);
                    eventHandler2 = System.Threading.Interlocked.CompareExchange(ref valueChangedHandler, value2, eventHanlder);
                }
                while (eventHandler2 != eventHanlder);
            }
        }

        public PortZone()
        {
            Initialise();

            this.positionComboBox.SelectedIndexChanged +=new EventHandler(comboBox_SelectedIndexChanged);
            this.zoneComboBox.SelectedIndexChanged +=new EventHandler(comboBox_SelectedIndexChanged);
            this.zoneComboBox.KeyDown += new KeyEventHandler(zoneComboBox_KeyDown);

            this.KeyPress +=new KeyPressEventHandler(PortZone_KeyPress);
                 
        }

        void zoneComboBox_KeyDown(object sender, KeyEventArgs e)
        {
            // Tab is always passed on. Enter or Return is passed on only when the list is closed,
            // leaving the key to the open list otherwise. Escape is passed on only when Valid is
            // true.
            if (e.KeyData == Keys.Tab || ((e.KeyCode == Keys.Enter || e.KeyCode == Keys.Return ) && (!this.zoneComboBox.DroppedDown)) || ((e.KeyData == Keys.Escape) && Valid ))
            {
                OnKeyDown(new KeyEventArgs(e.KeyData));
            }
            
        }

        private void comboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if ((valueChangedHandler != null) && (!this.lockEvents))
            {
                valueChangedHandler(this, new EventArgs());
            }
            
        }

        [System.ComponentModel.Bindable(true, System.ComponentModel.BindingDirection.TwoWay)]
        public new string Position 
        { 
            get { return base.Position; } 
            set 
            {
                // Setting the base value can change a combo selection and raise
                // SelectedIndexChanged, which the flag silences.
                lockEvents = true;
                base.Position = value;
                lockEvents = false;
            } 
        }

        [System.ComponentModel.Bindable(true, System.ComponentModel.BindingDirection.TwoWay)]
        public new string Zone 
        { 
            get { return base.Zone; } 
            set 
            { 
                lockEvents = true;
                base.Zone = value;
                lockEvents = false;
            } 
        }

        /// <summary>
        /// Any key press reaching the control itself moves input to the position box.
        /// </summary>
        void PortZone_KeyPress(object sender, KeyPressEventArgs e)
        {
            positionComboBox.Focus();
        }

        protected override void OnGotFocus(EventArgs e)
        {
            positionComboBox.Focus();
        }

        /// <summary>
        /// ("A1", "North") gives "A1 (North)"; a null or empty zone gives just "A1".
        /// </summary>
        public static string GridFormat(string position, string zone)
        {
            if (!string.IsNullOrEmpty(zone))
                return position + " (" + zone + ")";
            else
                return position;
        }

        private void InitializeComponent()
        {
            ((System.ComponentModel.ISupportInitialize)(this.zoneComboBox.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.positionComboBox.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // PortZone
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Name = "PortZone";
            ((System.ComponentModel.ISupportInitialize)(this.zoneComboBox.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.positionComboBox.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
