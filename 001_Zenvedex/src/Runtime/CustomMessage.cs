/*
 * Joins an array of message fragments into one string. Exception also appends details of a given
 * exception, one per line, after a leading newline. Both methods are static and keep no state.
 */
namespace Zenvedex.Runtime {
  using System;
  using System.Text;

	[Obsolete("This class should not be used. Please raise and handle Zenvedex Custom Exceptions only.")]
	public static class CustomMessage {

		#region used (3.3.7) (3.0.4) (2.3.0)

		[Obsolete("This class should not be used. Please raise and handle Zenvedex Custom Exceptions only.")]
		public static string Exception(string[] messageStrings, Exception ex) {
			StringBuilder builder = new StringBuilder();

			// A null array adds nothing, so with a null exception as well the result is an empty
			// string.
			if (messageStrings != null) {
				for (int i=0;i<messageStrings.Length;i++) {
					builder.Append(messageStrings[i]);
				}
			}
			if (ex != null) {
				builder.Append("\n");
				// Appending a null TargetSite adds nothing, which leaves an empty line before the
				// message.
				builder.Append(ex.TargetSite);
				builder.Append("\n");
				// TargetSite is null for an exception that was never thrown; its parts are skipped.
				if (ex.TargetSite != null) {
					builder.Append(ex.TargetSite.DeclaringType);
					builder.Append("\n");
					builder.Append(ex.TargetSite.MemberType);
					builder.Append("\n");
				}
				builder.Append(ex.Message);
				builder.Append("\n");
				builder.Append(ex.Source);
				builder.Append("\n");
			}

			return builder.ToString();
		}

		[Obsolete("This class should not be used. Please raise and handle Zenvedex Custom Exceptions only.")]
		public static string Message(string[] messageStrings) {
			StringBuilder builder = new StringBuilder();

			if (messageStrings != null) {
				for (int i=0;i<messageStrings.Length;i++) {
					builder.Append(messageStrings[i]);
				}
			}

			return builder.ToString();
		}

		#endregion
	}
}
