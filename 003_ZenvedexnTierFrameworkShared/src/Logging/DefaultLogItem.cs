namespace Zenvedex.nTier.Framework.Shared.Logging
{
    using System;

    /// <summary>
    /// This class provides a standard implementation of a log item.
    /// </summary>
    public class DefaultLogItem : ILogItem
    {
        #region Fields

        /// <summary>
        /// The getter already maps null to an empty string, so this assignment has no visible
        /// effect.
        /// </summary>
        public DefaultLogItem()
        {
            this.fileName = null;
        }
        #endregion Fields

        /// <summary>
        /// Gets or sets the log item timestamp.
        /// </summary>
        public DateTime Timestamp { get; set; }

        /// <summary>
        /// Gets or sets the type of the log item.
        /// </summary>
        public LoggerConstants.Enums.LogType LogType { get; set; }

        /// <summary>
        /// Gets or sets the log item message.
        /// </summary>
        public string Message { get; set; }

        /// <summary>
        /// Gets or sets the log item method name.
        /// </summary>
        public string MethodName { get; set; }

        string fileName;

        /// <summary>
        /// Gets or sets the log item file name.
        /// </summary>
        public string FileName 
        { 
            get
            {
                // Never returns null, so log4net location info never gets a null file name.
                return fileName ?? "";
            }
            set
            {
                fileName = value;
            }        
        }

        /// <summary>
        /// Gets or sets the log item line number.
        /// </summary>
        public int LineNumber { get; set; }

        /// <summary>
        /// Gets or sets the source of the log item.
        /// </summary>
        public string Source { get; set; }

        /// <summary>
        /// Gets or sets the log item type name.
        /// </summary>
        public string TypeName { get; set; }
    }
}
