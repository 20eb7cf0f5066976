using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using I18NPortable;
using Infrastructure.Services.Url;
using Infrastructure.Validation;
using Infrastructure.ViewModels.Pages.AccountSettings;
using Infrastructure.ViewModels.Pages.Auth;
using Xunit;

namespace ElmeLor.Tests
{
	public class AccountTests
	{
		/// <summary>
		/// Returns the server's whole reply to GetMember, so callers index ["data"] for the member
		/// fields. Member 1001 is the seeded account that SignIn uses by default.
		/// </summary>
		static JsonNode Member(AppSession app, int id) => app.Patron("GetMember", id);

		[Fact]
		public void GuestSignsInFromTheGuestPopupAndComesBackToTheTabsAsAMember()
		{
			using var app = new AppSession();
			app.Do("tap Continue as guest", "tap Messages", "tap Log in");
			app.Do("type Email address or phone = demo@example.com", "type Password = Passw0rd!", "tap Login");
			// The tabs show right after tapping Login, but the member's name and number arrive
			// later, so WaitFor polls one device second at a time until they show.
			Assert.Contains("tabs: [Home]", app.Screen);
			app.WaitFor("Ann\n1001");
			Assert.Contains("Account settings", app.Do("tab More"));
		}

		[Fact]
		public void WrongPasswordShowsTheServersMessageThenThePhoneNumberSignsIn()
		{
			using var app = new AppSession();
			// The login is the ten-digit phone form. "Passw0rd?" differs from the seeded
			// "Passw0rd!" only in its last character, so the server rejects it, and the alert has
			// to be answered before the second try.
			app.Do("tap Login", "type Email address or phone = 5551234567", "type Password = Passw0rd?", "tap Login");
			Assert.Contains("alert: Error | Invalid email or password", app.Screen);
			app.Do("answer OK", "type Password = Passw0rd!", "tap Login");
			Assert.Contains("tabs: [Home]", app.Screen);
		}

		[Theory]
		[InlineData(true)]
		[InlineData(false)]
		public void NewMemberRegistersWithOrWithoutAnInviteLinksReferral(bool invited)
		{
			using var app = new AppSession();
			if (invited)
				app.Do("link " + app.Link(new { referral = "ANN1001", referralName = "Ann Lee" }));
			app.Do("tap Sign up", "type First name = Fay", "type Last name = Ray", "type Email = fay@example.com", "type Re-enter email = fay@example.com",
				"type Password = Secret123!", "type Phone number = 5550005555", "toggle I have read");
			Assert.Contains(invited ? "[Referral code: Ann Lee]" : "[Referral code: ]", app.Screen);
			app.Do("tap Create account");
			app.WaitFor("Please enter your zip code");
			Assert.Equal(invited ? "ANN1001" : "", Member(app, 1003)["data"]["referralCode"].ToString());
		}

		[Fact]
		public void ForgottenPasswordIsResetWithTheOneTimeCode()
		{
			JsonObject state = null;
			using var app = new AppSession(seed => state = seed);
			// The seed callback keeps a reference to the seed JSON, so the one-time code can be
			// read from it after Submit.
			app.Do("tap Login", "tap Forgot password", "type Email address or phone = demo@example.com", "tap Submit", "tap OK");
			// The code the server would send (it prints it on its console), read from its state.
			var code = state["members"][0]["_otp"].ToString();
			app.Do($"type Temporary password = {code}", "type New password = NewPass123!", "type Confirm password = NewPass123!", "tap Submit");
			Assert.Contains("tabs: [Home]", app.Screen);
		}

		[Fact]
		public void MemberEditsTheProfileAndTheZipFillsTheCity()
		{
			using var app = new AppSession();
			app.SignIn();
			// Typing the zip 07030 fills City with Hoboken before Save, and the server record is
			// checked for all three values after it.
			app.Do("tab More", "tap Account settings", "type First name = Annie", "type Zip code = 07030");
			Assert.Contains("[City: Hoboken]", app.Screen);
			Assert.Contains("Account settings", app.Do("tap Save"));
			var member = Member(app, 1001)["data"];
			Assert.Equal("Annie 07030 Hoboken", $"{member["firstName"]} {member["zipCode"]} {member["city"]}");
		}

		[Fact]
		public void MemberChangesThePasswordThenSignsInWithTheNewOne()
		{
			using var app = new AppSession();
			app.SignIn();
			app.Do("tab More", "tap Account settings", "tap Change password", "type Current password = Passw0rd!",
				"type New password = NewPass123!", "type Confirm password = NewPass123!", "tap Update");
			Assert.Contains("toast: Password changed", app.Screen);
			// SignIn starts with "tap Login", and Do fails on any command the screen cannot take.
			// So this step also requires the password change to leave the app where Login can be
			// tapped, and then the new password must work.
			app.SignIn(password: "NewPass123!");
		}

		[Fact]
		public void NotificationPreferencesStayAsSetAfterLeavingAndComingBack()
		{
			using var app = new AppSession();
			app.SignIn();
			// Each toggle flips the stored value: Email goes from on to off, and Text message from
			// off to on. Going back and reopening the page shows the values as they were loaded
			// again.
			app.Do("tab More", "tap Account settings", "tap Notification preferences", "toggle Email opt-in", "toggle Text message opt-in", "back");
			Assert.Contains("Email opt-in\n[off]\nReceive promotional offers by email.\nText message opt-in\n[on]", app.Do("tap Notification preferences"));
			var member = Member(app, 1001)["data"];
			// The server holds the two opt-ins as the booleans false and true, matching the [off]
			// and [on] shown on screen.
			Assert.Equal("false true", $"{member["subscribeEmail"]} {member["subscribeSMS"]}");
		}

