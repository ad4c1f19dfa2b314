// Stands in for the JSON parser script: JSON text read into UnityScript arrays, Boo hashes, strings, numbers, bools and null.
using System.Text.Json;
using Boo.Lang;
using UnityScript.Lang;

// Callers write JSONParse.JSONParse(text); C# lets a class not declare a member of its own name,
// so the class inherits the method.
public class JSONParse : JSONParser
{
}

public class JSONParser
{
	public static object JSONParse(string text)
	{
		using (JsonDocument document = JsonDocument.Parse(text))
			return Read(document.RootElement);
	}

	private static object Read(JsonElement element)
	{
		switch (element.ValueKind)
		{
			case JsonValueKind.Array:
				Array array = new Array();
				foreach (JsonElement item in element.EnumerateArray())
					array.Add(Read(item));
				return array;
			case JsonValueKind.Object:
				Hash hash = new Hash();
				foreach (JsonProperty property in element.EnumerateObject())
					hash[property.Name] = Read(property.Value);
				return hash;
			case JsonValueKind.String:
				return element.GetString();
			case JsonValueKind.Number:
				int whole;
				if (element.TryGetInt32(out whole))
					return whole;
				return element.GetDouble();
			case JsonValueKind.True:
				return true;
			case JsonValueKind.False:
				return false;
			default:
				return null;
		}
	}
}
