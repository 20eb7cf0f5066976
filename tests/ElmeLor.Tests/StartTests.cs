using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Infrastructure;
using Prism.Ioc;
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
	

		[Fact]
		public void AppRegistersAViewForEveryPageNameTheViewModelsNavigateTo()
		{
			var app = (App)RuntimeHelpers.GetUninitializedObject(typeof(App));
			typeof(App).GetMethod("RegisterTypes", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(app, new object[] { new NoRegistry() });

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
			Environment.SetEnvironmentVariable("DEVICE_APPDATA", Directory.CreateTempSubdirectory("elmelor-test-").FullName);
			using var phone = new DeviceStandIn.Phone();
			phone.Start();

			var pages = typeof(App).Assembly.GetTypes()
				.Where(type => typeof(Page).IsAssignableFrom(type) && !type.IsAbstract && type.GetConstructor(Type.EmptyTypes) != null);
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
			Assert.True(pages.Count() > 50);
		}

		sealed class NoRegistry : IContainerRegistry
		{
			public IContainerRegistry RegisterInstance(Type type, object instance) => this;
			public IContainerRegistry RegisterSingleton(Type from, Type to) => this;
			public IContainerRegistry RegisterSingleton(Type type, Func<object> factoryMethod) => this;
			public IContainerRegistry Register(Type from, Type to) => this;
			public bool IsRegistered(Type type) => false;
		}
	}
}
