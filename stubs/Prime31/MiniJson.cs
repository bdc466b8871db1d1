// Stand-in for the JSON helper shipped with Prime31's plug-ins: the Hashtable.toJson() extension, written with the
// framework's System.Text.Json.
using System.Collections;

public static class MiniJsonExtensions
{
	public static string toJson(this Hashtable obj) { return System.Text.Json.JsonSerializer.Serialize(obj); }
}
