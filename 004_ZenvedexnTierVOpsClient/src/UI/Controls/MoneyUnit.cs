/*
 * Combines an amount-and-currency editor with a unit combo box into one control whose combined
 * value is read and written as a MoneyValueUnit. Every change from either child is routed through
 * one handler that raises ValueChanged, unless the shared lockEvents flag is set by a property
 * setter during programmatic assignment. The getters rebuild cached MoneyValue and MoneyValueUnit
 * objects from the children's current state, reusing the cached object when one exists. It also
 * serves as a grid cell editor, passing Escape, Return and Tab on to the host so it can end
 * editing. Setting a positive FieldId attaches a DeltaField that can make the field mandatory and
 * supplies FieldSize.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;

using Zenvedex.nTier.VOps.Shared;
using Zenvedex.nTier.VOps.Client.Data;
using Zenvedex.nTier.VOps.Client.Data.Types;
using Zenvedex.nTier.VOps.Client.UI.Controls.Tools;
using Zenvedex.nTier.VOps.Client.UI.Controls.Initial;

using C1.Win.C1FlexGrid;

namespace Zenvedex.nTier.VOps.Client.UI.Controls
{
    /// <summary>
    /// Control allowing a user to enter a monetary value together with a unit.
    /// </summary>
    public partial class MoneyUnit : UserControl, IDeltaField, IZenvedexControl, IC1EmbeddedEditor
    {        
        /// <summary>
        /// Zero until FieldId is set; a DeltaField exists only after a positive id was assigned.
        /// </summary>
        int deltaFieldID = 0;
        DeltaField deltaField = null;
        bool emptyAllowed = true;
        /// <summary>
        /// Cached result of the MoneyValueUnit getter; the setter nulls it so the next read builds
        /// a fresh object, otherwise the same instance is updated in place.
        /// </summary>
        MoneyValueUnit valObject;
        MoneyValue moneyValue;

        #region ValueChanged Event
        public event EventHandler ValueChanged;
        #endregion

        #region Public properties
        /// <summary>
        /// Each nested setter locks and then unlocks events itself, so this setter re-locks around
        /// both and ValueChanged does not fire for the assignment.
        /// </summary>
        public MoneyValueUnit MoneyValueUnit
        {
            set 
            {
                lockEvents = true;
                valObject = null;
                MoneyValue = value.MoneyValue;
                Unit = value.Unit;
                lockEvents = false;
            }

            get
            {
                UpdateValueUnit();
                return valObject;
            }
        }

        /// <summary>
        /// Copies the current amount and unit into the cached object, creating it on first use.
        /// </summary>
        void UpdateValueUnit()
        {
            if (valObject == null)
                valObject = new MoneyValueUnit(MoneyValue, Unit);
            else
            {
                valObject.MoneyValue = MoneyValue;
                valObject.Unit = Unit;
            }
        }

        /// <summary>
        /// The getter re-reads money.Value and money.Currency on every call, so the returned object
        /// always reflects what the editor shows.
        /// </summary>
        public MoneyValue MoneyValue
        {
            get
            {
                if (moneyValue == null)
                    moneyValue = new MoneyValue(money.Value, money.Currency);
                else
                {
                    moneyValue.Currency = money.Currency;
                    moneyValue.Value = money.Value;
                }

                return moneyValue;
            }

            set
            {
                lockEvents = true;
                moneyValue = null;

                if (value != null)
                {
                    money.Currency = value.Currency;
                    money.Value = value.Value;
                }
                else
                {
                    // Null clears the amount to currency "" and no value.
                    money.Currency = "";
                    money.Value = null;
                }
                lockEvents = false;
            }
        }

        /// <summary>
        /// Turning the unit combo off also clears the control's Text.
        /// </summary>
        public bool UnitComboEnabled
        {
            get
            {
                return comboUnit.Enabled;
            }

            set
            {
                if (!value)
                    Text = "";

                comboUnit.Enabled = value;
            }
        }

        /// <summary>
        /// A unit missing from the list is appended and then selected, so setting "MT" on an empty
        /// list leaves one item, "MT", selected; null clears both text and selection.
        /// </summary>
        public string Unit
        {
            set
            {
                lockEvents = true;
                if (value == null)
                {
                    comboUnit.Text = "";
                    comboUnit.SelectedIndex = -1;
                }
                else if (comboUnit.Items.Contains(value))
                    comboUnit.SelectedItem = value;

                else
                {
                    comboUnit.Items.Add(value);
                    comboUnit.SelectedItem = value;
                }
                lockEvents = false;
            }

            // With nothing selected this returns "", so a null set reads back as "".
            get
            {
                if (comboUnit.SelectedItem != null)
                    return comboUnit.SelectedItem.ToString();
                else
                    return "";
            }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Parameterless public constructor. 
        /// </summary>    
        public MoneyUnit()
        {
            InitializeComponent();            
            // All three change sources share one handler, so amount edits, list picks and typed
            // unit text each raise ValueChanged.
            money.ValueChanged += new EventHandler(moneyUnit_ValueChanged);            
            money.KeyDown += new KeyEventHandler(money_KeyDown);
            comboUnit.SelectedIndexChanged += new EventHandler(moneyUnit_ValueChanged);
            comboUnit.TextChanged += new EventHandler(moneyUnit_ValueChanged);

            // PreviewKeyDown lets the control see these keys before the combo consumes them.
            comboUnit.PreviewKeyDown += new PreviewKeyDownEventHandler(comboUnit_PreviewKeyDown);
        }
        #endregion

        #region Event methods
        /// <summary>
        /// Amount-editor keys reach this control's KeyDown only while the unit combo is disabled.
        /// </summary>
        void money_KeyDown(object sender, KeyEventArgs e)
        {
            if (!comboUnit.Enabled)
                base.OnKeyDown(e);
        }

        void comboUnit_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            // Return is forwarded only while the list is closed, so pressing it in an open list
            // picks an item instead.
            if (e.KeyData == Keys.Escape
                || (e.KeyData == Keys.Return || e.KeyData == Keys.Return)  && !comboUnit.DroppedDown
                || e.KeyData == Keys.Tab)
                base.OnKeyDown(new KeyEventArgs(e.KeyData));
        }
        #endregion

        #region General methods
        /// <summary>
        /// Skipped while lockEvents is set, so programmatic assignments raise no event.
        /// </summary>
        private void moneyUnit_ValueChanged(object sender, EventArgs e)
        {
            if (ValueChanged != null && !lockEvents)
                ValueChanged(this, new EventArgs());
        }

        public void ResetAndPrefill()
        {
            money.ResetAndPrefill();
            comboUnit.ResetAndPrefill();
        }

        public enum RateLookup
        {
            None = 0,
            DryVessel = 136,
            TankVessel = 460,
            GasVessel = 461
        }
        #endregion        
        
        #region including IsEmpty, EmptyAllowed
        public int UnitLookupRef
        {
            set
            {
                comboUnit.LookupRef = value;
            }
            get
            {
                return comboUnit.LookupRef;
            }
        }

        /// <summary>
        /// No help topic is associated with this control.
        /// </summary>
        public int HelpContext
        {
            get
            {
                return 0x0;
            }
        }

        /// <summary>
        /// Empty when either the amount or the unit is empty.
        /// </summary>
        public bool IsEmpty
        {
            get
            {                
                return (money.IsEmpty || comboUnit.IsEmpty);
            }
        }

        public bool EmptyAllowed
        {
            get
            {
                // A DeltaField, created when FieldId is set to a positive value, can make it
                // mandatory.
                return emptyAllowed && (deltaField == null || !deltaField.Mandatory);
            }

            set
            { 
                emptyAllowed = value;
            }
        }
        #endregion

        #region IDeltaField Members

        public void Initialise()
        {
            money.Initialise();
            comboUnit.Initialise();
        }

        #endregion


        #region IZenvedexControl Members
        public bool Valid
        {
            get 
            {
                return ((money.Valid && comboUnit.Valid));
            }
        }
        #endregion

        #region DeltaField
        /// <summary>
        /// A positive value creates a new DeltaField; zero or a negative value stores the id but
        /// leaves any DeltaField created earlier in place.
        /// </summary>
        public int FieldId
        {
            set
            {
                deltaFieldID = value;
                if (value > 0)
                    deltaField = new DeltaField(deltaFieldID);
            }

            get
            {
                return deltaFieldID;
            }
        }

        /// <summary>
        /// -1 signals that no DeltaField is attached.
        /// </summary>
        public int FieldSize
        {
            get
            {
                if (deltaField == null)
                    return -1;
                else
                    return deltaField.FieldSize;
            }
        }
        #endregion

        #region IZenvedexControl
        /// <summary>
        /// Shared guard set by the MoneyValue, Unit and MoneyValueUnit setters to mute
        /// ValueChanged.
        /// </summary>
        bool lockEvents;
        #endregion

        #region IC1EmbeddedEditor Members

        public string C1EditorFormat(object value, string mask)
        {
            return (string)value;
        }

        /// <summary>
        /// Reports drop-down style only while the currency list inside the amount editor is open.
        /// </summary>
        public System.Drawing.Design.UITypeEditorEditStyle C1EditorGetStyle()
        {
            if (money.CurrencyCombo.DroppedDown)
                return System.Drawing.Design.UITypeEditorEditStyle.DropDown;
            else
                return System.Drawing.Design.UITypeEditorEditStyle.None;
        }

        /// <summary>
        /// The grid receives the combined value's string form.
        /// </summary>
        public object C1EditorGetValue()
        {
            return MoneyValueUnit.ToString();
        }

        /// <summary>
        /// Text is assigned before ResetAndPrefill, so the prefill runs on the freshly set text.
        /// </summary>
        public void C1EditorInitialize(object value, IDictionary editorAttributes)
        {
            this.Text = Convert.ToString(value);            
            ResetAndPrefill();
        }

        /// <summary>
        /// Tab ends editing only from the last part in use: the unit combo when a UnitLookupRef is
        /// set, or the amount box when UnitLookupRef is 0; Return ends editing unless the currency
        /// list is open.
        /// </summary>
        public bool C1EditorKeyDownFinishEdit(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Tab && comboUnit.ContainsFocus && UnitLookupRef != 0 || e.KeyCode == Keys.Tab && money.DecimalMoney.ContainsFocus && UnitLookupRef == 0)
                return true;
            if ((e.KeyCode == Keys.Return || e.KeyCode == Keys.Return) && !money.CurrencyCombo.DroppedDown)
                return true;
            if (e.KeyCode == Keys.Escape)
                return true;

            return false;
        }

        /// <summary>
        /// The editor is sized to exactly the cell rectangle the grid passes in.
        /// </summary>
        public void C1EditorUpdateBounds(Rectangle rc)
        {
            Top = rc.Top;
            Left = rc.Left;
            Height = rc.Height;
            Width = rc.Width;
        }

        /// <summary>
        /// The grid always accepts the value; the Valid property reports the actual validity of the
        /// parts.
        /// </summary>
        public bool C1EditorValueIsValid()
        {
            return true;
        }

        #endregion
    }
}
