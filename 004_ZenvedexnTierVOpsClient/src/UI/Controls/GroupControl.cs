/*
 * Subclasses the DevExpress group control without changes, giving it a local type name.
 */
using DevExpress.XtraEditors;

namespace Zenvedex.nTier.VOps.Client.UI.Controls
{
	public class GroupControl : DevExpress.XtraEditors.GroupControl
	{
		public GroupControl() : base()
		{
		}		
	}
}
