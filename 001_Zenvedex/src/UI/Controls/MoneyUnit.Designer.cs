namespace Zenvedex.UI.Controls
{
    partial class MoneyUnit
    {
        /// <summary> 
        ///  Designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
        ///  Designer support - do not modify 
        ///  the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.comboUnit = new Zenvedex.UI.Controls.ComboBox();
            this.money = new Zenvedex.UI.Controls.Money();
            ((System.ComponentModel.ISupportInitialize)(this.comboUnit.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // comboUnit
            // 
            this.comboUnit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.comboUnit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDown;
            this.comboUnit.Editable = true;
            this.comboUnit.FormattingEnabled = true;
            this.comboUnit.Location = new System.Drawing.Point(108, 0);
            this.comboUnit.MaxLength = 0;
            this.comboUnit.Name = "comboUnit";
            this.comboUnit.Parameter1 = null;
            this.comboUnit.Parameter2 = null;
            this.comboUnit.Parameter3 = null;
            this.comboUnit.Size = new System.Drawing.Size(64, 20);
            this.comboUnit.SqlConnection = null;
            this.comboUnit.TabIndex = 1;
            this.comboUnit.UseZeroAsValidCodeValue = false;
            this.comboUnit.ValidateAgainstList = true;
            // 
            // money
            // 
            this.money.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.money.Currency = null;
            this.money.CurrencyEditable = true;
            this.money.Location = new System.Drawing.Point(0, 0);
            this.money.Name = "money";
            this.money.OverrideSystemCurrencyDecimalDigits = false;
            this.money.Size = new System.Drawing.Size(100, 21);
            this.money.TabIndex = 0;
            this.money.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            // 
            // MoneyUnit
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.comboUnit);
            this.Controls.Add(this.money);
            this.MinimumSize = new System.Drawing.Size(172, 21);
            this.Name = "MoneyUnit";
            this.Size = new System.Drawing.Size(172, 21);
            ((System.ComponentModel.ISupportInitialize)(this.comboUnit.Properties)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private Money money;
        private ComboBox comboUnit;



    }
}
