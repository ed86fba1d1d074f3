using System;

namespace Zenvedex.nTier.Framework.Shared.Communication.DTOMapping.AttributeBasedMapping
{
    /// <summary>
	/// A mapping defined between a domain list entry and a dto Field.
	/// </summary>
    public class DomainListEntryToDtoFieldMappingAttribute : MappingAttribute, IDomainListEntryToDtoFieldMapping
    {
        /// <summary>
        /// The owner domain type and the value domain type are given as entity names.
        /// DomainTypeManager resolves them to Types when the attribute is built. The DTO types are
        /// passed as Types directly.
        /// </summary>
        public DomainListEntryToDtoFieldMappingAttribute( Type ownerDTOType, string ownerDomainType, string dtoField, string domainField, Type dtoValueType, string domainValueType )
        {
            this.OwnerDTOType = ownerDTOType;            
            this.OwnerDomainType = DomainTypeManager.Instance.GetDomainAssemblyTypeFromEntityName(ownerDomainType);
            this.DTOField = dtoField;
            this.DomainField = domainField;
            this.DTOValueType = dtoValueType;
            this.DomainValueType = DomainTypeManager.Instance.GetDomainAssemblyTypeFromEntityName(domainValueType);
        }

        /// <summary>
        /// Domain list entry adder method, has to follow the standard setter signature,
        /// which is a void method taking 1 input parameter of the Domain list entry Type (added object).
        /// </summary>
        public string DomainAdderMethod
        {
            // Holds a method name only. The attribute does not check that the method exists.
            get; set;
        }


    }
}
