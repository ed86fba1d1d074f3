/*
 * A user control around one combo box that lists every record from CRUD.LaytimeShincShex.Search()
 * and reports the chosen one as a LaytimeShincShexValue. The list is filled once, in the
 * constructor. Each entry's text is the value's ToString. A change of selection made by the user
 * raises ValueChanged. A selection made through the Value setter does not, because the setter
 * holds lockEvents while it selects. Key presses are passed on as the control's own KeyDown, and a
 * resize makes the combo fill the control.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Zenvedex.Data.Types;
using Zenvedex.UI.Tools;
using CRUD = Zenvedex.Database.CRUD;

namespace Zenvedex.UI.Controls
{
    public partial class LaytimeShincShex : UserControl
    {
        bool lockEvents;

        public event EventHandler ValueChanged;

        public LaytimeShincShex()
        {
            InitializeComponent();
            lockEvents = false;
            comboBoxEdit1.SelectedIndexChanged += value_chagend;

            // Records are sorted by Type, highest first, and each one is copied field by field
            // into a new value object, so the list does not hold the database records.
            foreach (CRUD.LaytimeShincShex item in CRUD.LaytimeShincShex.Search().Cast<CRUD.LaytimeShincShex>().OrderByDescending(item => item.Type))
            {
                LaytimeShincShexValue value = new LaytimeShincShexValue();
                value.DayFrom = item.DayFrom;
                value.DayTo = item.DayTo;
                value.TimeFrom = item.TimeFrom;
                value.TimeTo = item.TimeTo;
                value.Type = item.Type;

                comboBoxEdit1.Properties.Items.Add(new ListItem(value.ToString(), value));
            }

            comboBoxEdit1.KeyDown += comboBoxEdit1_KeyDown;
        }

        void comboBoxEdit1_KeyDown(object sender, KeyEventArgs e)
        {
            OnKeyDown(e);
        }

        /// <summary>
        /// Clearing the selection never raises ValueChanged, because a null SelectedItem is
        /// filtered out before lockEvents is checked.
        /// </summary>
        private void value_chagend(object sender, EventArgs e)
        {
            if (comboBoxEdit1.SelectedItem != null)
            {
                if (!lockEvents)
                {
                    if (ValueChanged != null)
                        ValueChanged(this, new EventArgs());
                }
            }
        }

        public LaytimeShincShexValue Value
        {
            get
            {
                if (comboBoxEdit1.SelectedItem == null)
                    return null;
                return (LaytimeShincShexValue)((ListItem)comboBoxEdit1.SelectedItem).Value;
            }
            set
            {
                if (value == null)
                {
                    comboBoxEdit1.SelectedItem = null;
                }
                else
                {
                    // A new ListItem is built from a copy of the value, so the match relies on the
                    // items' equality rather than on reference. If no item equals it, IndexOf
                    // gives -1 and the selection is cleared.
                    LaytimeShincShexValue lsshvalue = new LaytimeShincShexValue(value);
                    ListItem li = new ListItem(lsshvalue.ToString(), lsshvalue);
                    lockEvents = true;
                    comboBoxEdit1.SelectedIndex = comboBoxEdit1.Properties.Items.IndexOf(li);
                    lockEvents = false;
                }
            }
        }
        private void LaytimeShincShex_Resize(object sender, EventArgs e)
        {
            comboBoxEdit1.Size = Size;
        }
    }
}
