// Stand-in for Xamarin.Forms.Platform.Android's FormsAppCompatActivity and Platform: shows the Application's pages, modals, focus, back button and carousel positions.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;

namespace Xamarin.Forms.Platform.Android
{
	public class FormsAppCompatActivity : Activity
	{
		Application _application;
		internal Platform _platform;

		protected void LoadApplication(Application application)
		{
			_application = application ?? throw new ArgumentNullException(nameof(application));
			Application.SetCurrentApplication(application);
			_platform = new Platform(this, application);
			CheckForAppLink(Intent);
		}

		protected override void OnStart()
		{
			base.OnStart();
			_application?.SendStart();
		}

		protected override void OnNewIntent(Intent intent)
		{
			base.OnNewIntent(intent);
			CheckForAppLink(intent);
		}

		public override void OnBackPressed()
		{
			if (_platform == null || !_platform.SendBackButtonPressed())
				base.OnBackPressed();
		}

		void CheckForAppLink(Intent intent)
		{
			if (intent?.Action == Intent.ActionView && intent.Data != null)
				_application.SendOnAppLinkRequestReceived(new Uri(intent.Data.ToString()));
		}
	}

	// What the Android platform does for a page: a renderer for each element (IsPlatformEnabled, focus, layout),
	// Appearing/Disappearing as pages come and go, and the modal stack as Application's navigation.
	sealed class Platform : INavigation
	{
		readonly Activity _activity;
		readonly Application _application;
		readonly List<Page> _modals = new List<Page>();
		Page _page;
		VisualElement _focused;

		public Platform(Activity activity, Application application)
		{
			_activity = activity;
			_application = application;
			application.DescendantAdded += (s, e) => Attach(e.Element);
			// Pages shown outside the Application's tree but parented to it (popups) are attached when they appear.
			application.PageAppearing += (s, page) => Attach(page);
			application.PropertyChanged += (s, e) =>
			{
				if (e.PropertyName == nameof(Application.MainPage))
					SetPage(application.MainPage);
			};
			if (application.MainPage != null)
				SetPage(application.MainPage);
		}

		static Platform Current => ((FormsAppCompatActivity)Forms.Context)._platform;

		Page TopPage => _modals.Count > 0 ? _modals[_modals.Count - 1] : _page;

		internal static void Attach(Element element)
		{
			if (element is VisualElement visual && !visual.IsPlatformEnabled)
			{
				visual.FocusChangeRequested += (s, e) => Current.OnFocusChangeRequested(visual, e);
				if (visual is IPageContainer<Page> container)
				{
					// The navigation and tabbed page renderers: the page leaving disappears, the page coming appears.
					visual.PropertyChanging += (s, e) =>
					{
						if (e.PropertyName == nameof(container.CurrentPage) && Current.IsShown((Page)visual))
							container.CurrentPage.SendDisappearing();
					};
					visual.PropertyChanged += (s, e) =>
					{
						if (e.PropertyName == nameof(container.CurrentPage) && Current.IsShown((Page)visual))
							container.CurrentPage.SendAppearing();
					};
				}
				if (visual is CarouselView carousel)
					WatchItems(carousel);
				visual.IsPlatformEnabled = true;
			}
			foreach (var child in ((IElementController)element).LogicalChildren)
				Attach(child);
			if (element is Page page && page.RealParent is Application)
				page.Layout(new Rectangle(Point.Zero, Device.Info.ScaledScreenSize));
		}

		// The carousel renderer: new items start again at the first one; when the current item leaves the list, the one now at
		// its position is current, and none when the list is empty; Position follows the current item.
		static void WatchItems(CarouselView carousel)
		{
			INotifyCollectionChanged watched = null;
			List<object> Items() => carousel.ItemsSource?.Cast<object>().ToList() ?? new List<object>();
			void Show(int position)
			{
				var items = Items();
				carousel.CurrentItem = items.Count > 0 ? items[Math.Clamp(position, 0, items.Count - 1)] : null;
			}
			void Changed(object sender, NotifyCollectionChangedEventArgs args)
			{
				if (!Items().Contains(carousel.CurrentItem))
					Show(carousel.Position);
			}
			void Watch()
			{
				if (watched != null)
					watched.CollectionChanged -= Changed;
				watched = carousel.ItemsSource as INotifyCollectionChanged;
				if (watched != null)
					watched.CollectionChanged += Changed;
				Show(0);
			}
			carousel.PropertyChanged += (s, e) =>
			{
				if (e.PropertyName == nameof(ItemsView.ItemsSource))
					Watch();
				else if (e.PropertyName == nameof(CarouselView.CurrentItem) && Items().IndexOf(carousel.CurrentItem) is var index && index >= 0)
					carousel.Position = index;
			};
			Watch();
		}

