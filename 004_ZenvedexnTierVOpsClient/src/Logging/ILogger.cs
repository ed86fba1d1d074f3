/*
 * Declares a logger that records messages or exceptions by source and type, raises OnLogArrived
 * with the time, and creates reports.
 */
using System;

namespace Zenvedex.nTier.VOps.Client.Logging
{
    public delegate void OnLogArrivedDelegate(DateTime now, string source, string msg, LogType type);

    public interface ILogger
    {
        void Log(string source, string msg, LogType type);
        void Log(string source, Exception ex, LogType type);

        ILogReport CreateLogReport();

        event OnLogArrivedDelegate OnLogArrived;
    }
}
