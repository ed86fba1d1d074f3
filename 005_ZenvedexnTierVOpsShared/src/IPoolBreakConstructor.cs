using System;

using Zenvedex.nTier.Framework.Shared;

namespace Zenvedex.nTier.VOps.Shared
{
    public interface IPoolBreakConstructor
    {
        /// <summary>
        /// Both the head fixture and the pool point may be null.
        /// </summary>
        IPoolBreak CreatePoolBreak(SystemIndicatorEnums.BreakTypeInd breakType, int? headfixtureID, double? poolPoint, DateTime effectiveDate);
    }
}
