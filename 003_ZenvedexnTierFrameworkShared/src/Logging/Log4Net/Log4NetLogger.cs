/*
 * ILogger built on log4net: the constructor loads the log4net configuration from a file, and each
 * public log method captures the caller's stack frame into a DefaultLogItem and passes it to the
 * private Log. That method keeps one logger per source name and picks its appenders once, on first
 * use. It then hands the event straight to those appenders and raises OnLogArrived. ClearResources
 * flushes, shuts log4net down, empties the cache and releases the static Logger's instance.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Zenvedex.nTier.Framework.Shared.Configuration;
using Zenvedex.nTier.Framework.Shared.Logging.Log4Net;
using log4net;
using log4net.Appender;
using log4net.Core;
using log4net.Repository;
using log4net.Repository.Hierarchy;
using log4net.Config;


namespace Zenvedex.nTier.Framework.Shared.Logging.Log4Net
{
    public class Log4NetLogger : ILogger
    {
        /// <summary>
        /// Frame 0 is the public method here and frame 1 its caller, so when called through the
        /// static Logger methods frame 2 is the code that called Logger; calling these methods
        /// directly records one frame further out.
        /// </summary>
        private const int LogStackFrame = 2;
        /// <summary>
        /// Cache of loggers keyed by source name, guarded by locking the dictionary itself in both
        /// Log and ClearResources.
        /// </summary>
        private Dictionary<string, log4net.Repository.Hierarchy.Logger> loggers;

        public Log4NetLogger(string fileName)
        {
            loggers = new Dictionary<string, log4net.Repository.Hierarchy.Logger>();
            // Reads the appenders from the given file into the default log4net repository, which
            // Log and Flush later query.
            XmlConfigurator.Configure(new FileInfo(fileName));
            // Checked by Logger.DisposeLogger to decide whether ClearResources still has to run.
            IsActive = true;
        }
        /// <summary>
        /// Writes the log item to a file.
        /// </summary>
        /// <param name="item">The log item.</param>
        private void Log(ILogItem item)
        {
            // The lock covers the check, the add and the lookup of the source's logger.
            log4net.Repository.Hierarchy.Logger sourceLogger;
            lock (loggers)
            {
                if (!loggers.ContainsKey(item.Source))
                {
                    Hierarchy hierarchy = LogManager.GetRepository() as Hierarchy;
                    // The logger is created through the repository's factory and stored in the
                    // cache below; events reach its appenders through the loop near the end of
                    // this method.
                    log4net.Repository.Hierarchy.Logger logger = hierarchy.LoggerFactory.CreateLogger(hierarchy, item.Source);

                    // The appender set is read once per source, so appenders added to the
                    // repository afterwards are not attached to sources already cached.
                    IAppender[] appenders = hierarchy.GetAppenders();
                    foreach (IAppender app in appenders)
                    {
                        IZenvedexAppender zenvedexLoggerApp = app as IZenvedexAppender;
                        if (zenvedexLoggerApp != null)
                        {
                            // Zenvedex appenders with no ApplicationName, the default of
                            // CustomRollingFileAppender, go to every source; the others go only to
                            // the source whose name matches.
                            if (string.IsNullOrEmpty(zenvedexLoggerApp.ApplicationName))
                            {
                                logger.AddAppender(zenvedexLoggerApp);
                            }
                            else
                            {
                                // Exact, case-sensitive comparison with the enum value name; for
                                // example, a source enum value Orders gets this appender only if
                                // its ApplicationName is "Orders".
                                if (logger.Name.Equals(zenvedexLoggerApp.ApplicationName))
                                {
                                    logger.AddAppender(zenvedexLoggerApp);
                                }
                            }
                        }
                        else
                        {
                            // Non-Zenvedex appenders are attached to every source.
                            logger.AddAppender(app);
                        }
                    }
                    loggers.Add(item.Source, logger);
                }
                // Read inside the lock so that the appenders are written to outside it.
                sourceLogger = loggers[item.Source];
            }

            LoggingEvent newLogItem = new LoggingEvent(new LoggingEventData()
            {
                Level = GetEvent(item.LogType),
                LocationInfo = new LocationInfo(item.TypeName, item.MethodName,
                    item.FileName, item.LineNumber.ToString()),
                TimeStamp = item.Timestamp,
                Message = item.Message,
                LoggerName = item.Source
            });

            {
                log4net.Repository.Hierarchy.Logger logger = sourceLogger;
                // Each cached appender receives the same event by a direct DoAppend call, made
                // outside the lock.
                foreach (IAppender appender in logger.Appenders)
                {
                    appender.DoAppend(newLogItem);
                }
                // Subscribers get the original ILogItem after every appender has been called, so
                // an exception thrown by an appender also skips this event.
                if (OnLogArrived != null)
                {
                    OnLogArrived(item);
                }
            }
        }



        /// <summary>
        /// Logs the specified enum source with a message.
        /// </summary>
        /// <param name="sourceEnum">The source for the log item such as a service name.</param>
        /// <param name="msg">The log message.</param>
        /// <param name="type">The type of log to create.</param>
        public void Log(Enum sourceEnum, string msg, LoggerConstants.Enums.LogType type)
        {
            // The enum value name becomes both the logger name and the cache key, so two enum
            // types sharing a value name share one logger.
            string source = sourceEnum.ToString();

			// Passing true asks for file and line information, which exists only when symbols are
			// available.
			System.Diagnostics.StackTrace stackTrace = new System.Diagnostics.StackTrace(true);
			System.Diagnostics.StackFrame stackFrame = stackTrace.GetFrame(LogStackFrame);

			//-> If this is an error then include the full stack trace in the message.
			if (type == LoggerConstants.Enums.LogType.Error)
			{
                msg = msg + "\r\n" + stackTrace.ToString();
			}

            DefaultLogItem item = new DefaultLogItem()
            {
                FileName = stackFrame.GetFileName(),
                LineNumber = stackFrame.GetFileLineNumber(),
                LogType = type,
                Message = msg,
                MethodName = stackFrame.GetMethod().Name,
                Timestamp = DateTime.Now,
                Source = source,
            };
            Log(item);
        }

        /// <summary>
        /// Logs a debug message.
        /// </summary>
        /// <param name="sourceEnum">The source for the log item such as a service name.</param>
        /// <param name="msg">The log message.</param>
        public void LogDebug(Enum sourceEnum, string msg)
        {
            // LogDebug, LogInformation, LogWarning and LogError repeat the steps of the Log
            // overload with a fixed LogType; only LogError appends the trace.
            string source = sourceEnum.ToString();
            System.Diagnostics.StackTrace stackTrace = new System.Diagnostics.StackTrace(true);
            System.Diagnostics.StackFrame stackFrame = stackTrace.GetFrame(LogStackFrame);
            DefaultLogItem item = new DefaultLogItem()
            {
                FileName = stackFrame.GetFileName(),
                LineNumber = stackFrame.GetFileLineNumber(),
                LogType = LoggerConstants.Enums.LogType.Debug,
                Message = msg,
                MethodName = stackFrame.GetMethod().Name,
                Timestamp = DateTime.Now,
                Source = source,
            };
            Log(item);
        }

        /// <summary>
        /// Logs an information message.
        /// </summary>
        /// <param name="sourceEnum">The source for the log item such as a service name.</param>
        /// <param name="msg">The log message.</param>
        public void LogInformation(Enum sourceEnum, string msg)
        {
            string source = sourceEnum.ToString();
            System.Diagnostics.StackTrace stackTrace = new System.Diagnostics.StackTrace(true);
            System.Diagnostics.StackFrame stackFrame = stackTrace.GetFrame(LogStackFrame);
            DefaultLogItem item = new DefaultLogItem()
            {
                FileName = stackFrame.GetFileName(),
                LineNumber = stackFrame.GetFileLineNumber(),
                LogType = LoggerConstants.Enums.LogType.Information,
                Message = msg,
                MethodName = stackFrame.GetMethod().Name,
                Timestamp = DateTime.Now,
                Source = source,
            };
            Log(item);
        }

        /// <summary>
        /// Logs a warning message.
        /// </summary>
        /// <param name="sourceEnum">The source for the log item such as a service name.</param>
        /// <param name="msg">The log message.</param>
        public void LogWarning(Enum sourceEnum, string msg)
        {
            string source = sourceEnum.ToString();
            System.Diagnostics.StackTrace stackTrace = new System.Diagnostics.StackTrace(true);
            System.Diagnostics.StackFrame stackFrame = stackTrace.GetFrame(LogStackFrame);
            DefaultLogItem item = new DefaultLogItem()
            {
                FileName = stackFrame.GetFileName(),
                LineNumber = stackFrame.GetFileLineNumber(),
                LogType = LoggerConstants.Enums.LogType.Warning,
                Message = msg,
                MethodName = stackFrame.GetMethod().Name,
                Timestamp = DateTime.Now,
                Source = source,
            };
            Log(item);
        }

        /// <summary>
        /// Logs an error message.
        /// </summary>
        /// <param name="sourceEnum">The source for the log item such as a service name.</param>
        /// <param name="msg">The log message.</param>
        public void LogError(Enum sourceEnum, string msg)
        {
            string source = sourceEnum.ToString();
            System.Diagnostics.StackTrace stackTrace = new System.Diagnostics.StackTrace(true);
            System.Diagnostics.StackFrame stackFrame = stackTrace.GetFrame(LogStackFrame);
            msg = msg + "\r\n" + stackTrace.ToString();  // Add stack trace to error messages.
            DefaultLogItem item = new DefaultLogItem()
            {
                FileName = stackFrame.GetFileName(),
                LineNumber = stackFrame.GetFileLineNumber(),
                LogType = LoggerConstants.Enums.LogType.Error,
                Message = msg,
                MethodName = stackFrame.GetMethod().Name,
                Timestamp = DateTime.Now,
                Source = source,
            };
            Log(item);
        }

        public void Flush()
        {
            // Only appenders derived from BufferingAppenderSkeleton are flushed; appenders of
            // other types are left as they are.
            ILoggerRepository repo = LogManager.GetRepository();
            foreach (IAppender appender in repo.GetAppenders())
            {
                BufferingAppenderSkeleton appenderSkeleton = appender as BufferingAppenderSkeleton;
                if (appenderSkeleton != null)
                {
                    appenderSkeleton.Flush();
                }
            }
        }

        /// <summary>
        /// Raised from Log for each item after its appenders, with the item as built by the public
        /// method.
        /// </summary>
        public event OnLogArrivedDelegate OnLogArrived;

        public bool IsActive
        {
            get;
            private set;
        }

        public void ClearResources()
        {
            // Buffered events are flushed before Shutdown closes the repository's appenders.
            Flush();
            log4net.LogManager.Shutdown();
            lock (loggers)
            {
                // Clearing the cache drops loggers whose appenders were closed by Shutdown.
                loggers.Clear();
            }
            IsActive = false; // used in the logger instance.
            // Releases the static Logger's reference; since IsActive is already false,
            // DisposeLogger does not call back into this method.
            Logger.DisposeLogger();
            
        }

        private Level GetEvent(LoggerConstants.Enums.LogType type)
        {
            switch (type)
            {
                case LoggerConstants.Enums.LogType.Debug:
                    return Level.Debug;
                case LoggerConstants.Enums.LogType.Error:
                    return Level.Error;
                case LoggerConstants.Enums.LogType.Warning:
                    return Level.Warn;
                case LoggerConstants.Enums.LogType.Information:
                    return Level.Info;
                // Any LogType not listed falls back to Level.Debug.
                default:
                    return Level.Debug;
            }
        }
    }
}
