// Stand-in for the JSONObject helper: the constructor and ToDictionary that the update check calls,
// parsing for real through System.Text.Json. ToDictionary gives an object's members as strings.
using System.Collections.Generic;
using System.Text.Json;

public class JSONObject
{
	readonly string json;

	public JSONObject(string str, int maxDepth, bool storeExcessLevels, bool strict)
	{
		json = str;
	}

	/// <summary>The top-level members of a JSON object (strings as they are, others as their JSON); null otherwise.</summary>
	public Dictionary<string, string> ToDictionary()
	{
		try
		{
			using (var document = JsonDocument.Parse(json))
			{
				if (document.RootElement.ValueKind != JsonValueKind.Object)
					return null;
				var result = new Dictionary<string, string>();
				foreach (var p in document.RootElement.EnumerateObject())
					result[p.Name] = p.Value.ValueKind == JsonValueKind.String ? p.Value.GetString() : p.Value.GetRawText();
				return result;
			}
		}
		catch (JsonException)
		{
			return null;
		}
	}
}
