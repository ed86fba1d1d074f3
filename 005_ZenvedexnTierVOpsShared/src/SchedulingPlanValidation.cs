/*
 * Records the outcome of a scheduling plan check as a validity flag and a message, both set only
 * through UpdateValidation.
 */
using Zenvedex.nTier.VOps.Shared;

namespace Zenvedex.nTier.VOps.Shared
{
    public class SchedulingPlanValidation : IValidation
    {
        /// <summary>
        /// Empty until the first UpdateValidation call, and never null unless a null message is
        /// passed in.
        /// </summary>
        string validationResultMessage = "";

        public string ValidationResultMessage
        {
            get
            {
                return validationResultMessage;
            }
        }

        bool isValid = false;

        public bool IsValid
        {
            get
            {
                return isValid;
            }
        }

        public void UpdateValidation(bool validResult, string message)
        {
            isValid = validResult;
            validationResultMessage = message;
        }
    }
}
