using System;

using Zenvedex.nTier.Framework.Shared;

namespace Zenvedex.nTier.VOps.Shared
{
    /// <summary>
    /// A pool break read by its ID, type and effective date; only the head fixture and pool points
    /// can be set after it is created.
    /// </summary>
    public interface IPoolBreak
    {
        int ID { get; }
        int BreakTypeInd { get; }
        DateTime EffectiveDate { get; }
        int? HeadfixtureID { get; set; }
        double? PoolPoints { get; set; }
    }
}
