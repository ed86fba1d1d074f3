/*
 * Declares a logger for messages or exceptions by source and LogType, with report creation and an
 * OnLogArrived event carrying each entry's details.
 */
using System;

namespace Zenvedex.Logging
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
