/*
 * Base contract extended by every mapping interface here: owner types, field names and value types
 * per side, an alternate DTO id and a direction.
 */
using System;

namespace Zenvedex.nTier.Framework.Shared.Communication.DTOMapping
{
    public interface IMapping
    {
        Type OwnerDTOType { get; set; }
        Type OwnerDomainType { get; set; }

        string DTOField { get; set; }
        string DomainField { get; set; }

        Type DTOValueType { get; set; }
        Type DomainValueType { get; set; }

        string DtoAltID { get; set; }


        FrameworkSharedConstants.Enums.DTOMappingDirection Direction { get; set; }
    }
}
