/*
 * Static entry point for logging: every method forwards to one shared ILogger, which CreateLogger
 * builds on first use as a Log4NetLogger configured from a Zenvedex config file. DisposeLogger
 * releases it and clears the reference, so the next log call builds and configures a fresh
 * instance.
 */
namespace Zenvedex.nTier.Framework.Shared.Logging
{
    using System;
    using Zenvedex.nTier.Framework.Shared.Configuration;
    using System.IO;
    using Zenvedex.nTier.Framework.Shared.Logging.Log4Net;


    /// <summary>
    /// This class is the main interface used to log messages to the log service.
    /// </summary>
    public static class Logger
    {
        /// <summary>
        /// Null until the first log call, and null again after DisposeLogger.
        /// </summary>
        static ILogger logger = null;

        public static void Log(Enum source, string msg, LoggerConstants.Enums.LogType type)
        {
            Logger.CreateLogger().Log(source, msg, type);
        }

        public static void LogDebug(Enum source, string msg)
        {
            Logger.CreateLogger().LogDebug(source, msg);
        }

        public static void LogInformation(Enum source, string msg)
        {
            Logger.CreateLogger().LogInformation(source, msg);
        }

        public static void LogWarning(Enum source, string msg)
        {
            Logger.CreateLogger().LogWarning(source, msg);
        }

        public static void LogError(Enum source, string msg)
        {
            Logger.CreateLogger().LogError(source, msg);
        }

        internal static ILogger CreateLogger()
        {
            if (logger == null)
            {
                // Both names sit in the same ServerConfigFilePath directory; the server file wins
                // when both exist, so ZenvedexServer.config.xml is used before
                // ZenvedexClient.config.xml.
                string serverLogConfigFileName = Path.Combine(FrameworkSharedGlobals.Paths.ServerConfigFilePath, XMLConfiguration.CreateFilename(ConfigurationConstants.ConfigType.Server));
                string clientLogConfigFileName = Path.Combine(FrameworkSharedGlobals.Paths.ServerConfigFilePath, XMLConfiguration.CreateFilename(ConfigurationConstants.ConfigType.Client));
                string fileName = string.Empty;
                if (File.Exists(serverLogConfigFileName))
                {
                    fileName = serverLogConfigFileName;
                }
                else if (File.Exists(clientLogConfigFileName))
                {
                    fileName = clientLogConfigFileName;
                }
                else
                {
                    // With neither file present every log call throws, because logger stays null
                    // and the lookup repeats each time.
                    throw new ConfigurationException("The configuration file was not found");
                }
                logger = new Log4NetLogger(fileName);
            }
            return logger;
        }

        public static void DisposeLogger()
        {
            try
            {
                if (logger != null)
                {
                    // ClearResources sets IsActive false before calling back into DisposeLogger,
                    // so that nested call skips this branch and only clears the reference.
                    if (logger.IsActive)
                    {
                        logger.ClearResources();
                    }
                    logger = null;
                }
            }
            catch
            {
                // ignore 'logger' dispose exceptions
            }
        }
    }
}
