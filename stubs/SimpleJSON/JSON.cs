// Stand-in for SimpleJSON, over System.Text.Json: a missing key or index gives an empty node, and a
// node reads as its text, numbers included.
using System.Text.Json;

namespace SimpleJSON
{
	public static class JSON
	{
		public static JSONNode Parse(string aJSON)
		{
			return new JSONNode(JsonDocument.Parse(aJSON).RootElement.Clone());
		}
	}

	public class JSONNode
	{
		readonly JsonElement? element;

		internal JSONNode(JsonElement? element)
		{
			this.element = element;
		}

		/// <summary>
		/// Read-only in this stub: SimpleJSON's indexers also set values, which this node cannot.
		/// </summary>
		public virtual JSONNode this[string aKey]
		{
			get
			{
				JsonElement child;
				return element.HasValue && element.Value.ValueKind == JsonValueKind.Object && element.Value.TryGetProperty(aKey, out child) ? new JSONNode(child) : new JSONNode(null);
			}
		}

		public virtual JSONNode this[int aIndex]
		{
			get
			{
				return element.HasValue && element.Value.ValueKind == JsonValueKind.Array && aIndex >= 0 && aIndex < element.Value.GetArrayLength() ? new JSONNode(element.Value[aIndex]) : new JSONNode(null);
			}
		}

		public virtual int Count
		{
			get
			{
				if (!element.HasValue)
				{
					return 0;
				}
				switch (element.Value.ValueKind)
				{
					case JsonValueKind.Array: return element.Value.GetArrayLength();
					case JsonValueKind.Object: int n = 0; foreach (JsonProperty p in element.Value.EnumerateObject()) n++; return n;
					default: return 0;
				}
			}
		}

		public static implicit operator string(JSONNode d)
		{
			if (d == null || !d.element.HasValue)
			{
				return null;
			}
			return d.element.Value.ValueKind == JsonValueKind.String ? d.element.Value.GetString() : d.element.Value.GetRawText();
		}
	}
}
