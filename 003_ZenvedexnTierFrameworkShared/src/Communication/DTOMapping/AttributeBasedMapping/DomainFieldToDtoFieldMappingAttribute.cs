using System;

namespace Zenvedex.nTier.Framework.Shared.Communication.DTOMapping.AttributeBasedMapping
{
    /// <summary>
    /// Defines how a DTO and domain object field should be mapped to each other
    /// </summary>
    public class DomainFieldToDtoFieldMappingAttribute : MappingAttribute, IDomainFieldToDtoFieldMapping
    {
        #region Class Methods
        /// <summary>
        /// Constructor for DomainFieldToDtoFieldMappingAttribute taking in all necessary fields
        /// </summary>
        /// <param name="ownerDTOType">The type of the associated DTO object field</param>
        /// <param name="ownerDomainType">The type of the associated domain object field</param>
        /// <param name="dtoField">The name of the DTO object field</param>
        /// <param name="domainField">The name of the domain object field</param>
        /// <param name="dtoValueType">The type of the DTO object field</param>
        /// <param name="domainValueType">The type of the domain object field</param>
        public DomainFieldToDtoFieldMappingAttribute(Type ownerDTOType, String ownerDomainType, String dtoField, String domainField, Type dtoValueType, Type domainValueType)
        {
            // Unlike the list entry attribute, the optional strings default to empty, not null.
            this.OwnerDTOType = ownerDTOType;
            // Resolution happens when the attribute is built, so the domain types must already be
            // set in DomainTypeManager.
            this.OwnerDomainType = DomainTypeManager.Instance.GetDomainAssemblyTypeFromEntityName(ownerDomainType);
            this.DTOField = dtoField;
            this.DomainField = domainField;
            this.DTOValueType = dtoValueType;
            this.DomainValueType = domainValueType;
            // Empty rather than null, so string comparisons on these succeed.
            this.DtoAltID = "";
            this.DomainOwnerAdderMethod = "";
            this.DTOOwnerAdderMethod = "";
        }

        /// <summary>
        /// Constructor for DomainFieldToDtoFieldMappingAttribute taking in all necessary fields
        /// </summary>
        /// <param name="ownerDTOType">The type of the associated DTO object field</param>
        /// <param name="ownerDomainType">The type of the associated domain object field</param>
        /// <param name="dtoField">The name of the DTO object field</param>
        /// <param name="domainField">The name of the domain object field</param>
        /// <param name="dtoValueType">The type of the DTO object field</param>
        /// <param name="domainValueType">The type of the domain object field as a string</param>
        public DomainFieldToDtoFieldMappingAttribute(Type ownerDTOType, String ownerDomainType, String dtoField, String domainField, Type dtoValueType, String domainValueType)
            : this(ownerDTOType, ownerDomainType, dtoField, domainField, dtoValueType, DomainTypeManager.Instance.GetDomainAssemblyTypeFromEntityName(domainValueType))
        {

        }
        #endregion //Class Methods

        #region Class Properties
        /// <summary>
        /// Adder names are empty unless set in the attribute.
        /// </summary>
        public String DTOOwnerAdderMethod { get; set; }

        /// <summary>
        /// Empty unless set in the attribute.
        /// </summary>
        public String DomainOwnerAdderMethod { get; set; }
        #endregion //Class Properties
    }
}
