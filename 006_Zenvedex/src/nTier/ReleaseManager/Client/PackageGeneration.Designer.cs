namespace Zenvedex.nTier.ReleaseManager.Client
{
    public partial class PackageGeneration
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
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.lblPath = new DevExpress.XtraEditors.LabelControl();
            this.labelControl8 = new DevExpress.XtraEditors.LabelControl();
            this.rBtnGenerate = new System.Windows.Forms.RadioButton();
            this.rBtnApply = new System.Windows.Forms.RadioButton();
            this.rBtnGeneratenApply = new System.Windows.Forms.RadioButton();
            this.btnEditExtractPath = new DevExpress.XtraEditors.ButtonEdit();
            this.lblExtractPath = new DevExpress.XtraEditors.LabelControl();
            this.btnEditPackagePath = new DevExpress.XtraEditors.ButtonEdit();
            this.txtFromRelease = new Zenvedex.nTier.VOps.Client.UI.Controls.TextEdit();
            this.txtToRelease = new Zenvedex.nTier.VOps.Client.UI.Controls.TextEdit();
            this.txtPackageFromRelease = new Zenvedex.nTier.VOps.Client.UI.Controls.TextEdit();
            this.txtPackageToRelease = new Zenvedex.nTier.VOps.Client.UI.Controls.TextEdit();
            this.labelControl4 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.pnlPkgDetails = new System.Windows.Forms.Panel();
            this.dxErrorProvider = new DevExpress.XtraEditors.DXErrorProvider.DXErrorProvider(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.btnEditExtractPath.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnEditPackagePath.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtFromRelease.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtToRelease.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtPackageFromRelease.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtPackageToRelease.Properties)).BeginInit();
            this.pnlPkgDetails.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dxErrorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // labelControl3
            // 
            this.labelControl3.Location = new System.Drawing.Point(6, 51);
            this.labelControl3.Name = "labelControl3";
            this.labelControl3.Size = new System.Drawing.Size(69, 13);
            this.labelControl3.TabIndex = 4;
            this.labelControl3.Text = "From Release:";
            // 
            // labelControl1
            // 
            this.labelControl1.Location = new System.Drawing.Point(234, 50);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Size = new System.Drawing.Size(57, 13);
            this.labelControl1.TabIndex = 6;
            this.labelControl1.Text = "To Release:";
            // 
            // lblPath
            // 
            this.lblPath.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.NoWrap;
            this.lblPath.Location = new System.Drawing.Point(6, 122);
            this.lblPath.Name = "lblPath";
            this.lblPath.Size = new System.Drawing.Size(63, 13);
            this.lblPath.TabIndex = 10;
            this.lblPath.Text = "Package File:";
            // 
            // labelControl8
            // 
            this.labelControl8.Location = new System.Drawing.Point(6, 15);
            this.labelControl8.Name = "labelControl8";
            this.labelControl8.Size = new System.Drawing.Size(82, 13);
            this.labelControl8.TabIndex = 0;
            this.labelControl8.Text = "Package Update:";
            // 
            // rBtnGenerate
            // 
            this.rBtnGenerate.AutoSize = true;
            this.rBtnGenerate.Location = new System.Drawing.Point(127, 13);
            this.rBtnGenerate.Name = "rBtnGenerate";
            this.rBtnGenerate.Size = new System.Drawing.Size(70, 17);
            this.rBtnGenerate.TabIndex = 1;
            this.rBtnGenerate.TabStop = true;
            this.rBtnGenerate.Text = "Generate";
            this.rBtnGenerate.UseVisualStyleBackColor = true;
            this.rBtnGenerate.CheckedChanged += new System.EventHandler(this.PackageUpdateCheckedChanged);
            // 
            // rBtnApply
            // 
            this.rBtnApply.AutoSize = true;
            this.rBtnApply.Location = new System.Drawing.Point(206, 13);
            this.rBtnApply.Name = "rBtnApply";
            this.rBtnApply.Size = new System.Drawing.Size(52, 17);
            this.rBtnApply.TabIndex = 2;
            this.rBtnApply.TabStop = true;
            this.rBtnApply.Text = "Apply";
            this.rBtnApply.UseVisualStyleBackColor = true;
            this.rBtnApply.CheckedChanged += new System.EventHandler(this.PackageUpdateCheckedChanged);
            // 
            // rBtnGeneratenApply
            // 
            this.rBtnGeneratenApply.AutoSize = true;
            this.rBtnGeneratenApply.Location = new System.Drawing.Point(276, 13);
            this.rBtnGeneratenApply.Name = "rBtnGeneratenApply";
            this.rBtnGeneratenApply.Size = new System.Drawing.Size(121, 17);
            this.rBtnGeneratenApply.TabIndex = 3;
            this.rBtnGeneratenApply.TabStop = true;
            this.rBtnGeneratenApply.Text = "Generate and Apply";
            this.rBtnGeneratenApply.UseVisualStyleBackColor = true;
            this.rBtnGeneratenApply.CheckedChanged += new System.EventHandler(this.PackageUpdateCheckedChanged);
            // 
            // btnEditExtractPath
            // 
            this.btnEditExtractPath.Location = new System.Drawing.Point(127, 85);
            this.btnEditExtractPath.Name = "btnEditExtractPath";
            this.btnEditExtractPath.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.btnEditExtractPath.Properties.MaxLength = 250;
            this.btnEditExtractPath.Size = new System.Drawing.Size(270, 20);
            this.btnEditExtractPath.TabIndex = 9;
            this.btnEditExtractPath.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.ExtractPathButtonClick);
            // 
            // lblExtractPath
            // 
            this.lblExtractPath.Location = new System.Drawing.Point(6, 87);
            this.lblExtractPath.Name = "lblExtractPath";
            this.lblExtractPath.Size = new System.Drawing.Size(64, 13);
            this.lblExtractPath.TabIndex = 8;
            this.lblExtractPath.Text = "Extract Path:";
            // 
            // btnEditPackagePath
            // 
            this.btnEditPackagePath.Location = new System.Drawing.Point(127, 121);
            this.btnEditPackagePath.Name = "btnEditPackagePath";
            this.btnEditPackagePath.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.btnEditPackagePath.Size = new System.Drawing.Size(270, 20);
            this.btnEditPackagePath.TabIndex = 11;
            this.btnEditPackagePath.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.EditPackagePathButtonClick);
            // 
            // txtFromRelease
            // 
            this.txtFromRelease.Location = new System.Drawing.Point(127, 49);
            this.txtFromRelease.MaxLength = 0;
            this.txtFromRelease.Name = "txtFromRelease";
            this.txtFromRelease.Size = new System.Drawing.Size(101, 20);
            this.txtFromRelease.TabIndex = 5;
            // 
            // txtToRelease
            // 
            this.txtToRelease.Location = new System.Drawing.Point(296, 49);
            this.txtToRelease.MaxLength = 0;
            this.txtToRelease.Name = "txtToRelease";
            this.txtToRelease.Size = new System.Drawing.Size(101, 20);
            this.txtToRelease.TabIndex = 7;
            // 
            // txtPackageFromRelease
            // 
            this.txtPackageFromRelease.Location = new System.Drawing.Point(122, 8);
            this.txtPackageFromRelease.MaxLength = 0;
            this.txtPackageFromRelease.Name = "txtPackageFromRelease";
            this.txtPackageFromRelease.Properties.ReadOnly = true;
            this.txtPackageFromRelease.Size = new System.Drawing.Size(101, 20);
            this.txtPackageFromRelease.TabIndex = 1;
            // 
            // txtPackageToRelease
            // 
            this.txtPackageToRelease.Location = new System.Drawing.Point(291, 8);
            this.txtPackageToRelease.MaxLength = 0;
            this.txtPackageToRelease.Name = "txtPackageToRelease";
            this.txtPackageToRelease.Properties.ReadOnly = true;
            this.txtPackageToRelease.Size = new System.Drawing.Size(101, 20);
            this.txtPackageToRelease.TabIndex = 3;
            // 
            // labelControl4
            // 
            this.labelControl4.Location = new System.Drawing.Point(2, 10);
            this.labelControl4.Name = "labelControl4";
            this.labelControl4.Size = new System.Drawing.Size(112, 13);
            this.labelControl4.TabIndex = 0;
            this.labelControl4.Text = "Package From Release:";
            // 
            // labelControl2
            // 
            this.labelControl2.Location = new System.Drawing.Point(229, 10);
            this.labelControl2.Name = "labelControl2";
            this.labelControl2.Size = new System.Drawing.Size(57, 13);
            this.labelControl2.TabIndex = 2;
            this.labelControl2.Text = "To Release:";
            // 
            // pnlPkgDetails
            // 
            this.pnlPkgDetails.Controls.Add(this.labelControl4);
            this.pnlPkgDetails.Controls.Add(this.txtPackageFromRelease);
            this.pnlPkgDetails.Controls.Add(this.txtPackageToRelease);
            this.pnlPkgDetails.Controls.Add(this.labelControl2);
            this.pnlPkgDetails.Location = new System.Drawing.Point(4, 147);
            this.pnlPkgDetails.Name = "pnlPkgDetails";
            this.pnlPkgDetails.Size = new System.Drawing.Size(401, 37);
            this.pnlPkgDetails.TabIndex = 12;
            // 
            // dxErrorProvider
            // 
            this.dxErrorProvider.ContainerControl = this;
            // 
            // PackageGeneration
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pnlPkgDetails);
            this.Controls.Add(this.txtToRelease);
            this.Controls.Add(this.txtFromRelease);
            this.Controls.Add(this.btnEditExtractPath);
            this.Controls.Add(this.lblExtractPath);
            this.Controls.Add(this.btnEditPackagePath);
            this.Controls.Add(this.rBtnGeneratenApply);
            this.Controls.Add(this.rBtnApply);
            this.Controls.Add(this.rBtnGenerate);
            this.Controls.Add(this.labelControl8);
            this.Controls.Add(this.lblPath);
            this.Controls.Add(this.labelControl1);
            this.Controls.Add(this.labelControl3);
            this.Name = "PackageGeneration";
            this.Size = new System.Drawing.Size(422, 200);
            ((System.ComponentModel.ISupportInitialize)(this.btnEditExtractPath.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnEditPackagePath.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtFromRelease.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtToRelease.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtPackageFromRelease.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtPackageToRelease.Properties)).EndInit();
            this.pnlPkgDetails.ResumeLayout(false);
            this.pnlPkgDetails.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dxErrorProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private DevExpress.XtraEditors.LabelControl labelControl3;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.LabelControl lblPath;
        private DevExpress.XtraEditors.LabelControl labelControl8;
        private System.Windows.Forms.RadioButton rBtnGenerate;
        private System.Windows.Forms.RadioButton rBtnApply;
        private System.Windows.Forms.RadioButton rBtnGeneratenApply;
        private DevExpress.XtraEditors.ButtonEdit btnEditExtractPath;
        private DevExpress.XtraEditors.LabelControl lblExtractPath;
        private DevExpress.XtraEditors.ButtonEdit btnEditPackagePath;
        private Zenvedex.nTier.VOps.Client.UI.Controls.TextEdit txtFromRelease;
        private Zenvedex.nTier.VOps.Client.UI.Controls.TextEdit txtToRelease;
        private Zenvedex.nTier.VOps.Client.UI.Controls.TextEdit txtPackageFromRelease;
        private Zenvedex.nTier.VOps.Client.UI.Controls.TextEdit txtPackageToRelease;
        private DevExpress.XtraEditors.LabelControl labelControl4;
        private DevExpress.XtraEditors.LabelControl labelControl2;
        private System.Windows.Forms.Panel pnlPkgDetails;
        private DevExpress.XtraEditors.DXErrorProvider.DXErrorProvider dxErrorProvider;
    }
}
