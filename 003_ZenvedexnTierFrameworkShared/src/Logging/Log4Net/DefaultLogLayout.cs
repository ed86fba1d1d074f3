using System;
using System.IO;
using System.Linq;
using System.Text;
using log4net.Core;
using log4net.Layout;

namespace Zenvedex.nTier.Framework.Shared.Logging.Log4Net
{
    /// <summary>
    /// Default logging layout applied to all loggers, unless overridden. Utilizes log4Net framework
    /// </summary>
    public class DefaultLogLayout : ILayout
    {
        /// <summary>
        /// Captured once when the layout is built. Header reports this moment for the whole
        /// session.
        /// </summary>
        private DateTime startDate;

        public DefaultLogLayout()
        {
            startDate = DateTime.Now;
        }

        /// <summary>
        /// Gets the footer part of the layout.
        /// </summary>
        /// <value>
        /// Log session ending information
        /// </value>
        public string Footer
        {
            get
            {
                // Ends with CRLF so the next session's header starts on its own line.
                return "SessionEnd: " + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss\r\n");
            }
        }

        /// <summary>
        /// Format logging messages Log4Net style :-)
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="loggingEvent"></param>
        public void Format(TextWriter writer, LoggingEvent loggingEvent)
        {
            StringBuilder sb = new StringBuilder();
            // Example line: "Source=App.Db,DateTime=2000-01-02
            // 03:04:05,Type=INFO,Message=Saved,MethodName=Save".
            sb.Append(
                string.Format(
                    "Source={0},DateTime={1},Type={2},Message={3},MethodName={4}",
                    loggingEvent.LoggerName,
                    loggingEvent.TimeStamp.ToString("yyyy-MM-dd HH:mm:ss"),
                    loggingEvent.Level.ToString(),
                    loggingEvent.RenderedMessage,
                    loggingEvent.LocationInformation.MethodName));

            // FileName is appended only when log4net could resolve it, so lines without it stay
            // short.
            if (!string.IsNullOrEmpty(loggingEvent.LocationInformation.FileName))
            {
                sb.Append(string.Format(",FileName={0}", loggingEvent.LocationInformation.FileName));
            }

            // "0" is treated as an unknown line number and left out along with an empty one.
            if (!string.IsNullOrEmpty(loggingEvent.LocationInformation.LineNumber)
                && !loggingEvent.LocationInformation.LineNumber.Equals("0"))
            {
                sb.Append(string.Format(",LineNumber={0}", loggingEvent.LocationInformation.LineNumber));
            }

            // WriteLine ends every event with the writer's newline, one event per line.
            writer.WriteLine(sb.ToString());

        }

        /// <summary>
        /// Gets the header part for this layout.
        /// </summary>
        /// <value>
        /// Start of log session
        /// </value>
        public string Header
        {
            get
            {
                return "SessionStart: " + this.startDate.ToString("yyyy-MM-dd HH:mm:ss") + "\r\n";
            }
        }

        /// <summary>
        /// Gets the content type output by this layout.
        /// </summary>
        public string ContentType
        {
            get
            {
                // An empty content type declares no specific output format.
                return "";
            }
        }

        /// <summary>
        /// Flag indicating if this layout handle exceptions.
        /// </summary>
        public bool IgnoresException
        {
            get
            {
                // False tells log4net this layout handles the exception itself.
                return false;
            }
        }


    }
}
