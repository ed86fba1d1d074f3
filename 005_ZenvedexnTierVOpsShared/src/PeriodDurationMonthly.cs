/*
 * Converts months to days at 365/12 per month, so 6 months give 182.5 days.
 */
using System;

namespace Zenvedex.nTier.VOps.Shared
{
    public class PeriodDurationMonthly : PeriodDuration
    {
        override public Double CalculateDays(Double PeriodLength)
        {
            // 365 / 12
            return PeriodLength * 365.0 / 12;
        }
    }
}
