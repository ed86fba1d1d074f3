namespace Zenvedex.ReleaseManager.Client.Controls
{
    partial class ReleaseSystemMain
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
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ReleaseSystemMain));
            this.barItemAddProfile = new DevExpress.XtraBars.BarButtonItem();
            this.barItemEditProfile = new DevExpress.XtraBars.BarButtonItem();
            this.barItemDuplicateProfile = new DevExpress.XtraBars.BarButtonItem();
            this.barItemDeleteProfile = new DevExpress.XtraBars.BarButtonItem();
            this.barItemVesselOpsUpgrade = new DevExpress.XtraBars.BarButtonItem();
            ((System.ComponentModel.ISupportInitialize)(this.barManager)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.barItemImageCollection)).BeginInit();
            this.SuspendLayout();
            // 
            // dockContainer
            // 
            this.dockContainer.Size = new System.Drawing.Size(546, 414);
            // 
            // barManager
            // 
            this.barManager.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.barItemAddProfile,
            this.barItemEditProfile,
            this.barItemDuplicateProfile,
            this.barItemDeleteProfile,
            this.barItemVesselOpsUpgrade});
            this.barManager.MaxItemId = 8;
            // 
            // barTools
            // 
            this.barTools.OptionsBar.UseWholeRow = true;
            // 
            // barMainMenu
            // 
            this.barMainMenu.OptionsBar.MultiLine = true;
            this.barMainMenu.OptionsBar.UseWholeRow = true;
            // 
            // barStatus
            // 
            this.barStatus.OptionsBar.AllowQuickCustomization = false;
            this.barStatus.OptionsBar.DrawDragBorder = false;
            this.barStatus.OptionsBar.UseWholeRow = true;
            // 
            // barItemImageCollection
            // 
            this.barItemImageCollection.ImageStream = ((DevExpress.Utils.ImageCollectionStreamer)(resources.GetObject("barItemImageCollection.ImageStream")));
            this.barItemImageCollection.Images.SetKeyName(0, "Zenvedex.nTier.Framework.Client.Close16.png");
            this.barItemImageCollection.Images.SetKeyName(1, "Zenvedex.nTier.Framework.Client.Save16.png");
            this.barItemImageCollection.Images.SetKeyName(2, "Zenvedex.nTier.FrameWork.Client.Refresh16.png");
            this.barItemImageCollection.Images.SetKeyName(3, "Zenvedex.nTier.FrameWork.Client..Filter16.png");
            this.barItemImageCollection.Images.SetKeyName(4, "Zenvedex.nTier.FrameWork.Client.Copy16.png");
            this.barItemImageCollection.Images.SetKeyName(5, "Zenvedex.nTier.FrameWork.Client.Cut16.png");
            this.barItemImageCollection.Images.SetKeyName(6, "Zenvedex.nTier.FrameWork.Client.Export.CSV16.png");
            this.barItemImageCollection.Images.SetKeyName(7, "Zenvedex.nTier.FrameWork.Client.Export.PDF16.png");
            this.barItemImageCollection.Images.SetKeyName(8, "Zenvedex.nTier.FrameWork.Client.Export.RTF16.png");
            this.barItemImageCollection.Images.SetKeyName(9, "Zenvedex.nTier.FrameWork.Client.Export.XLS16.png");
            this.barItemImageCollection.Images.SetKeyName(10, "Zenvedex.nTier.FrameWork.Client.Export16.png");
            this.barItemImageCollection.Images.SetKeyName(11, "Zenvedex.nTier.FrameWork.Client.Paste16.png");
            this.barItemImageCollection.Images.SetKeyName(12, "Play_16x16.png");
            this.barItemImageCollection.Images.SetKeyName(13, "new-16x16.png");
            this.barItemImageCollection.Images.SetKeyName(14, "edit-16x16.png");
            this.barItemImageCollection.Images.SetKeyName(15, "copy-16x16.png");
            this.barItemImageCollection.Images.SetKeyName(16, "delete-16x16.png");
            // 
            // barItemAddProfile
            // 
            this.barItemAddProfile.Caption = "&Add Profile";
            this.barItemAddProfile.Hint = "Add Profile";
            this.barItemAddProfile.Id = 3;
            this.barItemAddProfile.ImageIndex = 13;
            this.barItemAddProfile.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.A));
            this.barItemAddProfile.Name = "barItemAddProfile";
            this.barItemAddProfile.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.BarItemAddProfileItemClick);
            // 
            // barItemEditProfile
            // 
            this.barItemEditProfile.Caption = "&Edit Profile";
            this.barItemEditProfile.Hint = "Edit Profile";
            this.barItemEditProfile.Id = 4;
            this.barItemEditProfile.ImageIndex = 14;
            this.barItemEditProfile.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.E));
            this.barItemEditProfile.Name = "barItemEditProfile";
            this.barItemEditProfile.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.BarItemEditProfileItemClick);
            // 
            // barItemDuplicateProfile
            // 
            this.barItemDuplicateProfile.Caption = "Dup&licate Profile";
            this.barItemDuplicateProfile.Hint = "Duplicate Profile";
            this.barItemDuplicateProfile.Id = 5;
            this.barItemDuplicateProfile.ImageIndex = 15;
            this.barItemDuplicateProfile.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.L));
            this.barItemDuplicateProfile.Name = "barItemDuplicateProfile";
            this.barItemDuplicateProfile.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.BarItemDuplicateProfileItemClick);
            // 
            // barItemDeleteProfile
            // 
            this.barItemDeleteProfile.Caption = "&Delete Profile";
            this.barItemDeleteProfile.Hint = "Delete Profile";
            this.barItemDeleteProfile.Id = 6;
            this.barItemDeleteProfile.ImageIndex = 16;
            this.barItemDeleteProfile.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.D));
            this.barItemDeleteProfile.Name = "barItemDeleteProfile";
            this.barItemDeleteProfile.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.BarItemDeleteProfileItemClick);
            // 
            // barItemVesselOpsUpgrade
            // 
            this.barItemVesselOpsUpgrade.Caption = "&VesselOps Upgrade";
            this.barItemVesselOpsUpgrade.Hint = "VesselOps Upgrade";
            this.barItemVesselOpsUpgrade.Id = 7;
            this.barItemVesselOpsUpgrade.ImageIndex = 12;
            this.barItemVesselOpsUpgrade.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.V));
            this.barItemVesselOpsUpgrade.Name = "barItemVesselOpsUpgrade";
            this.barItemVesselOpsUpgrade.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.BarItemUpgradeVesselOpsItemClick);
            // 
            // ReleaseSystemMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "ReleaseSystemMain";
            this.Size = new System.Drawing.Size(550, 500);
            this.Load += new System.EventHandler(this.ReleaseSystemMainLoad);
            ((System.ComponentModel.ISupportInitialize)(this.barManager)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barItemImageCollection)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraBars.BarButtonItem barItemAddProfile;
        private DevExpress.XtraBars.BarButtonItem barItemEditProfile;
        private DevExpress.XtraBars.BarButtonItem barItemDuplicateProfile;
        private DevExpress.XtraBars.BarButtonItem barItemDeleteProfile;
        private DevExpress.XtraBars.BarButtonItem barItemVesselOpsUpgrade;
    }
}
