/*
 * Attribute holding one integer, ReferenceDataType, set by its constructor and left publicly
 * settable afterward.
 */
using System;

namespace Zenvedex.nTier.Framework.Shared.ReferenceData
{
    public class ReferenceDataAttribute : System.Attribute
    {
        public ReferenceDataAttribute(int referenceType)
        {
            this.ReferenceDataType = referenceType;
        }

        public int ReferenceDataType { get; set; }
    }
}
