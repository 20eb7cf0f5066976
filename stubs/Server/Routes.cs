// Stand-in for the app's backends: route table and the App API's member, rewards, gift card and message calls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using static Server.Wire;

namespace Server
{
    public static partial class Routes
    {
        public static void Map(WebApplication app, State st)
        {
            // A top-level "_status" in a reply becomes the HTTP status; null means no such route.
            IResult Reply(HttpContext c, JsonNode r) => r == null ? Results.NotFound() : Json(c, r, (r as JsonObject)?["_status"]?.Int() ?? 200);
            void JsonRoute(string pattern, Func<HttpContext, string, JsonNode, JsonNode> handler) =>
                app.Map(pattern, async (HttpContext c) =>
                {
                    var body = await JsonBody(c);
                    var op = c.Request.RouteValues["op"]?.ToString()?.Trim() ?? "";
                    lock (st.Gate) return body == null ? Json(c, Fail("The request body is not valid JSON"), 400) : Reply(c, handler(c, op.ToLowerInvariant(), body));
                });
            // The handler reads the form through one lookup: a field's value, or "" if it is missing.
            void FormRoute(string pattern, Func<string, Func<string, string>, JsonNode> handler) =>
                app.MapPost(pattern, async (HttpContext c, string op) =>
                {
                    var form = await Form(c);
                    string F(string name) => form.TryGetValue(name, out var v) ? v : "";
                    lock (st.Gate) return handler(op.Trim().ToLowerInvariant(), F) is JsonNode r ? Asmx(c, r) : Results.NotFound();
                });

            app.MapGet("/", () => Results.Text("OK"));
            JsonRoute("/api/PreferredPatron/{op}", (c, op, b) => Patron(st, c, op, b));
            JsonRoute("/api/SybevanOrder/{op}", (c, op, b) => OrderApi(st, op, b));
            JsonRoute("/api/payment/{op}", (c, op, b) => Payment(st, c, op, b));
            JsonRoute("/api/order/createOrderEncrypted", (c, op, b) => CreateOrder(st, b));
            JsonRoute("/CloverInteraction_Pay.aspx", (c, op, b) => CloverPay(st, b));
            FormRoute("/onlineOrderWebService.asmx/{op}", (op, f) => OrderService(st, op, f));
            FormRoute("/preferredPatronWebservice.asmx/{op}", (op, f) => PatronService(st, op, f));
            MapOutside(app, st);
        }

        static readonly string[] MemberOps = { "getmemberrewards", "getrewardshistory", "getmembertransactions", "getmemberoffers", "getmember", "updatemember",
            "changepassword", "deletemember", "associategiftcardtomember", "sendgiftcardtomember", "removemembergiftcard", "getmemberscards",
            "getmembermessages", "getmembermessagedetails", "updatemembermessage" };
        static readonly string[] ProfileKeys = { "firstName", "lastName", "email", "phoneCell", "subscribeEmail", "subscribeSMS", "birthday", "zipCode", "city" };

        static bool IsEmail(string s) => s != null && Regex.IsMatch(s, @"^[^@\s]+@[^@\s]+\.[^@\s]+$");

        /// <summary>memberAuth = base64 AES(login + ":" + secret), split on the first ':'.</summary>
        static (string login, string secret) Credentials(State st, string auth)
        {
            try
            {
                var plain = st.AesDecrypt(auth);
                var i = plain.IndexOf(':');
                return i > 0 ? (plain[..i], plain[(i + 1)..]) : (null, null);
            }
            catch (Exception) { return (null, null); }
        }

        static void Points(JsonObject m, int delta)
        {
            m["pointBalance"] = m["pointBalance"].Int() + delta;
            if (delta > 0) m["lifetimePoints"] = m["lifetimePoints"].Int() + delta;
        }

        /// <summary>The card goes to the member, or is held for the e-mail (claimed when that e-mail signs up).</summary>
        static void GiveCard(JsonObject card, JsonObject to, string email)
        {
            if (to != null) card["_owner"] = to["memberId"].Int();
            else card["_pendingEmail"] = email;
        }

        static JsonObject Owned(State st, string number, int memberId) => st.Card(number) is JsonObject k && k["_owner"]?.Int() == memberId ? k : null;

