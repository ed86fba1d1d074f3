namespace Zenvedex.nTier.Framework.Client.Controls
{
    partial class DocumentViewer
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DocumentViewer));
            this.xtraTabControl1 = new DevExpress.XtraTab.XtraTabControl();
            this.xtraTabPage2 = new DevExpress.XtraTab.XtraTabPage();
            this.axFramerControl2 = new AxOfficeCtrl.AxFramerControl();
            this.xtraTabPage1 = new DevExpress.XtraTab.XtraTabPage();
            this.axATViewerX2 = new AxATViewerXControl.AxATViewerX();
            this.xtraTabPage3 = new DevExpress.XtraTab.XtraTabPage();
            this.label1 = new System.Windows.Forms.Label();
            this.xtraTabPage4 = new DevExpress.XtraTab.XtraTabPage();
            this.label2 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.xtraTabControl1)).BeginInit();
            this.xtraTabControl1.SuspendLayout();
            this.xtraTabPage2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.axFramerControl2)).BeginInit();
            this.xtraTabPage1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.axATViewerX2)).BeginInit();
            this.xtraTabPage3.SuspendLayout();
            this.xtraTabPage4.SuspendLayout();
            this.SuspendLayout();
            // 
            // xtraTabControl1
            // 
            this.xtraTabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.xtraTabControl1.Location = new System.Drawing.Point(0, 0);
            this.xtraTabControl1.Name = "xtraTabControl1";
            this.xtraTabControl1.SelectedTabPage = this.xtraTabPage2;
            this.xtraTabControl1.Size = new System.Drawing.Size(578, 331);
            this.xtraTabControl1.TabIndex = 0;
            this.xtraTabControl1.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.xtraTabPage1,
            this.xtraTabPage2,
            this.xtraTabPage3,
            this.xtraTabPage4});
            // 
            // xtraTabPage2
            // 
            this.xtraTabPage2.Controls.Add(this.axFramerControl2);
            this.xtraTabPage2.Name = "xtraTabPage2";
            this.xtraTabPage2.Size = new System.Drawing.Size(572, 303);
            this.xtraTabPage2.Text = "xtraTabPage2";
            // 
            // axFramerControl2
            // 
            this.axFramerControl2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.axFramerControl2.Enabled = true;
            this.axFramerControl2.Location = new System.Drawing.Point(0, 0);
            this.axFramerControl2.Name = "axFramerControl2";
            this.axFramerControl2.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axFramerControl2.OcxState")));
            this.axFramerControl2.Size = new System.Drawing.Size(572, 303);
            this.axFramerControl2.TabIndex = 0;
            this.axFramerControl2.Validating += new System.ComponentModel.CancelEventHandler(this.axFramerControl2_Validating);
            // 
            // xtraTabPage1
            // 
            this.xtraTabPage1.Controls.Add(this.axATViewerX2);
            this.xtraTabPage1.Name = "xtraTabPage1";
            this.xtraTabPage1.Size = new System.Drawing.Size(572, 303);
            this.xtraTabPage1.Text = "xtraTabPage1";
            // 
            // axATViewerX2
            // 
            this.axATViewerX2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.axATViewerX2.Location = new System.Drawing.Point(0, 0);
            this.axATViewerX2.Name = "axATViewerX2";
            this.axATViewerX2.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axATViewerX2.OcxState")));
            this.axATViewerX2.Size = new System.Drawing.Size(572, 303);
            this.axATViewerX2.TabIndex = 0;
            // 
            // xtraTabPage3
            // 
            this.xtraTabPage3.Controls.Add(this.label1);
            this.xtraTabPage3.Name = "xtraTabPage3";
            this.xtraTabPage3.Size = new System.Drawing.Size(572, 303);
            this.xtraTabPage3.Text = "xtraTabPage3";
            // 
            // label1
            // 
            this.label1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label1.Location = new System.Drawing.Point(0, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(572, 303);
            this.label1.TabIndex = 0;
            this.label1.Text = "<No viewer to display the document. Document Extension not supported>";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // xtraTabPage4
            // 
            this.xtraTabPage4.Controls.Add(this.label2);
            this.xtraTabPage4.Name = "xtraTabPage4";
            this.xtraTabPage4.Size = new System.Drawing.Size(572, 303);
            this.xtraTabPage4.Text = "xtraTabPage4";
            // 
            // label2
            // 
            this.label2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label2.Location = new System.Drawing.Point(0, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(572, 303);
            this.label2.TabIndex = 1;
            this.label2.Text = "<No document was selected>";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // DocumentViewer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.xtraTabControl1);
            this.Name = "DocumentViewer";
            this.Size = new System.Drawing.Size(578, 331);
            this.Load += new System.EventHandler(this.DocumentViewer_Load);
            ((System.ComponentModel.ISupportInitialize)(this.xtraTabControl1)).EndInit();
            this.xtraTabControl1.ResumeLayout(false);
            this.xtraTabPage2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.axFramerControl2)).EndInit();
            this.xtraTabPage1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.axATViewerX2)).EndInit();
            this.xtraTabPage3.ResumeLayout(false);
            this.xtraTabPage4.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraTab.XtraTabControl xtraTabControl1;
        private DevExpress.XtraTab.XtraTabPage xtraTabPage1;
        private DevExpress.XtraTab.XtraTabPage xtraTabPage2;
        private DevExpress.XtraTab.XtraTabPage xtraTabPage3;
        private System.Windows.Forms.Label label1;
        private AxOfficeCtrl.AxFramerControl axFramerControl2;
        private AxATViewerXControl.AxATViewerX axATViewerX2;
        private DevExpress.XtraTab.XtraTabPage xtraTabPage4;
        private System.Windows.Forms.Label label2;
    }
}
