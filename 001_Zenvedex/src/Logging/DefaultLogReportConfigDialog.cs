/*
 * Collects the settings for a log report: which log types to include and the time span to cover.
 * When the form loads, "Show all logs" is checked, which disables both date editors, and
 * unchecking it enables them again. Callers read LogTypeFlags, which packs the three log type
 * check boxes into a bit mask. The OK handler keeps the dialog open when the To date is earlier
 * than the From date.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Zenvedex.Logging
{
    public class DefaultLogReportConfigDialog : Zenvedex.UI.Dialogs.ZenvedexDialogBase
    {
        private IContainer components;
        private DevExpress.XtraEditors.GroupControl groupBox1;
        private DevExpress.XtraEditors.PanelControl panel1;
        private DevExpress.XtraEditors.LabelControl label1;
        private DevExpress.XtraEditors.GroupControl groupControl;
        private DevExpress.XtraEditors.PanelControl panelControl;
        private DevExpress.XtraEditors.LabelControl labelControl;
        private DevExpress.XtraEditors.LabelControl labelControl2;
        private DevExpress.XtraEditors.LabelControl labelControl3;
        /// <summary>
        /// These are internal rather than private, so other code in the same assembly can read the
        /// check boxes directly.
        /// </summary>
        internal DevExpress.XtraEditors.CheckEdit cb_LogWarnings;
        internal DevExpress.XtraEditors.CheckEdit cb_LogErrors;
        internal DevExpress.XtraEditors.CheckEdit cb_LogDebug;
        internal DevExpress.XtraEditors.CheckEdit checkEditAllLogs;
        /// <summary>
        /// Both date editors start with a DateTimeValue of DateTime(0) and a null EditValue.
        /// </summary>
        private Zenvedex.UI.Controls.DateTimeEdit dateTimeEditTo;
        private Zenvedex.UI.Controls.DateTimeEdit dateTimeEditFrom;

        public DefaultLogReportConfigDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Wired to CheckedChanged in InitializeComponent. The date editors are enabled exactly
        /// when the box is unchecked.
        /// </summary>
        private void checkEditAllLogs_CheckedChanged(object sender, EventArgs e)
        {
            if (this.checkEditAllLogs.Checked)
            {
                dateTimeEditFrom.Enabled = false;
                dateTimeEditTo.Enabled = false;
            }
            else
            {
                dateTimeEditFrom.Enabled = true;
                dateTimeEditTo.Enabled = true;
            }
        }

        ///	<summary>
        ///	Returns the log flags
        ///	</summary>	
        public uint LogTypeFlags
        {
            get
            {
                // Starts at 0 and ORs in one bit per checked box: Debug 1, Errors 4, Warnings 8.
                // For example, Debug and Warnings checked gives 1 | 8 = 9, and no boxes gives 0.
                // Bit 2 is never set here.
                uint r = 0;
                if (this.cb_LogDebug.Checked)
                {
                    r |= 1u;
                }
                if (this.cb_LogErrors.Checked)
                {
                    r |= 4u;
                }
                if (this.cb_LogWarnings.Checked)
                {
                    r |= 8u;
                }
                return r;
            }
        }

        private void DefaultLogReportDialog_Load(object sender, EventArgs e)
        {
            // Setting Checked here raises CheckedChanged, so the date editors are disabled when
            // the form opens.
            checkEditAllLogs.Checked = true;
        }

        protected override void OnOkButtonClick()
        {
            // The range may start and end at the same moment; only a strictly earlier To date is
            // rejected.
            if (this.dateTimeEditTo.DateTime < this.dateTimeEditFrom.DateTime)
            {
                Zenvedex.UI.Dialogs.UserInteractionDialogs.ShowMessageDialog(
                            "Your from date is after the to date", 
                            "Invalid dates specified", 
                            MessageBoxButtons.OK, 
                            MessageBoxIcon.Stop);
                // Resetting DialogResult to None stops the dialog from closing. The return skips
                // the base OK handling.
                this.DialogResult = DialogResult.None;
                return;
            }
            base.OnOkButtonClick();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // InitializeComponent never assigns components, so this null check is what stops
            // Dispose from throwing.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBox1 = new DevExpress.XtraEditors.GroupControl();
            this.cb_LogWarnings = new DevExpress.XtraEditors.CheckEdit();
            this.cb_LogErrors = new DevExpress.XtraEditors.CheckEdit();
            this.cb_LogDebug = new DevExpress.XtraEditors.CheckEdit();
            this.panel1 = new DevExpress.XtraEditors.PanelControl();
            this.label1 = new DevExpress.XtraEditors.LabelControl();
            this.groupControl = new DevExpress.XtraEditors.GroupControl();
            this.dateTimeEditTo = new Zenvedex.UI.Controls.DateTimeEdit();
            this.dateTimeEditFrom = new Zenvedex.UI.Controls.DateTimeEdit();
            this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.checkEditAllLogs = new DevExpress.XtraEditors.CheckEdit();
            this.panelControl = new DevExpress.XtraEditors.PanelControl();
            this.labelControl = new DevExpress.XtraEditors.LabelControl();

            ((System.ComponentModel.ISupportInitialize)(
                this.groupBox1)).BeginInit();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(
                this.cb_LogWarnings.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(
                this.cb_LogErrors.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(
                this.cb_LogDebug.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(
                this.panel1)).BeginInit();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(
                this.groupControl)).BeginInit();
            this.groupControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(
                this.dateTimeEditTo.Properties.VistaTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(
                this.dateTimeEditTo.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(
                this.dateTimeEditFrom.Properties.VistaTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(
                this.dateTimeEditFrom.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(
                this.checkEditAllLogs.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(
                this.panelControl)).BeginInit();
            this.panelControl.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.cb_LogWarnings);
            this.groupBox1.Controls.Add(this.cb_LogErrors);
            this.groupBox1.Controls.Add(this.cb_LogDebug);
            this.groupBox1.Controls.Add(this.panel1);
            this.groupBox1.Location = new System.Drawing.Point(12, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(403, 96);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.Text = "Log Types";
            // 
            // cb_LogWarnings
            // 
            this.cb_LogWarnings.Location = new System.Drawing.Point(119, 63);
            this.cb_LogWarnings.Name = "cb_LogWarnings";
            this.cb_LogWarnings.Properties.Caption = "Warnings";
            this.cb_LogWarnings.Size = new System.Drawing.Size(71, 18);
            this.cb_LogWarnings.TabIndex = 2;
            // 
            // cb_LogErrors
            // 
            this.cb_LogErrors.Location = new System.Drawing.Point(196, 63);
            this.cb_LogErrors.Name = "cb_LogErrors";
            this.cb_LogErrors.Properties.Caption = "Errors";
            this.cb_LogErrors.Size = new System.Drawing.Size(55, 18);
            this.cb_LogErrors.TabIndex = 3;
            // 
            // cb_LogDebug
            // 
            this.cb_LogDebug.Location = new System.Drawing.Point(5, 63);
            this.cb_LogDebug.Name = "cb_LogDebug";
            this.cb_LogDebug.Properties.Caption = "Debug messages";
            this.cb_LogDebug.Size = new System.Drawing.Size(107, 18);
            this.cb_LogDebug.TabIndex = 1;
            // 
            // panel1
            // 
            this.panel1.Appearance.BackColor = Color.WhiteSmoke;
            this.panel1.Appearance.Options.UseBackColor = true;
            this.panel1.Controls.Add(this.label1);
            this.panel1.Location = new System.Drawing.Point(5, 25);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(396, 32);
            this.panel1.TabIndex = 0;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(5, 10);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(217, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Specify the \"Log Types\" you are interested in";
            // 
            // groupControl
            // 
            this.groupControl.Controls.Add(this.dateTimeEditTo);
            this.groupControl.Controls.Add(this.dateTimeEditFrom);
            this.groupControl.Controls.Add(this.labelControl3);
            this.groupControl.Controls.Add(this.labelControl2);
            this.groupControl.Controls.Add(this.checkEditAllLogs);
            this.groupControl.Controls.Add(this.panelControl);
            this.groupControl.Location = new System.Drawing.Point(12, 114);
            this.groupControl.Name = "groupControl";
            this.groupControl.Size = new System.Drawing.Size(401, 118);
            this.groupControl.TabIndex = 2;
            this.groupControl.Text = "Report Dates";
            // 
            // dateTimeEditTo
            // 
            this.dateTimeEditTo.DateTimeValue = new DateTime(0);
            this.dateTimeEditTo.EditValue = null;
            this.dateTimeEditTo.Location = new System.Drawing.Point(198, 85);
            this.dateTimeEditTo.Name = "dateTimeEditTo";
            this.dateTimeEditTo.Properties.Buttons.AddRange(
                    new DevExpress.XtraEditors.Controls.EditorButton[] {
                  new DevExpress.XtraEditors.Controls.EditorButton(
                  DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.dateTimeEditTo.Properties.DisplayFormat.FormatString = "ddMMMyyyy HH:mm:ss";
            this.dateTimeEditTo.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.dateTimeEditTo.Properties.EditFormat.FormatString = "ddMMMyyyy HH:mm:ss";
            this.dateTimeEditTo.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.dateTimeEditTo.Properties.VistaTimeProperties.Buttons.AddRange(
                new DevExpress.XtraEditors.Controls.EditorButton[] {
                  new DevExpress.XtraEditors.Controls.EditorButton()});
            this.dateTimeEditTo.Size = new System.Drawing.Size(146, 20);
            this.dateTimeEditTo.TabIndex = 6;
            // 
            // dateTimeEditFrom
            // 
            this.dateTimeEditFrom.DateTimeValue = new DateTime(0);
            this.dateTimeEditFrom.EditValue = null;
            this.dateTimeEditFrom.Location = new System.Drawing.Point(41, 85);
            this.dateTimeEditFrom.Name = "dateTimeEditFrom";
            this.dateTimeEditFrom.Properties.Buttons.AddRange(
                new DevExpress.XtraEditors.Controls.EditorButton[] {
                  new DevExpress.XtraEditors.Controls.EditorButton(
                  DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.dateTimeEditFrom.Properties.DisplayFormat.FormatString = "ddMMMyyyy HH:mm:ss";
            this.dateTimeEditFrom.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.dateTimeEditFrom.Properties.EditFormat.FormatString = "ddMMMyyyy HH:mm:ss";
            this.dateTimeEditFrom.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.dateTimeEditFrom.Properties.VistaTimeProperties.Buttons.AddRange(
                new DevExpress.XtraEditors.Controls.EditorButton[] {
                  new DevExpress.XtraEditors.Controls.EditorButton()});
            this.dateTimeEditFrom.Size = new System.Drawing.Size(134, 20);
            this.dateTimeEditFrom.TabIndex = 5;
            // 
            // labelControl3
            // 
            this.labelControl3.Location = new System.Drawing.Point(180, 88);
            this.labelControl3.Name = "labelControl3";
            this.labelControl3.Size = new System.Drawing.Size(12, 13);
            this.labelControl3.TabIndex = 0;
            this.labelControl3.Text = "To";
            // 
            // labelControl2
            // 
            this.labelControl2.Location = new System.Drawing.Point(10, 88);
            this.labelControl2.Name = "labelControl2";
            this.labelControl2.Size = new System.Drawing.Size(24, 13);
            this.labelControl2.TabIndex = 4;
            this.labelControl2.Text = "From";
            // 
            // checkEditAllLogs
            // 
            this.checkEditAllLogs.Location = new System.Drawing.Point(5, 63);
            this.checkEditAllLogs.Name = "checkEditAllLogs";
            this.checkEditAllLogs.Properties.Caption = "Show all logs";
            this.checkEditAllLogs.Size = new System.Drawing.Size(107, 18);
            this.checkEditAllLogs.TabIndex = 3;
            this.checkEditAllLogs.CheckedChanged += new EventHandler(checkEditAllLogs_CheckedChanged);
            // 
            // panelControl
            // 
            this.panelControl.Appearance.BackColor = Color.WhiteSmoke;
            this.panelControl.Appearance.Options.UseBackColor = true;
            this.panelControl.Controls.Add(this.labelControl);
            this.panelControl.Location = new System.Drawing.Point(5, 25);
            this.panelControl.Name = "panelControl";
            this.panelControl.Size = new System.Drawing.Size(396, 32);
            this.panelControl.TabIndex = 2;
            // 
            // labelControl
            // 
            this.labelControl.Location = new System.Drawing.Point(5, 10);
            this.labelControl.Name = "labelControl";
            this.labelControl.Size = new System.Drawing.Size(172, 13);
            this.labelControl.TabIndex = 0;
            this.labelControl.Text = "Specify the time span for the report";

            // 
            // DefaultLogReportConfigDialog
            // 
            this.AppName = "DefaultLogReportDialog";
            this.AutoSaveLoadPosition = false;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.ClientSize = new System.Drawing.Size(427, 274);
            this.Controls.Add(this.groupControl);
            this.Controls.Add(this.groupBox1);
            this.Name = "DefaultLogReportConfigDialog";
            this.Load += new EventHandler(DefaultLogReportDialog_Load);
            this.Controls.SetChildIndex(this.groupBox1, 0);
            this.Controls.SetChildIndex(this.groupControl, 0);
            ((System.ComponentModel.ISupportInitialize)(
                this.groupBox1)).EndInit();
            this.groupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(
                this.cb_LogWarnings.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(
                this.cb_LogErrors.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(
                this.cb_LogDebug.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(
                this.panel1)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(
                this.groupControl)).EndInit();
            this.groupControl.ResumeLayout(false);
            this.groupControl.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(
                this.dateTimeEditTo.Properties.VistaTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(
                this.dateTimeEditTo.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(
                this.dateTimeEditFrom.Properties.VistaTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(
                this.dateTimeEditFrom.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(
                this.checkEditAllLogs.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(
                this.panelControl)).EndInit();
            this.panelControl.ResumeLayout(false);
            this.panelControl.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
