// Stand-in for the SimpleJSON library.
using System.Text.Json.Nodes;

namespace SimpleJSON;

public static class JSON { public static JSONNode Parse(string text) => new(JsonNode.Parse(text)); }

public record JSONNode(JsonNode node)
{
    public JSONNode this[string key] => new(node?[key]);
    public JSONNode this[int index] => new(node[index]);
    public bool AsBool => (bool?)node ?? false;
    public float AsFloat => (float?)node ?? 0;
    public JSONNode AsArray => this;
    public int Count => (node as JsonArray)?.Count ?? 0;
    public static implicit operator string(JSONNode n) => n.node?.ToString();
}
