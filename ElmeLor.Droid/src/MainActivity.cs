/*
 * Android launcher activity: it initialises Xamarin.Forms, registers the keyboard service as a
 * singleton and the platform images service, loads the shared App, then starts the Branch SDK with
 * this activity as its session callback. The URI of the launching intent, and of each later
 * intent, is handed to Branch, and a completed session goes on to BranchIOHandler.
 */
using Android.App;
using Android.Content;
using Android.OS;
using BranchXamarinSDK;
using Infrastructure;
using Infrastructure.Services;
using InfrastructureAndroid.Services;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace ElmeLor.Droid
{
	[Activity(Label = "ElmeLor", MainLauncher = true)]
	public class MainActivity : FormsAppCompatActivity, IBranchBUOSessionInterface
	{
		protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
			Forms.Init(this, savedInstanceState);

			var keyboardService = new KeyboardService();
			DependencyService.RegisterSingleton<IKeyboardService>(keyboardService);
			keyboardService.Init(this);
			DependencyService.Register<IPlatformImagesService, PlatformImagesService>();

			LoadApplication(new App());

			BranchAndroid.Init(this, AppConfiguration.BranchIoPublicKey, this);
			OpenBranchLink(Intent);
		}

		protected override void OnNewIntent(Intent intent)
		{
			base.OnNewIntent(intent);
			OpenBranchLink(intent);
		}

		public void InitSessionComplete(BranchUniversalObject buo, BranchLinkProperties blp)
		{
			BranchIOHandler.InitSessionComplete(buo, blp);
		}

		public void SessionRequestError(BranchError error)
		{
		}

		private static void OpenBranchLink(Intent intent)
		{
			// An intent without a data URI, such as a plain launch from the icon, leaves Branch
			// untouched.
			if (intent?.Data != null)
			{
				BranchAndroid.getInstance().SetNewUrl(new System.Uri(intent.Data.ToString()));
			}
		}
	}
}
