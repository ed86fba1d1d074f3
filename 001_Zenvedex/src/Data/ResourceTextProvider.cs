/*
 * Maps message keys to fixed English texts: an enum value is turned into its name and looked up by
 * string, and an unknown key raises an exception instead of returning a default.
 */
namespace Zenvedex.Data {
	internal class ResourceTextProvider : ITextProvider {
		internal ResourceTextProvider() { }

		public string GetMessage(int id) {
			// Every numeric ID is rejected, whatever its value.
			throw new TextNotFoundException("Specified ID was not located in enumeration of messages.");
		}

		public string GetMessage(TextMessage text) {
			// An undefined enum value gives a null name, which matches no case below and so
			// throws.
			return GetMessage(System.Enum.GetName(typeof(TextMessage), text));
		}

		/// <exception cref="System.InvalidOperationException">
		/// Thrown when the specified <paramref name="text"/> is not 
		/// located within the texts collection.
		/// </exception>
		public string GetMessage(string text) {
			switch(text) {
				case "TimeSeparator" : return ":";
				case "ConfigurationTypeError" : return "has an invalid value for setting type.";
				case "ProgressTopic" : return "There were errors. Action cancelled.";
				case "UpdateFailed" : return "Update Failed";
			}
			throw new System.InvalidOperationException("TextProvider: Unable to find: " + text);
		}
	}//Class_ResourceTextProvider
}//Namespace_Zenvedex.Data
