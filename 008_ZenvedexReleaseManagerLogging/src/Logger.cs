using System;
using System.IO;
using log4net;
using log4net.Appender;
using log4net.Repository;

namespace Zenvedex.ReleaseManager.Logging
{
    /// <summary>
    /// Wrapper de la dll log4net
    /// 
    /// Referenced library -> log4net
    /// </summary>
    public static class Logger
    {
        /// <summary>
        /// Config file loading
        /// </summary>
        static Logger()
        {
            // Runs once, before the first call to any member, and loads log4net settings from the
            // application configuration file.
            log4net.Config.XmlConfigurator.Configure();
        }

        /// <summary>
        /// Debug level
        /// </summary>
        public static void LogDebug(Object sender, string message)
        {
            // The logger is named after the sender's runtime type name, so a null sender throws
            // NullReferenceException before anything is logged.
            LogManager.GetLogger(sender.GetType().Name).Debug(message);
        }

        /// <summary>
        /// Info level
        /// </summary>
        public static void LogInfo(Object sender, string message)
        {
            LogManager.GetLogger(sender.GetType().Name).Info(message);
        }

        /// <summary>
        /// Error
        /// </summary>
        public static void LogError(Object sender, string message)
        {
            LogManager.GetLogger(sender.GetType().Name).Error(message);
        }

        /// <summary>
        /// Warn level
        /// </summary>
        public static void LogWarn(Object sender, string message)
        {
            LogManager.GetLogger(sender.GetType().Name).Warn(message);
        }

        /// <summary>
        /// 
        /// method help to save logs with a dynamic path
        /// 
        /// 
        /// This method is used when LOG4NET can't handle it.
        /// 
        /// 
        /// </summary>
        /// <param name="message">Message to save</param>
        /// <param name="appender">The appender to change the path </param>
        /// <param name="fileName">The new path</param>
        public static void LogError(Object sender, string message, string appender, string fileName)
        {
            //On change le path de l'appender
            ChangeFilePath(appender, fileName);
            //On log l'erreur
            LogManager.GetLogger(sender.GetType().Name).Error(message);
        }

        /// <summary>
        /// 
        /// method help to save logs with a dynamic path
        /// 
        /// 
        /// This method is used when LOG4NET can't handle it.
        /// 
        /// 
        /// </summary>
        /// <param name="message">Message to save</param>
        /// <param name="appender">The appender to change the path </param>
        /// <param name="fileName">The new path</param>
        public static void LogInfo(Object sender, string message, string appender, string fileName)
        {
            // The path is switched before the message is logged so this message lands in the new
            // file; the new path then stays for all later writes through that appender.
            ChangeFilePath(appender, fileName);
            LogManager.GetLogger(sender.GetType().Name).Info(message);
        }


        /// <summary>
        /// Méthode permettant de changer le path de l'appender
        /// </summary>
        /// <param name="appenderName">Nom de l'appender dont on souhaite changer le path</param>
        /// <param name="fileName">Le nouveau path</param>
        private static void ChangeFilePath(string appenderName, string fileName)
        {
            // Only appenders that are both named appenderName and RollingFileAppender are touched;
            // an unknown name or a plain FileAppender changes nothing, and the message is written
            // to whatever path is already set.
            var hierarchy = LogManager.GetRepository();
            foreach (var appender in hierarchy.GetAppenders())
            {
                // CompareTo is an ordinal-insensitive culture comparison, while the later check
                // uses ==; both must agree for a match.
                if (appender.Name.CompareTo(appenderName) == 0 && appender is RollingFileAppender)
                {
                    var fileAppender = (FileAppender)appender;
                    fileAppender.File = fileName;
                    // Setting File alone does not move the output; ActivateOptions closes the
                    // current file and opens the new path, so it must run after the assignment.
                    fileAppender.ActivateOptions();
                }
            }

        }

        /// <summary>
        /// Méthode permettant de retrouver le path 
        /// </summary>
        /// <param name="appenderName">Nom de l'appender</param>
        public static string GetLogFilePath(string appenderName)
        {
            // Empty string is returned when no RollingFileAppender has this name.
            string LogFilePath = string.Empty;
            var hierarchy = LogManager.GetRepository();

            foreach (IAppender appender in hierarchy.GetAppenders())
            {

                if (appender.Name.CompareTo(appenderName) == 0 && appender is RollingFileAppender)
                {
                    var fileAppender = (FileAppender)appender;

                    if (fileAppender.Name == appenderName)
                    {
                        LogFilePath = fileAppender.File;
                        break;
                    }


                }

            }
            return LogFilePath;
            
        }
    }
}
