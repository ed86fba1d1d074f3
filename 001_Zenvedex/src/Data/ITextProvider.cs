namespace Zenvedex.Data
{
    /// <summary>
    /// Names the standard texts passed to GetMessage(TextMessage) in place of a numeric id.
    /// </summary>
    public enum TextMessage
    {
        ConfigurationTypeError,
        ProgressTopic,
        TimeSeparator,
        UpdateFailed
    }

    /// <summary>
    /// Provides standard text.
    /// </summary>
    public interface ITextProvider
    {
        /// <summary>
        /// Returns the standard text for the given id.
        /// </summary>
        string GetMessage(int id);

        string GetMessage(TextMessage text);

        /// <summary>
        /// Returns the standard text for the given text.
        /// </summary>
        string GetMessage(string text);

    }
}