        static IEnumerable<JsonObject> Messages(State st, JsonObject m) => st.Arr("messages").OfType<JsonObject>()
            .Where(x => (x["_memberId"] == null || x["_memberId"].Int() == m["memberId"].Int()) &&
                        !(m["_suppressed"] as JsonArray ?? new JsonArray()).Any(s => s.Str() == x["id"].Str()));

        static JsonNode Patron(State st, HttpContext c, string op, JsonNode b)
        {
            switch (op)
            {
                case "authenticatemember":
                {
                    var (login, password) = Credentials(st, c.Q("memberAuth"));
                    var who = login == null ? null : st.MemberByLogin(login);
                    return who != null && who["_password"].Str() == password ? Ok(who["memberId"].Int()) : Fail("Invalid email or password");
                }
                case "creatememberv2": return CreateMember(st, b);
                case "sendmemberotp":
                {
                    var who = st.MemberByLogin(b["accountId"].Str());
                    if (who == null) return Fail("No account matches this email or phone number");
                    var code = Random("0123456789", 6);
                    who["_otp"] = code;
                    who["_otpUntil"] = DateTime.UtcNow.AddMinutes(15).Ticks;
                    Console.WriteLine($"[server stand-in] one-time code for {b["accountId"].Str()}: {code}");
                    return Ok();
                }
                case "authenticatememberotp":
                {
                    var (login, code) = Credentials(st, c.Q("memberAuth"));
                    var who = login == null ? null : st.MemberByLogin(login);
                    if (who == null || who["_otp"] == null || who["_otp"].Str() != code || (long)who["_otpUntil"].Dec() < DateTime.UtcNow.Ticks)
                        return Fail("The code is invalid or has expired");
                    if (string.IsNullOrEmpty(b["password"].Str())) return Fail("A new password is required");
                    who["_password"] = b["password"].Str();
                    who.Remove("_otp");
                    return Ok(who["memberId"].Int());
                }
                case "getgiftcardscatalog": return Ok(st.Arr("catalog"));
            }
            if (!MemberOps.Contains(op)) return null;
            int.TryParse(c.Q("memberId"), out var id);
            var m = st.Member(id);
            if (m == null) return Fail("Member not found");
            switch (op)
            {
                case "getmemberrewards":
                {
                    var r = Ok(st.Arr("tiers"));
                    r["pointBalance"] = m["pointBalance"].Int();
                    return r;
                }
                case "getrewardshistory": return Ok(List(st.Arr("redemptions").Where(x => x["_memberId"].Int() == id)));
                case "getmembertransactions": return Ok(List(st.Arr("txns").Where(x => x["_memberId"].Int() == id)));
                case "getmemberoffers": return Ok(List(st.Arr("offers").Where(x => x["_memberId"] == null || x["_memberId"].Int() == id)));
                case "getmember": return Ok(m);
                case "updatemember":
                {
                    var email = b["email"]?.Str()?.Trim();
                    if (email != null && !IsEmail(email)) return Fail("A valid email is required");
                    if (email != null && st.MemberByLogin(email) is JsonObject e && e != m) return Fail("A member with this email already exists");
                    var phone = State.Digits(b["phoneCell"]?.Str());
                    if (phone.Length == 10 && st.MemberByLogin(phone) is JsonObject p && p != m) return Fail("A member with this phone number already exists");
                    foreach (var key in ProfileKeys.Where(k => b[k] != null)) m[key] = b[key].DeepClone();
                    return Ok(m);
                }
                case "changepassword":
                    if (string.IsNullOrEmpty(b["password"].Str())) return Fail("A new password is required");
                    m["_password"] = b["password"].Str();
                    return Ok(m);
                case "deletemember":
                    m["_deleted"] = true;
                    m["active"] = false;
                    return Ok(m);
                case "associategiftcardtomember":
                {
                    var card = st.Card(c.Q("cardNumber"));
                    if (card == null) return Fail("Gift card not found");
                    if (card["_owner"] != null) return Fail(card["_owner"].Int() == id ? "This gift card is already in your wallet" : "This gift card belongs to another member");
                    if (card["pin"].Int() != b["pin"].Int()) return Fail("The PIN does not match this gift card");
                    card["_owner"] = id;
                    card.Remove("_pendingEmail");
                    return Ok();
                }
                case "sendgiftcardtomember":
                {
                    var card = Owned(st, c.Q("cardNumber"), id);
                    var email = b["email"].Str()?.Trim();
                    if (card == null) return Fail("Gift card not found");
                    if (!IsEmail(email)) return Fail("A valid email is required");
                    var to = st.MemberByLogin(email);
                    if (to == m) return Fail("You cannot send a gift card to yourself");
                    card.Remove("_owner");
                    GiveCard(card, to, email);
                    return Ok();
                }
                case "removemembergiftcard":
                {
                    var card = Owned(st, c.Q("cardNumber"), id);
                    if (card == null) return Fail("Gift card not found");
                    if (!int.TryParse(b["pin"].Str(), out var pin) || pin != card["pin"].Int()) return Fail("The PIN does not match this gift card");
                    card.Remove("_owner");
                    return Ok();
                }
                case "getmemberscards": return Ok(List(st.Arr("cards").Where(x => x["_owner"]?.Int() == id)));
                case "getmembermessages": return Ok(List(Messages(st, m)));
                case "getmembermessagedetails":
                    return Messages(st, m).FirstOrDefault(x => x["id"].Str() == c.Q("messageId")) is JsonObject msg ? Ok(msg) : Fail("Message not found");
                case "updatemembermessage":
                {
                    var messageId = c.Q("messageId");
                    if (!Messages(st, m).Any(x => x["id"].Str() == messageId)) return Fail("Message not found");
                    if (b["op"].Str() != "suppress") return Fail("Unsupported message operation");
                    (m["_suppressed"] as JsonArray ?? (JsonArray)(m["_suppressed"] = new JsonArray())).Add(messageId);
                    return Ok();
                }
            }
            return null;
        }

