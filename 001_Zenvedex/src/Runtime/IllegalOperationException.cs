/*
 * Defines an exception type that passes its message to ZenvedexException.
 */
namespace Zenvedex.Runtime {
	public class IllegalOperationException : ZenvedexException {

		public IllegalOperationException(string msg) : base(msg) {
		}
	}
}
