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
	}
}
