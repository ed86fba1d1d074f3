/*
 * Adds a number of decimal places to a delta field.
 */
namespace Zenvedex.nTier.VOps.Client.UI.Controls.Tools
{
    public interface INumericDeltaField : IDeltaField
    {
        int DecimalPlaces { get; }
    }
}
