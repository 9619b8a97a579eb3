// A plain stand-in for SimpleJSON, which no package registry serves: only the reads the scripts
// make, with the parsing handed on to System.Text.Json.
using System.Text.Json;

namespace SimpleJSON {

	public class JSONNode {
		JsonElement element;

		public JSONNode (JsonElement element) {
			this.element = element;
		}

		public JSONNode this [int index] { get { return new JSONNode (element [index]); } }

		public JSONNode this [string key] { get { return new JSONNode (element.GetProperty (key)); } }

		public int Count { get { return element.GetArrayLength (); } }

		public int AsInt { get { return element.GetInt32 (); } }
	}

	public static class JSON {
		public static JSONNode Parse (string text) {
			return new JSONNode (JsonDocument.Parse (text).RootElement);
		}
	}
}
