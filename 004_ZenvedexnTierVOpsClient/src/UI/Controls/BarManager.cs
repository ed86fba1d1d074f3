/*
 * Subclasses the DevExpress BarManager without adding behaviour; both constructors pass straight
 * through to the base class.
 */
using System.ComponentModel;

using DevExpress.XtraBars;

namespace Zenvedex.nTier.VOps.Client.UI.Controls
{
    /// <summary>
    /// Summary description for BarManager.
    /// </summary>
    public class BarManager : DevExpress.XtraBars.BarManager
    {
        public BarManager()
            : base()
        {
        }

        public BarManager(IContainer containter)
            : base(containter)
        {
        }
    }
}
