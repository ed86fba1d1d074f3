using System;

namespace Zenvedex.nTier.VOps.Shared
{
    /// <summary>
    /// Class models the time period that a voyage has the vessel available.
    /// It delegates calculation of actual days to the specific subclasses
    /// each specific for every type of period.
    /// </summary>
    public class Period
    {
        /// <summary>
        /// Retuns the corresponding PeriodDuration object given the pariod type,
        /// e.g. month no, year no, specific day, etc.
        /// </summary>
        /// <param name="periodType"></param>
        /// <returns></returns>
        protected PeriodDuration GetPeriodDuration(SystemIndicatorEnums.PeriodTypeInd periodType)
        {
            // Any type other than Month or Year, including values that are not defined, is treated
            // as a count of days.
            if (periodType == SystemIndicatorEnums.PeriodTypeInd.Month)
            {
                return new PeriodDurationMonthly();
            }
            else if (periodType == SystemIndicatorEnums.PeriodTypeInd.Year)
            {
                return new PeriodDurationYearly();
            }
            else
            {
                return new PeriodDurationDaily();
            }
        }

        private SystemIndicatorEnums.PeriodTypeInd periodTypeInd;
        private int periodNumber;

        /// <summary>
        /// Returns the actual days the vessel was available.
        /// This method should be called whenever in need for the period days.
        /// </summary>
        public Double Days
        {
            get
            {
                // A new duration object is created on every read, so Days always reflects the
                // current type and number. The int number is widened to double, so 6 months gives
                // 182.5.
                return GetPeriodDuration(periodTypeInd).CalculateDays(this.PeriodNumber);
            }
        }


        /// <summary>
        /// Get/Set method of the periodTypeInd
        /// </summary>
        /// 
        public SystemIndicatorEnums.PeriodTypeInd PeriodTypeInd
        {
            get
            {
                return this.periodTypeInd;
            }
            set
            {
                this.periodTypeInd = value;
            }
        }


        /// <summary>
        /// Get/Set method of the periodNumber
        /// </summary>
        public int PeriodNumber
        {
            get
            {
                return this.periodNumber;
            }
            set
            {
                this.periodNumber = value;
            }
        }

    }
}
