// Stand-in for the SimpleJSON library, not the real library: JSON.Parse reads the text with
// System.Text.Json into JSONClass/JSONArray/JSONData nodes. A scalar's Value is its text (numbers as
// written); a missing key or index gives a node that equals null.
using System.Collections.Generic;
using System.Text.Json;

namespace SimpleJSON
{
	public class JSONNode
	{
		public virtual JSONNode this[string key] { get { return new JSONMissing(); } }
		public virtual string Value { get { return ""; } }

		public static implicit operator string(JSONNode d) { return d == null ? null : d.Value; }

		public static bool operator ==(JSONNode a, object b) {
			if (b == null && a is JSONMissing) return true;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(JSONNode a, object b) { return !(a == b); }
		public override bool Equals(object o) { return this == o; }
		public override int GetHashCode() { return base.GetHashCode(); }

		internal static JSONNode From(JsonElement e) {
			switch (e.ValueKind) {
			case JsonValueKind.Object:
				JSONClass c = new JSONClass();
				foreach (JsonProperty p in e.EnumerateObject()) c.items[p.Name] = From(p.Value);
				return c;
			case JsonValueKind.Array:
				JSONArray a = new JSONArray();
				foreach (JsonElement i in e.EnumerateArray()) a.items.Add(From(i));
				return a;
			case JsonValueKind.String:
				return new JSONData(e.GetString());
			default:
				return new JSONData(e.GetRawText());
			}
		}
	}

	public class JSONArray : JSONNode
	{
		internal List<JSONNode> items = new List<JSONNode>();

		public JSONNode this[int index] { get { return index >= 0 && index < items.Count ? items[index] : new JSONMissing(); } }
		public int Count { get { return items.Count; } }
	}

	public class JSONClass : JSONNode
	{
		internal Dictionary<string, JSONNode> items = new Dictionary<string, JSONNode>();

		public override JSONNode this[string key] { get { JSONNode n; return items.TryGetValue(key, out n) ? n : new JSONMissing(); } }
	}

	public class JSONData : JSONNode
	{
		string value;

		public JSONData(string value) { this.value = value; }
		public override string Value { get { return value; } }
	}

	// What a missing key or index gives: equal to null, its own keys missing too.
	class JSONMissing : JSONNode { }

	public static class JSON
	{
		public static JSONNode Parse(string text) {
			using (JsonDocument doc = JsonDocument.Parse(text)) return JSONNode.From(doc.RootElement);
		}
	}
}
