using System.ComponentModel;

namespace Zenvedex.nTier.VOps.Client.UI.Controls {
	/// <summary>
	/// Custom ToolTipController wrapper to ensure that all applications use standard delays, styling, etc.
	/// </summary>
	public class ToolTipController : DevExpress.Utils.ToolTipController {

		#region Constructors

		/// <summary>
		/// Both constructors only forward to the DevExpress base controller.
		/// </summary>
		public ToolTipController() {
		}

		public ToolTipController(IContainer container) : base(container) { }

		#endregion

	}
}
