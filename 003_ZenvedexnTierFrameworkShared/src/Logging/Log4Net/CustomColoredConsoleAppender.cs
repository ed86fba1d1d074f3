using log4net.Appender;
using log4net.Core;
using log4net.Layout;

namespace Zenvedex.nTier.Framework.Shared.Logging.Log4Net
{
    /// <summary>
    /// <see langword="class"/> defining a custom colored console appender
    /// </summary>
    public class CustomColoredConsoleAppender : ColoredConsoleAppender, IZenvedexAppender
    {
        /// <summary>
        /// Default <see langword="constructor"/> for <see cref="CustomColoredConsoleAppender"/> which initializes members variables and sets up the appender.
        /// </summary>
        public CustomColoredConsoleAppender()
        {
            // Empty by default, so the property is never null unless a caller sets it so.
            this.ApplicationName = "";
            // Output uses the shared key=value line layout instead of log4net's default pattern.
            this.Layout = new DefaultLogLayout();
        }

        /// <summary>
        /// Gets or sets the applicationName value
        /// </summary>
        public string ApplicationName { get; set; }
    }
}
