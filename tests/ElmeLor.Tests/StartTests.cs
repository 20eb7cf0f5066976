using System;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Infrastructure;
using Prism.Ioc;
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
