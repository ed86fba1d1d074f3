namespace Zenvedex.nTier.Framework.Shared.Communication.DTOMapping.AttributeBasedMapping
{
    /// <summary>
    /// This class is used to declare property mappings where the object link maps between 2 different
    /// value objects.
    /// </summary>
    public class DirectMappingAttribute : MappingAttribute, IDirectMapping
	{
        /// <summary>
        /// Initializes a new instance of the DirectMappingAttribute class.
        /// </summary>
        public DirectMappingAttribute()
            : base()
        {
        }

        /// <summary>
        /// Gets or sets the domain value type name.
        /// </summary>
        /// <value>The name of the domain value type.</value>
        public string DomainValueTypeName
        {
            get
            {
                // Returns null when no domain type has been resolved.
                return this.DomainValueType != null ? this.DomainValueType.Name : null;
            }
            set
            {
                // Resolves the name to a type through DomainTypeManager; the getter returns that
                // type's Name, which may differ from the string that was set.
                this.DomainValueType = DomainTypeManager.Instance.GetDomainAssemblyTypeFromEntityName(value);
            }
        }
    }
}
