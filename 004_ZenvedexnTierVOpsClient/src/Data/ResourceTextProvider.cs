using System;

namespace Zenvedex.nTier.VOps.Client.Data
{
    /// <summary>
    /// Provides all text/messages from the application resource file.
    /// </summary>
    internal class ResourceTextProvider : ITextProvider
    {
        /// <summary>
        /// Creates an instance of a text provider.
        /// </summary>
        internal ResourceTextProvider()
        {
        }

        /// <summary>
        /// Gets a messages using the specified ID.
        /// </summary>
        /// <param name="id"><see cref="System.Int32"/> - the message to return.</param>
        /// <returns><see cref="System.String"/> - the message.</returns>
        /// <exception cref="Zenvedex.nTier.Framework.Client.Data.TextNotFoundException">Message was not found in list of messages.</exception>
        public string GetMessage(int id)
        {
            // Numeric lookups always fail here, so callers must use the key or enum overloads.
            throw new TextNotFoundException("Specified ID was not located in enumeration of messages.");
        }

        /// <summary>
        /// Gets a messages using the specified item.
        /// </summary>
        /// <param name="text"><see cref="TextMessage"/> - the message to return.</param>
        /// <returns><see cref="System.String"/> - the message.</returns>
        /// <exception cref="System.InvalidOperationException">Message was not found in list of messages.</exception>
        public string GetMessage(TextMessage text)
        {
            // Uses the enum member's name as the lookup key, so renaming a member changes which
            // text is found.
            return GetMessage(Enum.GetName(typeof(TextMessage), text));
        }

        /// <summary>
        /// Gets a messages using the specified key.
        /// </summary>
        /// <param name="text"><see cref="System.String"/> - the key name of the message.</param>
        /// <returns><see cref="System.String"/> - the message.</returns>
        /// <exception cref="System.InvalidOperationException">Message was not found in list of messages.</exception>
        public string GetMessage(string text)
        {
            // Keys are matched exactly and case-sensitively; only these four keys have texts.
            switch (text)
            {
                case "TimeSeparator":
                    return ":";
                case "ConfigurationTypeError":
                    return "has an invalid value for setting type.";
                case "ProgressTopic":
                    return "There were errors. Action cancelled.";
                case "UpdateFailed":
                    return "Update Failed";
            }

            // An unknown or null key ends here instead of returning a default text, so a missing
            // text shows up as an exception.
            throw new InvalidOperationException(string.Concat("TextProvider: Unable to find: ", text));
        }

    }
}
