/*
 * Lazily created singleton that hands out a logger. CreateLogger returns the shared
 * DefaultLogger.Instance rather than a new logger on each call.
 */
namespace Zenvedex.Logging
{
    public class LoggerFactory
    {
        private static LoggerFactory instance = null;

        private LoggerFactory()
        {
        }

        public static LoggerFactory Instance
        {
            get
            {
                if (instance == null) instance = new LoggerFactory();
                return instance;
            }
        }

        public ILogger CreateLogger()
        {
            return DefaultLogger.Instance;
        }

    }
}