		// On screen: the top page, or the current page of a shown container, all the way up.
		bool IsShown(Page page)
		{
			for (Element element = page; element != null; element = element.Parent)
			{
				if (element == TopPage)
					return true;
				if (element.Parent is IPageContainer<Page> container && container.CurrentPage != element)
					return false;
			}
			return false;
		}

		void SetPage(Page page)
		{
			TopPage?.SendDisappearing();
			_modals.Clear();
			_page = page;
			_application.NavigationProxy.Inner = this;
			if (page == null)
				return;
			Attach(page);
			page.SendAppearing();
		}

		internal bool SendBackButtonPressed() => TopPage?.SendBackButtonPressed() ?? false;

		void OnFocusChangeRequested(VisualElement element, VisualElement.FocusRequestArgs args)
		{
			args.Result = element is InputView || element is Picker || element is DatePicker || element is TimePicker;
			if (!args.Result)
				return;
			if (args.Focus && _focused != element)
			{
				if (_focused != null)
					SetFocused(_focused, false);
				SetFocused(element, true);
			}
			else if (!args.Focus && _focused == element)
				SetFocused(element, false);
		}

		void SetFocused(VisualElement element, bool focused)
		{
			_focused = focused ? element : null;
			element.SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, focused);
			_activity.CurrentFocus = focused ? new global::Android.Views.View { Cleared = element.Unfocus } : null;
			_activity.ShowIme(focused && element is InputView);
		}

		public IReadOnlyList<Page> ModalStack => _modals;

		public IReadOnlyList<Page> NavigationStack => new List<Page>();

		public Task PushModalAsync(Page modal) => PushModalAsync(modal, true);

		/// <summary>
		/// The animated argument is ignored and the returned task is already complete once the
		/// modal has appeared. Xamarin.Forms instead can animate the modal in and completes its
		/// task only after the modal is shown.
		/// </summary>
		public Task PushModalAsync(Page modal, bool animated)
		{
			TopPage?.SendDisappearing();
			_modals.Add(modal);
			Attach(modal);
			modal.SendAppearing();
			return Task.CompletedTask;
		}

		public Task<Page> PopModalAsync() => PopModalAsync(true);

		/// <summary>
		/// The animated argument is ignored here too, and the popped page comes back in an already
		/// completed task. Xamarin.Forms instead can animate the modal out before its task
		/// completes.
		/// </summary>
		public Task<Page> PopModalAsync(bool animated)
		{
			if (_modals.Count == 0)
				throw new InvalidOperationException("No modal page to pop.");
			var modal = _modals[_modals.Count - 1];
			_modals.RemoveAt(_modals.Count - 1);
			modal.SendDisappearing();
			TopPage?.SendAppearing();
			return Task.FromResult(modal);
		}

		static InvalidOperationException NotGlobal() => new InvalidOperationException("Pages are stacked only inside a NavigationPage here; the window itself has no page stack.");
		public void InsertPageBefore(Page page, Page before) => throw NotGlobal();
		public Task<Page> PopAsync() => throw NotGlobal();
		public Task<Page> PopAsync(bool animated) => throw NotGlobal();
		public Task PopToRootAsync() => throw NotGlobal();
		public Task PopToRootAsync(bool animated) => throw NotGlobal();
		public Task PushAsync(Page page) => throw NotGlobal();
		public Task PushAsync(Page page, bool animated) => throw NotGlobal();
		public void RemovePage(Page page) => throw NotGlobal();
	}
}
