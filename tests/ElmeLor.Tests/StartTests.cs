/*
 * Checks how the app starts: the first screen and staying signed in across a restart. In-process
 * checks confirm that every page name the view models navigate to has a registered view and that
 * every page can be built. AppInThisProcess starts the app once for the Rules class as an xUnit
 * class fixture and disposes the phone afterwards.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Infrastructure;
using Xamarin.Forms;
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


		/// <summary>The app started once in this process, as MainActivity starts it (a second App in one process would
		/// find its translations already set up and not registered again, as on a phone that keeps the process).</summary>
		public sealed class AppInThisProcess : IDisposable
		{
			public readonly DeviceStandIn.Phone Phone = new DeviceStandIn.Phone();

			public AppInThisProcess()
			{
				// DEVICE_APPDATA points to a new temp folder before Start, so each fixture gets a
				// fresh data folder.
				Environment.SetEnvironmentVariable("DEVICE_APPDATA", Directory.CreateTempSubdirectory("elmelor-test-").FullName);
				Phone.Start();
			}

			public void Dispose() => Phone.Dispose();
		}

		[Collection(InProcess.Name)]
		public class Rules : IClassFixture<AppInThisProcess>
		{
			[Fact]
			public void AppRegistersAViewForEveryPageNameTheViewModelsNavigateTo()
			{
				// Every type in the Infrastructure assembly with a public static PageName adds its
				// name, and NavigationPage is added as well.
				var names = typeof(AppConfiguration).Assembly.GetTypes()
					.Select(type => type.GetProperty("PageName", BindingFlags.Public | BindingFlags.Static))
					.Where(property => property != null)
					.Select(property => (string)property.GetValue(null))
					.Append("NavigationPage");
				Assert.All(names, name => Assert.NotNull(Prism.Navigation.PageRegistry.ViewFor(name)));
			}

			[Fact]
			public void EveryPageAndPopupLoadsWithTheAppResources()
			{
				var pages = typeof(App).Assembly.GetTypes()
					.Where(type => typeof(Page).IsAssignableFrom(type) && !type.IsAbstract && type.GetConstructor(Type.EmptyTypes) != null);
				// Pages are built on the Xamarin.Forms main thread. A constructor failure is
				// caught and recorded with its inner exception, so all failures are reported
				// together.
				var failures = Xamarin.Forms.Device.InvokeOnMainThreadAsync(() => pages.Select(type =>
				{
					try
					{
						Activator.CreateInstance(type);
						return null;
					}
					catch (TargetInvocationException e)
					{
						return $"{type.Name}: {e.InnerException}";
					}
				}).Where(failure => failure != null).ToList()).GetAwaiter().GetResult();
				Assert.Empty(failures);
				// Requiring more than 50 pages keeps the empty check from passing when the
				// reflection query finds nothing.
				Assert.True(pages.Count() > 50);
			}
		}
	}
}
