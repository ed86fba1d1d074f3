namespace Zenvedex.nTier.ReleaseManager.Client
{
    partial class ReleaseConfirmation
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ReleaseConfirmation));
            this.lblPackageTo = new DevExpress.XtraEditors.LabelControl();
            this.lblPackageFrom = new DevExpress.XtraEditors.LabelControl();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.lblPackageFromRelease = new DevExpress.XtraEditors.LabelControl();
            this.lblPackageToRelease = new DevExpress.XtraEditors.LabelControl();
            this.lblStatus = new DevExpress.XtraEditors.LabelControl();
            this.hyperLinkEMailLogFile = new DevExpress.XtraEditors.HyperLinkEdit();
            this.hyperLinkShowLogFile = new DevExpress.XtraEditors.HyperLinkEdit();
            this.lblAppliedToRelease = new DevExpress.XtraEditors.LabelControl();
            this.lblAppliedFromRelease = new DevExpress.XtraEditors.LabelControl();
            this.lblAppliedTo = new DevExpress.XtraEditors.LabelControl();
            this.lblAppliedFrom = new DevExpress.XtraEditors.LabelControl();
            this.pictureBox = new System.Windows.Forms.PictureBox();
            this.panelControl1 = new DevExpress.XtraEditors.PanelControl();
            this.upgradeSummaryGridControl = new Zenvedex.ReleaseManager.Client.Controls.UpgradeSummaryGridControl();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.hyperLinkEMailLogFile.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.hyperLinkShowLogFile.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).BeginInit();
            this.panelControl1.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblPackageTo
            // 
            this.lblPackageTo.Location = new System.Drawing.Point(192, 2);
            this.lblPackageTo.Name = "lblPackageTo";
            this.lblPackageTo.Size = new System.Drawing.Size(100, 13);
            this.lblPackageTo.TabIndex = 2;
            this.lblPackageTo.Text = "Package To Release:";
            // 
            // lblPackageFrom
            // 
            this.lblPackageFrom.Location = new System.Drawing.Point(4, 2);
            this.lblPackageFrom.Name = "lblPackageFrom";
            this.lblPackageFrom.Size = new System.Drawing.Size(112, 13);
            this.lblPackageFrom.TabIndex = 0;
            this.lblPackageFrom.Text = "Package From Release:";
            // 
            // labelControl2
            // 
            this.labelControl2.Location = new System.Drawing.Point(4, 166);
            this.labelControl2.Name = "labelControl2";
            this.labelControl2.Size = new System.Drawing.Size(35, 13);
            this.labelControl2.TabIndex = 8;
            this.labelControl2.Text = "Status:";
            // 
            // lblPackageFromRelease
            // 
            this.lblPackageFromRelease.Location = new System.Drawing.Point(119, 2);
            this.lblPackageFromRelease.Name = "lblPackageFromRelease";
            this.lblPackageFromRelease.Size = new System.Drawing.Size(26, 13);
            this.lblPackageFromRelease.TabIndex = 1;
            this.lblPackageFromRelease.Text = "1.1.4";
            // 
            // lblPackageToRelease
            // 
            this.lblPackageToRelease.Location = new System.Drawing.Point(295, 2);
            this.lblPackageToRelease.Name = "lblPackageToRelease";
            this.lblPackageToRelease.Size = new System.Drawing.Size(26, 13);
            this.lblPackageToRelease.TabIndex = 3;
            this.lblPackageToRelease.Text = "1.1.7";
            // 
            // lblStatus
            // 
            this.lblStatus.Location = new System.Drawing.Point(64, 167);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(114, 13);
            this.lblStatus.TabIndex = 9;
            this.lblStatus.Text = "(Completed with errors)";
            // 
            // hyperLinkEMailLogFile
            // 
            this.hyperLinkEMailLogFile.EditValue = "E-mail log file";
            this.hyperLinkEMailLogFile.Location = new System.Drawing.Point(250, 164);
            this.hyperLinkEMailLogFile.Name = "hyperLinkEMailLogFile";
            this.hyperLinkEMailLogFile.Properties.Appearance.BackColor = System.Drawing.Color.White;
            this.hyperLinkEMailLogFile.Properties.Appearance.Options.UseBackColor = true;
            this.hyperLinkEMailLogFile.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.UltraFlat;
            this.hyperLinkEMailLogFile.Size = new System.Drawing.Size(74, 20);
            this.hyperLinkEMailLogFile.TabIndex = 10;
            this.hyperLinkEMailLogFile.Click += new System.EventHandler(this.HyperLinkEMailLogFileClick);
            // 
            // hyperLinkShowLogFile
            // 
            this.hyperLinkShowLogFile.EditValue = "Show log file";
            this.hyperLinkShowLogFile.Location = new System.Drawing.Point(330, 164);
            this.hyperLinkShowLogFile.Name = "hyperLinkShowLogFile";
            this.hyperLinkShowLogFile.Properties.Appearance.BackColor = System.Drawing.Color.White;
            this.hyperLinkShowLogFile.Properties.Appearance.Options.UseBackColor = true;
            this.hyperLinkShowLogFile.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.UltraFlat;
            this.hyperLinkShowLogFile.Size = new System.Drawing.Size(66, 20);
            this.hyperLinkShowLogFile.TabIndex = 11;
            this.hyperLinkShowLogFile.Click += new System.EventHandler(this.HyperLinkShowLogFileClick);
            // 
            // lblAppliedToRelease
            // 
            this.lblAppliedToRelease.Appearance.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(32)))), ((int)(((byte)(31)))), ((int)(((byte)(53)))));
            this.lblAppliedToRelease.Location = new System.Drawing.Point(290, 141);
            this.lblAppliedToRelease.Name = "lblAppliedToRelease";
            this.lblAppliedToRelease.Size = new System.Drawing.Size(26, 13);
            this.lblAppliedToRelease.TabIndex = 7;
            this.lblAppliedToRelease.Text = "1.1.5";
            // 
            // lblAppliedFromRelease
            // 
            this.lblAppliedFromRelease.Location = new System.Drawing.Point(114, 141);
            this.lblAppliedFromRelease.Name = "lblAppliedFromRelease";
            this.lblAppliedFromRelease.Size = new System.Drawing.Size(26, 13);
            this.lblAppliedFromRelease.TabIndex = 5;
            this.lblAppliedFromRelease.Text = "1.1.4";
            // 
            // lblAppliedTo
            // 
            this.lblAppliedTo.Location = new System.Drawing.Point(192, 141);
            this.lblAppliedTo.Name = "lblAppliedTo";
            this.lblAppliedTo.Size = new System.Drawing.Size(95, 13);
            this.lblAppliedTo.TabIndex = 6;
            this.lblAppliedTo.Text = "Applied To Release:";
            // 
            // lblAppliedFrom
            // 
            this.lblAppliedFrom.Location = new System.Drawing.Point(4, 141);
            this.lblAppliedFrom.Name = "lblAppliedFrom";
            this.lblAppliedFrom.Size = new System.Drawing.Size(107, 13);
            this.lblAppliedFrom.TabIndex = 4;
            this.lblAppliedFrom.Text = "Applied From Release:";
            // 
            // pictureBox
            // 
            this.pictureBox.Location = new System.Drawing.Point(42, 165);
            this.pictureBox.Name = "pictureBox";
            this.pictureBox.Size = new System.Drawing.Size(22, 18);
            this.pictureBox.TabIndex = 49;
            this.pictureBox.TabStop = false;
            // 
            // panelControl1
            // 
            this.panelControl1.Controls.Add(this.upgradeSummaryGridControl);
            this.panelControl1.Location = new System.Drawing.Point(7, 31);
            this.panelControl1.Name = "panelControl1";
            this.panelControl1.Size = new System.Drawing.Size(389, 99);
            this.panelControl1.TabIndex = 50;
            // 
            // upgradeSummaryGridControl
            // 
            this.upgradeSummaryGridControl.AllowRepositoryItemOnAllRows = false;
            this.upgradeSummaryGridControl.AllowSelectMultiple = false;
            this.upgradeSummaryGridControl.BarManager = null;
            this.upgradeSummaryGridControl.DataSource = null;
            this.upgradeSummaryGridControl.DisplayColumns = null;
            this.upgradeSummaryGridControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.upgradeSummaryGridControl.EnableAutoFilter = false;
            this.upgradeSummaryGridControl.EnableBatchUpdate = false;
            this.upgradeSummaryGridControl.EnableDocking = true;
            this.upgradeSummaryGridControl.EnableGroupPanel = false;
            this.upgradeSummaryGridControl.EnableNewRow = DevExpress.XtraGrid.Views.Grid.NewItemRowPosition.None;
            this.upgradeSummaryGridControl.EnableRowStyleOnDelete = true;
            this.upgradeSummaryGridControl.IsDuplicate = false;
            this.upgradeSummaryGridControl.IsModified = false;
            this.upgradeSummaryGridControl.IsReadOnly = false;
            this.upgradeSummaryGridControl.LayoutName = null;
            this.upgradeSummaryGridControl.Location = new System.Drawing.Point(2, 2);
            this.upgradeSummaryGridControl.MandatoryFields = null;
            this.upgradeSummaryGridControl.Name = "upgradeSummaryGridControl";
            this.upgradeSummaryGridControl.Observer = null;
            this.upgradeSummaryGridControl.RepositoryItems = null;
            this.upgradeSummaryGridControl.RowOnDeleteMessage = null;
            this.upgradeSummaryGridControl.Size = new System.Drawing.Size(385, 95);
            this.upgradeSummaryGridControl.TabIndex = 0;
            this.upgradeSummaryGridControl.Title = null;
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "Mark_16x16.png");
            this.imageList1.Images.SetKeyName(1, "Remove_16x16.png");
            this.imageList1.Images.SetKeyName(2, "Unmark_16x16.png");
            // 
            // ReleaseConfirmation
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelControl1);
            this.Controls.Add(this.pictureBox);
            this.Controls.Add(this.lblAppliedToRelease);
            this.Controls.Add(this.lblAppliedFromRelease);
            this.Controls.Add(this.lblAppliedTo);
            this.Controls.Add(this.lblAppliedFrom);
            this.Controls.Add(this.hyperLinkShowLogFile);
            this.Controls.Add(this.hyperLinkEMailLogFile);
            this.Controls.Add(this.lblStatus);
            this.Controls.Add(this.lblPackageToRelease);
            this.Controls.Add(this.lblPackageFromRelease);
            this.Controls.Add(this.labelControl2);
            this.Controls.Add(this.lblPackageTo);
            this.Controls.Add(this.lblPackageFrom);
            this.Name = "ReleaseConfirmation";
            this.Size = new System.Drawing.Size(405, 204);
            ((System.ComponentModel.ISupportInitialize)(this.hyperLinkEMailLogFile.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.hyperLinkShowLogFile.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).EndInit();
            this.panelControl1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private DevExpress.XtraEditors.LabelControl lblPackageTo;
        private DevExpress.XtraEditors.LabelControl lblPackageFrom;
        private DevExpress.XtraEditors.LabelControl labelControl2;
        private DevExpress.XtraEditors.LabelControl lblPackageFromRelease;
        private DevExpress.XtraEditors.LabelControl lblPackageToRelease;
        private DevExpress.XtraEditors.LabelControl lblStatus;
        private DevExpress.XtraEditors.HyperLinkEdit hyperLinkEMailLogFile;
        private DevExpress.XtraEditors.HyperLinkEdit hyperLinkShowLogFile;
        private DevExpress.XtraEditors.LabelControl lblAppliedToRelease;
        private DevExpress.XtraEditors.LabelControl lblAppliedFromRelease;
        private DevExpress.XtraEditors.LabelControl lblAppliedTo;
        private DevExpress.XtraEditors.LabelControl lblAppliedFrom;
        private System.Windows.Forms.PictureBox pictureBox;
        private DevExpress.XtraEditors.PanelControl panelControl1;
        private Zenvedex.ReleaseManager.Client.Controls.UpgradeSummaryGridControl upgradeSummaryGridControl;
        private System.Windows.Forms.ImageList imageList1;
    }
}
