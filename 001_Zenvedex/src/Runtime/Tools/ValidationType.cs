/*
 * Validation severity levels, numbered 0 to 3 from Mandatory to Information.
 */
namespace Zenvedex.Runtime.Tools
{
    public enum ValidationType
    {
        Mandatory = 0,
        Error = 1,
        Warning = 2,
        Information = 3
    }
}
