namespace Zenvedex.nTier.ReleaseManager.Client {
    partial class ReleaseMain {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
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
            this.wizardControl = new DevExpress.XtraWizard.WizardControl();
            this.wizardPackageGeneration = new DevExpress.XtraWizard.WizardPage();
            this.packageGeneration = new PackageGeneration();
            this.wizardPagePackageGenerationStatus = new DevExpress.XtraWizard.WizardPage();
            this.packageGenerationStatus = new PackageGenerationStatus();
            this.wizardPageConformation = new DevExpress.XtraWizard.CompletionWizardPage();
            this.releaseConfirmation = new ReleaseConfirmation(this.barManager);
            ((System.ComponentModel.ISupportInitialize)(this.wizardControl)).BeginInit();
            this.wizardControl.SuspendLayout();
            this.wizardPackageGeneration.SuspendLayout();
            this.wizardPagePackageGenerationStatus.SuspendLayout();
            this.SuspendLayout();
            // 
            // wizardControl
            // 
            this.wizardControl.CancelButtonCausesValidation = true;
            this.wizardControl.CancelText = "&Cancel";
            this.wizardControl.Controls.Add(this.wizardPackageGeneration);
            this.wizardControl.Controls.Add(this.wizardPagePackageGenerationStatus);
            this.wizardControl.Controls.Add(this.wizardPageConformation);
            this.wizardControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.wizardControl.Location = new System.Drawing.Point(0, 0);
            this.wizardControl.Name = "wizardControl";
            this.wizardControl.Pages.AddRange(new DevExpress.XtraWizard.BaseWizardPage[] {
            this.wizardPackageGeneration,
            this.wizardPagePackageGenerationStatus,
            this.wizardPageConformation});
            this.wizardControl.Size = new System.Drawing.Size(460, 344);
            this.wizardControl.Text = "";
            this.wizardControl.WizardStyle = DevExpress.XtraWizard.WizardStyle.WizardAero;
            this.wizardControl.NextClick += new DevExpress.XtraWizard.WizardCommandButtonClickEventHandler(this.WizardControlNextClick);
            this.wizardControl.CustomizeCommandButtons += new DevExpress.XtraWizard.WizardCustomizeCommandButtonsEventHandler(this.WizardControlCustomizeCommandButtons);
            // 
            // wizardPackageGeneration
            // 
            this.wizardPackageGeneration.Controls.Add(this.packageGeneration);
            this.wizardPackageGeneration.Name = "wizardPackageGeneration";
            this.wizardPackageGeneration.Size = new System.Drawing.Size(400, 182);
            this.wizardPackageGeneration.Text = "Upgrade Options";
            // 
            // packageGeneration
            // 
            this.packageGeneration.Dock = System.Windows.Forms.DockStyle.Fill;
            this.packageGeneration.EnableDocking = true;
            this.packageGeneration.IsDuplicate = false;
            this.packageGeneration.IsModified = false;
            this.packageGeneration.Location = new System.Drawing.Point(0, 0);
            this.packageGeneration.MandatoryFields = null;
            this.packageGeneration.Name = "packageGeneration";
            this.packageGeneration.Observer = null;
            this.packageGeneration.SelectedProfile = null;
            this.packageGeneration.Size = new System.Drawing.Size(400, 182);
            this.packageGeneration.TabIndex = 0;
            this.packageGeneration.Title = null;
            // 
            // wizardPagePackageGenerationStatus
            // 
            this.wizardPagePackageGenerationStatus.Controls.Add(this.packageGenerationStatus);
            this.wizardPagePackageGenerationStatus.Name = "wizardPagePackageGenerationStatus";
            this.wizardPagePackageGenerationStatus.Size = new System.Drawing.Size(400, 182);
            this.wizardPagePackageGenerationStatus.Text = "Upgrade Status";
            // 
            // packageGenerationStatus
            // 
            this.packageGenerationStatus.Dock = System.Windows.Forms.DockStyle.Fill;
            this.packageGenerationStatus.EnableDocking = true;
            this.packageGenerationStatus.IsDuplicate = false;
            this.packageGenerationStatus.IsModified = false;
            this.packageGenerationStatus.Location = new System.Drawing.Point(0, 0);
            this.packageGenerationStatus.MandatoryFields = null;
            this.packageGenerationStatus.Name = "packageGenerationStatus";
            this.packageGenerationStatus.Observer = null;
            this.packageGenerationStatus.Size = new System.Drawing.Size(400, 182);
            this.packageGenerationStatus.TabIndex = 0;
            this.packageGenerationStatus.Title = null;
            // 
            // wizardPageConformation
            // 
            this.wizardPageConformation.Name = "wizardPageConformation";
            this.wizardPageConformation.Size = new System.Drawing.Size(400, 182);
            this.wizardPageConformation.Text = "Upgrade Summary";
            this.wizardPageConformation.Controls.Add(this.releaseConfirmation);
            // 
            // releaseConfirmation
            // 
            this.releaseConfirmation.Dock = System.Windows.Forms.DockStyle.Fill;
            this.releaseConfirmation.EnableDocking = true;
            this.releaseConfirmation.IsDuplicate = false;
            this.releaseConfirmation.IsModified = false;
            this.releaseConfirmation.Location = new System.Drawing.Point(0, 0);
            this.releaseConfirmation.MandatoryFields = null;
            this.releaseConfirmation.Name = "releaseConfirmation";
            this.releaseConfirmation.Observer = null;
            this.releaseConfirmation.Size = new System.Drawing.Size(400, 180);
            this.releaseConfirmation.TabIndex = 0;
            this.releaseConfirmation.Title = null;
            // 
            // ReleaseMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.wizardControl);
            this.Name = "ReleaseMain";
            this.Size = new System.Drawing.Size(460, 344);
            ((System.ComponentModel.ISupportInitialize)(this.wizardControl)).EndInit();
            this.wizardControl.ResumeLayout(false);
            this.wizardPackageGeneration.ResumeLayout(false);
            this.wizardPagePackageGenerationStatus.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraWizard.WizardControl wizardControl;
        private DevExpress.XtraWizard.WizardPage wizardPackageGeneration;
        private DevExpress.XtraWizard.CompletionWizardPage wizardPageConformation;
        private DevExpress.XtraWizard.WizardPage wizardPagePackageGenerationStatus;
        private PackageGeneration packageGeneration;
        private PackageGenerationStatus packageGenerationStatus;
        private ReleaseConfirmation releaseConfirmation;
    }
}
