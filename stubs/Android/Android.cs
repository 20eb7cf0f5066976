// Stand-in for Mono.Android, AndroidX.Core and Java.Lang: the few members the Android parts and MainActivity call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Java.Lang
{
	public class Object
	{
	}
}

namespace Android.Runtime
{
	public static class ResourceIdManager
	{
		public static void UpdateIdValues() { }
	}
}

namespace Android
{
	public static class Resource
	{
		public static class Id
		{
			public const int Content = 16908290;
		}
	}
}

namespace Android.OS
{
	public interface IBinder { }

	public class Binder : Java.Lang.Object, IBinder { }

	public sealed class Bundle : Java.Lang.Object { }
}

namespace Android.Net
{
	public sealed class Uri : Java.Lang.Object
	{
		readonly string _text;
		Uri(string text) => _text = text;
		public static Uri Parse(string uriString) => new Uri(uriString);
		public override string ToString() => _text;
	}
}

namespace Android.Content
{
	public class Intent : Java.Lang.Object
	{
		public const string ActionMain = "android.intent.action.MAIN";
		public const string ActionView = "android.intent.action.VIEW";

		public Intent(string action, Android.Net.Uri uri = null)
		{
			Action = action;
			Data = uri;
		}

		public string Action { get; set; }
		public Android.Net.Uri Data { get; set; }
	}

	public abstract class Context : Java.Lang.Object
	{
		public const string InputMethodService = "input_method";

		public abstract Java.Lang.Object GetSystemService(string name);

		public Android.Content.Res.Resources Resources { get; } = new Android.Content.Res.Resources();

		/// <summary>
		/// Fixed in this stub; on Android it is the package name of the running app.
		/// </summary>
		public string PackageName => "com.elmelor.app";
	}
}

namespace Android.Content.Res
{
	// The app's resources are the files of Resources/<type>/ shipped beside the program; an id is the file's place in the list.
	public sealed class Resources : Java.Lang.Object
	{
		readonly List<string> _files = new List<string>();

		/// <summary>
		/// Here defPackage is ignored, and ids are 1-based places in this object's list of files
		/// found under Resources/defType rather than Android's generated ids. As on Android, 0
		/// means not found.
		/// </summary>
		public int GetIdentifier(string name, string defType, string defPackage)
		{
			var folder = Path.Combine(AppContext.BaseDirectory, "Resources", defType);
			var file = Directory.Exists(folder) ? Directory.EnumerateFiles(folder, name + ".*").FirstOrDefault() : null;
			if (file == null)
				return 0;
			if (!_files.Contains(file))
				_files.Add(file);
			return _files.IndexOf(file) + 1;
		}

		/// <summary>
		/// An id never handed out throws ArgumentOutOfRangeException here, where Android throws
		/// Resources.NotFoundException.
		/// </summary>
		public Stream OpenRawResource(int id) => File.OpenRead(_files[id - 1]);
	}
}

namespace Android.Views
{
	public class View : Java.Lang.Object
	{
		internal AndroidX.Core.View.IOnApplyWindowInsetsListener InsetsListener;
		internal Action Cleared;

		public Android.OS.IBinder WindowToken { get; } = new Android.OS.Binder();

		public void ClearFocus() => Cleared?.Invoke();

		internal void DispatchApplyWindowInsets(AndroidX.Core.View.WindowInsetsCompat insets) => InsetsListener?.OnApplyWindowInsets(this, insets);
	}

	public sealed class Window : Java.Lang.Object
	{
		public View DecorView { get; } = new View();
	}
}

namespace Android.Views.InputMethods
{
	[Flags]
	public enum HideSoftInputFlags { None = 0, ImplicitOnly = 1, NotAlways = 2 }

	public sealed class InputMethodManager : Java.Lang.Object
	{
		readonly Action _hide;
		internal InputMethodManager(Action hide) => _hide = hide;

		/// <summary>
		/// Flags are ignored, and any non-null token hides the keyboard.
		/// </summary>
		public bool HideSoftInputFromWindow(Android.OS.IBinder windowToken, HideSoftInputFlags flags)
		{
			if (windowToken == null)
				return false;
			_hide();
			return true;
		}
	}
}

namespace Android.App
{
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ActivityAttribute : Attribute
	{
		public string Label { get; set; }
		public bool MainLauncher { get; set; }
	}

	// An activity owns the window: its content view gets the window insets (the keyboard), CurrentFocus is the focused view.
	public class Activity : Android.Content.Context
	{
		readonly Android.Views.View _content = new Android.Views.View();
		readonly Android.Views.InputMethods.InputMethodManager _inputMethodManager;
		bool _imeShown;

		public Activity()
		{
			_inputMethodManager = new Android.Views.InputMethods.InputMethodManager(() => ShowIme(false));
			Window.DecorView.Cleared = () => CurrentFocus?.ClearFocus();
		}

		public Android.Content.Intent Intent { get; set; } = new Android.Content.Intent(Android.Content.Intent.ActionMain);
		public Android.Views.Window Window { get; } = new Android.Views.Window();
		public Android.Views.View CurrentFocus { get; internal set; }
		public bool IsFinishing { get; private set; }

		/// <summary>
		/// Only the content id gives a view; Android searches the whole view hierarchy.
		/// </summary>
		public T FindViewById<T>(int id) where T : Android.Views.View => id == Android.Resource.Id.Content ? (T)_content : null;

		public override Java.Lang.Object GetSystemService(string name) => name == InputMethodService ? _inputMethodManager : null;

		public virtual void OnBackPressed() => Finish();

		/// <summary>
		/// Only sets the flag, where Android would also go on to pause and destroy the activity.
		/// </summary>
		public void Finish() => IsFinishing = true;

		protected virtual void OnCreate(Android.OS.Bundle savedInstanceState) { }

		protected virtual void OnStart() { }

		protected virtual void OnNewIntent(Android.Content.Intent intent) { }

		internal void PerformCreate(Android.OS.Bundle bundle) => OnCreate(bundle);

		internal void PerformStart() => OnStart();

		internal void PerformNewIntent(Android.Content.Intent intent) => OnNewIntent(intent);

		internal void ShowIme(bool shown)
		{
			if (shown == _imeShown)
				return;
			_imeShown = shown;
			_content.DispatchApplyWindowInsets(new AndroidX.Core.View.WindowInsetsCompat(shown));
		}
	}
}

namespace AndroidX.Core.View
{
	public interface IOnApplyWindowInsetsListener
	{
		WindowInsetsCompat OnApplyWindowInsets(Android.Views.View v, WindowInsetsCompat insets);
	}

	public static class ViewCompat
	{
		public static void SetOnApplyWindowInsetsListener(Android.Views.View v, IOnApplyWindowInsetsListener listener) => v.InsetsListener = listener;
	}

	// Only the soft keyboard (IME) inset exists here.
	public sealed class WindowInsetsCompat : Java.Lang.Object
	{
		readonly bool _imeVisible;
		internal WindowInsetsCompat(bool imeVisible) => _imeVisible = imeVisible;

		public bool IsVisible(int typeMask) => (typeMask & Type.Ime()) != 0 && _imeVisible;

		public static class Type
		{
			public static int Ime() => 8;
		}
	}
}
