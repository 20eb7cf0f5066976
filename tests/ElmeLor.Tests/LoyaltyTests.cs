/*
 * Covers the member's loyalty features: the home greeting and points, the scan barcode, reward
 * tiers and history, offers and messages with their unseen badges, invite links, receipt claims,
 * feedback, links and update prompts. Most tests drive a fresh AppSession and read the server's
 * side through Patron with calls such as GetMemberRewards and GetMemberMessages. The update tests
 * pass a seed callback that edits the server's version entry before start. The nested Rules class
 * instead calls the tier mapper directly, in-process, with the blank container.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Infrastructure.Mappers;
using Infrastructure.Models.Api.Responses;
using Xunit;

namespace ElmeLor.Tests
{
	public class LoyaltyTests
	{
		/// <summary>
		/// The receipt JSON passed to scan. The claim tests change its shop_id and trans_num to
		/// make other receipts.
		/// </summary>
		const string Receipt = "{\"shop_id\":1,\"tillID\":\"2\",\"trans_num\":\"5001\",\"total_amount\":\"12.40\"}";

		/// <summary>
		/// Reads the point balance from the server, not the screen, so a claim is checked where it
		/// is stored.
		/// </summary>
		static string Points(AppSession app) => app.Patron("GetMemberRewards", 1001)["pointBalance"].ToString();

		[Fact]
		public void HomeGreetsTheMemberWithPointsAndTheThemeBanners()
		{
			using var app = new AppSession();
			app.SignIn();
			app.WaitFor("Ann\n1001");
			// 250 is the seeded point balance, the same value Points reads before any claim.
			app.WaitFor("progress 250");
			Assert.Contains("web https://example.com/welcome", app.Do("tap Read more"));
		}

		[Fact]
		public void MemberBarcodeShowsTheMemberIdAndPointsOnTheScanTab()
		{
			using var app = new AppSession();
			app.SignIn();
			var scan = app.Do("tap ic_qr_code");
			Assert.Contains("[Scan]", scan);
			Assert.Contains("barcode 1001", scan);
			Assert.Contains("250\nAnn Lee", scan);
		}

		[Fact]
		public void RewardsShowTheBalanceTiersAndRedemptionHistory()
		{
			using var app = new AppSession();
			app.SignIn();
			var rewards = app.Do("tap Rewards");
			Assert.Contains("250\n", rewards);
			Assert.Contains("100\nFree Classic Milk Tea\n250\n$5 off any order", rewards);
			// The redemption is expected under the month and year of 30 days ago, followed by its
			// 100 points.
			Assert.Contains(DateTime.Today.AddDays(-30).ToString("MMMM yyyy") + "\n100", rewards);
		}

		[Fact]
		public void AnOfferOpensInAPopupAndSeenOffersClearTheBadge()
		{
			using var app = new AppSession();
			// SignIn returns the screen, where a bullet after the tab name marks unseen items.
			Assert.Contains("(Offers)\n•", app.SignIn());
			app.Do("tap Offers");
			Assert.Contains("barcode OFFER-2", app.Do("tap Free topping"));
			// Leaving the offer and the list clears the badge without a restart.
			app.Do("back", "back");
			Assert.DoesNotContain("(Offers)\n•", app.Screen);
		}

		// As a guest, the offers ask for an account first.
		[Fact]
		public void AGuestIsAskedToSignUpBeforeTheOffers()
		{
			using var app = new AppSession();
			// A guest's home lacks the member greeting.
			Assert.DoesNotContain("Good", app.Do("tap Continue as guest"));
			Assert.Contains("Create an account", app.Do("tap Offers"));
		}

		[Fact]
		public void MessagesOpenAndAHiddenOneLeavesTheServerList()
		{
			using var app = new AppSession();
			Assert.Contains("(Messages)\n•", app.SignIn());
			app.Do("tap Messages");
			// The message link opens in the in-app web view with source, memberId and messageId
			// added to its query.
			Assert.Contains("web https://example.com/welcome?source=app&memberId=1001&messageId=m1\n", app.Do("tap Learn more"));
			Assert.DoesNotContain("Welcome", app.Do("back", "tap Delete"));
			// Deleting also takes m1 out of the member's message list on the server.
			Assert.DoesNotContain("\"m1\"", app.Patron("GetMemberMessages", 1001).ToJsonString());
			Assert.DoesNotContain("(Messages)\n•", app.Do("back"));
		}

		[Fact]
		public void SharedInviteLinkOpensSignUpWithTheReferral()
		{
			using var app = new AppSession();
			app.SignIn();
			// The share line ends in "| " and the link, and the regex keeps the run of non-space
			// characters after it.
			var link = Regex.Match(app.Do("tab More", "tap Share"), @"-- share: .*\| (\S+)").Groups[1].Value;
			app.Do("tap Account settings", "tap Log out", "answer Yes");
			// After logging out, opening the link and then Sign up shows the inviting member's
			// name as the referral code.
			app.Do("link " + link, "tap Sign up");
			Assert.Contains("[Referral code: Ann Lee]", app.Screen);
		}

		// A receipt is claimed once: a second scan of it goes wrong and credits nothing,
		// and an unknown store on the same page is not taken from the scan before.
		[Fact]
		public void AScannedReceiptCreditsThePointsOnce()
		{
			using var app = new AppSession();
			app.SignIn();
			app.Do("open ClaimPointsPage");
			Assert.Contains("Data has been updated successfully", app.Do("scan " + Receipt));
			// The balance goes from 250 before the claim to 262 after, so the 12.40 receipt adds
			// 12 points.
			Assert.Equal("262", Points(app));
			app.Do("tap OK", "open ClaimPointsPage", "scan " + Receipt);
			Assert.Contains("Something went wrong", app.Screen);
			// Closing the alert clears the error, so the next check sees a fresh one.
			Assert.DoesNotContain("Something went wrong", app.Do("tap OK"));
			// Shop 9 and transaction T9 make a receipt never claimed before, so this failure comes
			// from the unknown store alone.
			app.Do("scan " + Receipt.Replace("\"shop_id\":1", "\"shop_id\":9").Replace("5001", "T9"));
			Assert.Contains("Something went wrong", app.Screen);
			Assert.Equal("262", Points(app));
		}

		[Fact]
		public void TransactionHistoryListsTheMembersPurchases()
		{
			using var app = new AppSession();
			app.SignIn();
			Assert.Contains("- Downtown", app.Do("open TransactionHistoryPage"));
		}

		[Fact]
		public void FeedbackIsSentThroughTheMailComposer()
		{
			using var app = new AppSession();
			app.SignIn();
			app.Do("open FeedbackPage", "tap ic_empty_lemon", "type Your message = Great tea", "tap Send");
			Assert.Contains("-- mail: feedback@example.com", app.Screen);
			Assert.Contains("Great tea", app.Screen);
		}

		[Fact]
		public void MoreLinksOpenTheWebPageOrTheBrowser()
		{
			using var app = new AppSession();
			app.SignIn();
			Assert.Contains("web https://www.example.com/terms", app.Do("tab More", "tap Terms and conditions"));
			Assert.Contains("-- browser: https://instagram.example.com/elmelor", app.Do("back", "tap ic_instagram_logo"));
		}

		[Fact]
		public void AnOptionalUpdateCanBeSkipped()
		{
			// The server reports version 1.0.1 here, which only offers the update.
			using var app = new AppSession(seed => seed["version"]["version"] = "1.0.1");
			app.Do("tap Continue as guest");
			Assert.Contains("Not now", app.WaitFor("Time to update"));
			app.Do("tap Not now");
			// Not now dismisses the prompt and the Home tab appears.
			Assert.Contains("tabs: [Home]", app.WaitFor("tabs:"));
		}

		// Rules: a receipt code must be a JSON object with a till, a transaction and an amount; an unknown store is covered above.
		[Theory]
		[InlineData("not a receipt")]
		[InlineData("{\"shop_id\":1,\"trans_num\":\"5001\",\"total_amount\":\"12.40\"}")]
		public void AReceiptCodeThatCannotBeClaimedShowsSomethingWentWrong(string code)
		{
			using var app = new AppSession();
			app.SignIn();
			app.Do("open ClaimPointsPage", "scan " + code);
			Assert.Contains("Something went wrong", app.Screen);
			// Points stay at the seeded 250.
			Assert.Equal("250", Points(app));
		}

		// Rules: a newer major or minor, a build two ahead or priority 0 forces the update; a forced one cannot be left.
		[Theory]
		[InlineData("1.1.0", 1)]
		[InlineData("1.0.2", 1)]
		[InlineData("1.0.1", 0)]
		public void AForcedUpdateCannotBeLeft(string version, int priority)
		{
			// Each row forces the update by one rule: 1.1.0 by a newer minor, 1.0.2 by a build two
			// ahead, and 1.0.1 by priority 0.
			using var app = new AppSession(seed => { seed["version"]["version"] = version; seed["version"]["priorityType"] = priority; });
			app.Do("tap Continue as guest");
			Assert.DoesNotContain("Not now", app.WaitFor("Time to update"));
			// Back leaves the update screen up.
			Assert.Contains("Time to update", app.Do("back"));
		}

		// Rules: the badges count only what was not seen, across restarts.
		[Theory]
		[InlineData("Offers")]
		[InlineData("Messages")]
		public void SeenItemsStopCountingInTheBadgeAfterARestart(string list)
		{
			using var app = new AppSession();
			Assert.Contains($"({list})\n•", app.SignIn());
			app.Do("tap " + list, "back");
			// Restart returns the new first screen, and the badge stays off only if the seen state
			// was kept.
			Assert.DoesNotContain($"({list})\n•", app.Restart());
		}

		[Collection(InProcess.Name)]
		public class Rules
		{
			/// <summary>
			/// xUnit builds a new Rules instance for each test, so every test starts with the blank
			/// container in place.
			/// </summary>
			public Rules() => InProcess.UseBlankContainer();

			// Rules: a reward tier reads its description, else its offer value.
			[Theory]
			[InlineData("$5 off any order", "$5 off", "$5 off any order")]
			[InlineData("", "$5 off", "$5 off")]
			public void ARewardTierIsDescribedByItsDescriptionElseItsOfferValue(string description, string offerValue, string shown)
			{
				var tier = new RewardsTierResponseModel { PointsRequired = 250, Description = description, OfferValue = offerValue }.MapToRewardTierModel();
				// PointsRequired comes back as the string "250".
				Assert.Equal(("250", shown), (tier.PointsRequired, tier.RewardDescription));
			}
		}
	}
}
