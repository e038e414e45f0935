// Stand-in for the drum app's backend: one request as the endpoints see it (the sent keys, the caller, the reply envelope).
using System.Globalization;
using System.Net;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace DrumLearn.Server;

public class Call
{
    static readonly JsonSerializerOptions JsonOptions = new()
    {
        PropertyNamingPolicy = null,
        Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping
    };

    public Store Store { get; }
    public JsonObject Args { get; }
    public HttpRequest Request { get; }

    public Call(Store store, JsonObject args, HttpRequest request)
    {
        Store = store;
        Args = args;
        Request = request;
    }

    /// <summary>The caller, from the Token that login handed out; null when unknown.</summary>
    public User User => Store.UserByToken(Str("Token"));

    public string BaseUrl => $"{Request.Scheme}://{Request.Host}";

    public bool Has(string key) => Args.ContainsKey(key);

    public string Str(string key) => Args[key] switch
    {
        null => null,
        JsonValue v when v.TryGetValue(out string s) => s,
        JsonNode n => n.ToJsonString()
    };

    public int Int(string key) =>
        double.TryParse(Str(key), NumberStyles.Float, CultureInfo.InvariantCulture, out double d) ? (int)d : 0;

    /// <summary>{"code":..,"message":..,"content":..}, with a top-level Recordcount when given.</summary>
    public static IResult Reply(string message, object content, int code = 200, int? recordcount = null)
    {
        var reply = new Dictionary<string, object> { ["code"] = code, ["message"] = message, ["content"] = content };
        if (recordcount != null)
            reply["Recordcount"] = recordcount.Value;
        return Results.Text(JsonSerializer.Serialize(reply, JsonOptions), "application/json", Encoding.UTF8);
    }

    /// <summary>
    /// The sent keys: the query string, then the body. A body is either JSON, or a form whose
    /// empty-named field (<c>=&lt;urlencoded JSON&gt;</c>) holds a JSON object, or plain form fields.
    /// </summary>
    public static async Task<JsonObject> ReadArgs(HttpRequest request)
    {
        var args = new JsonObject();
        foreach (var q in request.Query)
            args[q.Key] = q.Value.ToString();
        string body = await new StreamReader(request.Body).ReadToEndAsync();
        if (body.TrimStart().StartsWith('{'))
        {
            Merge(args, body);
            return args;
        }
        foreach (string pair in body.Split('&', StringSplitOptions.RemoveEmptyEntries))
        {
            int eq = pair.IndexOf('=');
            string key = WebUtility.UrlDecode(eq < 0 ? pair : pair[..eq]);
            string value = eq < 0 ? string.Empty : WebUtility.UrlDecode(pair[(eq + 1)..]);
            if (key.Length == 0)
                Merge(args, value);
            else
                args[key] = value;
        }
        return args;
    }

    static void Merge(JsonObject args, string json)
    {
        if (JsonNode.Parse(json) is not JsonObject obj)
            return;
        foreach (var (key, value) in obj.ToList())
        {
            obj.Remove(key);
            args[key] = value;
        }
    }
}
