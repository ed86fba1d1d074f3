/*
 * Marker attribute with no data; applying it only tags the target.
 */
using System;

namespace Zenvedex.nTier.Framework.Shared.Communication.DTOMapping.AttributeBasedMapping
{
    public class AttributeMappedAttribute : Attribute
    {
        public AttributeMappedAttribute()
        {

        }
    }
}