        static JsonNode CreateMember(State st, JsonNode b)
        {
            var email = b["email"].Str()?.Trim();
            var phone = State.Digits(b["phoneCell"].Str());
            var first = b["firstName"].Str()?.Trim() ?? "";
            var referral = b["referralCode"].Str();
            if (!IsEmail(email)) return Fail("A valid email is required");
            if (string.IsNullOrEmpty(b["password"].Str())) return Fail("A password is required");
            if (first.Length == 0) return Fail("A first name is required");
            if (st.MemberByLogin(email) != null) return Fail("A member with this email already exists");
            if (phone.Length == 10 && st.MemberByLogin(phone) != null) return Fail("A member with this phone number already exists");
            var members = st.Arr("members").OfType<JsonObject>().ToList();
            var referrer = string.IsNullOrEmpty(referral) ? null
                : members.FirstOrDefault(x => !x["_deleted"].Bool() && string.Equals(x["inviteCode"].Str(), referral, StringComparison.OrdinalIgnoreCase));
            if (!string.IsNullOrEmpty(referral) && referrer == null) return Fail("Unknown referral code");
            var id = members.Max(x => x["memberId"].Int()) + 1;
            var letters = new string(first.Where(char.IsLetter).ToArray()).ToUpperInvariant();
            var m = new JsonObject
            {
                ["memberId"] = id, ["cardNumber"] = $"70000{id}", ["firstName"] = first, ["lastName"] = b["lastName"].Str() ?? "", ["email"] = email,
                ["phoneCell"] = phone, ["zipCode"] = b["zipCode"].Str() ?? "", ["city"] = b["city"].Str() ?? "", ["birthday"] = b["birthday"].Int(),
                ["subscribeEmail"] = b["subscribeEmail"].Bool(), ["subscribeSMS"] = b["subscribeSMS"].Bool(), ["loyaltyMember"] = true, ["active"] = true,
                ["pointBalance"] = 0, ["lifetimePoints"] = 0, ["joinDate"] = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss"),
                ["inviteCode"] = (letters.Length > 3 ? letters[..3] : letters) + id, ["referralCode"] = referral ?? "", ["_password"] = b["password"].Str()
            };
            if (referrer != null) Points(referrer, st.Cfg("referralPoints", 50));
            st.Arr("members").Add(m);
            foreach (var card in st.Arr("cards").OfType<JsonObject>().Where(k => string.Equals(k["_pendingEmail"]?.Str(), email, StringComparison.OrdinalIgnoreCase)))
            {
                card.Remove("_pendingEmail");
                card["_owner"] = id;
            }
            return Ok(m);
        }
    }
}
