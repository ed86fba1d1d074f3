/*
 * Adds a lookup reference to a delta field.
 */
namespace Zenvedex.nTier.VOps.Client.UI.Controls.Tools
{
    public interface ILookupDeltaField : IDeltaField
    {
        int LookupRef { get; }
    }
}
