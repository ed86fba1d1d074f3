/*
 * Requires exactly one module name and returns the value name unchanged, without the module name.
 */
using System;
using Zenvedex.nTier.Framework.Shared.Configuration;

namespace Zenvedex.nTier.VOps.Shared.Configuration
{
    public static class DbConfigurationHelper
    {
        public static String BuildDescription(String valueName, params String[] subCategories)
        {
            // Calling with no names gives an empty array and throws.
            if (subCategories.Length != 1)
            {
                throw new ConfigurationException("Module name should not be empty or more than one");
            }
            return valueName;
        }
    }
}
