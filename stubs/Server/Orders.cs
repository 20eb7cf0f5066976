// Stand-in for the app's backends: orders, payments and the two form-in, XML-wrapped .asmx web services.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Http;
using static Server.Wire;

namespace Server
{
    public static partial class Routes
    {
        // An order placed now moves on one step per "statusStepSeconds": Pending, Accepted, Cooking, Ready, Completed.
        static readonly int[] Steps = { 0, 1, 8, 9, 10 };
        /// <summary>
        /// This stub only ever sets Placed, Accepted, Cooking, Ready and Completed (through Steps)
        /// and Canceled (through cancelorder); the other names are never reached.
        /// </summary>
        static readonly string[] StatusNames = { "Placed", "Accepted", "WaitingForCancellation", "Denied", "Canceled", "CancellationNotPass", "Refunded", "Finish", "Cooking", "Ready", "Completed" };

        static JsonObject Advance(State st, JsonObject o)
        {
            if (o["_placed"] == null) return o;
            // Status here follows the elapsed time since _placed alone; nothing done at a store
            // moves it on.
            var step = (int)((DateTime.UtcNow.Ticks - (long)o["_placed"].Dec()) / TimeSpan.TicksPerSecond / Math.Max(1, st.Cfg("statusStepSeconds", 30)));
            o["status"] = Steps[Math.Min(step, Steps.Length - 1)];
            if (step >= Steps.Length - 1) o.Remove("_placed");
            return o;
        }

        static JsonObject FindOrder(State st, string orderId, int? memberId)
        {
            var number = (orderId ?? "").Trim().TrimStart('#');
            var o = st.Arr("orders").OfType<JsonObject>().FirstOrDefault(x => x["transactionNumber"].Str() == number);
            return o != null && (memberId == null || o["_memberId"].Int() == memberId) ? Advance(st, o) : null;
        }

        static JsonArray History(State st, int memberId, int page, int size)
        {
            size = size > 0 ? size : 25;
            return List(st.Arr("orders").OfType<JsonObject>().Where(o => o["_memberId"].Int() == memberId).Select(o => Advance(st, o))
                .OrderByDescending(o => DateTime.Parse(o["created"].Str(), CultureInfo.InvariantCulture)).Skip((Math.Max(page, 1) - 1) * size).Take(size));
        }

        static JsonObject NotFound(string msg) { var r = Fail(msg); r["_status"] = 404; return r; }

        static JsonNode OrderApi(State st, string op, JsonNode b) => op switch
        {
            "getmemberhistorytrans" => History(st, b["memberID"].Int(), b["currentPage"].Int(), b["pageSize"].Int()),
            "gettransstatus" => FindOrder(st, b["orderID"].Str(), b["memberId"].Int()) ?? (JsonNode)NotFound("Order not found"),
            "getpromotions" => List(st.Arr("promos").Where(p => (p["_shops"] as JsonArray)?.Any(s => s.Int() == b["shopId"].Int()) != false &&
                DateTime.Parse(p["validFrom"].Str(), CultureInfo.InvariantCulture) <= DateTime.Now && DateTime.Parse(p["validTo"].Str(), CultureInfo.InvariantCulture) >= DateTime.Now)),
            _ => null
        };

        /// <summary>A one-shot charge against a token this server issued; returns an error text or null.</summary>
        static string Charge(State st, JsonNode charge, decimal maxDollars)
        {
            var cents = charge?["amount"].Int() ?? 0;
            // No card network is asked: a charge passes when the token exists, is unused and the
            // amount is within maxDollars, and all it does is mark the token as used.
            if (!st.Tokens.TryGetValue(charge?["source"].Str() ?? "", out var token) || token["_used"].Bool()) return "The payment was declined: unknown or used card token";
            if (cents <= 0 || cents > maxDollars * 100) return "The payment was declined: invalid amount";
            token["_used"] = true;
            return null;
        }

