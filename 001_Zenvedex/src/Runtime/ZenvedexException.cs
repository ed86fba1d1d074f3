/*
 * A base exception that gets a logger from LoggerFactory in every constructor. Handle logs the
 * exception as an error under the tag "ZenvedexException", and derived classes may override it.
 */
using System;
using Zenvedex.Logging;

namespace Zenvedex.Runtime
{
    public class ZenvedexException : Exception
    {
        public ZenvedexException()
        {
            Init();
        }
        public ZenvedexException(string msg)
            : base(msg)
        {
            Init();
        }

        public ZenvedexException(string sMsg, Exception innerException)
            : base(sMsg, innerException)
        {
            Init();
        }

        private void Init()
        {
            logger = LoggerFactory.Instance.CreateLogger();
        }

        protected ILogger logger;
        public virtual void Handle()
        {
            logger.Log("ZenvedexException", this, LogType.Error);
        }

    }
}
