using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Text;
using System.Windows.Forms;
using Zenvedex.Database.Tools;
using Zenvedex.UI.Controls.Tools;
using Db = Zenvedex.Database;
using Data=Zenvedex.Data;

namespace Zenvedex.UI.Controls
{
    /// <summary>
    /// Holds a day count in decimal1 and a payment option in comboBox1. Each option row carries an
    /// effect multiplier that turns the typed days into PreDays.
    /// </summary>
    public class PaymentTerms : UserControl, IDeltaField, IZenvedexControl
    {
        /// <summary>
        /// DeltaFieldType values that choose which option list Populate loads, selected by
        /// FirstPayment.
        /// </summary>
        const int FFIRSTPAYMENT = 145;
        const int FPAYMENTTERMS = 142;

        #region Member Variables
        internal Zenvedex.Data.DeltaField deltaField;   // Delta constraints for this field
        private int deltaFieldID;            // Id of the delta field to load constraints from
        private bool isEmptyAllowed;   // Should the Delta constraint for empty entry be ignored
        private bool firstPayment;
        private bool preFill;
        private List<int> effects;
        private ComboBox comboBox1;
        private System.ComponentModel.IContainer components;
        private Decimal decimal1;
        #endregion

        #region Constructor
        public PaymentTerms()
        {
            InitializeComponent();
            preFill = false;
            this.firstPayment = true;
        }

        private void PaymentTerms_Load(object sender, EventArgs e)
        {
            // Without PreFill, the options load on first Enter or on Set.
            if (preFill && comboBox1.Items.Count == 0) Populate();
        }

        public void Set(short days, string option)
        {
            // Days are stored unsigned, so -10 is kept as 10. PreDays is then days times the
            // option's effect.
            if (days < 0) days *= -1;
            decimal1.Value = days;
            // Options must be loaded before IndexOf can find one. An option not in the list gives
            // -1, which clears the selection, and a null option leaves the selection unchanged.
            if (comboBox1.Items.Count == 0) Populate();
            if (option != null)
            {
                int index = comboBox1.Items.IndexOf(option);
                comboBox1.SelectedIndex = index;
            }
        }

        public string PreDaysOptions
        {
            get
            {
                if (comboBox1.SelectedItem == null) return null;
                else return comboBox1.SelectedItem.ToString();
            }
        }

        public short? PreDays
        {
            get
            {
                if (comboBox1.SelectedItem == null) return null;
                if (decimal1.Value == null) return null;
                // effects runs parallel to comboBox1.Items, so SelectedIndex picks that option's
                // multiplier: 30 days with effect 2 gives 60. The short cast wraps results beyond
                // 32767 in an unchecked context.
                int preDays = (int)((decimal)decimal1.Value * (decimal)effects[comboBox1.SelectedIndex]);         
                return (short)preDays;
            }
        }

        private void Populate()
        {
            // The list loads only once, so FirstPayment must be set before the first load. Rows
            // are appended, and callers check for an empty list so items are not duplicated.
            string sql = "SELECT Value, effect FROM VoyPaymentTermOptions WHERE DeltaFieldType = " + (this.firstPayment ? FFIRSTPAYMENT : FPAYMENTTERMS) + " ORDER BY SortOrder";
            ISqlHelper sh = DatabaseFactory.Instance.CreateSqlHelper();
            DbConnection con = Db.Tools.DatabaseFactory.Instance.GetSharedConnection();
            DbDataReader dr = sh.ExecuteReader(con, CommandType.Text, sql);

            effects = new List<int>();

            while (dr.Read())
            {
                comboBox1.Items.Add(dr.GetString(0));
                // GetInt16 expects the effect column to be a 16-bit integer.
                effects.Add((int)dr.GetInt16(1));
            }
            dr.Close();
        }

        private void comboBox1_Enter(object sender, EventArgs e)
        {
            if (comboBox1.Items.Count == 0) Populate();
        }

        #endregion

