// Device stand-in: The phone for tests and the console: starts the app's MainActivity on its own UI thread, runs commands as a finger would, waits until the app is idle.
using System;
using System.Collections.Generic;
using Stopwatch = System.Diagnostics.Stopwatch;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using Android.App;
using Android.Content;
using Android.OS;
using Rg.Plugins.Popup.Services;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using ZXing.Net.Mobile.Forms;
using Shown = DeviceStandIn.ScreenReader.Shown;

namespace DeviceStandIn
{
	public sealed class Phone : IDisposable
	{
		const int QuietMilliseconds = 150;
		const string ShownMessage = "Device.Shown";

		Looper _looper;
		Activity _activity;
		readonly List<object> _dialogs = new List<object>();
		readonly List<string> _events = new List<string>();

		// How long a command may keep the app busy before the screen is read anyway.
		public TimeSpan IdleTimeout { get; set; } = TimeSpan.FromSeconds(30);

		// Launches the app (MainLauncher activity of ElmeLor.Droid), opened with an app link if one is given; returns the first screen.
		public string Start(string link = null)
		{
			if (_looper != null)
				throw new InvalidOperationException("The phone is on already.");
			HttpWatch.Start();
			var activityType = Assembly.Load("ElmeLor.Droid").GetTypes()
				.Single(t => typeof(Activity).IsAssignableFrom(t) && t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
			_looper = Looper.PrepareMainLooper();
			MessagingCenter.Subscribe<object, string>(this, ShownMessage, (sender, text) => { lock (_events) _events.Add(text); });
			MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (page, args) => _dialogs.Add(args));
			MessagingCenter.Subscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName, (page, args) => _dialogs.Add(args));
			MessagingCenter.Subscribe<Page, PromptArguments>(this, Page.PromptSignalName, (page, args) => _dialogs.Add(args));
			_activity = OnUi(() =>
			{
				var activity = (Activity)Activator.CreateInstance(activityType);
				if (link != null)
					activity.Intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse(link));
				activity.PerformCreate(null);
				return activity;
			}, false);
			_looper.Post(_activity.PerformStart);
			WaitIdle();
			return Screen();
		}

		// Ends the app: popups closed, the UI thread stopped, the device's subscriptions and dialogs dropped.
		public void Stop()
		{
			if (_looper == null)
				return;
			MessagingCenter.Unsubscribe<object, string>(this, ShownMessage);
			MessagingCenter.Unsubscribe<Page, AlertArguments>(this, Page.AlertSignalName);
			MessagingCenter.Unsubscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName);
			MessagingCenter.Unsubscribe<Page, PromptArguments>(this, Page.PromptSignalName);
			try
			{
				OnUi(() =>
				{
					PopupNavigation.Instance.PopAllAsync(false);
					Application.ClearCurrent();
					return true;
				});
			}
			catch (TimeoutException)
			{
			}
			_looper.Quit();
			_looper = null;
			_activity = null;
			_dialogs.Clear();
			lock (_events)
				_events.Clear();
		}

		public void Dispose() => Stop();

		// Runs one command line, waits until the app is idle and returns the screen.
		public string Do(string command)
		{
			if (_looper == null)
				throw new InvalidOperationException("The phone is off: Start it first.");
			lock (_events)
				_events.Clear();
			command = command.Trim();
			var space = command.IndexOf(' ');
			var verb = (space < 0 ? command : command.Substring(0, space)).ToLowerInvariant();
			var arg = space < 0 ? "" : command.Substring(space + 1).Trim();
			try
			{
				Run(verb, arg);
			}
			catch (InvalidOperationException e)
			{
				throw new InvalidOperationException(e.Message + "\n" + Screen(), e);
			}
			WaitIdle();
			return Screen();
		}

		void Run(string verb, string arg)
		{
			if ((verb is "tap" or "tab" or "type" or "toggle" or "pick" or "scan" or "swipe") && OnUi(() => _dialogs.Count) > 0)
				throw new InvalidOperationException("A dialog is open: answer it first.");
			switch (verb)
			{
				case "screen":
					break;
				case "wait":
					Thread.Sleep(TimeSpan.FromSeconds(double.Parse(arg, CultureInfo.InvariantCulture)));
					break;
				case "tap":
				case "tab":
					Act(() =>
					{
						var reader = new ScreenReader();
						// What takes the tap wins over a mere label with the same text (a page title saying "Login" above the Login button).
						Func<Shown, bool> kind = s => (verb == "tap" || s.Element is Page || s.Element.Parent is TabViewItem) && reader.TapOn(s) != null;
						return reader.TapOn(Find(reader.Items, arg, kind)) ?? throw new InvalidOperationException($"'{arg}' does not take taps.");
					});
					break;
				case "type":
					Type(arg);
					break;
				case "toggle":
					Act(() => Toggle(new ScreenReader(), arg));
					break;
				case "pick":
					Act(() => Pick(arg));
					break;
				case "back":
					Act(() => Back);
					break;
				case "answer":
					Act(() => Answer(arg));
					break;
				case "scan":
					Act(() =>
					{
						var scanner = new ScreenReader().Items.Select(s => s.Element).OfType<ZXingScannerView>().FirstOrDefault()
							?? throw new InvalidOperationException("No scanner on the screen.");
						return () => { if (!scanner.RaiseScanResult(arg)) throw new InvalidOperationException("The scanner is not scanning."); };
					});
					break;
				case "scroll":
					// The finger scrolls the lists on the screen to their end: each list that loads more is told it reached its threshold.
					Act(() =>
					{
						var lists = new ScreenReader().Items.Select(s => s.Element).OfType<ItemsView>().Where(v => v.RemainingItemsThreshold >= 0 && ScreenReader.Enabled(v)).ToList();
						return lists.Count > 0 ? () => lists.ForEach(v => v.SendRemainingItemsThresholdReached()) : throw new InvalidOperationException("No list on the screen loads more.");
					});
					break;
				case "swipe":
					// A finger across the carousel on the screen: left brings the next item, right the previous one.
					Act(() =>
					{
						var carousel = new ScreenReader().Items.Select(s => s.Element).OfType<CarouselView>().FirstOrDefault(ScreenReader.Enabled)
							?? throw new InvalidOperationException("No carousel on the screen.");
						var items = carousel.ItemsSource.Cast<object>().ToList();
						var index = items.IndexOf(carousel.CurrentItem) + (arg == "left" ? 1 : arg == "right" ? -1 : throw new FormatException("Expected: swipe left|right"));
						return index >= 0 && index < items.Count ? () => carousel.CurrentItem = items[index] : throw new InvalidOperationException("Nothing more to swipe to.");
					});
					break;
				case "link":
					Act(() => () => _activity.PerformNewIntent(new Intent(Intent.ActionView, Android.Net.Uri.Parse(arg))));
					break;
				case "open":
					// No finger can do this: the app navigates to a registered page by its name (pages the app itself never opens).
					Act(() => () => ((Prism.Navigation.INavigationService)Prism.Ioc.ContainerLocator.Container.Resolve(typeof(Prism.Navigation.INavigationService))).NavigateAsync(arg));
					break;
				case "location":
					var parts = arg.Split(',');
					Xamarin.Essentials.Geolocation.DeviceLocation = parts.Length == 2
						? new Xamarin.Essentials.Location(double.Parse(parts[0], CultureInfo.InvariantCulture), double.Parse(parts[1], CultureInfo.InvariantCulture))
						: null;
					break;
				default:
					throw new InvalidOperationException($"Unknown command '{verb}': tap, type, toggle, pick, tab, back, answer, scan, scroll, swipe, link, open, location, wait, screen.");
			}
		}

		// The screen as text: its elements, then the open dialogs (the last is on top), then what was shown since the last command.
		public string Screen()
		{
			var lines = new List<string> { OnUi(() => _activity.IsFinishing ? "(app closed)" : new ScreenReader().ToString()) };
			lines.AddRange(OnUi(() => _dialogs.Select(Describe).ToList()));
			while (_looper.Crashes.TryDequeue(out var crash))
				lock (_events)
					_events.Add($"crash: {crash.GetType().Name}: {crash.Message}");
			lock (_events)
				lines.AddRange(_events.Select(e => "-- " + e));
			return string.Join("\n", lines.Where(l => l.Length > 0));
		}

		T OnUi<T>(Func<T> func, bool background = true)
		{
			var task = _looper.Run(func, background);
			if (!((IAsyncResult)task).AsyncWaitHandle.WaitOne(IdleTimeout))
				throw new TimeoutException("The UI thread is stuck.");
			return task.GetAwaiter().GetResult();
		}

		// Finds what to do on the UI thread, then does it there as app work.
		void Act(Func<Action> find)
		{
			var action = OnUi(find);
			OnUi(() => { action(); return true; }, false);
		}

		void WaitIdle()
		{
			var watch = Stopwatch.StartNew();
			while (watch.Elapsed < IdleTimeout)
			{
				if (_looper.IsIdleFor(QuietMilliseconds) && HttpWatch.IsIdleFor(QuietMilliseconds))
					return;
				Thread.Sleep(10);
			}
		}

		// The first match: exact text, then exact ignoring case, then containing it.
		static Shown Find(IEnumerable<Shown> items, string text, Func<Shown, bool> kind)
		{
			var candidates = items.Where(i => !string.IsNullOrEmpty(i.Text) && kind(i)).ToList();
			return candidates.FirstOrDefault(i => i.Text == text)
				?? candidates.FirstOrDefault(i => string.Equals(i.Text, text, StringComparison.OrdinalIgnoreCase))
				?? candidates.FirstOrDefault(i => i.Text.Contains(text, StringComparison.OrdinalIgnoreCase))
				?? throw new InvalidOperationException($"Nothing on the screen says '{text}'.");
		}

		// A field named by its placeholder/title or by the label shown just before it.
		static View Field(string name, Func<Element, bool> kind)
		{
			var named = new List<Shown>();
			string label = null;
			foreach (var item in new ScreenReader().Items)
			{
				if (kind(item.Element))
					named.Add(new Shown { Element = item.Element, Text = string.IsNullOrEmpty(item.Text) ? label : item.Text });
				if (item.Element is Label)
					label = item.Text;
			}
			var found = (View)Find(named, name, s => true).Element;
			return ScreenReader.Enabled(found) ? found : throw new InvalidOperationException($"'{name}' is disabled.");
		}

		static (string, string) Pair(string arg)
		{
			var equals = arg.IndexOf('=');
			if (equals < 0)
				throw new FormatException("Expected: FIELD = VALUE");
			return (arg.Substring(0, equals).Trim(), arg.Substring(equals + 1).Trim());
		}

		// Focus (the keyboard shows), type, then leave the field (the keyboard hides).
		void Type(string arg)
		{
			var (name, text) = Pair(arg);
			var input = (InputView)OnUi(() => Field(name, e => e is InputView));
			if (input.IsReadOnly)
				throw new InvalidOperationException($"'{name}' is read-only.");
			OnUi(() =>
			{
				input.Focus();
				input.Text = input.MaxLength >= 0 && text.Length > input.MaxLength ? text.Substring(0, input.MaxLength) : text;
				return true;
			}, false);
			WaitIdle();
			OnUi(() => { input.Unfocus(); return true; }, false);
		}

		// The switch, check box or radio button saying TEXT, else the one nearest to the text (beside it in its layout first).
		static Action Toggle(ScreenReader reader, string text)
		{
			var items = reader.Items;
			static bool IsToggle(Element e) => e is Switch || e is CheckBox || e is RadioButton;
			var near = Find(items, text, s => true);
			var at = items.IndexOf(near);
			var toggle = IsToggle(near.Element) ? near : items.Where(i => IsToggle(i.Element) && i.Line != null)
				.OrderBy(i => i.Element.Parent != near.Element.Parent).ThenBy(i => Math.Abs(items.IndexOf(i) - at)).ThenBy(i => items.IndexOf(i) < at).FirstOrDefault();
			// TapOn refuses a disabled switch as it refuses any disabled view.
			return (toggle == null ? null : reader.TapOn(toggle)) ?? throw new InvalidOperationException($"No switch to toggle near '{text}'.");
		}

		static Action Pick(string arg)
		{
			var (name, value) = Pair(arg);
			switch (Field(name, e => e is Picker || e is DatePicker))
			{
				case Picker picker:
					var index = picker.Items.IndexOf(picker.Items.FirstOrDefault(i => string.Equals(i, value, StringComparison.OrdinalIgnoreCase))
						?? picker.Items.FirstOrDefault(i => i.Contains(value, StringComparison.OrdinalIgnoreCase)));
					return index >= 0 ? () => picker.SelectedIndex = index : throw new InvalidOperationException($"'{name}' has no '{value}'.");
				case DatePicker date:
					var day = DateTime.Parse(value, CultureInfo.InvariantCulture);
					return () => date.Date = day;
				default:
					throw new InvalidOperationException($"'{name}' is not a picker.");
			}
		}

		// The Android back button: the dialog on top is cancelled, else the top popup is asked (as Rg's Android hook does), else Xamarin.Forms through the activity.
		void Back()
		{
			var popup = PopupNavigation.Instance.PopupStack.LastOrDefault();
			if (_dialogs.Count > 0)
				Answer(null)();
			else if (popup == null)
				_activity.OnBackPressed();
			else if (!popup.SendBackButtonPressed())
				PopupNavigation.Instance.PopAsync();
		}

		// Presses a button of the dialog on top; null cancels it.
		Action Answer(string option)
		{
			var dialog = _dialogs.LastOrDefault() ?? throw new InvalidOperationException("No dialog is open.");
			bool Is(string button) => string.Equals(button, option, StringComparison.OrdinalIgnoreCase);
			Action answer = dialog switch
			{
				AlertArguments alert when option == null || Is(alert.Cancel) => () => alert.SetResult(false),
				AlertArguments alert when Is(alert.Accept) => () => alert.SetResult(true),
				ActionSheetArguments sheet when option == null || sheet.Buttons.Append(sheet.Cancel).Append(sheet.Destruction).Any(Is) => () => sheet.SetResult(option),
				PromptArguments prompt when option == null || Is(prompt.Cancel) => () => prompt.SetResult(null),
				PromptArguments prompt => () => prompt.SetResult(Is(prompt.Accept) ? prompt.InitialValue ?? "" : option),
				_ => throw new InvalidOperationException($"The dialog has no '{option}'."),
			};
			return () =>
			{
				_dialogs.Remove(dialog);
				answer();
			};
		}

		static string Describe(object dialog) => dialog switch
		{
			AlertArguments a => $"-- alert: {a.Title} | {a.Message} {Buttons(a.Accept, a.Cancel)}",
			ActionSheetArguments s => $"-- sheet: {s.Title} {Buttons(s.Buttons.Append(s.Destruction).Append(s.Cancel).ToArray())}",
			PromptArguments p => $"-- prompt: {p.Title} | {p.Message} [{p.Placeholder}: {p.InitialValue}] {Buttons(p.Accept, p.Cancel)}",
			_ => "",
		};

		static string Buttons(params string[] buttons) => string.Join(" ", buttons.Where(b => !string.IsNullOrEmpty(b)).Select(b => $"({b})"));
	}
}
