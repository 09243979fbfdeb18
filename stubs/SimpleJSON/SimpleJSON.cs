// A small replacement of the SimpleJSON library: only the members the game calls (Parse, this[key],
// AsInt, AsBool, AsArray with Count, this[index] and foreach, conversion to string), parsed with
// System.Text.Json. As in SimpleJSON, the node of a missing key (or a JSON null) compares equal to null.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace SimpleJSON
{
	public class JSONNode
	{
		// No element: a missing key or a JSON null.
		protected readonly JsonElement? element;

		internal JSONNode(JsonElement? element)
		{
			this.element = element;
		}

		public static JSONNode Parse(string aJSON)
		{
			return Wrap(JsonDocument.Parse(aJSON).RootElement);
		}

		internal static JSONNode Wrap(JsonElement e)
		{
			if (e.ValueKind == JsonValueKind.Array) return new JSONArray(e);
			return new JSONNode(e.ValueKind == JsonValueKind.Null ? null : e);
		}

		public JSONNode this[string aKey]
		{
			get
			{
				if (element?.ValueKind == JsonValueKind.Object && element.Value.TryGetProperty(aKey, out JsonElement e)) return Wrap(e);
				return new JSONNode(null);
			}
		}

		public string Value
		{
			get
			{
				if (element == null) return null;
				return element.Value.ValueKind == JsonValueKind.String ? element.Value.GetString() : element.Value.GetRawText();
			}
		}

		public int AsInt
		{
			get { return int.TryParse(Value, out int v) ? v : 0; }
		}

		public bool AsBool
		{
			get { return bool.TryParse(Value, out bool v) && v; }
		}

		// A missing key gives an empty array, as SimpleJSON's lazy node does.
		public JSONArray AsArray
		{
			get { return this as JSONArray ?? (element == null ? new JSONArray(null) : null); }
		}

		public static implicit operator string(JSONNode d)
		{
			return d == null ? null : d.Value;
		}

		public static bool operator ==(JSONNode a, object b)
		{
			bool aNull = a is null || a.element == null && !(a is JSONArray);
			bool bNull = b is null || b is JSONNode n && n.element == null && !(n is JSONArray);
			return aNull && bNull || ReferenceEquals(a, b);
		}

		public static bool operator !=(JSONNode a, object b)
		{
			return !(a == b);
		}

		public override bool Equals(object obj)
		{
			return this == obj;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}

	public class JSONArray : JSONNode, IEnumerable
	{
		private readonly List<JSONNode> items;

		internal JSONArray(JsonElement? element) : base(element)
		{
			items = element == null ? new List<JSONNode>() : element.Value.EnumerateArray().Select(Wrap).ToList();
		}

		public JSONNode this[int aIndex]
		{
			get { return items[aIndex]; }
		}

		public int Count
		{
			get { return items.Count; }
		}

		public IEnumerator GetEnumerator()
		{
			return items.GetEnumerator();
		}
	}
}
