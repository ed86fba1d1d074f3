/*
 * Edits the DefaultLogger's static settings in a two-column form. The constructor lays out one
 * caption and one editor per row and sets the numeric ranges. The Load handler copies the current
 * settings into the editors, clamping the two numbers into those ranges. The OK override writes
 * every editor back before the base OK handling runs.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace Zenvedex.Logging
{
    /// <summary>
    /// Edits the settings of the DefaultLogger: the log types and outputs that are logged, the
    /// stack trace, the folder of the XML log files and their maximum size. OK writes them back.
    /// </summary>
    public class DefaultLoggerConfigDialog : Zenvedex.UI.Dialogs.ZenvedexDialogBase
    {
        /// <summary>
        /// The editors are created with the form but filled only in the Load handler, so they show
        /// the settings as they are when the dialog opens, not when it was constructed.
        /// </summary>
        private readonly CheckEdit checkEditDebug = new CheckEdit();
        private readonly CheckEdit checkEditError = new CheckEdit();
        private readonly CheckEdit checkEditWarning = new CheckEdit();
        private readonly CheckEdit checkEditCommandLine = new CheckEdit();
        private readonly CheckEdit checkEditXml = new CheckEdit();
        private readonly CheckEdit checkEditEventViewer = new CheckEdit();
        private readonly CheckEdit checkEditPrintStackTrace = new CheckEdit();
        private readonly NumericUpDown numericStackTraceLength = new NumericUpDown();
        private readonly NumericUpDown numericMaxFileSizeKB = new NumericUpDown();
        private readonly TextEdit textEditFileOutputFolder = new TextEdit();

        public DefaultLoggerConfigDialog()
        {
            this.Text = "Logger settings";
            this.AppName = "DefaultLoggerConfigDialog";
            // With two columns and controls added in pairs, each caption lands in the first column
            // and its editor in the second, and the panel adds a row for every pair.
            TableLayoutPanel table = new TableLayoutPanel();
            table.Dock = DockStyle.Fill;
            table.ColumnCount = 2;
            AddRow(table, "Log debug", checkEditDebug);
            AddRow(table, "Log errors", checkEditError);
            AddRow(table, "Log warnings", checkEditWarning);
            AddRow(table, "To the command line", checkEditCommandLine);
            AddRow(table, "To XML files", checkEditXml);
            AddRow(table, "To the event viewer", checkEditEventViewer);
            AddRow(table, "Print stack trace", checkEditPrintStackTrace);
            AddRow(table, "Stack trace length", numericStackTraceLength);
            AddRow(table, "Log file folder", textEditFileOutputFolder);
            AddRow(table, "Maximum file size (KB)", numericMaxFileSizeKB);
            // The ranges are set before Load fills the values. A NumericUpDown throws when given a
            // Value outside its Minimum and Maximum, which is why Load clamps. The stack trace
            // length keeps the default minimum of zero.
            numericStackTraceLength.Maximum = 1000;
            numericMaxFileSizeKB.Minimum = 1;
            // A maximum of int.MaxValue keeps the cast to int in the OK handler from overflowing.
            numericMaxFileSizeKB.Maximum = int.MaxValue;
            this.Controls.Add(table);
            // A filled control docks last when it is in front, so the table takes only the space
            // left by the form's other docked controls.
            table.BringToFront();
            this.ClientSize = new System.Drawing.Size(425, 330);
            this.Load += new EventHandler(DefaultLoggerConfigDialog_Load);
        }

        private static void AddRow(TableLayoutPanel table, string caption, Control control)
        {
            Label label = new Label();
            label.Text = caption;
            label.AutoSize = true;
            control.Width = 200;
            table.Controls.Add(label);
            table.Controls.Add(control);
        }

        private void DefaultLoggerConfigDialog_Load(object sender, EventArgs e)
        {
            checkEditDebug.Checked = DefaultLogger.LogThis(LogType.Debug);
            checkEditError.Checked = DefaultLogger.LogThis(LogType.Error);
            checkEditWarning.Checked = DefaultLogger.LogThis(LogType.Warning);
            checkEditCommandLine.Checked = DefaultLogger.LogToOutput(DefaultLogger.LogOutput.CommandLine);
            checkEditXml.Checked = DefaultLogger.LogToOutput(DefaultLogger.LogOutput.Xml);
            checkEditEventViewer.Checked = DefaultLogger.LogToOutput(DefaultLogger.LogOutput.EventViewer);
            checkEditPrintStackTrace.Checked = DefaultLogger.PrintStackTrace;
            // Example: a stored length of 5000 shows as 1000, and pressing OK then stores 1000.
            numericStackTraceLength.Value = Math.Min(DefaultLogger.StackTraceLength, numericStackTraceLength.Maximum);
            // A stored size of 0 or less shows as 1, the editor's minimum, and pressing OK then
            // stores 1.
            numericMaxFileSizeKB.Value = Math.Max(DefaultLogger.MaxFileSizeKB, 1);
            textEditFileOutputFolder.Text = DefaultLogger.FileOutputFolder;
        }

        protected override void OnOkButtonClick()
        {
            DefaultLogger.SetLogThis(LogType.Debug, checkEditDebug.Checked);
            DefaultLogger.SetLogThis(LogType.Error, checkEditError.Checked);
            DefaultLogger.SetLogThis(LogType.Warning, checkEditWarning.Checked);
            DefaultLogger.SetLogToOutput(DefaultLogger.LogOutput.CommandLine, checkEditCommandLine.Checked);
            DefaultLogger.SetLogToOutput(DefaultLogger.LogOutput.Xml, checkEditXml.Checked);
            DefaultLogger.SetLogToOutput(DefaultLogger.LogOutput.EventViewer, checkEditEventViewer.Checked);
            DefaultLogger.PrintStackTrace = checkEditPrintStackTrace.Checked;
            // The editor's minimum of zero keeps the uint cast from receiving a negative value.
            DefaultLogger.StackTraceLength = (uint)numericStackTraceLength.Value;
            DefaultLogger.MaxFileSizeKB = (int)numericMaxFileSizeKB.Value;
            DefaultLogger.FileOutputFolder = textEditFileOutputFolder.Text;
            base.OnOkButtonClick();
        }
    }
}
