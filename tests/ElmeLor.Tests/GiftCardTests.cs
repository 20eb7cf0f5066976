/*
 * Drives the app through AppSession to check member gift cards end to end: showing, adding,
 * buying, topping up, sending, deleting and choosing the primary card. Each test signs in a fresh
 * session and acts through Do with text commands such as tap, type, answer and swipe. It checks
 * the screen text that comes back, and Cards then reads the member's cards from the server to
 * confirm the result where it is stored. OnMyCards is the usual starting point.
 */
using Xunit;

namespace ElmeLor.Tests
{
	public class GiftCardTests
	{
		// The member's gift cards as the server holds them.
		static string Cards(AppSession app, int memberId = 1001) => app.Patron("GetMembersCards", memberId).ToJsonString();

		/// <summary>
		/// Leaves a signed-in member on the Scan &amp; pay card list.
		/// </summary>
		static AppSession OnMyCards()
		{
			var app = new AppSession();
			app.SignIn();
			app.Do("tab Scan", "tap Scan & pay");
			return app;
		}

		[Fact]
		public void MyCardShowsBalanceAndBarcodeAndThePrimaryOneComesFirstAfterARestart()
		{
			using var app = OnMyCards();
			Assert.Contains("Number: 6000000000000001 PIN: 1234", app.Screen);
			Assert.Contains("$50.00", app.Screen);
			Assert.Contains("barcode 6000000000000001", app.Screen);
			// Make primary here marks 6000000000000003, the card reached by the swipe. The restart
			// checks that the choice survives.
			app.Do("swipe left", "tap Manage", "answer Make primary");
			app.Restart();
			Assert.Contains("Number: 6000000000000003 PIN: 5678\n  Primary", app.Do("tab Scan", "tap Scan & pay"));
		}

		[Fact]
		public void ExistingCardIsAddedByNumberAndPin()
		{
			using var app = OnMyCards();
			// The number is first sent without a PIN, so the PIN-required error shows before the
			// wrong PIN 1111 and the right PIN 4321 are tried.
			app.Do("tap ic_add_circle", "tap Add existing", "type Card number = 6000000000000002", "tap Add existing gift card");
			Assert.Contains("PIN code is required", app.Screen);
			Assert.Contains("The PIN does not match this gift card", app.Do("type Card PIN code = 1111", "tap Add existing gift card"));
			Assert.Contains("Gift card has been added successfully", app.Do("answer OK", "type Card PIN code = 4321", "tap Add existing gift card"));
			Assert.Contains("6000000000000002", Cards(app));
		}

		[Fact]
		public void CardIsBoughtForMeAndAsAGift()
		{
			using var app = new AppSession();
			app.SignIn();
			app.Do("tab Gift", "tap thanks.png", "tap Select payment method");
			app.AddCard("4111111111111111");
			// This first $20 card is for the member. The second purchase below is sent to another
			// member, whose card lands under member 1002.
			app.Do("tap Save", "pick $ = 20", "tap Buy gift card", "answer Yes");
			Assert.Contains("Gift card has been purchased successfully", app.WaitFor("alert:"));
			app.Do("answer OK", "tap bday.png", "tap Gift card", "type Recipient name = Bob", "type Recipient email = bob@", "tap Buy gift card");
			Assert.Contains("Enter a valid email address", app.Screen);
			app.Do("type Recipient email = friend@example.com", "tap Buy gift card", "answer Yes");
			Assert.Contains("Gift card has been purchased and sent successfully", app.WaitFor("alert:"));
			Assert.Contains("6000000000000004", Cards(app));
			Assert.Contains("6000000000000005", Cards(app, 1002));
		}

		[Fact]
		public void FundsAreAddedWithAPaymentCardChosenOnTheWay()
		{
			using var app = OnMyCards();
			app.Do("tap Add funds", "tap Select payment method");
			app.AddCard("4111111111111111");
			Assert.Contains("*1111", app.Do("tap Save"));
			// The $100 top-up costs $90.00, the same 10% the gift catalog takes off. The balance
			// still rises by the full 100, from 50 to 150.
			Assert.Contains("$90.00", app.Do("pick Amount = $100.00"));
			app.Do("tap Add funds", "answer Yes");
			Assert.DoesNotContain("Add money to your ElmeLor card", app.WaitFor("$150.00"));
			Assert.Contains("\"balance\":150", Cards(app));
		}

		[Fact]
		public void CardIsSentToAnotherMemberByEmail()
		{
			using var app = OnMyCards();
			app.Do("tap Manage", "answer Send as gift", "type Email = bob@", "tap Submit");
			Assert.Contains("Enter a valid email address", app.Screen);
			Assert.Contains("Gift card has been sent", app.Do("type Email = friend@example.com", "tap Submit"));
			Assert.DoesNotContain("6000000000000001", Cards(app));
			Assert.Contains("6000000000000001", Cards(app, 1002));
		}

		[Fact]
		public void EmptyCardIsRemovedAfterConfirming()
		{
			using var app = OnMyCards();
			// The first Delete asks for confirmation, and the second confirms it.
			Assert.Contains("Do you want to delete this gift card?", app.Do("swipe left", "tap Manage", "answer Delete"));
			Assert.Contains("Gift card deleted", app.Do("answer Delete"));
			Assert.DoesNotContain("6000000000000003", app.Screen);
			Assert.DoesNotContain("6000000000000003", Cards(app));
		}

		[Theory]
		[InlineData("bday.png", "25", "$22.50")]
		[InlineData("thanks.png", "100", "$90.00")]
		public void GiftAmountsComeFromTheCatalogWithTheSettingsDiscount(string design, string amount, string total)
		{
			using var app = new AppSession();
			app.SignIn();
			// Both designs take 10% off: 25 becomes 22.50 and 100 becomes 90.00.
			Assert.Contains("Total\n" + total, app.Do("tab Gift", $"tap {design}", $"pick $ = {amount}"));
		}

		[Fact]
		public void FirstCardBecomesPrimaryWhenThePrimaryOneIsGone()
		{
			using var app = OnMyCards();
			// Card 0003 is made primary and then deleted, so after the restart the first card,
			// 0001, carries Primary again.
			app.Do("swipe left", "tap Manage", "answer Make primary", "tap Manage", "answer Delete", "answer Delete");
			app.Restart();
			Assert.Contains("Number: 6000000000000001 PIN: 1234\n  Primary", app.Do("tab Scan", "tap Scan & pay"));
		}
	}
}
