// Stand-in for the app's backends: version, zip lookup, CRM theme, images, Clover, Google Maps and Branch.
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using static Server.Wire;

namespace Server
{
    public static partial class Routes
    {
        const string Alnum = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789";
        static readonly byte[] Png = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg==");

        static void MapOutside(WebApplication app, State st)
        {
            app.MapGet("/api/MobileVersion/GetCurrentVersion/{os}", (HttpContext c, string os) =>
            {
                var index = Array.FindIndex(new[] { "Ios", "Android" }, n => n.Equals(os, StringComparison.OrdinalIgnoreCase));
                if (index < 0 && int.TryParse(os, out var number) && number is 0 or 1) index = number;
                if (index < 0) return Results.NotFound();
                lock (st.Gate)
                {
                    var v = (JsonObject)st.S["version"].DeepClone();
                    v["operationSystem"] = index;
                    return Json(c, v);
                }
            });
            app.MapGet("/api/Places/GetCityByZipCode", (HttpContext c) =>
            {
                lock (st.Gate)
                    return Results.Text(st.Arr("places").FirstOrDefault(p => p["zip"].Str() == c.Q("zipCode").Trim())?["city"].Str() ?? "", "text/plain");
            });
            app.MapGet("/api/mobile/active-theme", (HttpContext c) =>
            {
                // Only the presence of accessKey is checked; any value gets the same theme.
                if (string.IsNullOrEmpty(c.Q("accessKey")))
                    return Json(c, new JsonObject { ["message"] = "accessKey is required", ["isSuccess"] = false }, 400);
                lock (st.Gate) return Json(c, st.S["theme"]);
            });
            // Every .png name gets the same fixed bytes, and any other name gets 404.
            app.MapGet("/img/{name}", (string name) => name.EndsWith(".png") ? Results.Bytes(Png, "image/png") : Results.NotFound());

            // Clover: public key as modulus(256, big-endian) + exponent(256, zero-padded), both environments.
            app.MapGet("/assets/keys.json", (HttpContext c) =>
            {
                var p = st.Rsa.ExportParameters(false);
                static byte[] Pad(byte[] b) => new byte[256 - b.Length].Concat(b).ToArray();
                var key = Convert.ToBase64String(Pad(p.Modulus).Concat(Pad(p.Exponent)).ToArray());
                return Json(c, new JsonObject { ["TA_PUBLIC_KEY_DEV"] = key, ["TA_PUBLIC_KEY_PROD"] = key });
            });
            app.MapPost("/v1/tokens", async (HttpContext c) =>
            {
                var b = await JsonBody(c);
                lock (st.Gate) return Tokenize(st, c, b);
            });
            app.MapGet("/pakms/apikey", (HttpContext c) =>
            {
                var auth = c.Request.Headers.Authorization.ToString();
                if (!auth.StartsWith("Bearer ") || auth.Length <= 7) return CloverError(c, 401, "authentication_error", "unauthorized", "A bearer token is required.");
                // Any bearer token is accepted, and the key is a hash of that token, whereas
                // Clover returns the merchant's own key only for a valid token.
                return Json(c, new JsonObject { ["apiAccessKey"] = Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(auth[7..])))[..32].ToLowerInvariant() });
            });