        static JsonObject NewCard(State st, int amount, string imageUrl)
        {
            var number = st.Arr("cards").Select(k => long.Parse(k["cardNumber"].Str())).DefaultIfEmpty(6000000000000000).Max() + 1;
            // The card exists only in this stub's state: its number is one more than the highest
            // stored, and its PIN is random.
            var card = new JsonObject
            {
                ["cardNumber"] = number.ToString(), ["pin"] = RandomNumberGenerator.GetInt32(1000, 10000), ["balance"] = (decimal)amount, ["balanceOnHold"] = 0m,
                ["imageUrl"] = imageUrl, ["type"] = "G", ["comment"] = "", ["purchaseDate"] = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss"), ["expDate"] = "",
                ["isActivated"] = true, ["isExpired"] = false
            };
            st.Arr("cards").Add(card);
            return card;
        }

        static JsonNode Payment(State st, HttpContext c, string op, JsonNode b)
        {
            int.TryParse(c.Q("memberId"), out var id);
            var m = st.Member(id);
            switch (op)
            {
                case "buygiftcard":
                {
                    if (m == null) return Fail("Member not found");
                    var g = b["giftCard"];
                    var item = st.Arr("catalog").FirstOrDefault(x => x["id"].Int() == (g?["catalogId"].Int() ?? -1));
                    if (item == null) return Fail("Unknown gift card design");
                    var amount = g["amount"].Int();
                    if (item["valueType"].Str() == "FIXED_VALUE" ? amount != item["faceValue"].Int() : amount < item["minValue"].Int() || amount > item["maxValue"].Int())
                        return Fail("This amount is not available for this gift card");
                    var isGift = string.Equals(c.Q("isGift"), "true", StringComparison.OrdinalIgnoreCase);
                    var email = g["recipientEmail"].Str()?.Trim();
                    if (isGift && !IsEmail(email)) return Fail("A valid recipient email is required");
                    if (Charge(st, b["cloverChargeModel"], amount) is string error) return Fail(error);
                    var card = NewCard(st, amount, item["imageUrl"].Str());
                    GiveCard(card, isGift ? st.MemberByLogin(email) : m, email);
                    return Ok();
                }
                case "addfunds":
                {
                    if (m == null) return Fail("Member not found");
                    var card = Owned(st, c.Q("cardNumber"), id);
                    var sale = b["fundsModel"]?["sale"].Int() ?? 0;
                    var saleId = b["fundsModel"]?["uniqueSaleID"].Str();
                    if (card == null) return Fail("Gift card not found");
                    if (string.IsNullOrEmpty(saleId)) return Fail("A unique sale id is required");
                    if (st.SaleIds.Contains(saleId)) return Ok(); // a repeat of a sale already done
                    if (sale <= 0) return Fail("The amount must be positive");
                    if (Charge(st, b["cloverChargeModel"], sale) is string error) return Fail(error);
                    card["balance"] = card["balance"].Dec() + sale;
                    st.SaleIds.Add(saleId);
                    return Ok();
                }
                case "validatecard":
                    return st.Tokens.ContainsKey(b["cardToken"].Str() ?? "") ? Ok() : Fail("The card could not be verified");
            }
            return null;
        }

        /// <summary>
        /// The card passes on the Luhn, NotExpired and CVV-length checks alone; no issuer approves
        /// it.
        /// </summary>
        static bool CardOk(string pan, string month, string year, string cvv) =>
            Luhn(pan) && NotExpired(month, year) && State.Digits(cvv).Length is 3 or 4;

