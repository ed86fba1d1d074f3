/*
 * Plain holder pairing a log date with its message, both as strings.
 */
namespace Zenvedex.nTier.Framework.Shared.Messaging
{
    public class LogMessages
    {
        public string LogDate { get; set; }
        public string LogMessage { get; set; }
    }
}
