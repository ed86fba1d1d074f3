/*
 * An application context whose constructor shows the form modally and returns only after the form
 * closes.
 */
using System.Windows.Forms;

namespace Zenvedex.nTier.VOps.Client.Runtime.Tools
{
	public class ModalDialogContext : ApplicationContext
	{
		public ModalDialogContext(Form form)
		{
			MainForm = form;
			MainForm.ShowDialog();
		}
	}
}
