using System;
using System.Linq;

namespace Zenvedex.nTier.VOps.Shared.Runtime
{
    /// <summary>
    /// class is inherited from attribute with constructor
    /// where we can pass the field id of any property.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class DeltaFieldAttribute : Attribute
    {
        /// <summary>
        /// this is a contructor for this class,
        /// where we can pass the field id for each property 
        /// and store it.
        /// </summary>
        /// <param name="id">We need to pass field id as attribute construtor argument </param>
        public DeltaFieldAttribute(int id)
        {
            // The id is fixed when the attribute is applied and cannot be changed later, because
            // the setter is private. Giving two properties the same id is not prevented here.
            DeltaFieldID = id;
        }

        /// <summary>
        /// Get method for attribute Field Id.
        /// </summary>
        public int DeltaFieldID { get; private set; }
    }
}
