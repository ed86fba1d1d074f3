using System;
using System.Reflection;

#region Class

namespace Zenvedex.nTier.Framework.Shared.Communication.DTOMapping.AttributeBasedMapping
{
    /// <summary>
    /// Base for attributes linking a DTO field to a domain field; direction stays Unidirectional
    /// unless set or inferred.
    /// </summary>
    public abstract class MappingAttribute : Attribute, IMapping
    {


        public MappingAttribute()
        {
            // False means the direction was not given in the attribute, so InferDirection may
            // change it.
            this.mappingDirectionSet = false;
            this.direction = FrameworkSharedConstants.Enums.DTOMappingDirection.Unidirectional;
        }

        /// <summary>
        /// Optional id to distinguish between two DomainFields mapping to the same DTO dtoField
        /// </summary>
        public string DtoAltID { get; set; }

        #region Domain Class
        /// <summary>
        /// The type of the owner of the domain field
        /// </summary>
        public Type OwnerDomainType { get; set; }
        #endregion //Domain Class

        #region DTO Fields
        /// <summary>
        /// The type of the owner of the DTO field
        /// </summary>
        public Type OwnerDTOType { get; set; }
        #endregion //DTO Fields

        #region DTO Class
        /// <summary>
        /// The name of the DTO field
        /// </summary>
        public string DTOField { get; set; }
        #endregion //DTO Class

        #region Domain Class
        /// <summary>
        /// The name of the Domain field
        /// </summary>
        public string DomainField { get; set; }
        #endregion //Domain Class

        #region DTO Type
        /// <summary>
        /// The DTO type of the DTO object field
        /// </summary>
        public Type DTOValueType { get; set; }
        #endregion //DTO Type

        #region Domain Type
        /// <summary>
        /// The Domain type of the Domain object field
        /// </summary>
        public Type DomainValueType { get; set; }
        #endregion //Domain Type

        //The mapping direction (DTO, or domain object values overwritten)
        public FrameworkSharedConstants.Enums.DTOMappingDirection Direction
        {
            get
            {
                return this.direction;
            }

            set
            {
                this.direction = value;
                // Any assignment, even to the default, blocks later inference.
                this.mappingDirectionSet = true;
            }
        }

        #region Class Methods
        /// <summary>
        /// Defines custom inferrence rules for a PropertyInfo based on what is available in this
        /// mapping attribute
        /// </summary>
        /// <param name="pi">The property descriptor to infer based on</param>
        public virtual void InferDirection(PropertyInfo pi)
        {
            // Only a dotted domain field path with a private setter on the property becomes
            // DomainToDTO; in every other case the direction is left as it is.
            if (!this.mappingDirectionSet && !string.IsNullOrEmpty(this.DomainField))
            {
                MethodInfo mi = pi.GetSetMethod(true);

                // GetSetMethod(true) returns non-public setters too, so a private one is seen.
                if (mi != null && this.DomainField.Contains(".") && mi.IsPrivate)
                {
                    this.Direction = FrameworkSharedConstants.Enums.DTOMappingDirection.DomainToDTO;
                }
            }
        }

        /// <summary>
        /// Determines if the object has equal mapping field values
        /// </summary>
        /// <param name="obj">The object to check</param>
        /// <returns>True if the objects are equal in their field values, false otherwise</returns>
        public override bool Equals(object obj)
        {
            MappingAttribute ma = obj as MappingAttribute;
            if (ma == null) 
        {
                return false;
            }
            
            // Any compared member being null on this instance throws NullReferenceException
            // instead of returning false.
            if (!this.DomainValueType.Equals(ma.DomainValueType))
            {
                return false;
            }

            if (!this.DTOValueType.Equals(ma.DTOValueType))
            {
                return false;
            }

            if (!this.OwnerDomainType.Equals(ma.OwnerDomainType))
            {
                return false;
            }

            if (!this.OwnerDTOType.Equals(ma.OwnerDTOType))
            {
                return false;
            }

            if (!this.DTOField.Equals(ma.DTOField))
            {
                return false;
            }

            if (!this.DomainField.Equals(ma.DomainField))
            {
                return false;
            }

            //Left the optional alterantive name field out of the equality here

            return true;
        }

        /// <summary>
        /// Gets the hash code of the object
        /// </summary>
        /// <remarks>
        /// Not currently implemented
        /// </remarks>
        /// <returns>The hash code of the object</returns>
        public override int GetHashCode()
        {
            // Gives the default hash, not one built from the compared fields.
            return base.GetHashCode();
        }
        #endregion //Class Methods

        #region Class Data
        /// <summary>
        /// Whether or not the mapping direction was explicitly set
        /// </summary>
        private bool mappingDirectionSet;

        /// <summary>
        /// The Direction, unidirectional to default; however can be defined further to specific Domain to DTO, or DTO to Domain mapping
        /// </summary>
        private FrameworkSharedConstants.Enums.DTOMappingDirection direction;
        #endregion //Class Data
    }
}
#endregion //Class
