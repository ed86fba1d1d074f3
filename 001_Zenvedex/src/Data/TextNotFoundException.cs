/*
 * Signals a failed text lookup; both constructors only forward to the base exception.
 */
namespace Zenvedex.Data {
	internal class TextNotFoundException : Zenvedex.Runtime.ZenvedexException {
		public TextNotFoundException() { }

		public TextNotFoundException(string msg) : base(msg) { }
	}//End_TextNotFoundException
}//End_Zenvedex.Data
