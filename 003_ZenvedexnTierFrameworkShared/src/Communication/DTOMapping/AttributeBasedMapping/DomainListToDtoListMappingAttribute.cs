using System;

namespace Zenvedex.nTier.Framework.Shared.Communication.DTOMapping.AttributeBasedMapping
{
    /// <summary>
	/// A mapping defined between a domain list and a dto list.
	/// </summary>
    public class DomainListToDtoListMappingAttribute : MappingAttribute, IDomainListToDtoListMapping
    {
        /// <summary>
        /// Both domain types are resolved from entity names through DomainTypeManager when the
        /// attribute is built. The DTO types arrive as Types.
        /// </summary>
        public DomainListToDtoListMappingAttribute( Type ownerDTOType, string ownerDomainType, string dtoField, string domainField, Type dtoValueType, string domainValueType )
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
            // The adder and remover names below are strings and are not checked against any type
            // here.
            get; set;
        }

        /// <summary>
        /// Domain list entry remover method, has to follow the standard setter signature,
        /// which is a void method taking 1 input parameter of the Domain list entry Type (removed object).
        /// </summary>
        public string DomainRemoverMethod
        {
            get; set;
        }


        /// <summary>
        /// DTO list entry adder method, has to follow the standard setter signature,
        /// which is a void method taking 1 input parameter of the DTO list entry Type (added object).
        /// </summary>
        public string DTOAdderMethod
        {
            get; set;
        }

        /// <summary>
        /// DTO list entry remover method, has to follow the standard setter signature,
        /// which is a void method taking 1 input parameter of the DTO list entry Type (removed object).
        /// </summary>
        public string DTORemoverMethod
        {
            get; set;
        }

    }
}
