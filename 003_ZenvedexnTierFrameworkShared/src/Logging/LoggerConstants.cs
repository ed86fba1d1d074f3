/*
 * Shared logging constants: level name strings, the LogType enum that ties each level to its
 * string through Description attributes, and default logger settings.
 */
namespace Zenvedex.nTier.Framework.Shared.Logging
{
    /// <summary>
    /// Constants for Logging
    /// </summary>
   public static class LoggerConstants
    {

       public const string LogLevelDebug = "DEBUG";
       public const string LogLevelWarning = "WARNING";
       public const string LogLevelInformation = "INFORMATION";
       public const string LogLevelError = "ERROR";



       // Enumerated Types to use with Logger
       public static class Enums
       {
           // Log Levels
           public enum LogType : uint
           {
               /// <summary>
               /// Each Description reuses a level string constant above, so the enum member and its
               /// text name rest on one definition; the member values are distinct powers of two
               /// (1, 2, 4, 8).
               /// </summary>
               [System.ComponentModel.Description(LogLevelDebug)]
               Debug = 1,

               [System.ComponentModel.Description(LogLevelInformation)]
               Information = 2,

               [System.ComponentModel.Description(LogLevelWarning)]
               Warning = 4,

               [System.ComponentModel.Description(LogLevelError)]
               Error = 8,
           }
       }


       // Default Values
       public static class DefaultValues
       {
           /// <summary>
           /// The default log path is an absolute Windows-style path written with forward slashes.
           /// </summary>
           public const string LogFileName = "C:/LogFiles/GeneralFileAppenderLog.txt";
           public const string AppendToFile = "true";
           public const int NumberRollingBackups = 2;

           public const int FileSizeMB = 2;

           /// <summary>
           /// LogType holds the string form of the Error level and LogLevel below holds the enum
           /// form, so the two must be changed together.
           /// </summary>
           public const string LogType = LogLevelError;
           public const int LogBufferSize = 10;

           public const LoggerConstants.Enums.LogType LogLevel = LoggerConstants.Enums.LogType.Error;

       }

  
    }
}
