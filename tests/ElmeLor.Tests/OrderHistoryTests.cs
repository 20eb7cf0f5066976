/*
 * Checks the online order history: paging, details, cancelling, repeating and how payments are
 * shown. OpenHistory signs in and waits for the first seeded order before a test acts. ServerOrder
 * reads an order back through AppSession.Orders, so each result is checked on the server.
 */
using System.Linq;
using System.Text.Json.Nodes;
using Xunit;

namespace ElmeLor.Tests
{
	public class OrderHistoryTests
	{
		static void OpenHistory(AppSession app)
		{
			app.SignIn();
			app.Do("tab More", "tap Online orders");
			// Waiting for #100001 makes sure the first page has loaded before the screen is read.
			app.WaitFor("#100001");
		}

		// The demo member's order as the server holds it, read through its own API.
		static JsonNode ServerOrder(AppSession app, string number) => app.Orders(1001).FirstOrDefault(o => o["transactionNumber"].ToString() == number);

		[Fact]
		public void HistoryLoadsItsNextPageOnScrollAndOpensAnOrdersDetails()
		{
			using var app = new AppSession(seed =>
			{
				var orders = seed["orders"].AsArray();
				// An order the server holds without payments is listed all the same.
				orders[0].AsObject().Remove("payments");
				// Twenty-five copies of the first order, numbered 200000 to 200024, overflow the
				// first page, so #200024 appears only after a scroll.
				for (var i = 0; i < 25; i++)
				{
					var copy = orders[0].DeepClone();
					copy["transactionNumber"] = (200000 + i).ToString();
					orders.Add(copy);
				}
			});
			OpenHistory(app);
			Assert.DoesNotContain("#200024", app.Screen);
			Assert.Contains("#200024", app.Do("scroll"));
			app.Do("tap #100002");
			Assert.Contains("Taro Milk Tea", app.WaitFor("(Cancel order)"));
			Assert.Contains("$11.98", app.Screen);
		}

		[Fact]
		public void APlacedOrderIsCancelledWithAReason()
		{
			using var app = new AppSession();
			OpenHistory(app);
			Assert.Contains("Enter a valid reason", app.Do("tap #100002", "tap Cancel order", "tap Confirm"));
			var screen = app.Do("type Reason = Changed my mind", "tap Confirm");
			Assert.Contains("toast: Order cancelled", screen);
			Assert.Contains("- Canceled", screen);
			// After the cancel, the server holds status 4 for the order.
			Assert.Equal(4, ServerOrder(app, "100002")["status"].GetValue<int>());
		}

		[Fact]
		public void AnOrderNoLongerPlacedIsNotCancelled()
		{
			using var app = new AppSession();
			OpenHistory(app);
			app.Do("tap #100001", "tap Cancel order", "type Reason = Too late", "tap Confirm");
			Assert.Contains("cannot be cancelled", app.Screen);
			// The status stays 10, so no cancel reached the server.
			Assert.Equal(10, ServerOrder(app, "100001")["status"].GetValue<int>());
		}

		// History rows carry only a card number: the repeat charge cannot be built, so no order is placed.
		[Fact]
		public void RepeatingAnOrderConfirmsItsStoreAndPlacesNoOrderWithoutCardDetails()
		{
			using var app = new AppSession();
			OpenHistory(app);
			Assert.Contains("Please confirm the store information", app.Do("tap #100001", "tap Repeat order"));
			Assert.Contains("(Repeat order)", app.Do("tap Submit"));
			// No order numbered 100003 exists on the server after the submit.
			Assert.Null(ServerOrder(app, "100003"));
		}

		[Fact]
		public void HistoryShowsTheTotalFromCentsAndOnlyGiftCardPaymentsUnderGiftCards()
		{
			using var app = new AppSession(seed => seed["orders"][0]["payments"] = JsonNode.Parse(
				@"[{""cardNumber"":""************1111"",""amount"":2,""cardType"":""credit card""},{""cardNumber"":""6000000000000001"",""amount"":2.9,""cardType"":""gift card""}]"));
			OpenHistory(app);
			var details = app.Do("tap #100001");
			// Only the gift card payment, shown by its last four digits 0001, is listed under Gift
			// cards, and the credit card ending 1111 appears nowhere.
			Assert.Contains("Gift cards\n*0001\n$2.90\n", details);
			Assert.DoesNotContain("1111", details);
			// The two seeded payments come to 2 + 2.90 = 4.90, the total shown.
			Assert.Contains("Total\n$4.90", details);
		}
	}
}
