using System;

namespace Zenvedex.nTier.Framework.Shared.Communication.DTOMapping.AttributeBasedMapping
{
    /// <summary>
    /// Mapping attribute that can be used to describe the mapping between a domain type contained within a
    /// domain list to a particular dto field
    /// </summary>
    public class DomainListEntryFieldToDtoFieldMappingAttribute : MappingAttribute, IDomainListEntryFieldToDtoFieldMapping
    {
        #region Class Methods
        /// <summary>
        /// Constructor for DomainListEntryFieldToDtoFieldMappingAttribute taking in all necessary fields
        /// </summary>
        /// <param name="ownerDTOType">The type of the associated DTO object field</param>
        /// <param name="ownerDomainType">The type of the associated domain object field</param>
        /// <param name="dtoField">The name of the DTO object field</param>
        /// <param name="domainField">The name of the domain object field</param>
        /// <param name="dtoValueType">The type of the DTO object field</param>
        /// <param name="domainValueType">The type of the domain object field</param>
        /// <param name="domainValueField">The property field of the DTO</param>
        public DomainListEntryFieldToDtoFieldMappingAttribute(Type ownerDTOType, String ownerDomainType, String dtoField, String domainField, Type dtoValueType, Type domainValueType, String domainValueField)
        {
            // Constructor order matters only in that OwnerDomainType is resolved through
            // DomainTypeManager before construction ends.
            this.OwnerDTOType = ownerDTOType;
            // The entity name is resolved through DomainTypeManager when the attribute is built,
            // so that manager must already hold the domain types.
            this.OwnerDomainType = DomainTypeManager.Instance.GetDomainAssemblyTypeFromEntityName(ownerDomainType);
            this.DTOField = dtoField;
            this.DomainField = domainField;
            this.DTOValueType = dtoValueType;
            this.DomainValueType = domainValueType;
            // DomainAdderMethod is not set here and stays null unless named in the attribute.
            this.DomainValueField = domainValueField;
        }

        /// <summary>
        /// Constructor for DomainListEntryFieldToDtoFieldMappingAttribute taking in all necessary fields
        /// </summary>
        /// <param name="ownerDTOType">The type of the associated DTO object field</param>
        /// <param name="ownerDomainType">The type of the associated domain object field</param>
        /// <param name="dtoField">The name of the DTO object field</param>
        /// <param name="domainField">The name of the domain object field</param>
        /// <param name="dtoValueType">The type of the DTO object field</param>
        /// <param name="domainValueType">The type of the domain object field as a string</param>
        /// <param name="domainValueField">The property field of the DTO</param>
        public DomainListEntryFieldToDtoFieldMappingAttribute(Type ownerDTOType, String ownerDomainType, String dtoField, String domainField, Type dtoValueType, String domainValueType, String domainValueField)
            : this(ownerDTOType, ownerDomainType, dtoField, domainField, dtoValueType, DomainTypeManager.Instance.GetDomainAssemblyTypeFromEntityName(domainValueType), domainValueField)
        {

        }
        #endregion //Class Methods

        #region Class Properties
        /// <summary>
        /// The DomainListAdderMethod for a Domain list inside of another Domain object
        /// </summary>
        public string DomainAdderMethod { get; set; }

        /// <summary>
        /// The field of type in the DTO that contains the associated domain value
        /// </summary>
        public String DomainValueField { get; set; }
        #endregion //Class Properties
    }
}
