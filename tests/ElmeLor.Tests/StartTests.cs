using Xunit;

namespace ElmeLor.Tests
{
	public class StartTests
	{
		[Fact]
		public void AppStartsOnTheAuthorizationPageWithItsThreeChoices()
		{
			using var app = new AppSession();
			Assert.Contains("(Login)", app.Screen);
			Assert.Contains("(Sign up)", app.Screen);
			Assert.Contains("(Continue as guest)", app.Screen);
		}

		[Fact]
		public void SignedInMemberStartsOnTheTabsAfterARestart()
		{
			using var app = new AppSession();
			app.SignIn();
			Assert.Contains("tabs: [Home]", app.Restart());
		}
	}
}
