using System.Collections.Generic;

namespace Zenvedex.nTier.Framework.Client.Controls
{
    /// <summary>
    /// A screen with a results grid whose shown columns can be chosen.
    /// </summary>
    public interface IGridEvents
    {
        List<string> DisplayColumns { set; }
    }
}
