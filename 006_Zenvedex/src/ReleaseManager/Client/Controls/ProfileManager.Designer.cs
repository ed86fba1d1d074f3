namespace Zenvedex.ReleaseManager.Client.Controls
{
    partial class ProfileManager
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

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.gBoxProfileDetails = new DevExpress.XtraEditors.GroupControl();
            this.chkUserProxy = new DevExpress.XtraEditors.CheckEdit();
            this.txtDefaultPath = new DevExpress.XtraEditors.ButtonEdit();
            this.lblPath = new DevExpress.XtraEditors.LabelControl();
            this.lblReleaseServer = new DevExpress.XtraEditors.LabelControl();
            this.txtReleaseServer = new DevExpress.XtraEditors.TextEdit();
            this.lblProfileName = new DevExpress.XtraEditors.LabelControl();
            this.lblUserName = new DevExpress.XtraEditors.LabelControl();
            this.txtClientId = new DevExpress.XtraEditors.TextEdit();
            this.lblClientId = new DevExpress.XtraEditors.LabelControl();
            this.txtPassword = new DevExpress.XtraEditors.TextEdit();
            this.lblUserPassword = new DevExpress.XtraEditors.LabelControl();
            this.txtAdminUser = new DevExpress.XtraEditors.TextEdit();
            this.lblUseProxy = new DevExpress.XtraEditors.LabelControl();
            this.lblDSN = new DevExpress.XtraEditors.LabelControl();
            this.txtDSNName = new DevExpress.XtraEditors.TextEdit();
            this.txtProfileName = new DevExpress.XtraEditors.TextEdit();
            this.gBoxProxyDetails = new DevExpress.XtraEditors.GroupControl();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.chkUseProxyAuth = new DevExpress.XtraEditors.CheckEdit();
            this.chkAutoDetect = new DevExpress.XtraEditors.CheckEdit();
            this.lblProxyPassword = new DevExpress.XtraEditors.LabelControl();
            this.labelControl13 = new DevExpress.XtraEditors.LabelControl();
            this.txtProxyPassword = new DevExpress.XtraEditors.TextEdit();
            this.lblProxyUser = new DevExpress.XtraEditors.LabelControl();
            this.txtProxyUser = new DevExpress.XtraEditors.TextEdit();
            this.lblProxyPort = new DevExpress.XtraEditors.LabelControl();
            this.txtProxyPort = new DevExpress.XtraEditors.TextEdit();
            this.lblProxyServer = new DevExpress.XtraEditors.LabelControl();
            this.txtProxyServer = new DevExpress.XtraEditors.TextEdit();
            this.dxErrorProvider = new DevExpress.XtraEditors.DXErrorProvider.DXErrorProvider(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.gBoxProfileDetails)).BeginInit();
            this.gBoxProfileDetails.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chkUserProxy.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtDefaultPath.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtReleaseServer.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtClientId.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtPassword.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtAdminUser.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtDSNName.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtProfileName.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gBoxProxyDetails)).BeginInit();
            this.gBoxProxyDetails.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chkUseProxyAuth.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkAutoDetect.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtProxyPassword.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtProxyUser.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtProxyPort.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtProxyServer.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dxErrorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // gBoxProfileDetails
            // 
            this.gBoxProfileDetails.Controls.Add(this.chkUserProxy);
            this.gBoxProfileDetails.Controls.Add(this.txtDefaultPath);
            this.gBoxProfileDetails.Controls.Add(this.lblPath);
            this.gBoxProfileDetails.Controls.Add(this.lblReleaseServer);
            this.gBoxProfileDetails.Controls.Add(this.txtReleaseServer);
            this.gBoxProfileDetails.Controls.Add(this.lblProfileName);
            this.gBoxProfileDetails.Controls.Add(this.lblUserName);
            this.gBoxProfileDetails.Controls.Add(this.txtClientId);
            this.gBoxProfileDetails.Controls.Add(this.lblClientId);
            this.gBoxProfileDetails.Controls.Add(this.txtPassword);
            this.gBoxProfileDetails.Controls.Add(this.lblUserPassword);
            this.gBoxProfileDetails.Controls.Add(this.txtAdminUser);
            this.gBoxProfileDetails.Controls.Add(this.lblUseProxy);
            this.gBoxProfileDetails.Controls.Add(this.lblDSN);
            this.gBoxProfileDetails.Controls.Add(this.txtDSNName);
            this.gBoxProfileDetails.Controls.Add(this.txtProfileName);
            this.gBoxProfileDetails.Location = new System.Drawing.Point(3, 7);
            this.gBoxProfileDetails.Name = "gBoxProfileDetails";
            this.gBoxProfileDetails.Size = new System.Drawing.Size(388, 276);
            this.gBoxProfileDetails.TabIndex = 45;
            this.gBoxProfileDetails.Text = "Profile Details";
            // 
            // chkUserProxy
            // 
            this.chkUserProxy.Location = new System.Drawing.Point(127, 251);
            this.chkUserProxy.Name = "chkUserProxy";
            this.chkUserProxy.Properties.Caption = "";
            this.chkUserProxy.Properties.FullFocusRect = true;
            this.chkUserProxy.Size = new System.Drawing.Size(20, 19);
            this.chkUserProxy.TabIndex = 7;
            this.chkUserProxy.CheckedChanged += new System.EventHandler(this.ChekBoxCheckedChanged);
            // 
            // txtDefaultPath
            // 
            this.txtDefaultPath.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtDefaultPath.Location = new System.Drawing.Point(129, 219);
            this.txtDefaultPath.Name = "txtDefaultPath";
            this.txtDefaultPath.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.txtDefaultPath.Properties.MaxLength = 250;
            this.txtDefaultPath.Size = new System.Drawing.Size(243, 20);
            this.txtDefaultPath.TabIndex = 6;
            this.txtDefaultPath.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.TxtDefaultPathButtonClick);
            // 
            // lblPath
            // 
            this.lblPath.Location = new System.Drawing.Point(12, 221);
            this.lblPath.Name = "lblPath";
            this.lblPath.Size = new System.Drawing.Size(69, 13);
            this.lblPath.TabIndex = 68;
            this.lblPath.Text = "Package Path:";
            // 
            // lblReleaseServer
            // 
            this.lblReleaseServer.Location = new System.Drawing.Point(12, 189);
            this.lblReleaseServer.Name = "lblReleaseServer";
            this.lblReleaseServer.Size = new System.Drawing.Size(77, 13);
            this.lblReleaseServer.TabIndex = 67;
            this.lblReleaseServer.Text = "Release Server:";
            // 
            // txtReleaseServer
            // 
            this.txtReleaseServer.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtReleaseServer.EditValue = "";
            this.txtReleaseServer.Location = new System.Drawing.Point(129, 187);
            this.txtReleaseServer.Name = "txtReleaseServer";
            this.txtReleaseServer.Properties.MaxLength = 100;
            this.txtReleaseServer.Size = new System.Drawing.Size(243, 20);
            this.txtReleaseServer.TabIndex = 5;
            // 
            // lblProfileName
            // 
            this.lblProfileName.Location = new System.Drawing.Point(12, 29);
            this.lblProfileName.Name = "lblProfileName";
            this.lblProfileName.Size = new System.Drawing.Size(64, 13);
            this.lblProfileName.TabIndex = 66;
            this.lblProfileName.Text = "Profile Name:";
            // 
            // lblUserName
            // 
            this.lblUserName.Location = new System.Drawing.Point(12, 93);
            this.lblUserName.Name = "lblUserName";
            this.lblUserName.Size = new System.Drawing.Size(108, 13);
            this.lblUserName.TabIndex = 65;
            this.lblUserName.Text = "Sql Server User Name:";
            // 
            // txtClientId
            // 
            this.txtClientId.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtClientId.EditValue = "";
            this.txtClientId.Location = new System.Drawing.Point(129, 155);
            this.txtClientId.Name = "txtClientId";
            this.txtClientId.Size = new System.Drawing.Size(243, 20);
            this.txtClientId.TabIndex = 4;
            // 
            // lblClientId
            // 
            this.lblClientId.Location = new System.Drawing.Point(12, 157);
            this.lblClientId.Name = "lblClientId";
            this.lblClientId.Size = new System.Drawing.Size(44, 13);
            this.lblClientId.TabIndex = 64;
            this.lblClientId.Text = "Client Id:";
            // 
            // txtPassword
            // 
            this.txtPassword.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtPassword.EditValue = "";
            this.txtPassword.Location = new System.Drawing.Point(129, 123);
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.Properties.MaxLength = 100;
            this.txtPassword.Properties.PasswordChar = '*';
            this.txtPassword.Size = new System.Drawing.Size(243, 20);
            this.txtPassword.TabIndex = 3;
            // 
            // lblUserPassword
            // 
            this.lblUserPassword.Location = new System.Drawing.Point(12, 125);
            this.lblUserPassword.Name = "lblUserPassword";
            this.lblUserPassword.Size = new System.Drawing.Size(102, 13);
            this.lblUserPassword.TabIndex = 63;
            this.lblUserPassword.Text = "Sql Server Password:";
            // 
            // txtAdminUser
            // 
            this.txtAdminUser.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtAdminUser.EditValue = "";
            this.txtAdminUser.Location = new System.Drawing.Point(129, 91);
            this.txtAdminUser.Name = "txtAdminUser";
            this.txtAdminUser.Properties.MaxLength = 100;
            this.txtAdminUser.Size = new System.Drawing.Size(243, 20);
            this.txtAdminUser.TabIndex = 2;
            // 
            // lblUseProxy
            // 
            this.lblUseProxy.Location = new System.Drawing.Point(12, 253);
            this.lblUseProxy.Name = "lblUseProxy";
            this.lblUseProxy.Size = new System.Drawing.Size(53, 13);
            this.lblUseProxy.TabIndex = 61;
            this.lblUseProxy.Text = "Use Proxy:";
            // 
            // lblDSN
            // 
            this.lblDSN.Location = new System.Drawing.Point(12, 61);
            this.lblDSN.Name = "lblDSN";
            this.lblDSN.Size = new System.Drawing.Size(94, 13);
            this.lblDSN.TabIndex = 62;
            this.lblDSN.Text = "Data Source (DSN):";
            // 
            // txtDSNName
            // 
            this.txtDSNName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtDSNName.EditValue = "";
            this.txtDSNName.Location = new System.Drawing.Point(129, 59);
            this.txtDSNName.Name = "txtDSNName";
            this.txtDSNName.Properties.MaxLength = 100;
            this.txtDSNName.Size = new System.Drawing.Size(243, 20);
            this.txtDSNName.TabIndex = 1;
            // 
            // txtProfileName
            // 
            this.txtProfileName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtProfileName.EditValue = "";
            this.txtProfileName.Location = new System.Drawing.Point(129, 27);
            this.txtProfileName.Name = "txtProfileName";
            this.txtProfileName.Properties.MaxLength = 100;
            this.txtProfileName.Size = new System.Drawing.Size(243, 20);
            this.txtProfileName.TabIndex = 0;
            // 
            // gBoxProxyDetails
            // 
            this.gBoxProxyDetails.Controls.Add(this.labelControl1);
            this.gBoxProxyDetails.Controls.Add(this.chkUseProxyAuth);
            this.gBoxProxyDetails.Controls.Add(this.chkAutoDetect);
            this.gBoxProxyDetails.Controls.Add(this.lblProxyPassword);
            this.gBoxProxyDetails.Controls.Add(this.labelControl13);
            this.gBoxProxyDetails.Controls.Add(this.txtProxyPassword);
            this.gBoxProxyDetails.Controls.Add(this.lblProxyUser);
            this.gBoxProxyDetails.Controls.Add(this.txtProxyUser);
            this.gBoxProxyDetails.Controls.Add(this.lblProxyPort);
            this.gBoxProxyDetails.Controls.Add(this.txtProxyPort);
            this.gBoxProxyDetails.Controls.Add(this.lblProxyServer);
            this.gBoxProxyDetails.Controls.Add(this.txtProxyServer);
            this.gBoxProxyDetails.Location = new System.Drawing.Point(397, 7);
            this.gBoxProxyDetails.Name = "gBoxProxyDetails";
            this.gBoxProxyDetails.Size = new System.Drawing.Size(388, 276);
            this.gBoxProxyDetails.TabIndex = 47;
            this.gBoxProxyDetails.Text = "Proxy Details";
            // 
            // labelControl1
            // 
            this.labelControl1.Location = new System.Drawing.Point(12, 124);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Size = new System.Drawing.Size(95, 13);
            this.labelControl1.TabIndex = 67;
            this.labelControl1.Text = "Use Authentication:";
            // 
            // chkUseProxyAuth
            // 
            this.chkUseProxyAuth.Enabled = false;
            this.chkUseProxyAuth.Location = new System.Drawing.Point(114, 122);
            this.chkUseProxyAuth.Name = "chkUseProxyAuth";
            this.chkUseProxyAuth.Properties.Caption = "";
            this.chkUseProxyAuth.Properties.FullFocusRect = true;
            this.chkUseProxyAuth.Properties.LookAndFeel.SkinName = "Black";
            this.chkUseProxyAuth.Size = new System.Drawing.Size(20, 19);
            this.chkUseProxyAuth.TabIndex = 11;
            this.chkUseProxyAuth.CheckedChanged += new System.EventHandler(this.ChekBoxCheckedChanged);
            // 
            // chkAutoDetect
            // 
            this.chkAutoDetect.Enabled = false;
            this.chkAutoDetect.Location = new System.Drawing.Point(114, 25);
            this.chkAutoDetect.Name = "chkAutoDetect";
            this.chkAutoDetect.Properties.Caption = "";
            this.chkAutoDetect.Properties.FullFocusRect = true;
            this.chkAutoDetect.Properties.LookAndFeel.SkinName = "Black";
            this.chkAutoDetect.Size = new System.Drawing.Size(20, 19);
            this.chkAutoDetect.TabIndex = 8;
            this.chkAutoDetect.CheckedChanged += new System.EventHandler(this.ChekBoxCheckedChanged);
            // 
            // lblProxyPassword
            // 
            this.lblProxyPassword.Location = new System.Drawing.Point(12, 189);
            this.lblProxyPassword.Name = "lblProxyPassword";
            this.lblProxyPassword.Size = new System.Drawing.Size(50, 13);
            this.lblProxyPassword.TabIndex = 64;
            this.lblProxyPassword.Text = "Password:";
            // 
            // labelControl13
            // 
            this.labelControl13.Location = new System.Drawing.Point(12, 27);
            this.labelControl13.Name = "labelControl13";
            this.labelControl13.Size = new System.Drawing.Size(93, 13);
            this.labelControl13.TabIndex = 66;
            this.labelControl13.Text = "Auto Detect Proxy:";
            // 
            // txtProxyPassword
            // 
            this.txtProxyPassword.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtProxyPassword.EditValue = "";
            this.txtProxyPassword.Location = new System.Drawing.Point(116, 187);
            this.txtProxyPassword.Name = "txtProxyPassword";
            this.txtProxyPassword.Properties.LookAndFeel.SkinName = "Black";
            this.txtProxyPassword.Properties.MaxLength = 100;
            this.txtProxyPassword.Properties.PasswordChar = '*';
            this.txtProxyPassword.Properties.ReadOnly = true;
            this.txtProxyPassword.Size = new System.Drawing.Size(261, 20);
            this.txtProxyPassword.TabIndex = 13;
            // 
            // lblProxyUser
            // 
            this.lblProxyUser.Location = new System.Drawing.Point(12, 157);
            this.lblProxyUser.Name = "lblProxyUser";
            this.lblProxyUser.Size = new System.Drawing.Size(57, 13);
            this.lblProxyUser.TabIndex = 63;
            this.lblProxyUser.Text = "Proxy User:";
            // 
            // txtProxyUser
            // 
            this.txtProxyUser.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtProxyUser.EditValue = "";
            this.txtProxyUser.Location = new System.Drawing.Point(116, 155);
            this.txtProxyUser.Name = "txtProxyUser";
            this.txtProxyUser.Properties.LookAndFeel.SkinName = "Black";
            this.txtProxyUser.Properties.MaxLength = 100;
            this.txtProxyUser.Properties.ReadOnly = true;
            this.txtProxyUser.Size = new System.Drawing.Size(261, 20);
            this.txtProxyUser.TabIndex = 12;
            // 
            // lblProxyPort
            // 
            this.lblProxyPort.Location = new System.Drawing.Point(12, 91);
            this.lblProxyPort.Name = "lblProxyPort";
            this.lblProxyPort.Size = new System.Drawing.Size(55, 13);
            this.lblProxyPort.TabIndex = 62;
            this.lblProxyPort.Text = "Proxy Port:";
            // 
            // txtProxyPort
            // 
            this.txtProxyPort.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtProxyPort.EditValue = "";
            this.txtProxyPort.Location = new System.Drawing.Point(116, 89);
            this.txtProxyPort.Name = "txtProxyPort";
            this.txtProxyPort.Properties.LookAndFeel.SkinName = "Black";
            this.txtProxyPort.Properties.Mask.EditMask = "\\d+";
            this.txtProxyPort.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
            this.txtProxyPort.Properties.MaxLength = 4;
            this.txtProxyPort.Properties.ReadOnly = true;
            this.txtProxyPort.Size = new System.Drawing.Size(261, 20);
            this.txtProxyPort.TabIndex = 10;
            // 
            // lblProxyServer
            // 
            this.lblProxyServer.Location = new System.Drawing.Point(12, 59);
            this.lblProxyServer.Name = "lblProxyServer";
            this.lblProxyServer.Size = new System.Drawing.Size(67, 13);
            this.lblProxyServer.TabIndex = 61;
            this.lblProxyServer.Text = "Proxy Server:";
            // 
            // txtProxyServer
            // 
            this.txtProxyServer.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtProxyServer.EditValue = "";
            this.txtProxyServer.Location = new System.Drawing.Point(116, 57);
            this.txtProxyServer.Name = "txtProxyServer";
            this.txtProxyServer.Properties.LookAndFeel.SkinName = "Black";
            this.txtProxyServer.Properties.MaxLength = 100;
            this.txtProxyServer.Properties.ReadOnly = true;
            this.txtProxyServer.Size = new System.Drawing.Size(261, 20);
            this.txtProxyServer.TabIndex = 9;
            // 
            // dxErrorProvider
            // 
            this.dxErrorProvider.ContainerControl = this;
            // 
            // ProfileManager
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gBoxProxyDetails);
            this.Controls.Add(this.gBoxProfileDetails);
            this.Name = "ProfileManager";
            this.Size = new System.Drawing.Size(788, 292);
            this.Load += new System.EventHandler(this.ProfileManagerLoad);
            ((System.ComponentModel.ISupportInitialize)(this.gBoxProfileDetails)).EndInit();
            this.gBoxProfileDetails.ResumeLayout(false);
            this.gBoxProfileDetails.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chkUserProxy.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtDefaultPath.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtReleaseServer.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtClientId.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtPassword.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtAdminUser.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtDSNName.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtProfileName.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gBoxProxyDetails)).EndInit();
            this.gBoxProxyDetails.ResumeLayout(false);
            this.gBoxProxyDetails.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chkUseProxyAuth.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkAutoDetect.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtProxyPassword.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtProxyUser.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtProxyPort.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtProxyServer.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dxErrorProvider)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraEditors.GroupControl gBoxProfileDetails;
        private DevExpress.XtraEditors.CheckEdit chkUserProxy;
        private DevExpress.XtraEditors.ButtonEdit txtDefaultPath;
        private DevExpress.XtraEditors.LabelControl lblPath;
        private DevExpress.XtraEditors.LabelControl lblReleaseServer;
        private DevExpress.XtraEditors.TextEdit txtReleaseServer;
        private DevExpress.XtraEditors.LabelControl lblProfileName;
        private DevExpress.XtraEditors.LabelControl lblUserName;
        private DevExpress.XtraEditors.TextEdit txtClientId;
        private DevExpress.XtraEditors.LabelControl lblClientId;
        private DevExpress.XtraEditors.TextEdit txtPassword;
        private DevExpress.XtraEditors.LabelControl lblUserPassword;
        private DevExpress.XtraEditors.TextEdit txtAdminUser;
        private DevExpress.XtraEditors.LabelControl lblUseProxy;
        private DevExpress.XtraEditors.LabelControl lblDSN;
        private DevExpress.XtraEditors.TextEdit txtDSNName;
        private DevExpress.XtraEditors.TextEdit txtProfileName;
        private DevExpress.XtraEditors.GroupControl gBoxProxyDetails;
        private DevExpress.XtraEditors.CheckEdit chkUseProxyAuth;
        private DevExpress.XtraEditors.CheckEdit chkAutoDetect;
        private DevExpress.XtraEditors.LabelControl lblProxyPassword;
        private DevExpress.XtraEditors.LabelControl labelControl13;
        private DevExpress.XtraEditors.TextEdit txtProxyPassword;
        private DevExpress.XtraEditors.LabelControl lblProxyUser;
        private DevExpress.XtraEditors.TextEdit txtProxyUser;
        private DevExpress.XtraEditors.LabelControl lblProxyPort;
        private DevExpress.XtraEditors.TextEdit txtProxyPort;
        private DevExpress.XtraEditors.LabelControl lblProxyServer;
        private DevExpress.XtraEditors.TextEdit txtProxyServer;
        private DevExpress.XtraEditors.DXErrorProvider.DXErrorProvider dxErrorProvider;
        private DevExpress.XtraEditors.LabelControl labelControl1;
    }
}
