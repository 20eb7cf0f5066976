// Stand-in for the app's backends: host, shared state seeded from seed.json (the seed object handed to Start's editSeed stays the live state; tests read it, e.g. a one-time code), wire helpers.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.WebUtilities;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace Server
{
    public static class ServerStandIn
    {
        public const string DefaultUrl = "http://127.0.0.1:5180";

        public static void Main(string[] args)
        {
            var i = Array.IndexOf(args, "--urls");
            var url = i >= 0 && i + 1 < args.Length ? args[i + 1] : DefaultUrl;
            var app = Start(url);
            Console.WriteLine($"Server stand-in listening on {string.Join(", ", app.Urls)}");
            app.WaitForShutdown();
        }

        /// <summary>Builds and starts (non-blocking) the server with fresh state from seed.json;
        /// editSeed may change the seed before it is used (e.g. the served app version).</summary>
        public static WebApplication Start(string url, Action<JsonObject> editSeed = null)
        {
            var dir = Path.GetDirectoryName(typeof(ServerStandIn).Assembly.Location);
            // No watching of configuration files: a test run starts many servers in one process.
            var builder = WebApplication.CreateSlimBuilder(new WebApplicationOptions { ContentRootPath = dir, Args = new[] { "--hostBuilder:reloadConfigOnChange=false" } });
            builder.Logging.SetMinimumLevel(LogLevel.Warning);
            builder.WebHost.UseUrls(url);
            var app = builder.Build();
            var st = new State(Path.Combine(dir, "seed.json"), editSeed);
            Routes.Map(app, st);
            app.StartAsync().GetAwaiter().GetResult();
            return app;
        }
    }

    /// <summary>All in-memory data: the seed document, mutated in place, plus run-time registries.</summary>
    public sealed class State
    {
        public readonly object Gate = new object();
        public readonly JsonObject S;
        public readonly byte[] Key, Iv;
        public readonly RSA Rsa = RSA.Create(2048);
        public readonly Dictionary<string, JsonObject> Tokens = new Dictionary<string, JsonObject>();
        public readonly Dictionary<string, JsonNode> Links = new Dictionary<string, JsonNode>();
        public readonly HashSet<string> SaleIds = new HashSet<string>(), Claims = new HashSet<string>();

        public State(string seedPath, Action<JsonObject> editSeed)
        {
            // "{day:N}" in the seed is today + N days at noon, so dates stay relative to the run.
            var text = Regex.Replace(File.ReadAllText(seedPath), @"\{day:(-?\d+)\}",
                m => DateTime.Today.AddDays(int.Parse(m.Groups[1].Value)).AddHours(12).ToString("yyyy-MM-ddTHH:mm:ss"));
            S = JsonNode.Parse(text).AsObject();
            editSeed?.Invoke(S);
            Key = Encoding.UTF8.GetBytes(S["encryptionKey"].Str());
            Iv = Encoding.UTF8.GetBytes(S["encryptionVector"].Str());
            if (Key.Length != 32 || Iv.Length != 16) throw new InvalidDataException("encryptionKey must be 32 and encryptionVector 16 ASCII chars");
            foreach (var store in Arr("stores").OfType<JsonObject>())
            {
                // Seven days from today; today's close must parse as HH:mm and be late enough to order.
                var days = new JsonArray();
                for (var d = 0; d < 7; d++)
                    days.Add(new JsonObject { ["date"] = DateTime.Today.AddDays(d).ToString("yyyy-MM-ddTHH:mm:ss"), ["open"] = "00:00", ["close"] = "23:59" });
                store["dayList"] = days;
            }
            foreach (var g in S["menu"]["group_list"].AsArray())
                foreach (var a in ArticlesOf(g)) Defaults(a, ("code", a["id"].Str()), ("article_group", g["gid"].Int()), ("description", a["description_en"].Str()),
                    ("description_cn", ""), ("i_desc_en", ""), ("i_desc_cn", ""), ("vat", 8.875m), ("size", 1), ("is_hot", false), ("is_default", false), ("image_str", ""),
                    ("group_a_id", 0), ("group_b_id", 0), ("group_c_id", 0), ("group_d_id", 0), ("invalid_start", -1), ("invalid_end", -1), ("comments", null), ("toppings", null));
            foreach (var t in Toppings()) Defaults(t, ("topping_code", t["topping_id"].Str()), ("vat", 8.875m), ("maximum_usage", 3), ("invalid_from", ""), ("invalid_to", ""));
        }

        static void Defaults(JsonObject o, params (string k, object v)[] values)
        {
            foreach (var (k, v) in values)
                if (!o.ContainsKey(k)) o[k] = v switch { string x => JsonValue.Create(x), int x => JsonValue.Create(x), decimal x => JsonValue.Create(x), bool x => JsonValue.Create(x), _ => new JsonArray() };
        }

        public JsonArray Arr(string name) => S[name] as JsonArray ?? (JsonArray)(S[name] = new JsonArray());
        public int Cfg(string name, int fallback) => S[name]?.Int() ?? fallback;

        public JsonObject Member(int id) => Arr("members").OfType<JsonObject>().FirstOrDefault(m => m["memberId"].Int() == id && !m["_deleted"].Bool());

        /// <summary>Login is an e-mail (case-insensitive) or the 10-digit cell phone.</summary>
        public JsonObject MemberByLogin(string login)
        {
            login = (login ?? "").Trim();
            return Arr("members").OfType<JsonObject>().FirstOrDefault(m => !m["_deleted"].Bool() &&
                (string.Equals(m["email"].Str(), login, StringComparison.OrdinalIgnoreCase) || (login.Length == 10 && login.All(char.IsDigit) && Digits(m["phoneCell"].Str()) == login)));
        }

        public JsonObject Card(string number) => Arr("cards").OfType<JsonObject>().FirstOrDefault(c => c["cardNumber"].Str() == Digits(number));

        public JsonObject Store(long id) => Arr("stores").OfType<JsonObject>().FirstOrDefault(s => s["shop_id"].Int() == id);

        public IEnumerable<JsonObject> Articles() => S["menu"]["group_list"].AsArray().SelectMany(ArticlesOf);

        static IEnumerable<JsonObject> ArticlesOf(JsonNode g) => g["production_list"]["article_list"].AsArray()
            .Concat(g["production_list"]["interaction_article_list"].AsArray().SelectMany(i => i["article_list"].AsArray())).OfType<JsonObject>();

        public IEnumerable<JsonObject> Toppings() => S["menu"]["topping_list"].AsArray().SelectMany(t => t["topping_group_list"].AsArray().SelectMany(g => g["topping_list"].AsArray()))
            .Concat(S["menu"]["article_topping_list"].AsArray().SelectMany(t => t["article_topping_list"].AsArray().SelectMany(g => g["topping_list"].AsArray()))).OfType<JsonObject>();

        public string AesDecrypt(string base64)
        {
            using var aes = Aes.Create();
            aes.Key = Key;
            return Encoding.UTF8.GetString(aes.DecryptCbc(Convert.FromBase64String(base64.Replace(' ', '+')), Iv));
        }

        public static string Digits(string s) => new string((s ?? "").Where(char.IsDigit).ToArray());
    }

    /// <summary>Reading requests and writing the envelopes the client parses.</summary>
    public static class Wire
    {
        public static readonly CultureInfo CI = CultureInfo.InvariantCulture;
        static readonly JsonSerializerOptions Opts = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
        const string AsmxHead = "<?xml version=\"1.0\" encoding=\"utf-8\"?>\r\n<string xmlns=\"http://tempuri.org/\">";

        public static string Str(this JsonNode n) => n == null ? null : n.GetValueKind() == JsonValueKind.String ? n.GetValue<string>() : n.ToJsonString();
        public static decimal Dec(this JsonNode n) => decimal.TryParse(n.Str(), NumberStyles.Float, CI, out var d) ? d : 0m;
        public static int Int(this JsonNode n) => (int)n.Dec();
        public static bool Bool(this JsonNode n) => n.Str()?.ToLowerInvariant() is "true" or "1";
        public static string Money(decimal d) => d.ToString("0.00", CI);

        /// <summary>Deep copy without the server-only "_" keys; every reply goes through it when written (Text).</summary>
        static JsonNode Clean(JsonNode n) => n switch
        {
            JsonObject o => new JsonObject(o.Where(p => !p.Key.StartsWith("_")).Select(p => KeyValuePair.Create(p.Key, Clean(p.Value)))),
            JsonArray a => new JsonArray(a.Select(Clean).ToArray()),
            _ => n?.DeepClone()
        };

        public static JsonArray List(IEnumerable<JsonNode> items) => new JsonArray(items.Select(n => n?.DeepClone()).ToArray());

        public static JsonObject Ok(JsonNode data = null)
        {
            var o = new JsonObject { ["success"] = true, ["count"] = data is JsonArray a ? a.Count : data == null ? 0 : 1, ["code"] = 0, ["msg"] = "" };
            if (data != null) o["data"] = data.DeepClone();
            return o;
        }

        public static JsonObject Fail(string msg) => new JsonObject { ["success"] = false, ["count"] = 0, ["code"] = 1, ["msg"] = msg };
        public static JsonObject AsmxOk(JsonNode data) => new JsonObject { ["code"] = 0, ["message"] = "", ["data"] = data?.DeepClone() };
        public static JsonObject AsmxFail(string msg) => new JsonObject { ["code"] = 1, ["message"] = msg };

        static string Text(HttpContext c, JsonNode n) => (Clean(n)?.ToJsonString(Opts) ?? "null").Replace("{base}", BaseUrl(c));
        public static string BaseUrl(HttpContext c) => $"{c.Request.Scheme}://{c.Request.Host}";
        public static IResult Json(HttpContext c, JsonNode n, int status = 200) => Results.Content(Text(c, n), "application/json; charset=utf-8", null, status);

        /// <summary>The client drops exactly 76 leading and 9 trailing chars before parsing the JSON.</summary>
        public static IResult Asmx(HttpContext c, JsonNode n) => Results.Content(AsmxHead + Text(c, n) + "</string>", "text/xml; charset=utf-8");

        public static async Task<string> Body(HttpContext c)
        {
            using var reader = new StreamReader(c.Request.Body, Encoding.UTF8);
            return await reader.ReadToEndAsync();
        }

        public static async Task<JsonNode> JsonBody(HttpContext c)
        {
            var text = await Body(c);
            try { return string.IsNullOrWhiteSpace(text) ? new JsonObject() : JsonNode.Parse(text) ?? new JsonObject(); }
            catch (JsonException) { return null; }
        }

        /// <summary>Form fields by case-insensitive name, whatever the declared content type.</summary>
        public static async Task<Dictionary<string, string>> Form(HttpContext c) =>
            QueryHelpers.ParseQuery(await Body(c)).ToDictionary(p => p.Key, p => p.Value.ToString(), StringComparer.OrdinalIgnoreCase);

        public static string Q(this HttpContext c, string name) => c.Request.Query[name].ToString();

        public static bool Luhn(string pan)
        {
            if (pan.Length < 12 || pan.Length > 19 || !pan.All(char.IsDigit)) return false;
            var sum = 0;
            for (var i = 0; i < pan.Length; i++)
            {
                var d = pan[pan.Length - 1 - i] - '0';
                if (i % 2 == 1 && (d *= 2) > 9) d -= 9;
                sum += d;
            }
            return sum % 10 == 0;
        }

        public static bool NotExpired(string month, string year)
        {
            if (!int.TryParse(month, out var m) || !int.TryParse(year, out var y) || m < 1 || m > 12) return false;
            if (y < 100) y += 2000;
            return y > DateTime.Today.Year || (y == DateTime.Today.Year && m >= DateTime.Today.Month);
        }

        public static string Random(string alphabet, int length) =>
            new string(Enumerable.Range(0, length).Select(_ => alphabet[RandomNumberGenerator.GetInt32(alphabet.Length)]).ToArray());
    }
}
