/*
 * Tests ordering from the menu to the server: customising drinks, promos, bag edits and limits,
 * checkout checks, guest payment, favourites, rewards and pickup tracking. UI tests start from
 * AppSession.AtTheMenu, either as a guest or with seed edits. They check the placed order through
 * NewestOrder, which takes the highest transaction number. The nested Rules class runs in-process
 * with the blank container and checks pickup slots, promo discounts and reward pricing on the
 * models directly.
 */
using System;
using System.Linq;
using System.Reflection;
using Infrastructure.Enums;
using Infrastructure.Models.UI;
using Infrastructure.Models.UI.Products;
using Infrastructure.Models.UI.Rewards;
using Infrastructure.Utils.Extensions;
using Prism.Ioc;
using System.Text.Json.Nodes;
using Xunit;

namespace ElmeLor.Tests
{
	public class OrderingTests
	{
		/// <summary>A member's newest order: the server numbers orders in sequence, whatever the hour they are placed at.</summary>
		static JsonObject NewestOrder(AppSession app, int memberId) => app.Orders(memberId).MaxBy(o => int.Parse(o["transactionNumber"].ToString())).AsObject();

		[Fact]
		public void MemberOrdersForPickupAndTheServerHoldsItemsTotalAndPayment()
		{
			// A promotion sent without an activation mode leaves the others listed.
			using var app = AppSession.AtTheMenu(editSeed: seed => seed["promos"][1].AsObject().Remove("activationMode"));
			Assert.Contains("10% off orders over $10\n(Got it)", app.Do("tap 10% off orders over $10"));
			// Boba is added on the second visit to Toppings, and the screen after that tap shows
			// it at 1.
			app.Do("tap Got it", "tap Milk Tea", "tap Jasmine Tea", "tap Hot", "tap Toppings", "tap +", "tap +", "tap +", "tap Cold", "tap Hot", "tap Toppings");
			Assert.Contains("Boba\n(-)\n1\n", app.Do("tap +"));
			app.Do("tap -", "tap Toppings", "tap Medium", "tap 50% Ice", "tap Toppings", "tap +", "tap +");
			// Boba stops at 3: the plus button is disabled at that count.
			Assert.Contains("Boba\n(-)\n3\n(+, disabled)", app.Do("tap +"));
			// The server later records this line with quantity 2 and 3 Boba.
			app.Do("tap Toppings", "tap +", "tap Add to bag", "tap Pickup store");
			Assert.Contains("+ Boba  x3", app.Screen);
			// Other with 1 typed sets a $1 tip, and Use picks the member's gift card, which the
			// server records as a gift card payment.
			app.Do("tap Checkout", "tap Other", "type 0.00 = 1", "tap Set tip", "tap Select payment method", "tap Use", "tap Save");
			// The total is the line after "Total" on the checkout screen, in dollars.
			var total = app.Screen.Split('\n').SkipWhile(line => line != "Total").ElementAt(1);
			app.Do("tap Submit", "tap Submit");
			app.WaitFor("Pickup confirmation");
			var order = NewestOrder(app, 1001);
			var line = order["articles"][0];
			Assert.Equal(("32", 2, 3, "50% Ice"), (line["code"].ToString(), (int)line["quantity"], (int)line["toppings"][0]["qty"], line["comments"][0]["description"].ToString()));
			// The server stores the total in cents, so 12.34 on screen must arrive as 1234, while
			// the payment amount stays in dollars.
			Assert.Equal(decimal.Parse(total) * 100, (decimal)order["total"]);
			Assert.Equal(("gift card", decimal.Parse(total)), (order["payments"][0]["cardType"].ToString(), (decimal)order["payments"][0]["amount"]));
		}

		[Fact]
		public void AGuestPaysWithATypedCardAndTracksTheOrderAsTheStoreMovesIt()
		{
			// The true argument makes the session a guest, and statusStepSeconds sets how quickly
			// the server moves the order through its statuses.
			using var app = AppSession.AtTheMenu(true, seed => seed["statusStepSeconds"] = 6);
			app.Do("tap Snacks", "tap Waffle", "tap Add to bag", "tap Pickup store", "tap Checkout", "type Name = Sam Guest", "type Phone number = 5550001111", "tap 10%");
			app.Do("tap Select payment method");
			app.EnterCard("4111111111111111", "1230");
			app.Do("tap Submit", "tap Submit");
			Assert.Contains("Pending", app.WaitFor("Pickup confirmation"));
			// While the test waits, the order moves from Pending to Accepted and shows its order
			// number.
			Assert.Contains("Order number 1", app.WaitFor("Accepted"));
			Assert.Contains("-- mail: orders@example.com", app.Do("tap orders@example.com"));
		}

		[Fact]
		public void AFavouriteProductShowsInTheMenuFavourites()
		{
			using var app = AppSession.AtTheMenu();
			app.Do("tap Fruit Tea", "tap Mango Tea");
			Assert.Contains("(image ic_lemon)", app.Do("tap ic_empty_lemon"));
			Assert.Contains("Favorites\nMango Tea", app.Do("back", "tab Favorites"));
		}

		[Fact]
		public void AGuestIsAskedToSignUpInsteadOfKeepingAFavourite()
		{
			using var app = AppSession.AtTheMenu(true);
			app.Do("tap Fruit Tea", "tap Mango Tea");
			Assert.Contains("Create an account", app.Do("tap ic_empty_lemon"));
			Assert.Contains("(image ic_empty_lemon)", app.Do("back"));
		}

		[Fact]
		public void OneBuyOneFreePageOpensByNameWithItsBag()
		{
			using var app = new AppSession();
			app.SignIn();
			Assert.Contains("First group", app.Do("open OneBuyOneFreePage"));
			Assert.Contains("-- alert: Information | Your bag is empty.", app.Do("tap Pickup store"));
		}

