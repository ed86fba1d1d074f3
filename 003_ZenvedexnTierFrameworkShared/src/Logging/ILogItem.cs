/*
 * Data shape of one log entry: timestamp, LogType level, message, and the method, file, type, line
 * number and source recorded with it.
 */
using System;

namespace Zenvedex.nTier.Framework.Shared.Logging
{
    /// <summary>
    /// Defines a Log Item
    /// </summary>
    public interface ILogItem
    {
        DateTime Timestamp { get; set; }
        LoggerConstants.Enums.LogType LogType { get; set; }
        string Message { get; set; }
        string MethodName { get; set; }
        string FileName { get; set; }
        string TypeName{ get; set; }
        int LineNumber { get; set; }
        string Source { get; set; }
    }
}
