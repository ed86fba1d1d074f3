/*
 * Event arguments for switching controls on or off. Enabled carries the requested state and
 * Handled comes from HandledEventArgs. IgnoreControls starts as an empty list that handlers fill
 * in place, because its setter is private.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using Zenvedex.nTier.VOps.Client.UI.Controls.Tools;

namespace Zenvedex.nTier.VOps.Client.UI.Data
{
	public class ControlStateChangeArgs : HandledEventArgs
	{
		public ControlStateChangeArgs()
		{
			this.IgnoreControls = new List<Control>();
		}
		public bool Enabled { get; set; }
		public List<Control> IgnoreControls
		{
			get { return ignoreControls; }
			private set { ignoreControls = value; }
		}
		List<Control> ignoreControls;
	}
    public delegate void ControlStateChangeDelegate(object sender, ControlStateChangeArgs e);
}
