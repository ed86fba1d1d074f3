namespace Zenvedex.UI.Controls
{
    partial class FreightIndex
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

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.decimal1 = new Zenvedex.UI.Controls.Decimal();
            this.comboRate = new Zenvedex.UI.Controls.ComboBox();
            this.SuspendLayout();
            // 
            // decimal1
            // 
            this.decimal1.Location = new System.Drawing.Point(73, 0);
            this.decimal1.Name = "decimal1";
            this.decimal1.Size = new System.Drawing.Size(100, 20);
            this.decimal1.TabIndex = 1;
            this.decimal1.Value = null;
            this.decimal1.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.decimal1_PreviewKeyDown);
            this.decimal1.Enter += new System.EventHandler(this.decimal1_Enter);
            // 
            // comboRate
            // 
            this.comboRate.DefaultLookup = Zenvedex.UI.Controls.Tools.DefaultLookupTableFactory.Table.None;
            this.comboRate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboRate.Editable = false;
            this.comboRate.FormattingEnabled = true;
            this.comboRate.Location = new System.Drawing.Point(0, 0);
            this.comboRate.LookupRef = 317;
            this.comboRate.Name = "comboRate";
            this.comboRate.Parameter1 = null;
            this.comboRate.Parameter2 = null;
            this.comboRate.Parameter3 = null;
            this.comboRate.Size = new System.Drawing.Size(70, 21);
            this.comboRate.TabIndex = 0;
            this.comboRate.ValidateAgainstList = true;
            this.comboRate.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.comboRate_KeyPress);
            // 
            // FreightIndex
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.decimal1);
            this.Controls.Add(this.comboRate);
            this.Name = "FreightIndex";
            this.Size = new System.Drawing.Size(173, 21);
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.comboRate_KeyPress);
            this.Enter += new System.EventHandler(this.FreightIndex_Enter);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private Zenvedex.UI.Controls.Decimal decimal1;
        private ComboBox comboRate;
    }
}