		[Fact]
		public void MemberLogsOutAndTheAppStartsSignedOut()
		{
			using var app = new AppSession();
			app.SignIn();
			app.Do("tab More", "tap Account settings", "tap Log out", "answer Yes");
			Assert.Contains("(Continue as guest)", app.Screen);
			// Restart quits the device process and launches a new one on the same data folder, so
			// the signed-out state must have been stored.
			Assert.Contains("(Continue as guest)", app.Restart());
		}

		[Fact]
		public void DeletedMemberCannotSignInAgain()
		{
			using var app = new AppSession();
			// Uses a second account that exists in the seed, since SignIn waits for the home tabs.
			app.SignIn("friend@example.com");
			app.Do("tab More", "tap Account settings", "tap Delete account", "answer Yes");
			Assert.Contains("(Continue as guest)", app.Screen);
			app.Do("tap Login", "type Email address or phone = friend@example.com", "type Password = Passw0rd!", "tap Login");
			Assert.Contains("alert: Error | Invalid email or password", app.Screen);
		}

		[Fact]
		public void MemberChangesTheProfilePhotoOnTheMorePage()
		{
			using var app = new AppSession();
			var photo = Path.Combine(app.DataFolder, "me.jpg");
			File.WriteAllText(photo, "jpeg");
			app.SignIn();
			// The photo is written into the phone's data folder first. Tapping the profile image
			// by its image name, then choosing from the library, asks for a file, and the answer
			// gives the path. The screen shows the image as <path>, and it must still show after
			// Restart.
			app.Do("tab More", "tap ic_splash_logo", "tap Choose from library", $"answer {photo}");
			Assert.Contains($"<{photo}>", app.Screen);
			app.Restart();
			Assert.Contains($"<{photo}>", app.Do("tab More"));
		}

		[Fact]
		public void TheTwentyFirstTapOnTheVersionTurnsDeveloperModeOn()
		{
			using var app = new AppSession();
			app.SignIn();
			// Answering Allow grants the location prompt for the store list. Permissions are kept
			// in memory only, so after the Restart below the prompt is answered again.
			Assert.DoesNotContain("CI Store", app.Do("tab Order", "answer Allow"));
			app.Do("tab More");
			for (var i = 0; i < 21; i++)
				app.Do("tap Version");
			// The store list is fetched when the app starts.
			app.Restart();
			Assert.Contains("CI Store", app.Do("tab Order", "answer Allow"));
		}

		[Collection(InProcess.Name)]
		public class Rules
		{
			/// <summary>
			/// xUnit builds a new Rules instance for each test, so every test starts on a blank
			/// container.
			/// </summary>
			public Rules() => InProcess.UseBlankContainer();

			[Theory]
			[InlineData("555-123-4567", false)]
			[InlineData("5551234567", true)]
			[InlineData("demo@example.com", true)]
			public void SignInTakesAnEmailOrExactlyTenDigits(string login, bool valid)
			{
				// Only Login and Password are set. "555-123-4567" fails because its dashes break
				// the exactly-ten-digits rule, while "5551234567" passes.
				var page = new LoginPageViewModel(null, I18N.Current, null, null) { Login = login, Password = "Passw0rd!" };
				Assert.Equal(valid, new LoginPageViewModelValidator().Validate(page).IsValid);
			}

			[Theory]
			[InlineData("fay@example.com", "fey@example.com", "5550005555", "mismatch")]
			[InlineData("fay@example.com", "fay@example.com", "555000555", "short")]
			[InlineData("fay@example.com", "fay@example.com", "5550005555", null)]
			public void RegistrationAlertsAMismatchedEmailOrAShortPhone(string email, string confirm, string phone, string alert)
			{
				var page = new RegistrationPageViewModel(null, I18N.Current, null, new UrlService(null, null), null)
				{ FirstName = "Fay", LastName = "Ray", Email = email, ConfirmEmail = confirm, Password = "Secret123!", PhoneNumber = phone };
				var result = new RegistrationPageViewModelValidator("mismatch", "short").Validate(page);
				// Errors whose message is "Empty" are skipped, so the first other message names
				// the failure. For example, fey@ against fay@ gives "mismatch", and the nine-digit
				// 555000555 gives "short".
				Assert.Equal(alert, result.Errors.FirstOrDefault(e => e.ErrorMessage != "Empty")?.ErrorMessage);
				Assert.Equal(alert == null, result.IsValid);
			}

			[Theory]
			[InlineData("", "NewPass123!", "TemporaryPassword")]
			[InlineData("123456", "NewPass124!", "ConfirmPassword")]
			[InlineData("123456", "NewPass123!", null)]
			public void PasswordResetNeedsTheCodeAndTheSamePasswordTwice(string code, string confirm, string wrong)
			{
				var page = new RestorePasswordPageViewModel(null, null, I18N.Current, null) { TemporaryPassword = code, NewPassword = "NewPass123!", ConfirmPassword = confirm };
				// At most one error is expected, and its PropertyName names the field. An empty
				// code gives TemporaryPassword, and NewPass124! against NewPass123! gives
				// ConfirmPassword.
				Assert.Equal(wrong, new RestorePasswordPageViewModelValidator("mismatch").Validate(page).Errors.SingleOrDefault()?.PropertyName);
			}

			[Theory]
			[InlineData("1234", false)]
			[InlineData("07030", true)]
			public void ProfileZipNeedsFiveDigits(string zip, bool valid)
			{
				var page = new AccountSettingsPageViewModel(null, I18N.Current, null, null, null, null) { ZipCode = zip };
				// Only ZipCode errors are counted, because the other fields are left unset. Four
				// digits, "1234", fail.
				Assert.Equal(valid, !new AccountSettingsPageViewModelValidator().Validate(page).Errors.Any(e => e.PropertyName == "ZipCode"));
			}
		}
	}
}
