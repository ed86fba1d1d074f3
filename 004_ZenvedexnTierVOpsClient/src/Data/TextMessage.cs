/*
 * Keys for display text passed to ITextProvider.GetMessage. Their values run from 0 to 3.
 */
namespace Zenvedex.nTier.VOps.Client.Data
{
    public enum TextMessage
    {
        ConfigurationTypeError,
        ProgressTopic,
        TimeSeparator,
        UpdateFailed,
    }
}
