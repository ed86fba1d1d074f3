/*
 * Kinds of validation message: mandatory field, error, warning or information.
 */
namespace Zenvedex.nTier.VOps.Client.Runtime.Tools
{
    public enum ValidationType
    {
        Mandatory,
        Error,
        Warning,
        Information
    }
}