            // Google Maps: the stores' addresses and the seeded places, nothing else.
            app.MapGet("/maps/api/place/autocomplete/json", (HttpContext c) =>
            {
                if (string.IsNullOrEmpty(c.Q("key"))) return Json(c, new JsonObject { ["status"] = "REQUEST_DENIED", ["predictions"] = new JsonArray() });
                var words = c.Q("input").Split(new[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);
                lock (st.Gate)
                {
                    var found = words.Length == 0 ? new JsonNode[0] : Places(st).Where(p => words.All(w => p.text.Contains(w, StringComparison.OrdinalIgnoreCase)))
                        .Take(5).Select(p => (JsonNode)new JsonObject { ["description"] = p.text, ["place_id"] = p.id }).ToArray();
                    return Json(c, new JsonObject { ["status"] = found.Length > 0 ? "OK" : "ZERO_RESULTS", ["predictions"] = new JsonArray(found) });
                }
            });
            // No key is checked here, though Google's Geocoding API denies requests without one;
            // the results also lack the address_components and types that Google sends.
            app.MapGet("/maps/api/geocode/json", (HttpContext c) =>
            {
                lock (st.Gate)
                {
                    var found = Places(st).Where(p => p.id == c.Q("place_id")).Select(p => (JsonNode)new JsonObject
                    {
                        ["formatted_address"] = p.text, ["place_id"] = p.id,
                        ["geometry"] = new JsonObject { ["location"] = new JsonObject { ["lat"] = p.lat, ["lng"] = p.lng }, ["location_type"] = "ROOFTOP" }
                    }).ToArray();
                    return Json(c, new JsonObject { ["status"] = found.Length > 0 ? "OK" : "ZERO_RESULTS", ["results"] = new JsonArray(found) });
                }
            });

            // Branch: a link on this server whose GET answers the posted "data".
            app.MapPost("/v1/url", async (HttpContext c) =>
            {
                var b = await JsonBody(c);
                // Any non-empty branch_key passes, whereas Branch rejects keys it does not know.
                if (string.IsNullOrEmpty(b?["branch_key"]?.Str()))
                    return Json(c, new JsonObject { ["error"] = new JsonObject { ["code"] = 400, ["message"] = "Invalid or missing branch_key" } }, 400);
                var code = Random(Alnum, 11);
                lock (st.Gate) st.Links[code] = b["data"]?.DeepClone() ?? new JsonObject();
                return Json(c, new JsonObject { ["url"] = $"{BaseUrl(c)}/l/{code}" });
            });
            app.MapGet("/l/{code}", (HttpContext c, string code) =>
            {
                lock (st.Gate) return st.Links.TryGetValue(code, out var data) ? Json(c, data) : Results.NotFound();
            });
        }

        static (string id, string text, decimal lat, decimal lng)[] Places(State st) =>
            st.Arr("stores").Select(s => ("store-" + s["shop_id"].Str(), s["address"].Str(), s["latitude"].Dec(), s["longitude"].Dec()))
              .Concat(st.Arr("places").Select(p => ("zip-" + p["zip"].Str(), $"{p["city"].Str()}, {p["state"].Str()} {p["zip"].Str()}, USA", p["lat"].Dec(), p["lng"].Dec())))
              .ToArray();

        static IResult CloverError(HttpContext c, int status, string type, string code, string message) =>
            Json(c, new JsonObject { ["message"] = message, ["error"] = new JsonObject { ["type"] = type, ["code"] = code, ["message"] = message } }, status);

        /// <summary>POST /v1/tokens: encrypted_pan = base64 RSA-OAEP-SHA1("00000000" + PAN).</summary>
        static IResult Tokenize(State st, HttpContext c, JsonNode b)
        {
            // Any non-empty apikey header passes; its value is never checked.
            if (string.IsNullOrEmpty(c.Request.Headers["apikey"])) return CloverError(c, 401, "authentication_error", "unauthorized", "An API key is required.");
            var card = b?["card"];
            if (card == null) return CloverError(c, 400, "invalid_request_error", "missing_card", "Card details are required.");
            string pan;
            try
            {
                var plain = Encoding.ASCII.GetString(st.Rsa.Decrypt(Convert.FromBase64String(card["encrypted_pan"].Str() ?? ""), RSAEncryptionPadding.OaepSHA1));
                pan = plain.StartsWith("00000000") ? plain[8..] : null;
            }
            catch (Exception) { pan = null; }
            if (pan == null) return CloverError(c, 400, "invalid_request_error", "invalid_encrypted_pan", "The card number could not be read.");
            if (!Luhn(pan) || (card["last4"] != null && card["last4"].Str() != pan[^4..])) return CloverError(c, 400, "card_error", "invalid_number", "Your card number is incorrect.");
            if (!NotExpired(card["exp_month"].Str(), card["exp_year"].Str())) return CloverError(c, 400, "card_error", "invalid_expiry", "Your card's expiration date is invalid or in the past.");
            var cvv = card["cvv"].Str() ?? "";
            if (cvv.Length is < 3 or > 4 || !cvv.All(char.IsDigit)) return CloverError(c, 400, "card_error", "invalid_cvc", "Your card's security code is invalid.");
            var id = "clv_" + Random(Alnum, 22);
            var info = new JsonObject
            {
                ["exp_month"] = card["exp_month"].Str(), ["exp_year"] = card["exp_year"].Str(), ["first6"] = pan[..6], ["last4"] = pan[^4..],
                ["brand"] = card["brand"].Str() ?? "", ["address_zip"] = card["address_zip"].Str() ?? ""
            };
            // The token keeps no card details, so a later charge can only test that the token
            // exists and is unused.
            st.Tokens[id] = new JsonObject();
            return Json(c, new JsonObject { ["id"] = id, ["object"] = "token", ["card"] = info });
        }
    }
}