        /// <summary>createOrderEncrypted: data = base64 AES(JSON of the app's OrderDto).</summary>
        static JsonNode CreateOrder(State st, JsonNode b)
        {
            JsonNode o;
            try { o = JsonNode.Parse(st.AesDecrypt(b["data"].Str() ?? "")); }
            catch (Exception) { return Fail("The order could not be read"); }
            var shop = st.Store(o["shop_id"].Int());
            if (shop == null) return Fail("Unknown store");
            if (shop["is_open"].Int() != 1 || shop["is_day_open"].Int() != 1) return Fail($"{shop["description"].Str()} is not taking orders");
            var memberId = o["member_info"]?["member_id"]?.Int() ?? 0;
            var m = memberId == 0 ? null : st.Member(memberId);
            if (memberId != 0 && m == null) return Fail("Member not found");
            if (o["article_list"] is not JsonArray lines || lines.Count == 0) return Fail("The order is empty");

            decimal subtotal = 0, tax = 0, discount = 0, tips = o["tips"].Dec();
            var points = 0;
            var redeemed = new List<JsonObject>();
            var articles = new JsonArray();
            var nowSeconds = DateTime.Now.TimeOfDay.TotalSeconds;
            foreach (var line in lines)
            {
                var a = st.Articles().FirstOrDefault(x => x["id"].Int() == line["article_id"].Int());
                var qty = line["qty"].Int();
                if (a == null || qty <= 0) return Fail("An item in the order is not on the menu");
                var name = a["description_en"].Str();
                if (a["invalid_start"].Int() >= 0 && nowSeconds >= a["invalid_start"].Int() && nowSeconds <= a["invalid_end"].Int()) return Fail($"{name} is sold out");
                if (line["price"].Dec() != a["price"].Dec()) return Fail($"The price of {name} has changed");
                decimal unit = a["price"].Dec(), lineTax = unit * qty * a["vat"].Dec() / 100;
                var toppings = new JsonArray();
                foreach (var t in line["toppings"] as JsonArray ?? new JsonArray())
                {
                    var top = st.Toppings().FirstOrDefault(x => x["topping_id"].Int() == t["article_id"].Int());
                    if (top == null || top["price"].Dec() != t["price"].Dec() || t["qty"].Int() <= 0) return Fail($"A topping on {name} is not on the menu");
                    unit += top["price"].Dec() * t["qty"].Int();
                    lineTax += top["price"].Dec() * t["qty"].Int() * qty * top["vat"].Dec() / 100;
                    toppings.Add(new JsonObject { ["code"] = top["topping_code"].Str(), ["description"] = top["topping_description"].Str(), ["price"] = top["price"].Dec(), ["qty"] = t["qty"].Int(), ["vat_percent"] = top["vat"].Dec() });
                }
                var discounts = new JsonArray();
                foreach (var r in (line["rewards"] as JsonArray ?? new JsonArray()).Concat(line["promotions"] as JsonArray ?? new JsonArray()))
                {
                    var key = r["key_id"].Str() ?? "";
                    var tier = st.Arr("tiers").OfType<JsonObject>().FirstOrDefault(x => x["key"].Str() == key);
                    var promo = st.Arr("promos").FirstOrDefault(p => "PROMOTION-" + p["id"].Str() == key);
                    if (tier == null && promo == null) return Fail("Unknown reward or promotion");
                    // Rewards carry the amount; promotions carry the promo's value (percent of one unit, or dollars).
                    var amount = tier != null ? r["discount_amount"].Dec() : r["discount_type"].Int() == 0 ? unit * r["discount_amount"].Dec() / 100 : r["discount_amount"].Dec();
                    if (tier != null) { points += tier["pointsRequired"].Int(); redeemed.Add(tier); }
                    discount += amount;
                    discounts.Add(new JsonObject { ["keyId"] = key, ["description"] = tier?["offerValue"].Str() ?? promo["description"].Str(), ["amount"] = amount });
                }
                subtotal += unit * qty;
                tax += lineTax;
                articles.Add(new JsonObject
                {
                    ["code"] = a["code"].Str(), ["description"] = name, ["price"] = a["price"].Dec(), ["quantity"] = qty, ["discounts"] = discounts, ["toppings"] = toppings,
                    ["comments"] = new JsonArray((line["comments"] as JsonArray ?? new JsonArray()).Select(x => (JsonNode)new JsonObject { ["code"] = x["comment_id"].Int(), ["description"] = x["description"].Str() }).ToArray())
                });
            }
            foreach (var r in o["promotions"] as JsonArray ?? new JsonArray())
            {
                if (!st.Arr("promos").Any(p => "PROMOTION-" + p["id"].Str() == r["key_id"].Str())) return Fail("Unknown promotion");
                discount += r["discount_type"].Int() == 0 ? subtotal * r["discount_amount"].Dec() / 100 : r["discount_amount"].Dec();
            }
            // The app's total (cents) includes its own promo maths; it must lie between the menu
            // price less every discount and the full menu price with tax and tip.
            var total = o["total"].Dec() / 100;
            if (tips < 0 || total < subtotal - discount + tips - 0.05m || total > subtotal + tax + tips + 0.05m) return Fail("The order total does not match the menu prices");
            if (points > 0 && (m == null || m["pointBalance"].Int() < points)) return Fail("Not enough points for the selected rewards");

            var remaining = total;
            var payments = new JsonArray();
            var charges = new List<(JsonObject card, decimal amount)>();
            foreach (var g in o["gift_card_payments"] as JsonArray ?? new JsonArray())
            {
                var card = m == null ? null : Owned(st, g["card_number"].Str(), memberId);
                if (card == null) return Fail("Gift card not found");
                var take = Math.Min(card["balance"].Dec() - card["balanceOnHold"].Dec(), remaining);
                if (take > 0) { charges.Add((card, take)); remaining -= take; }
            }
            var pan = State.Digits(o["credit_card"]?["number"].Str());
            var expiry = State.Digits(o["credit_card"]?["expireDate"].Str());
            if (remaining > 0 && o["credit_card"] == null) return Fail("The gift card balance is not enough for this order");
            if (remaining > 0 && (expiry.Length != 4 || !CardOk(pan, expiry[..2], expiry[2..], o["credit_card"]["cvv"].Str()))) return Fail("The credit card was declined");

            var number = (st.Arr("orders").Select(x => x["transactionNumber"].Int()).DefaultIfEmpty(100000).Max() + 1).ToString();
            foreach (var (card, amount) in charges)
            {
                card["balance"] = card["balance"].Dec() - amount;
                payments.Add(new JsonObject { ["cardNumber"] = card["cardNumber"].Str(), ["amount"] = amount, ["cardType"] = "gift card" });
            }
            if (remaining > 0) payments.Add(new JsonObject { ["cardNumber"] = new string('*', pan.Length - 4) + pan[^4..], ["amount"] = remaining, ["cardType"] = "credit card" });
            var earned = m == null ? 0 : PointsFor(st, total);
            if (m != null)
            {
                Points(m, earned - points);
                foreach (var tier in redeemed)
                    st.Arr("redemptions").Add(new JsonObject { ["tranDate"] = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss"), ["alias"] = tier["key"].Str(), ["qtyRedeemed"] = 1, ["offerValue"] = tier["offerValue"].Str(), ["pointsRedeemed"] = tier["pointsRequired"].Int(), ["_memberId"] = memberId });
                AddTxn(st, memberId, shop["description"].Str(), total, earned);
            }
            st.Arr("orders").Add(new JsonObject
            {
                ["id"] = number, ["orderId"] = number, ["transactionNumber"] = number, ["shopCode"] = shop["shop_id"].Int(), ["shopDescription"] = shop["description"].Str(),
                ["status"] = 0, ["total"] = o["total"].Dec(), ["tip"] = tips, ["tax"] = Math.Round(Math.Clamp(total - tips - (subtotal - discount), 0, tax), 2),
                ["cardNumber"] = payments.Count > 0 ? payments[0]["cardNumber"].Str() : "", ["articles"] = articles, ["toppings"] = new JsonArray(),
                ["created"] = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss"), ["pickupTime"] = o["customer_pick_time"].Str() ?? "", ["payments"] = payments, ["discounts"] = "",
                ["_memberId"] = memberId, ["_placed"] = DateTime.UtcNow.Ticks, ["_points"] = points, ["_earned"] = earned,
                ["_charges"] = new JsonArray(charges.Select(x => (JsonNode)new JsonObject { ["card"] = x.card["cardNumber"].Str(), ["amount"] = x.amount }).ToArray())
            });
            // This console line is the only notice of the order; nothing is sent to a store.
            Console.WriteLine($"[server stand-in] order {number} placed at {shop["description"].Str()} for {Money(total)}");
            return Ok(number);
        }

        static int PointsFor(State st, decimal total) => (int)Math.Floor(total) * st.Cfg("pointsPerDollar", 1);

        static void AddTxn(State st, int memberId, string location, decimal total, int earned) =>
            st.Arr("txns").Add(new JsonObject
            {
                ["transactionID"] = st.Arr("txns").Select(x => x["transactionID"].Int()).DefaultIfEmpty(0).Max() + 1, ["transactionDateTimeLong"] = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss"),
                ["transactionType"] = "Purchase", ["locationName"] = location, ["salesTotal"] = (long)Math.Round(total), ["pointsEarned"] = earned, ["_memberId"] = memberId
            });

        /// <summary>
        /// The charge object comes from local checks alone: id and ref_num are random, and no money
        /// moves.
        /// </summary>
        static JsonNode CloverPay(State st, JsonNode b)
        {
            var card = b["card"];
            var trans = b["trans"];
            var ok = st.Store(b["shopid"].Int()) != null && trans?["amount"].Int() > 0 &&
                     CardOk(State.Digits(card?["number"].Str()), card?["exp_month"].Str(), card?["exp_year"].Str(), card?["cvv"].Str());
            return new JsonObject
            {
                ["amount"] = ok ? trans["amount"].Int() : 0, ["amount_refunded"] = 0, ["created"] = ok ? DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() : 0,
                ["currency"] = trans?["currency"].Str() ?? "usd", ["ecomind"] = trans?["ecomind"].Str() ?? "ecom", ["id"] = ok ? "chg_" + Random("ABCDEFGHJKMNPQRSTVWXYZ0123456789", 13) : "",
                ["paid"] = ok, ["ref_num"] = ok ? RandomNumberGenerator.GetInt32(100000, 999999) : 0, ["status"] = ok ? "succeeded" : "failed",
                ["tax_amount"] = trans?["tax_amount"].Int() ?? 0, ["tip_amount"] = trans?["tip_amount"].Int() ?? 0
            };
        }

        static double Miles(double lat1, double lon1, double lat2, double lon2)
        {
            double R(double d) => d * Math.PI / 180;
            var h = Math.Pow(Math.Sin(R(lat2 - lat1) / 2), 2) + Math.Cos(R(lat1)) * Math.Cos(R(lat2)) * Math.Pow(Math.Sin(R(lon2 - lon1) / 2), 2);
            return 3958.8 * 2 * Math.Asin(Math.Sqrt(h));
        }

        static JsonNode OrderService(State st, string op, Func<string, string> F)
        {
            long.TryParse(F("shopID"), out var shopId);
            var shop = st.Store(shopId);
            switch (op)
            {
                case "getshop":
                {
                    double.TryParse(F("latitude"), NumberStyles.Float, CultureInfo.InvariantCulture, out var lat);
                    double.TryParse(F("longitude"), NumberStyles.Float, CultureInfo.InvariantCulture, out var lon);
                    int.TryParse(F("mile"), out var mile);
                    var all = (lat == 0 && lon == 0) || mile <= 0; // background fetch and claim-points want every store
                    var stores = st.Arr("stores").Select(n => n.DeepClone()).OfType<JsonObject>().ToList();
                    foreach (var s in stores) s["distance"] = Math.Round(Miles(lat, lon, (double)s["latitude"].Dec(), (double)s["longitude"].Dec()), 2);
                    return AsmxOk(new JsonArray(stores.Where(s => all || (double)s["distance"].Dec() <= mile).OrderBy(s => s["distance"].Dec()).ToArray<JsonNode>()));
                }
                case "getarticlegroups": return shop == null ? AsmxFail("Unknown shop") : AsmxOk(st.S["articleGroups"]);
                case "getonlineorderproduction":
                    if (shop == null) return AsmxFail("Unknown shop");
                    if (F("pricelevelID") != "" && F("pricelevelID") != shop["ol_priceLevel_id"].Str()) return AsmxFail("Unknown price level");
                    return AsmxOk(st.S["menu"]);
                case "getshoptips": return shop == null ? AsmxFail("Unknown shop") : AsmxOk(new JsonArray(st.Arr("tips").Select(t => (JsonNode)new JsonObject { ["amount"] = t.Int() }).ToArray()));
                case "getproducttime":
                {
                    if (shop == null) return AsmxFail("Unknown shop");
                    JsonArray items;
                    try { items = JsonNode.Parse(F("data"))?["data"] as JsonArray; }
                    catch (Exception) { items = null; }
                    if (items == null || items.Any(i => i["qty"].Int() <= 0 || !st.Articles().Any(a => a["id"].Int() == i["id"].Int()))) return AsmxFail("Unknown items");
                    return AsmxOk(Math.Min(st.Cfg("prepBaseSeconds", 300) + st.Cfg("prepItemSeconds", 60) * items.Sum(i => i["qty"].Int()), 1200));
                }
                case "gettransstatus":
                {
                    var o = FindOrder(st, F("orderID"), null);
                    if (o == null) return AsmxFail("Order not found");
                    return AsmxOk(new JsonArray(new JsonObject
                    {
                        ["current_status"] = StatusNames[o["status"].Int()], ["customer_pick_time"] = o["pickupTime"].Str(), ["deny_reason"] = "",
                        ["order_id"] = o["orderId"].Str(), ["shop_id"] = o["shopCode"].Int(), ["till_id"] = 1, ["trans_num"] = o["transactionNumber"].Str()
                    }));
                }
                case "cancelorder":
                {
                    var o = FindOrder(st, F("orderID"), null);
                    if (o == null) return AsmxFail("Order not found");
                    if (o["status"].Int() != 0) return AsmxFail("The order is already being prepared and can no longer be cancelled");
                    foreach (var charge in o["_charges"] as JsonArray ?? new JsonArray())
                        if (st.Card(charge["card"].Str()) is JsonObject card) card["balance"] = card["balance"].Dec() + charge["amount"].Dec();
                    if (st.Member(o["_memberId"].Int()) is JsonObject m) Points(m, o["_points"].Int() - o["_earned"].Int());
                    o["status"] = 4;
                    o.Remove("_placed");
                    return AsmxOk("ok");
                }
            }
            return null;
        }

        static JsonNode PatronService(State st, string op, Func<string, string> F)
        {
            switch (op)
            {
                case "getrewardinformation":
                {
                    JsonNode data;
                    try { data = JsonNode.Parse(F("data")); }
                    catch (Exception) { return AsmxFail("Invalid data"); }
                    var keys = (data?["reward_list"] as JsonArray ?? new JsonArray()).Select(r => r["key_id"].Str()).ToHashSet();
                    var tiers = st.Arr("tiers").Where(t => keys.Contains(t["key"].Str()) && !string.IsNullOrEmpty(t["productId"].Str())).ToList();
                    return AsmxOk(new JsonArray((data?["item_list"] as JsonArray ?? new JsonArray()).SelectMany(item =>
                        tiers.Where(t => t["productId"].Str() == item.Str()).Select(t => (JsonNode)new JsonObject { ["article_id"] = item.Int(), ["key_id"] = t["key"].Str(), ["is_reward"] = 1 })).ToArray()));
                }
                case "reuploadpoints":
                {
                    // A till receipt: points once per shop/till/transaction.
                    var m = st.Member(int.TryParse(F("MemberId"), out var id) ? id : 0);
                    var shop = st.Store(long.TryParse(F("shopId"), out var s) ? s : -1);
                    var claim = $"{F("shopId")}/{F("tillId").Trim()}/{F("transactionNumber").Trim()}";
                    if (m == null || shop == null || F("tillId").Trim() == "" || F("transactionNumber").Trim() == "") return AsmxFail("Missing member, store, till or transaction");
                    if (!decimal.TryParse(F("totalAmount").Trim('$', ' '), NumberStyles.Float, CultureInfo.InvariantCulture, out var total) || total <= 0) return AsmxFail("Invalid amount");
                    if (!st.Claims.Add(claim)) return AsmxFail("This receipt was already claimed");
                    var earned = PointsFor(st, total);
                    Points(m, earned);
                    AddTxn(st, id, shop["description"].Str(), total, earned);
                    return AsmxOk(0);
                }
            }
            return null;
        }
    }
}
