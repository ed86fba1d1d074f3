/*
 * Wraps a CustomError built from a GUID string. The constructor parses the text with new Guid,
 * which throws on null or malformed input. Message returns the error's Msg, and Handle logs this
 * exception under that same Msg.
 */
using System;
using Zenvedex.Database.Logon;
using Zenvedex.Database.CRUD;
using Zenvedex.Logging;

namespace Zenvedex.Database
{
    public class ZenvedexCustomErrorException : Zenvedex.Runtime.ZenvedexException
    {
        private CustomError error;

        public ZenvedexCustomErrorException(String errorGuid)
        {
            this.error = new CustomError(new Guid(errorGuid));
        }

        public override String Message
        {
            get { return this.error.Msg; }
        }

        public CustomError Error
        {
            get { return this.error; }
        }

        public override void Handle()
        {
            LoggerFactory.Instance.CreateLogger().Log(this.error.Msg, this, LogType.Error);
        }
    }
}
