/*
 * Hands out loggers through one lazily built factory object, whose CreateLogger always returns
 * DefaultLogger.Instance.
 */
namespace Zenvedex.nTier.VOps.Client.Logging {
    public class LoggerFactory {

        private static LoggerFactory instance;

        /// <summary>
        /// The constructor is private, so Instance is the only way to get a factory.
        /// </summary>
        private LoggerFactory ( ) {
        }

        public static LoggerFactory Instance {
            get {
                if ( instance == null ) {
                    instance = new LoggerFactory ( );
                }
                return instance;
            }
        }

        public ILogger CreateLogger() {
            return DefaultLogger.Instance;
        }
    }
}
