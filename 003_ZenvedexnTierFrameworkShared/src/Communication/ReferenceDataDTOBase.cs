/*
 * Data contract type that adds nothing to DTOBase beyond a parameterless constructor.
 */
namespace Zenvedex.nTier.Framework.Shared.Communication
{
    using System.Runtime.Serialization;

    [DataContract]
    public class ReferenceDataDTOBase : DTOBase
    {
        #region Constructors

        public ReferenceDataDTOBase()
        {
        }

        #endregion Constructors
    }
}
