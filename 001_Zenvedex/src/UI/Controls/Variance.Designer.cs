namespace Zenvedex.UI.Controls
{
    partial class Variance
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
        private void InitializeComponent()
        {
            this.labelPercent = new System.Windows.Forms.Label();
            this.zenveDexComboBoxVarType = new ComboBox();
            this.decimalRangeVar = new Zenvedex.UI.Controls.Decimal();
            this.zenvedexComboboxVarUnit = new ComboBox();
            this.SuspendLayout();
            // 
            // labelPercent
            // 
            this.labelPercent.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.labelPercent.AutoSize = true;
            this.labelPercent.Location = new System.Drawing.Point(101, 4);
            this.labelPercent.Name = "labelPercent";
            this.labelPercent.Size = new System.Drawing.Size(15, 13);
            this.labelPercent.TabIndex = 8;
            this.labelPercent.Text = "%";
            this.labelPercent.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // zenveDexComboBoxVarType
            // 
            this.zenveDexComboBoxVarType.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.zenveDexComboBoxVarType.DefaultLookup = Zenvedex.UI.Controls.Tools.DefaultLookupTableFactory.Table.None;
            this.zenveDexComboBoxVarType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.zenveDexComboBoxVarType.Editable = false;
            this.zenveDexComboBoxVarType.Location = new System.Drawing.Point(157, 1);
            this.zenveDexComboBoxVarType.MaximumSize = new System.Drawing.Size(99, 0);
            this.zenveDexComboBoxVarType.Name = "zenveDexComboBoxVarType";
            this.zenveDexComboBoxVarType.Parameter1 = null;
            this.zenveDexComboBoxVarType.Parameter2 = null;
            this.zenveDexComboBoxVarType.Parameter3 = null;
            this.zenveDexComboBoxVarType.Size = new System.Drawing.Size(99, 21);
            this.zenveDexComboBoxVarType.TabIndex = 7;
            this.zenveDexComboBoxVarType.ValidateAgainstList = true;
            // 
            // decimalRangeVar
            // 
            this.decimalRangeVar.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.decimalRangeVar.CausesValidation = false;
            this.decimalRangeVar.DecimalPlaces = 0;
            this.decimalRangeVar.Location = new System.Drawing.Point(0, 1);
            this.decimalRangeVar.MaximumSize = new System.Drawing.Size(100, 22);
            this.decimalRangeVar.MinimumSize = new System.Drawing.Size(30, 21);
            this.decimalRangeVar.Name = "decimalRangeVar";
            this.decimalRangeVar.Size = new System.Drawing.Size(95, 21);
            this.decimalRangeVar.TabIndex = 4;
            this.decimalRangeVar.Value = null;
            // 
            // zenvedexComboboxVarUnit
            // 
            this.zenvedexComboboxVarUnit.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.zenvedexComboboxVarUnit.DefaultLookup = Zenvedex.UI.Controls.Tools.DefaultLookupTableFactory.Table.None;
            this.zenvedexComboboxVarUnit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.zenvedexComboboxVarUnit.Editable = false;
            this.zenvedexComboboxVarUnit.Location = new System.Drawing.Point(101, 1);
            this.zenvedexComboboxVarUnit.Name = "zenvedexComboboxVarUnit";
            this.zenvedexComboboxVarUnit.Parameter1 = null;
            this.zenvedexComboboxVarUnit.Parameter2 = null;
            this.zenvedexComboboxVarUnit.Parameter3 = null;
            this.zenvedexComboboxVarUnit.Size = new System.Drawing.Size(50, 21);
            this.zenvedexComboboxVarUnit.SqlConnection = null;
            this.zenvedexComboboxVarUnit.TabIndex = 6;
            this.zenvedexComboboxVarUnit.ValidateAgainstList = true;
            // 
            // Variance
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.zenveDexComboBoxVarType);
            this.Controls.Add(this.zenvedexComboboxVarUnit);
            this.Controls.Add(this.labelPercent);
            this.Controls.Add(this.decimalRangeVar);
            this.MinimumSize = new System.Drawing.Size(73, 22);
            this.Name = "Variance";
            this.Size = new System.Drawing.Size(256, 22);
            this.Resize += new System.EventHandler(this.Variance_Resize);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private Zenvedex.UI.Controls.Decimal decimalRangeVar;
        private ComboBox zenvedexComboboxVarUnit;
        /// <summary>
        /// Duration or tonnage?
        /// </summary>
        private ComboBox zenveDexComboBoxVarType;
        private System.Windows.Forms.Label labelPercent;

    }
}
