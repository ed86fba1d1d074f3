/*
 * Wraps a CustomError found by a GUID string as a ZenvedexException. Message returns that error's
 * Msg text. Handle logs the same text at Error level through the logger factory.
 */
namespace Zenvedex.nTier.VOps.Client.Database
{
    using System;
    using Zenvedex.nTier.VOps.Client.Database.CRUD;
    using Zenvedex.nTier.VOps.Client.Logging;
    using Zenvedex.nTier.VOps.Client.Runtime;

    public class ZenvedexCustomErrorException : ZenvedexException
    {
        private CustomError error;

        public ZenvedexCustomErrorException(string errorGuid)
        {
            // new Guid throws on a null or badly formatted string, so construction fails before
            // any CustomError exists.
            this.error = new CustomError(new Guid(errorGuid));
        }

        public override void Handle()
        {
            LoggerFactory.Instance.CreateLogger().Log(this.error.Msg, this, LogType.Error);
        }

        public override string Message
        {
            get
            {
                return this.error.Msg;
            }
        }

        public CustomError Error
        {
            get
            {
                return this.error;
            }
        }
    }
}
