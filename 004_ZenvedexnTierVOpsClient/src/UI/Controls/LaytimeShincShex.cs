/*
 * A WinForms user control that wraps a DevExpress combo box listing laytime entries. Populate
 * fills the list from the reference-data service, and each entry is a ListItem that carries a
 * LaytimeShincShexValue. The Value getter returns the selected entry's value. The setter selects
 * the list entry matching a given value, so Populate must run first. Selection changes raise
 * ValueChanged, except changes made through the Value setter.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Zenvedex.nTier.ReferenceData.DTO;
using Zenvedex.nTier.VOps.Client.Data.Types;
using Zenvedex.nTier.VOps.Client.UI.Tools;
using LaytimeShincShexDto = Zenvedex.nTier.ReferenceData.DTO.LaytimeShincShex;
using LaytimeShincShexValue = Zenvedex.Data.Types.LaytimeShincShexValue;

namespace Zenvedex.nTier.VOps.Client.UI.Controls
{
    public class LaytimeShincShex : UserControl
    {
        #region Fields
        private IContainer components;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEdit1;
        /// <summary>
        /// Set to true only while the Value setter changes the selection, so value_chagend stays
        /// silent for programmatic changes.
        /// </summary>
        private bool lockEvents;
        #endregion

        #region Constructor
        public LaytimeShincShex()
        {
            this.InitializeComponent();
            lockEvents = false;
            comboBoxEdit1.SelectedIndexChanged += value_chagend;
            // Key presses in the inner combo are forwarded so that KeyDown handlers attached to
            // this control see them.
            comboBoxEdit1.KeyDown += comboBoxEdit1_KeyDown;
        }
        #endregion

        #region Designer
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.comboBoxEdit1 = new DevExpress.XtraEditors.ComboBoxEdit();
            ((ISupportInitialize)(this.comboBoxEdit1.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // comboBoxEdit1
            // 
            this.comboBoxEdit1.Location = new Point(0, 0);
            this.comboBoxEdit1.Name = "comboBoxEdit1";
            this.comboBoxEdit1.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
                new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.comboBoxEdit1.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            this.comboBoxEdit1.Size = new Size(200, 20);
            this.comboBoxEdit1.TabIndex = 0;
            // 
            // LaytimeShincShex
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.comboBoxEdit1);
            this.Name = "LaytimeShincShex";
            this.Size = new Size(200, 20);
            this.Resize += new EventHandler(this.LaytimeShincShex_Resize);
            ((ISupportInitialize)(this.comboBoxEdit1.Properties)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion

        #region Methods
        private void comboBoxEdit1_KeyDown(object sender, KeyEventArgs e)
        {
            OnKeyDown(e);
        }
        private void value_chagend(object sender, EventArgs e)
        {
            // Clearing the selection leaves SelectedItem null, so no event is raised.
            if (comboBoxEdit1.SelectedItem != null && !lockEvents)
                if (ValueChanged != null)
                    ValueChanged(this, new EventArgs());
        }

        #endregion

        #region Properties
        public LaytimeShincShexValue Value
        {
            get
            {
                if (comboBoxEdit1.SelectedItem == null)
                    return null;                
                else
                    return (LaytimeShincShexValue)((ListItem)comboBoxEdit1.SelectedItem).Value;
            }
            set
            {
                if (value == null)
                    comboBoxEdit1.SelectedItem = null;
                else
                {
                    LaytimeShincShexValue oValue = new LaytimeShincShexValue(value);
                    // The ListItem is built with the same text and value as the ones Populate
                    // adds, so IndexOf can find the matching entry through ListItem's equality.
                    ListItem oItem = new ListItem(oValue.ToString(), oValue);
                    lockEvents = true;
                    comboBoxEdit1.SelectedIndex = comboBoxEdit1.Properties.Items.IndexOf(oItem);
                    lockEvents = false;
                }
            }
        }
        #endregion

        #region Events
        private void LaytimeShincShex_Resize(object sender, EventArgs e)
        {
            // Keeps the combo filling the whole control.
            comboBoxEdit1.Size = this.Size;
        }

        public event EventHandler ValueChanged;
        #endregion

        #region Populate
        public void Populate(string loginSessionID)
        {
            // A null or empty session leaves the list as it is, and new items are appended to any
            // already present.
            if (!String.IsNullOrEmpty(loginSessionID))
            {
                IList<LaytimeShincShexDto> lstLaytimeShincShex = ReferenceData.Client.EntityQuery.LaytimeShincShexQueryProxy.Instance.GetLaytimeShincShexList(loginSessionID);
                // OrderByDescending is stable, so entries with the same Type keep the order the
                // service returned them in.
                IEnumerable<LaytimeShincShexDto> sortedList = lstLaytimeShincShex.Cast<LaytimeShincShexDto>().OrderByDescending(item => item.Type);
                foreach (LaytimeShincShexDto item in sortedList)
                {
                    LaytimeShincShexValue oValue = new LaytimeShincShexValue();
                    oValue.DayFrom = item.DayFrom;
                    oValue.DayTo = item.DayTo;
                    oValue.TimeFrom = item.TimeFrom;
                    oValue.TimeTo = item.TimeTo;
                    oValue.Type = item.Type;

                    comboBoxEdit1.Properties.Items.Add(new ListItem(oValue.ToString(), oValue));
                }
            }
        }
        #endregion
    }
}
