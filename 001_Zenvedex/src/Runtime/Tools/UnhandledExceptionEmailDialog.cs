/*
 * Shows a fixed message dialog built around a log report. The constructor builds the label through
 * InitializeComponent, keeps the report and hooks the OK click. A click writes the report's XML as
 * a timestamped file on the user's desktop and closes the dialog with OK.
 */
using System;
using System.IO;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;
using System.Resources;
using Zenvedex.Logging;

namespace Zenvedex.Runtime.Tools
{
	/// <summary>
	/// This dialog class will show in the event of an unhandled exception.
	/// </summary>
	public class UnhandledExceptionEmailDialog : Zenvedex.UI.Dialogs.ZenvedexDialogBase
	{
		ILogReport report;

        private System.ComponentModel.IContainer components;

        private DevExpress.XtraEditors.LabelControl labelControl2;

        /// <summary>
        /// Create a new instance of the UnhandledExceptionEmailDialog object.
        /// </summary>
		public UnhandledExceptionEmailDialog(ILogReport logReport)
		{
			InitializeComponent();			
			report = logReport;           
			simpleButtonOK.Click += new EventHandler(simpleButtonOK_Click);
		}

		private void simpleButtonOK_Click(object sender, EventArgs e)
		{
            // The result stays None until the write returns, so an exception from the file write
            // leaves the dialog open.
            DialogResult = DialogResult.None;
            string path;

            // The stamp is day, abbreviated month name in the current culture, four-digit year and
            // then hours, minutes and seconds. Two clicks within one second reuse one name, and
            // the second file overwrites the first.
            path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Desktop),
                   "LogReport" + DateTime.Now.ToString("ddMMMyyyy HHmmss") + ".xml");
            // GetBytes adds no byte-order mark.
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
                "se email this log and a detailed description of what you were\r\ndoing when the er" +
                "ror occurred to support@helpdesk.example";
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
