/*
 * Converts years to days at 365 per year, so 2.5 gives 912.5.
 */
using System;

namespace Zenvedex.nTier.VOps.Shared
{
    public class PeriodDurationYearly : PeriodDuration
    {
        override public Double CalculateDays(Double PeriodLength)
        {
            return 365 * PeriodLength;
        }
    }
}
