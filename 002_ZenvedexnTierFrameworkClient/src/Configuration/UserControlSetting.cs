/*
 * Plain settings holders: a user control setting has a name and a list of attribute name/value
 * pairs.
 */
using System.Collections.Generic;

namespace Zenvedex.nTier.Framework.Client.Configuration
{
    public class UserControlSetting
    {
        public string Name { get; set; }
        public List<AttributeSetting> Attributes { get; set; } 
    }

    public class AttributeSetting
    {
        public string AttributeName { get; set; }
        public string AttributeValue { get; set; }
    }
}
