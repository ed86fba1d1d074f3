/*
 * Lazily created singleton that opens the logging windows: the logger configuration dialog, the
 * log viewer and the report configuration dialog. Each Show method builds a new form on every
 * call, shows it either modally or modelessly, and returns it.
 */
namespace Zenvedex.Logging
{
    public class LoggerUIFactory
    {
        #region Singleton instance

        private static LoggerUIFactory instance = null;

        private LoggerUIFactory()
        {
        }

        public static LoggerUIFactory Instance
        {
            get
            {
                if (instance == null) instance = new LoggerUIFactory();
                return instance;
            }
        }

        #endregion

        /// <summary>
        /// Shows the config window for a Logger
        /// </summary>
        /// <param name="modal">If the window should be modal</param>
        /// <returns>The instance of the form that was created</returns>
        public System.Windows.Forms.Form ShowConfigWindow(bool modal)
        {
            DefaultLoggerConfigDialog configDialog = new DefaultLoggerConfigDialog();

            // ShowDialog blocks until the user closes the form, so the form returned here is
            // already closed and its results can be read. Show returns at once, leaving the form
            // open.
            if (modal)
            {
                configDialog.ShowDialog(); ;
            }
            else
            {
                configDialog.Show();
            }
            return configDialog;
        }

        public System.Windows.Forms.Form ShowLogViewer(bool modal)
        {
            DefaultLoggerLogViewer logViewer = new DefaultLoggerLogViewer();

            if (modal)
            {
                logViewer.ShowDialog(); ;
            }
            else
            {
                logViewer.Show();
            }
            return logViewer;
        }

        public System.Windows.Forms.Form ShowReportConfigDialog(bool modal)
        {
            // The caller receives this as a plain Form and must cast it to
            // DefaultLogReportConfigDialog to read LogTypeFlags.
            DefaultLogReportConfigDialog reportConfigDialog = 
                                           new DefaultLogReportConfigDialog();

            if (modal)
            {
                reportConfigDialog.ShowDialog(); ;
            }
            else
            {
                reportConfigDialog.Show();
            }
            return reportConfigDialog;
        }
    }
}