		[Fact]
		public void TheBagTakesEditsAndRemovalsAndStopsAtTheMaximumOrderSize()
		{
			using var app = AppSession.AtTheMenu();
			app.Do("tap Snacks", "tap Waffle", "tap Add to bag", "tap Fruit Tea", "tap Mango Tea", "tap Add to bag", "tap Pickup store", "tap Edit", "tap +", "tap Add to bag");
			// After Edit and +, the waffle shows $6.00 and x 2.
			Assert.Contains("Waffle\n  $6.00\n  x 2", app.Screen);
			Assert.DoesNotContain("Waffle", app.Do("tap Remove"));
			// Seasonal Tea offers no Add to bag.
			Assert.DoesNotContain("Add to bag", app.Do("tap View menu", "tap Seasonal Tea"));
			app.Do("tap Mango Tea");
			// Nine more taps raise Mango Tea's quantity until adding it brings up the store's
			// order-limit message.
			for (var i = 0; i < 9; i++)
				app.Do("tap +");
			Assert.Contains("The store has too many orders right now.", app.Do("tap Add to bag"));
		}

		[Fact]
		public void CheckoutHoldsBackAnOrderWithoutATipAValidPhoneOrEnoughOnTheGiftCard()
		{
			// A gift card balance of 3 is too little for the waffle order.
			using var app = AppSession.AtTheMenu(editSeed: seed => seed["cards"][0]["balance"] = 3);
			app.Do("tap Snacks", "tap Waffle", "tap Add to bag", "tap Pickup store", "tap Checkout", "type Phone number = 555");
			app.Do("tap Select payment method", "tap Use", "tap Save");
			Assert.Contains("Insufficient balance for this order\n(Select payment method)", app.Screen);
			app.Do("tap Submit");
			Assert.Contains("Tip is invalid", app.Screen);
			Assert.Contains("Please enter a valid phone number", app.Screen);
			// Even with a valid phone and a 10% tip, the submit shows no confirmation.
			Assert.DoesNotContain("Please confirm", app.Do("type Phone number = 5551234567", "tap 10%", "tap Submit"));
		}

		[Fact]
		public void ARewardInTheBagMakesTheItemFreeAndReachesTheServer()
		{
			using var app = AppSession.AtTheMenu();
			app.Do("tap Milk Tea", "tap Classic Milk Tea", "tap Add to bag", "tap Pickup store");
			// Use 100 spends 100 points on the milk tea, which brings the checkout to $0.00.
			Assert.Contains("Checkout - $0.00", app.Do("tap Use 100"));
			app.Do("tap Checkout", "tap 10%", "tap Select payment method", "tap Use", "tap Save", "tap Submit", "tap Submit");
			app.WaitFor("Pickup confirmation");
			// The reward reaches the server as a discount on the first article, with key
			// REWARD-100.
			Assert.Equal("REWARD-100", NewestOrder(app, 1001)["articles"][0]["discounts"][0]["keyId"].ToString());
		}

		[Collection(InProcess.Name)]
		public class Rules
		{
			/// <summary>
			/// Each test starts with translations resolving to their keys.
			/// </summary>
			public Rules() => InProcess.UseBlankContainer();

			[Theory]
			[InlineData(600, 75, 3)]
			[InlineData(600, 9, 0)]
			public void PickupSlotsRunEveryHalfHourFromTheReadyTimeToTheLastSlot(int prepSeconds, int minutesToLastSlot, int slots)
			{
				// 600 seconds is 10 minutes of preparation. With the last slot 75 minutes away,
				// half-hour steps give 3 slots. At 9 minutes away the last slot comes before the
				// ready time, so there are none.
				Assert.Equal(slots, prepSeconds.GetTimeRangeList(DateTime.Now.AddMinutes(minutesToLastSlot), false, 30).Count());
			}

			[Theory]
			[InlineData(PromoDiscountTypeEnum.Percentage, 10, 0, 20, 18)]
			[InlineData(PromoDiscountTypeEnum.Percentage, 50, 4, 20, 16)]
			[InlineData(PromoDiscountTypeEnum.Value, 5, 0, 3, 0)]
			public void APromoTakesItsDiscountUpToItsCapAndNeverBelowZero(PromoDiscountTypeEnum type, int value, int cap, int price, int after)
			{
				var promo = new PromoViewModel { DiscountType = type, DiscountValue = value, MaxPromotionAmount = cap };
				// With cap 0, 10% off 20 gives 18. 50% off 20 is 10, but the cap of 4 gives 16. 5
				// off 3 stops at 0.
				Assert.Equal(after, promo.GetPriceWithPromoDiscount(price));
			}

			[Theory]
			[InlineData(100, 0, 1.00)]
			[InlineData(0, 2, 6.00)]
			public void ARewardTakesItsDiscountOffEachItemButNotOffTheToppings(int percent, int dollars, decimal subtotal)
			{
				// Two items at 4.50 each, plus 1 of toppings.
				var item = new BagItemViewModel(new ProductViewModel { Price = 4.5m, Quantity = 2, ToppingsSubtotal = 1 });
				item.AddReward(new RewardViewModel { PercentDiscount = percent, DollarDiscount = dollars, PointsRequired = 100 });
				item.SetIsRewarAvailable(true);
				item.ApplyRewardState();
				// 100% off leaves only the toppings, 1.00. 2 off each gives (4.50 − 2) × 2 + 1 =
				// 6.00. The points are 100 per item, 200 for two.
				Assert.Equal((subtotal, 200m, "free"), (item.Subtotal, item.PointsRequired, item.DiscountText));
			}
		}
	}
}
