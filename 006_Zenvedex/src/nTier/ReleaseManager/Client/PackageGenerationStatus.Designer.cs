namespace Zenvedex.nTier.ReleaseManager.Client
{
    public partial class PackageGenerationStatus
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
            this.lblGenerate = new DevExpress.XtraEditors.LabelControl();
            this.lblGenerateStatus = new DevExpress.XtraEditors.LabelControl();
            this.lblDownload = new DevExpress.XtraEditors.LabelControl();
            this.lblDownloadStatus = new DevExpress.XtraEditors.LabelControl();
            this.lblExtract = new DevExpress.XtraEditors.LabelControl();
            this.lblExtractStatus = new DevExpress.XtraEditors.LabelControl();
            this.lblApply = new DevExpress.XtraEditors.LabelControl();
            this.lblApplyStatus = new DevExpress.XtraEditors.LabelControl();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.lblProgress = new DevExpress.XtraEditors.LabelControl();
            this.SuspendLayout();
            // 
            // lblGenerate
            // 
            this.lblGenerate.Location = new System.Drawing.Point(6, 12);
            this.lblGenerate.Name = "lblGenerate";
            this.lblGenerate.Size = new System.Drawing.Size(98, 13);
            this.lblGenerate.TabIndex = 0;
            this.lblGenerate.Text = "Generating package:";
            // 
            // lblGenerateStatus
            // 
            this.lblGenerateStatus.Location = new System.Drawing.Point(150, 12);
            this.lblGenerateStatus.Name = "lblGenerateStatus";
            this.lblGenerateStatus.Size = new System.Drawing.Size(37, 13);
            this.lblGenerateStatus.TabIndex = 1;
            this.lblGenerateStatus.Text = "Waiting";
            // 
            // lblDownload
            // 
            this.lblDownload.Location = new System.Drawing.Point(6, 35);
            this.lblDownload.Name = "lblDownload";
            this.lblDownload.Size = new System.Drawing.Size(108, 13);
            this.lblDownload.TabIndex = 2;
            this.lblDownload.Text = "Downloading package:";
            // 
            // lblDownloadStatus
            // 
            this.lblDownloadStatus.Location = new System.Drawing.Point(150, 35);
            this.lblDownloadStatus.Name = "lblDownloadStatus";
            this.lblDownloadStatus.Size = new System.Drawing.Size(37, 13);
            this.lblDownloadStatus.TabIndex = 3;
            this.lblDownloadStatus.Text = "Waiting";
            // 
            // lblExtract
            // 
            this.lblExtract.Location = new System.Drawing.Point(6, 58);
            this.lblExtract.Name = "lblExtract";
            this.lblExtract.Size = new System.Drawing.Size(96, 13);
            this.lblExtract.TabIndex = 4;
            this.lblExtract.Text = "Extracting package:";
            // 
            // lblExtractStatus
            // 
            this.lblExtractStatus.Location = new System.Drawing.Point(150, 58);
            this.lblExtractStatus.Name = "lblExtractStatus";
            this.lblExtractStatus.Size = new System.Drawing.Size(37, 13);
            this.lblExtractStatus.TabIndex = 5;
            this.lblExtractStatus.Text = "Waiting";
            // 
            // lblApply
            // 
            this.lblApply.Location = new System.Drawing.Point(6, 81);
            this.lblApply.Name = "lblApply";
            this.lblApply.Size = new System.Drawing.Size(122, 13);
            this.lblApply.TabIndex = 6;
            this.lblApply.Text = "Applying release scripts:";
            // 
            // lblApplyStatus
            // 
            this.lblApplyStatus.Location = new System.Drawing.Point(150, 81);
            this.lblApplyStatus.Name = "lblApplyStatus";
            this.lblApplyStatus.Size = new System.Drawing.Size(37, 13);
            this.lblApplyStatus.TabIndex = 7;
            this.lblApplyStatus.Text = "Waiting";
            // 
            // progressBar
            // 
            this.progressBar.Location = new System.Drawing.Point(6, 112);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(388, 18);
            this.progressBar.TabIndex = 8;
            // 
            // lblProgress
            // 
            this.lblProgress.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.lblProgress.Location = new System.Drawing.Point(6, 138);
            this.lblProgress.Name = "lblProgress";
            this.lblProgress.Size = new System.Drawing.Size(388, 40);
            this.lblProgress.TabIndex = 9;
            this.lblProgress.Text = "Please wait while the upgrade runs.";
            // 
            // PackageGenerationStatus
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblProgress);
            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.lblApplyStatus);
            this.Controls.Add(this.lblApply);
            this.Controls.Add(this.lblExtractStatus);
            this.Controls.Add(this.lblExtract);
            this.Controls.Add(this.lblDownloadStatus);
            this.Controls.Add(this.lblDownload);
            this.Controls.Add(this.lblGenerateStatus);
            this.Controls.Add(this.lblGenerate);
            this.Name = "PackageGenerationStatus";
            this.Size = new System.Drawing.Size(400, 182);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private DevExpress.XtraEditors.LabelControl lblGenerate;
        private DevExpress.XtraEditors.LabelControl lblGenerateStatus;
        private DevExpress.XtraEditors.LabelControl lblDownload;
        private DevExpress.XtraEditors.LabelControl lblDownloadStatus;
        private DevExpress.XtraEditors.LabelControl lblExtract;
        private DevExpress.XtraEditors.LabelControl lblExtractStatus;
        private DevExpress.XtraEditors.LabelControl lblApply;
        private DevExpress.XtraEditors.LabelControl lblApplyStatus;
        private System.Windows.Forms.ProgressBar progressBar;
        private DevExpress.XtraEditors.LabelControl lblProgress;
    }
}
