/*
 * Shows a fixed tool-window message and, when OK is clicked, writes the ILogReport passed to the
 * constructor to the user's desktop as an XML file. The click handler builds a file name from the
 * current time, serializes the report's XML to UTF-8 bytes and only then sets the OK result.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Text;

using DevExpress.XtraEditors;

using Zenvedex.nTier.VOps.Client.Logging;
using Zenvedex.nTier.VOps.Client.UI.Dialogs;
using Zenvedex.nTier.VOps.Client.UI.Controls.Tools;

namespace Zenvedex.nTier.VOps.Client.Runtime.Tools
{
	public class UnhandledExceptionEmailDialog : ZenvedexDialogBase
	{
        /// <summary>
        /// Report supplied by the caller; it is read only when OK is clicked, so it must still be
        /// usable at that point.
        /// </summary>
        ILogReport report;
		private DevExpress.XtraEditors.LabelControl labelControl2;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

        public UnhandledExceptionEmailDialog(ILogReport logReport)            
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
            report = logReport;
			simpleButtonOK.Click += new EventHandler(simpleButtonOK_Click);
		}

        private void simpleButtonOK_Click(object sender, EventArgs e)
        {
            // The result becomes OK only after the file has been written; if building the path or
            // writing throws, it stays None.
            DialogResult = DialogResult.None;
            // The name is "LogReport" followed by day, abbreviated month, year, a space and hours,
            // minutes, seconds. Two clicks within the same second produce the same name, and
            // File.WriteAllBytes overwrites the earlier file.
            string path = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Desktop), 
                                                    "LogReport" + System.DateTime.Now.ToString("ddMMMyyyy HHmmss") + ".xml");            
            // Encoding.UTF8.GetBytes emits no byte order mark, so the file holds only the encoded
            // OuterXml text.
            File.WriteAllBytes(path, Encoding.UTF8.GetBytes(report.SaveToXML().OuterXml));
            DialogResult = DialogResult.OK;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.SuspendLayout();
            // 
            // labelControl2
            // 
            this.labelControl2.Appearance.Font = new System.Drawing.Font("Tahoma", 10F);
            this.labelControl2.Appearance.Options.UseFont = true;
            this.labelControl2.Location = new System.Drawing.Point(12, 12);
            this.labelControl2.Name = "labelControl2";
            this.labelControl2.Size = new System.Drawing.Size(430, 48);
            this.labelControl2.TabIndex = 3;
            this.labelControl2.Text = "When you click OK, a log file will be generated and placed on your desktop.\r\nPlea" +
                "se email this log and a detailed description of what you were\r\ndoing when the e" +
                "rror occurred to support@helpdesk.example";
            // 
            // UnhandledExceptionEmailDialog
            // 
            this.AppName = "LogReportDialog";
            this.AutoSaveLoadPosition = false;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.ClientSize = new System.Drawing.Size(464, 101);
            this.Controls.Add(this.labelControl2);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "UnhandledExceptionEmailDialog";
            this.Text = "Compile Error Log File";
            this.Controls.SetChildIndex(this.labelControl2, 0);
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion
	}
}
