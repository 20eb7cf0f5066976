// Stand-in for Xamarin.Forms.Platform.Android's Forms.Init: the platform services Xamarin.Forms needs, on the main Looper.
using System;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Android.OS;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
	public static class Forms
	{
		public static Context Context { get; private set; }

		public static void Init(Context activity, Bundle bundle)
		{
			var looper = Looper.MainLooper ?? throw new InvalidOperationException("Forms.Init runs on the main Looper.");
			Context = activity;
			Device.PlatformServices = new Platform.Android.PlatformServices(looper);
			Device.Info = new Platform.Android.PhoneInfo();
			// Always Phone here; Xamarin.Forms on Android picks Tablet for wide screens.
			Device.SetIdiom(TargetIdiom.Phone);
			Ticker.SetDefault(new Platform.Android.LooperTicker(looper));
			DependencyService.Register<ISystemResourcesProvider, Platform.Android.SystemResourcesProvider>();
		}
	}
}

namespace Xamarin.Forms.Platform.Android
{
	sealed class PlatformServices : IPlatformServices
	{
		static readonly HttpClient s_http = new HttpClient();
		readonly Looper _looper;

		public PlatformServices(Looper looper) => _looper = looper;

		public bool IsInvokeRequired => !_looper.IsCurrentThread;
		public string RuntimePlatform => Device.Android;
		/// <summary>
		/// Always Light here; on Android it follows the system's dark mode setting.
		/// </summary>
		public OSAppTheme RequestedTheme => OSAppTheme.Light;

		public void BeginInvokeOnMainThread(Action action) => _looper.Post(action);

		public void StartTimer(TimeSpan interval, Func<bool> callback)
		{
			Timer timer = null;
			timer = new Timer(_ =>
			{
				if (!_looper.Post(() => { if (!callback()) timer?.Dispose(); }, true))
					timer?.Dispose();
			}, null, interval, interval);
		}

		public Ticker CreateTicker() => new LooperTicker(_looper);

		public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

		public string GetHash(string input) => GetMD5Hash(input);

		public string GetMD5Hash(string input) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(input))).ToLowerInvariant();

		public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => size switch
		{
			NamedSize.Micro => 10,
			NamedSize.Small => 14,
			NamedSize.Medium => 17,
			NamedSize.Large => 22,
			NamedSize.Body => 16,
			NamedSize.Caption => 12,
			NamedSize.Header => 96,
			NamedSize.Subtitle => 16,
			NamedSize.Title => 24,
			_ => typeof(InputView).IsAssignableFrom(targetElementType) ? 18 : 14,
		};

		/// <summary>
		/// Always Color.Default; Xamarin.Forms on Android looks the name up among Android system
		/// colors.
		/// </summary>
		public Color GetNamedColor(string name) => Color.Default;

		public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => s_http.GetStreamAsync(uri, cancellationToken);

		public IIsolatedStorageFile GetUserStoreForApplication() => new IsolatedStorage();

		/// <summary>
		/// No browser opens: the URI is only reported as a "Device.Shown" message, where Android
		/// would start a view intent for it.
		/// </summary>
		public void OpenUriAction(Uri uri) => MessagingCenter.Send<object, string>(Application.Current ?? new object(), "Device.Shown", "browser: " + uri);

		public void QuitApplication() => (Forms.Context as global::Android.App.Activity)?.Finish();

		// Text is 8 wide a character and 20 high a line; other views are 40 square.
		public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
		{
			var text = view switch { Label l => l.Text ?? l.FormattedText?.ToString(), Button b => b.Text, Entry e => e.Text ?? e.Placeholder, Editor e => e.Text, _ => null };
			if (text == null)
				return new SizeRequest(new Size(Math.Min(40, widthConstraint), Math.Min(40, heightConstraint)));
			var width = Math.Max(1, Math.Min(text.Length * 8 + (view is Label ? 0 : 32), widthConstraint));
			var lines = Math.Ceiling(text.Length * 8 / width);
			return new SizeRequest(new Size(width, Math.Max(1, lines) * 20 + (view is Label ? 0 : 28)));
		}
	}

	// A 360x780 dp phone at 3x.
	sealed class PhoneInfo : DeviceInfo
	{
		public override Size PixelScreenSize => new Size(1080, 2340);
		public override Size ScaledScreenSize => new Size(360, 780);
		public override double ScalingFactor => 3;
	}

	// Animation frames every 16 ms on the main Looper while an animation runs.
	sealed class LooperTicker : Ticker
	{
		readonly Looper _looper;
		Timer _timer;
		int _queued;

		public LooperTicker(Looper looper) => _looper = looper;

		protected override void EnableTimer() => _timer = new Timer(_ =>
		{
			if (Interlocked.Exchange(ref _queued, 1) == 0 && !_looper.Post(() => { _queued = 0; SendSignals(); }, true))
				DisableTimer();
		}, null, 16, 16);

		protected override void DisableTimer()
		{
			_timer?.Dispose();
			_timer = null;
		}
	}

	sealed class SystemResourcesProvider : ISystemResourcesProvider
	{
		/// <summary>
		/// Empty here; on Android it holds built-in styles such as Device.Styles.BodyStyle, so
		/// those keys resolve to nothing in this stub.
		/// </summary>
		public IResourceDictionary GetSystemResources() => new ResourceDictionary();
	}

	// The application's store lives in the app data folder (DEVICE_APPDATA).
	sealed class IsolatedStorage : IIsolatedStorageFile
	{
		static string PathOf(string path) => System.IO.Path.Combine(Xamarin.Essentials.FileSystem.AppDataDirectory, "IsolatedStorage", path);

		public Task CreateDirectoryAsync(string path) => Task.FromResult(Directory.CreateDirectory(PathOf(path)));
		public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(PathOf(path)));
		public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(PathOf(path)));
		public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(PathOf(path))));
		public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => OpenFileAsync(path, mode, access, FileShare.Read);
		public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) => Task.FromResult<Stream>(new FileStream(PathOf(path), mode, access, share));
	}
}
