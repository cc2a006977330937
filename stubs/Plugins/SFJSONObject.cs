// Stand-in for the channel SDK's SFJSONObject: put and toString as a JSON object, through System.Text.Json.
using System.Collections.Generic;
using System.Text.Json;

public class SFJSONObject
{
	readonly Dictionary<string, object> values = new Dictionary<string, object>();

	public void put(string key, object value)
	{
		values[key] = value;
	}

	public string toString()
	{
		return JsonSerializer.Serialize(values);
	}
}
