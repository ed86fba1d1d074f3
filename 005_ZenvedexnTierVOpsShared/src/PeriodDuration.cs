using System;

namespace Zenvedex.nTier.VOps.Shared
{
    /// <summary>
    /// Abstract super class that models the time period that  a
    /// voyageLeg has the vessel available.
    /// This class defines the methods that sub classes must implement
    /// in order to provide calculation of the actual days of certain 
    /// period type.
    /// </summary>
    public abstract class PeriodDuration
    {
        /// <summary>
        /// Method implemented by subclasses, 
        /// must calculate the actual days given the period type
        /// and the period length defined in the voyage leg.
        /// Months and years are represented by arbitrary integers,
        /// however this class is tide to the percieved months and years.
        /// </summary>
        /// <param name="PeriodLength">P_periodLength</param>
        /// <returns>DAY_COUNT</returns>
        abstract public Double CalculateDays(Double PeriodLength);
    }
}
