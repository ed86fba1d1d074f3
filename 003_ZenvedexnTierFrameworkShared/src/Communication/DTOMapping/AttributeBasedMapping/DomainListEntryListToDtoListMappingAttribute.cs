using System;

namespace Zenvedex.nTier.Framework.Shared.Communication.DTOMapping.AttributeBasedMapping
{
    /// <summary>
	/// A mapping defined between a domain list entry list and a dto list.
	/// </summary>
    public class DomainListEntryListToDtoListMappingAttribute : MappingAttribute, IDomainListEntryListToDtoListMapping
    {
        /// <summary>
        /// In this overload the domain value type is already a Type, so only the owner domain type
        /// is resolved from an entity name.
        /// </summary>
        public DomainListEntryListToDtoListMappingAttribute( Type ownerDTOType, string ownerDomainType, string dtoField, string domainField, Type dtoValueType, Type domainValueType, string domainListEntryListName )
        {
            this.OwnerDTOType = ownerDTOType;            
            this.OwnerDomainType = DomainTypeManager.Instance.GetDomainAssemblyTypeFromEntityName(ownerDomainType);
            this.DTOField = dtoField;
            this.DomainField = domainField;
            this.DTOValueType = dtoValueType;
            this.DomainValueType = domainValueType;
            this.DomainListEntryListName = domainListEntryListName;
        }

        /// <summary>
        /// Resolves the value type's entity name through DomainTypeManager, then chains to the
        /// Type-based constructor, so both overloads set the same fields.
        /// </summary>
        public DomainListEntryListToDtoListMappingAttribute( Type ownerDTOType, string ownerDomainType, string dtoField, string domainField, Type dtoValueType, string domainValueType, string domainListEntryListName )
            : this(ownerDTOType, ownerDomainType, dtoField, domainField, dtoValueType, DomainTypeManager.Instance.GetDomainAssemblyTypeFromEntityName(domainValueType), domainListEntryListName)
        {
        }

        /// <summary>
        /// Name of the domain list-entry list this mapping reads and writes. It is set only by the
        /// constructor argument.
        /// </summary>
        public string DomainListEntryListName
        {
            get; set;
        }

        /// <summary>
        /// Domain list entry adder method, has to follow the standard setter signature,
        /// which is a void method taking 1 input parameter of the Domain list entry Type (added object).
        /// </summary>
        public string DomainAdderMethod
        {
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
            // Method names are kept as strings and are not checked against the DTO type here.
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
