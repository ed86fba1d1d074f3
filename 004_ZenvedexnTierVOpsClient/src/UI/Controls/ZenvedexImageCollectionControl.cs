/*
 * Subclasses the DevExpress ImageCollection without adding anything, passing both constructors
 * straight to the base.
 */
using System.ComponentModel;
using System.Drawing.Design;

namespace Zenvedex.nTier.VOps.Client.UI.Controls
{
  public class ZenvedexImageCollectionControl : DevExpress.Utils.ImageCollection
  {
    public ZenvedexImageCollectionControl () : base ()
    { }

    public ZenvedexImageCollectionControl(IContainer container) : base (container) { }

  }
}
