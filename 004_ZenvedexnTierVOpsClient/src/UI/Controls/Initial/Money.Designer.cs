namespace Zenvedex.nTier.VOps.Client.UI.Controls.Initial
{
    partial class Money
    {
        /// <summary> 
        /// Required designer variable.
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

       


        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.comboboxCurrency = new ComboBox();
            this.decimalMoney = new Zenvedex.nTier.VOps.Client.UI.Controls.Decimal();
            ((System.ComponentModel.ISupportInitialize)(this.comboboxCurrency.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.decimalMoney.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // comboboxCurrency
            // 
            this.comboboxCurrency.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDown;
            this.comboboxCurrency.Editable = true;
            this.comboboxCurrency.EmptyAllowed = false;
            this.comboboxCurrency.FormattingEnabled = true;
            this.comboboxCurrency.Location = new System.Drawing.Point(0, 0);
            this.comboboxCurrency.MaxLength = 0;
            this.comboboxCurrency.Name = "comboboxCurrency";
            this.comboboxCurrency.Parameter1 = null;
            this.comboboxCurrency.Parameter2 = null;
            this.comboboxCurrency.Parameter3 = null;
            this.comboboxCurrency.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.comboboxCurrency.Properties.Sorted = true;
            this.comboboxCurrency.Size = new System.Drawing.Size(52, 20);
            this.comboboxCurrency.Sorted = true;
            this.comboboxCurrency.TabIndex = 1;
            this.comboboxCurrency.UseZeroAsValidCodeValue = false;
            this.comboboxCurrency.ValidateAgainstList = true;
            this.comboboxCurrency.Validating += new System.ComponentModel.CancelEventHandler(this.comboboxCurrency_Validating);
            this.comboboxCurrency.Enter += new System.EventHandler(comboboxCurrency_Enter);
            this.comboboxCurrency.KeyPress += comboboxCurrency_KeyPress;
            // 
            // decimalMoney
            // 
            this.decimalMoney.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.decimalMoney.DecimalPlaces = 0;
            this.decimalMoney.EditValue = "0";
            this.decimalMoney.Location = new System.Drawing.Point(58, 0);
            this.decimalMoney.MaxLength = 0;
            this.decimalMoney.Name = "decimalMoney";
            this.decimalMoney.Properties.Appearance.Options.UseTextOptions = true;
            this.decimalMoney.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.decimalMoney.Size = new System.Drawing.Size(105, 20);
            this.decimalMoney.TabIndex = 2;
            this.decimalMoney.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.decimalMoney.Validating += new System.ComponentModel.CancelEventHandler(this.decimalMoney_Validating);
            this.decimalMoney.Enter += new System.EventHandler(decimalMoney_Enter);
            // 
            // Money
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.comboboxCurrency);
            this.Controls.Add(this.decimalMoney);
            this.Name = "Money";
            this.Size = new System.Drawing.Size(163, 21);
            ((System.ComponentModel.ISupportInitialize)(this.comboboxCurrency.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.decimalMoney.Properties)).EndInit();
            this.ResumeLayout(false);
        }

    }
}
