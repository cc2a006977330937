// Stand-in for JsonFx's JsonWriter: writes a Dictionary<string, object> of strings and numbers as
// JSON into a StringBuilder, through System.Text.Json.
using System.Text;
using System.Text.Json;

namespace JsonFx.Json
{
	public class JsonWriter
	{
		readonly StringBuilder output;

		public JsonWriter(StringBuilder output)
		{
			this.output = output;
		}

		public void Write(object value)
		{
			output.Append(JsonSerializer.Serialize(value));
		}
	}
}
