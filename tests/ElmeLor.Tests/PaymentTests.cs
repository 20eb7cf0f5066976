/*
 * Tests payment cards in the app: saving cards and choosing one for the page that asked, deleting
 * them, picking a gift card with a balance at checkout, and adding a card that is tokenised and
 * validated. The nested Rules class builds AddCreditCardPageViewModel with null dependencies to
 * check its input rules directly.
 */
using Infrastructure.ViewModels.Pages.CreditCards;
using Xunit;

namespace ElmeLor.Tests
{
	public class PaymentTests
	{
		[Fact]
		public void SavedCardsAreChosenForThePageThatAskedAndDeleted()
		{
			using var app = new AppSession();
			app.SignIn();
			app.Do("tab Gift", "tap thanks.png", "tap Select payment method");
			app.AddCard("4111111111111111");
			app.AddCard("5555555555554444");
			// Toggle selects *1111, and Save returns to the gift page with it chosen.
			Assert.Contains("*1111", app.Do("toggle *1111", "tap Save"));
			Assert.Contains("(Buy gift card)", app.Screen);
			// Choosing *4444 replaces the earlier card.
			app.Do("tap Select payment method", "tap *4444");
			Assert.Contains("*4444", app.Screen);
			Assert.DoesNotContain("*1111", app.Screen);
			app.Do("tab More", "tap Payment method", "tap Delete");
			Assert.DoesNotContain("*1111", app.Screen);
			Assert.Contains("*4444", app.Screen);
		}

		[Fact]
		public void GiftCardWithABalanceIsChosenAtCheckout()
		{
			using var app = AppSession.AtTheMenu();
			app.Do("tap Milk Tea", "tap Classic Milk Tea", "tap Add to bag", "tap ic_bag", "tap Checkout");
			app.Do("tap Select payment method");
			// Card 0003 is not offered, while 0001, with $50.00, is.
			Assert.DoesNotContain("6000000000000003", app.Screen);
			Assert.Contains("6000000000000001\n$50.00", app.Do("tap Use", "tap Save"));
			Assert.Contains("(Submit)", app.Screen);
		}

		[Fact]
		public void AddedCardIsTokenisedValidatedAndSavedOnce()
		{
			using var app = new AppSession();
			app.SignIn();
			app.Do("tab More", "tap Payment method");
			app.Do("tap ic_add_circle");
			Assert.Contains("Your card number is incorrect.", app.EnterCard("4111111111111112"));
			// After the error, the number field is corrected and Add is tried again.
			app.Do("answer Ok", "type XXXX XXXX XXXX XXXX = 4111111111111111", "tap Add");
			Assert.Contains("Exp 12/30", app.WaitFor("*1111"));
			app.Do("tap ic_add_circle");
			app.EnterCard("4111111111111111");
			// Adding the same number a second time is refused.
			Assert.Contains("This credit card already exists.", app.WaitFor("alert:"));
		}

		[Collection(InProcess.Name)]
		public class Rules
		{
			public Rules() => InProcess.UseBlankContainer();

			[Theory]
			[InlineData("4111 1111 1111 1111", "12/30", true)]
			[InlineData("4111 1111 1111 11", "12/30", false)]
			[InlineData("4111 1111 1111 1111", "13/25", false)]
			[InlineData("4111 1111 1111 1111", "12/20", false)]
			public void CardNeedsFifteenDigitsAndARealMonthNotInAPastYear(string number, string expiry, bool accepted)
			{
				var card = new AddCreditCardPageViewModel(null, null, null, null, null, null);
				// The result of this first call is not checked.
				card.AddCommand.CanExecute(null);
				card.CardNumber = number;
				card.CardExpirationDate = expiry;
				card.CardCvv = "123";
				card.ZipCode = "10001";
				// A card is accepted only when the command can run and neither invalid flag is
				// set. The 14-digit number, month 13 and year 20 rows each fail.
				Assert.Equal(accepted, card.AddCommand.CanExecute(null) && !card.IsCardNumberInvalid && !card.IsExpirationDateInvalid);
			}
		}
	}
}
