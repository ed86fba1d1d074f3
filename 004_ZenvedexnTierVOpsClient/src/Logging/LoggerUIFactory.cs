/*
 * Opens the logging configuration, log viewer and report configuration forms through one shared
 * instance, showing each either modally or modelessly and returning the new form.
 */
using System.Windows.Forms;
using DefaultLoggerConfigDialog = Zenvedex.Logging.DefaultLoggerConfigDialog;
using DefaultLoggerLogViewer = Zenvedex.Logging.DefaultLoggerLogViewer;

namespace Zenvedex.nTier.VOps.Client.Logging {
public class LoggerUIFactory {

	#region Singleton
		private static LoggerUIFactory instance = null;
		private LoggerUIFactory() { }
		public static LoggerUIFactory Instance {
			get {
				// Created on first access; later calls reuse that instance.
				if ( instance == null ) {
					instance = new LoggerUIFactory();
				}
				return instance;
			}
		}
		#endregion

		public Form ShowConfigWindow( bool modal ) {

			DefaultLoggerConfigDialog frm = new DefaultLoggerConfigDialog();
			// ShowDialog returns only after the form closes, so a modal caller gets back a closed
			// form, while a modeless form is returned still open.
			if ( modal ) {
				frm.ShowDialog();
			} else {
				frm.Show();
			}

			return frm;
		}

		public Form ShowLogViewer( bool modal ) {

			DefaultLoggerLogViewer frm =  new DefaultLoggerLogViewer();

			if ( modal ) {
				frm.ShowDialog();
			} else {
				frm.Show();
			}

			return frm;
		}

		public Form ShowReportConfigDialog( bool modal ) {

			DefaultLogReportConfigDialog frm = new DefaultLogReportConfigDialog();
			if ( modal ) {
				frm.ShowDialog();
			} else {
				frm.Show();
			}

			return frm;
		}

	}
}