        #region Properties
        public bool PreFill
        {
            get
            {
                return preFill;
            }
            set
            {
                preFill = value;
            }
        }

        public bool FirstPayment
        {
            get
            {
                return firstPayment;
            }
            set
            {
                firstPayment = value;
            }
        }

        public void Reset()
        {
            // The loaded options stay; only the selection and the days are cleared.
            comboBox1.SelectedIndex = -1;
            decimal1.Value = null;
        }
        #endregion

        #region IZenvedexControl Members
        // Id of the delta field that will control the maximum number of characters 
        // that can be entered into the field
        [Category("IDeltaField")]
        [Browsable(true)]
        [DefaultValue(0)]
        [Description("Maps the control to an entry the DeltaField table")]
        public int FieldId
        {
            get
            {
                return deltaFieldID;
            }
            set
            {
                deltaFieldID = value;
            }
        }

        [Browsable(false)]
        public int FieldSize
        {
            get
            {
                return -1;
            }
        }


        // Helper function to load information about this component's
        // dependent delta field (Id is loaded by FieldId accessor),
        // called at runtime by Initialise() to update component values
        // with last minute delta settings
        private void RefreshFieldInfo()
        {
            // Loads at most once, and later calls keep the first field info.
            if (deltaField == null && Db.Logon.Logon.Established && this.deltaFieldID != 0)
               deltaField = new Zenvedex.Data.DeltaField(this.deltaFieldID);
        }


        // The Help Context of the associated Delta field is no longer relevant
        // drop down now takes its place.
        public int HelpContext { get { return 0; } }

        public bool IsEmpty
        {
            get
            {
                // Zero days with no option counts as empty.
                return (comboBox1.SelectedItem == null && (decimal1.Value == null || decimal1.Value == 0));
            }
        }

        public new bool EmptyAllowed
        {
            get
            {
                return isEmptyAllowed;
            }
            set
            {
                // Mandatory applies only if Initialise loaded the field info before this is set.
                // If it is set earlier, the value is kept as given.
                if (deltaField != null)
                    isEmptyAllowed = value && !deltaField.Mandatory;
                else
                    isEmptyAllowed = value;
            }
        }

        // Initialise the component with any values known only at runtime such as an id to reference
        // tables in the database. More specicially retrieve information about the component from the
        // database, for maniulation by the IsValid() function
        public void Initialise()
        {
            RefreshFieldInfo();
        }

        public bool Valid 
        {
            get 
            {
                // Days without an option are invalid, for example 30 days with nothing selected.
                // An empty entry passes only when EmptyAllowed.
                return ((comboBox1.SelectedItem != null || IsEmpty) && (EmptyAllowed || !IsEmpty));
            }
        }
        #endregion


        #region Windows Form Designer generated code

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.comboBox1 = new ComboBox();
            this.decimal1 = new Decimal();
            this.SuspendLayout();
            // 
            // comboBox1
            // 
            this.comboBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)); 
            this.comboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox1.FormattingEnabled = true;
            this.comboBox1.Location = new System.Drawing.Point(53, 0);
            this.comboBox1.Name = "comboBox1";
            this.comboBox1.Size = new System.Drawing.Size(139, 21);
            this.comboBox1.TabIndex = 1;
            this.comboBox1.Enter += new System.EventHandler(this.comboBox1_Enter);
            // 
            // decimal1
            // 
            this.decimal1.DecimalPlaces = 0;
            this.decimal1.Location = new System.Drawing.Point(0, 0);
            this.decimal1.Name = "decimal1";
            this.decimal1.Size = new System.Drawing.Size(51, 20);
            this.decimal1.TabIndex = 0;
            this.decimal1.Value = null;
            // 
            // PaymentTerms
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.decimal1);
            this.Controls.Add(this.comboBox1);
            this.Name = "PaymentTerms";
            this.Size = new System.Drawing.Size(192, 21);            
            this.Load += new System.EventHandler(PaymentTerms_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
        #endregion

    }
}
