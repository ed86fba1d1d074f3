/*
 * Logging contract: Log takes an Enum source, a message and a LogType, and four shortcuts fix the
 * type. It also exposes IsActive, Flush and ClearResources, plus an OnLogArrived event whose
 * delegate receives an ILogItem.
 */
using System;



namespace Zenvedex.nTier.Framework.Shared.Logging
{
	public delegate void OnLogArrivedDelegate(ILogItem item);

/// <summary>
/// Interface to Logger
/// </summary>
   public interface ILogger
    {
        void Log(Enum source, string msg, LoggerConstants.Enums.LogType type);

        #region Simple Versions
        void LogDebug(Enum source, string msg);
        void LogInformation(Enum source, string msg);
        void LogWarning(Enum source, string msg);
        void LogError(Enum source, string msg);
        #endregion

       bool IsActive{get;}

       void Flush();
       void ClearResources();

        event OnLogArrivedDelegate OnLogArrived;
    
    }
}
