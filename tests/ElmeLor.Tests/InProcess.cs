using System;
using System.Linq;
using System.Reflection;
using Prism.Ioc;
using Xunit;

namespace ElmeLor.Tests
{
	/// <summary>
	/// Tests that run the app's own code in this process share its statics (the container, the translations, the
	/// Xamarin.Forms application), so they run one at a time, apart from the tests that drive a phone process.
	/// </summary>
	[CollectionDefinition(Name, DisableParallelization = true)]
	public class InProcess
	{
		public const string Name = "In-process";

		/// <summary>The UI models resolve their translations from the app's container: here every interface is a blank
		/// whose translations are their keys.</summary>
		public static void UseBlankContainer() => ContainerLocator.SetContainerExtension(() => DispatchProxy.Create<IContainerExtension, Blank>());

		public class Blank : DispatchProxy
		{
			protected override object Invoke(MethodInfo method, object[] args) =>
				method.Name == "Resolve" ? Create((Type)args[0], typeof(Blank)) : args?.FirstOrDefault();
		}
	}
}
