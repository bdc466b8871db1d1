// Stand-in for the JSON serializer of the UnityHTTP library (HTTP.JsonSerializer): objects' public fields and
// properties to and from JSON, done by the framework's System.Text.Json.
using System.Text.Json;
using System.Text.Json.Serialization;

namespace HTTP
{
	public static class JsonSerializer
	{
		static readonly JsonSerializerOptions _options = new JsonSerializerOptions {
			IncludeFields = true, NumberHandling = JsonNumberHandling.AllowReadingFromString };

		public static string Encode(object obj)
		{
			return System.Text.Json.JsonSerializer.Serialize(obj, obj == null ? typeof(object) : obj.GetType(), _options);
		}

		public static T Decode<T>(string json) { return System.Text.Json.JsonSerializer.Deserialize<T>(json, _options); }
	}
}
