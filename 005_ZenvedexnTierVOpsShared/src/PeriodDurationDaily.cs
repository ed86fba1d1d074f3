/*
 * Treats the period length as a day count and returns it unchanged.
 */
using System;

namespace Zenvedex.nTier.VOps.Shared
{
    public class PeriodDurationDaily : PeriodDuration
    {
        override public Double CalculateDays(Double PeriodLength)
        {
            return PeriodLength;
        }
    }
}
