/*
 * Base exception for the client, which gets a logger from LoggerFactory when it is built. Handle
 * writes the exception to that logger at Error level. Subclasses can override Handle to change how
 * they are reported.
 */
using System;
using Zenvedex.nTier.VOps.Client.Logging;
using Zenvedex.nTier.VOps.Client.UI.Dialogs;

namespace Zenvedex.nTier.VOps.Client.Runtime
{
    public class ZenvedexException : Exception
    {
        protected ILogger logger;

        public ZenvedexException() {
            this.Init();
        }

        public ZenvedexException(string msg)
            : base(msg)
        {
            this.Init();
        }

        public ZenvedexException(string sMsg, Exception innerException) :
            base(sMsg, innerException)
        {
            this.Init();
        }

        private void Init()
        {
            // Every constructor calls Init, so logger is set before Handle can run on any
            // instance.
            this.logger = LoggerFactory.Instance.CreateLogger();
        }

        public virtual void Handle()
        {
            // The exception object itself is passed as the logged item, under the fixed source
            // name "ZenvedexException".
            this.logger.Log("ZenvedexException", this, LogType.Error);
        }
    }
}
