using System;
using System.Security.Principal;

namespace Zenvedex.nTier.VOps.Shared
{
    /// <summary>
    /// Holds one validation outcome, which UpdateValidation replaces by setting the flag and the
    /// message together.
    /// </summary>
    public interface IValidation
    {
        Boolean IsValid { get; }
        String ValidationResultMessage { get; }
        void UpdateValidation(Boolean validResult, String message);
    }

}
