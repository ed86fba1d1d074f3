/*
 * Pairs a form name with the full path of its stored layout configuration.
 */
namespace Zenvedex.nTier.Framework.Client.Configuration
{
    public class FormSetting
    {
        public string Name { get; set; }
        public string FullPath { get; set; }
    }
}
