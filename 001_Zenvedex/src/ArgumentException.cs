/*
 * Carries an argument error by wrapping a framework ArgumentException, exposing its message and
 * parameter name and logging the message when handled.
 */
namespace Zenvedex
{
	namespace Runtime
	{
		public class ArgumentException : ZenvedexException
		{
			System.ArgumentException ae;
			public ArgumentException(string argumentName, string msg)
			{
				// Passes this wrapper as the framework exception's inner exception.
				ae = new System.ArgumentException(msg, argumentName, this);
			}
			public override string Message
			{
				get
				{
					return ae.Message;
				}
			}

			public string ArgumentName
			{
				get
				{
					return ae.ParamName;
				}
			}

			public override void Handle()
			{
				// Records the message as an error under the "Zenvedex.Runtime" source.
				logger.Log("Zenvedex.Runtime", Message, Logging.LogType.Error);
			}
		}
	}
}
