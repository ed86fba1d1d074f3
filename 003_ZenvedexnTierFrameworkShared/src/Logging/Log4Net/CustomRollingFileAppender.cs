namespace Zenvedex.nTier.Framework.Shared.Logging.Log4Net
{
    using log4net.Appender;
    using log4net.Core;
	using log4net.Util;
    using log4net.Layout;
    using log4net;


    /// <summary>
    /// This class is an extension of the RollingFileAppender appender provided by
    /// log4net.  It formats log records with the DefaultLogLayout.
    /// </summary>
    public class CustomRollingFileAppender : RollingFileAppender, IZenvedexAppender
	{
        public CustomRollingFileAppender()
            : base()
        {
            // An empty ApplicationName makes Log4NetLogger attach this appender to every logger.
            this.ApplicationName = "";
            this.Layout = new DefaultLogLayout();
        }

        /// <summary>
        /// Gets or sets the name of the logger this appender is attached to.
        /// An empty name attaches the appender to every logger.
        /// </summary>
        public string ApplicationName
        {
            get;
            set;
        }
    }
}
