// Device stand-in: Reads the screen as a phone user sees it: the top popup, else the top modal, else the main page; visible elements only.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using ZXing.Net.Mobile.Forms;

namespace DeviceStandIn
{
	sealed class ScreenReader
	{
		// One thing on the screen: the element, the text a finger looks for, the line shown (null: not printed), what a tap on it does.
		public sealed class Shown
		{
			public Element Element;
			public string Text;
			public string Line;
			public Action Tap;
		}

		// Views made from item templates, kept per items view, template and item as a list keeps its rows.
		static readonly ConditionalWeakTable<Element, Dictionary<object, View>> s_rows = new ConditionalWeakTable<Element, Dictionary<object, View>>();

		public readonly List<Shown> Items = new List<Shown>();
		int _depth;

		public ScreenReader()
		{
			var page = Xamarin.Essentials.DevicePage.Current;
			if (page != null)
				ReadPage(page);
		}

		public override string ToString() => string.Join("\n", Items.Where(i => i.Line != null).Select(i => i.Line));

		void Add(Element element, string line, string text = null, Action tap = null) =>
			Items.Add(new Shown { Element = element, Line = line == null ? null : new string(' ', 2 * _depth) + line, Text = text, Tap = tap });

		void ReadPage(Page page)
		{
			switch (page)
			{
				case NavigationPage navigation:
					ReadPage(navigation.CurrentPage);
					return;
				case TabbedPage tabs:
					Add(tabs, "tabs: " + string.Join(" | ", tabs.Children.Select(c => c == tabs.CurrentPage ? $"[{c.Title}]" : c.Title)));
					foreach (var child in tabs.Children)
						Add(child, null, child.Title, () => tabs.CurrentPage = child);
					ReadPage(tabs.CurrentPage);
					return;
			}
			if (!string.IsNullOrEmpty(page.Title))
				Add(page, "# " + page.Title);
			Read(page);
			// The navigation bar's own view last, so the page's buttons come first when a finger looks for a text.
			if (NavigationPage.GetTitleView(page) is View titleView)
				Read(titleView);
		}

		void Read(Element element)
		{
			if (element is VisualElement visual && !visual.IsVisible)
				return;
			switch (element)
			{
				case Label label:
					var text = label.FormattedText != null ? string.Concat(label.FormattedText.Spans.Select(s => s.Text)) : label.Text;
					if (!string.IsNullOrEmpty(text))
						Add(label, text, text);
					// A span that takes taps (a link inside a sentence) is tapped by its own text.
					foreach (var span in label.FormattedText?.Spans.Where(s => s.GestureRecognizers.OfType<TapGestureRecognizer>().Any()) ?? Enumerable.Empty<Span>())
						Add(span, null, span.Text, () => span.GestureRecognizers.OfType<TapGestureRecognizer>().First().SendTapped(label));
					return;
				case Button button:
					var face = string.IsNullOrEmpty(button.Text) && button.ImageSource != null ? "image " + Name(button.ImageSource) : button.Text;
					Add(button, $"({face}{(button.IsEnabled ? "" : ", disabled")})", string.IsNullOrEmpty(button.Text) ? Name(button.ImageSource) : button.Text);
					return;
				case ImageButton imageButton:
					Add(imageButton, $"(image {Name(imageButton.Source)})", Name(imageButton.Source));
					return;
				case InputView input:
					var shown = input is Entry entry && entry.IsPassword ? new string('*', input.Text?.Length ?? 0) : input.Text;
					Add(input, string.IsNullOrEmpty(input.Placeholder) ? $"[{shown}]" : $"[{input.Placeholder}: {shown}]", input.Placeholder);
					return;
				case Switch toggle:
					Add(toggle, toggle.IsToggled ? "[on]" : "[off]");
					return;
				case CheckBox check:
					Add(check, check.IsChecked ? "[x]" : "[ ]");
					return;
				case RadioButton radio:
					// A view as content (e.g. an icon and a caption) reads as its caption.
					var caption = radio.Content is Layout<View> layout ? layout.Children.OfType<Label>().FirstOrDefault()?.Text : radio.Content?.ToString();
					Add(radio, (radio.IsChecked ? "(o) " : "( ) ") + caption, caption);
					return;
				case Picker picker:
					Add(picker, $"[{picker.Title}: {(picker.SelectedIndex >= 0 ? picker.Items[picker.SelectedIndex] : "")}]", picker.Title);
					return;
				case DatePicker date:
					Add(date, $"[date {date.Date:yyyy-MM-dd}]");
					return;
				case ZXingBarcodeImageView barcode:
					Add(barcode, "barcode " + barcode.BarcodeValue);
					return;
				case ZXingScannerView scanner:
					Add(scanner, "[scanner]");
					return;
				case Image image:
					// An icon inside a touchable frame (a header's back arrow or toolbar button) is tapped through it.
					if (image.GestureRecognizers.Count > 0
						|| (!string.IsNullOrEmpty(Name(image.Source)) && new[] { image.Parent, image.Parent?.Parent }.Any(e => e != null && TouchEffect.GetCommand(e) != null)))
						Add(image, $"<{Name(image.Source)}>", Name(image.Source));
					return;
				case WebView web:
					Add(web, "web " + ((web.Source as UrlWebViewSource)?.Url ?? (web.Source as HtmlWebViewSource)?.Html));
					return;
				case BoxView dot when dot.IsSet(VisualElement.IsVisibleProperty):
					// A box the app shows and hides (not a mere line): a badge dot.
					Add(dot, "•");
					return;
				case View drawn when drawn.GetType().GetProperty("Progress")?.GetValue(drawn) is double progress:
					// A progress bar or a drawn progress line: its value.
					Add(drawn, $"progress {progress}");
					return;
				case SwipeView swipe:
					// The swiped-in items are shown beside the row; a tap on one is a swipe and a tap.
					Read(swipe.Content);
					foreach (var item in swipe.LeftItems.Concat(swipe.RightItems).OfType<SwipeItem>())
						Add(item, $"(swipe {item.Text})", item.Text, ((IMenuItemController)item).Activate);
					return;
				case CarouselView carousel:
					Add(carousel, null);
					// The renderer shows the first item until the carousel is swiped, its empty view when it has no items.
					var current = carousel.CurrentItem ?? carousel.ItemsSource?.Cast<object>().FirstOrDefault();
					if (current != null)
						Row(Materialize(carousel, carousel.ItemTemplate, current), null);
					else
						ReadExtra(carousel, carousel.EmptyView, carousel.EmptyViewTemplate);
					return;
				case StructuredItemsView items:
					ReadItems(items);
					return;
			}
			foreach (var child in ((IElementController)element).LogicalChildren)
				Read(child);
		}

		void ReadItems(StructuredItemsView view)
		{
			Add(view, null);
			ReadExtra(view, view.Header, view.HeaderTemplate);
			var grouped = view is GroupableItemsView groupable && groupable.IsGrouped;
			var any = false;
			foreach (var item in view.ItemsSource ?? Array.Empty<object>())
			{
				any = true;
				if (!grouped)
				{
					Row(Materialize(view, view.ItemTemplate, item), Select(view, item));
					continue;
				}
				ReadExtra(view, item, ((GroupableItemsView)view).GroupHeaderTemplate);
				foreach (var inner in (IEnumerable)item)
					Row(Materialize(view, view.ItemTemplate, inner), Select(view, inner));
			}
			if (!any)
				ReadExtra(view, view.EmptyView, view.EmptyViewTemplate);
			ReadExtra(view, view.Footer, view.FooterTemplate);
		}

		// A header, footer, group header or empty view: a view (the renderer makes it a logical child: it binds to the list's context), a template for an object, or a string.
		void ReadExtra(ItemsView view, object content, DataTemplate template)
		{
			if (content is View shown)
			{
				if (shown.Parent != view)
					view.AddLogicalChild(shown);
				Read(shown);
			}
			else if (content != null && template != null)
				Read(Materialize(view, template, content));
			else if (content is string text)
				Add(view, text, text);
		}

		static Action Select(ItemsView view, object item) =>
			view is SelectableItemsView selectable && selectable.SelectionMode == SelectionMode.Single ? () => selectable.SelectedItem = item : null;

		// A row: its own lines indented, a tap on it (when nothing inside takes the tap) selects it.
		void Row(View row, Action select)
		{
			_depth++;
			var first = Items.Count;
			Read(row);
			if (select != null)
				Add(row, null, null, select);
			_depth--;
			var line = Items.Skip(first).FirstOrDefault(i => i.Line != null);
			if (line != null)
				line.Line = new string(' ', 2 * _depth) + "- " + line.Line.TrimStart();
		}

		static View Materialize(ItemsView view, DataTemplate template, object item)
		{
			var rows = s_rows.GetOrCreateValue(view);
			var key = (template, item);
			if (rows.TryGetValue(key, out var row))
				return row;
			if (template is DataTemplateSelector selector)
				template = selector.SelectTemplate(item, view);
			var content = template?.CreateContent();
			row = content as View ?? new Label { Text = item?.ToString() };
			row.BindingContext = item;
			row.Parent = view;
			Platform.Attach(row);
			return rows[key] = row;
		}

		static string Name(ImageSource source) => (source as FileImageSource)?.File ?? (source as UriImageSource)?.Uri?.ToString() ?? source?.ToString();

		// What a finger on this element runs, when it and every layout around it are enabled: the element's own action, else that of the nearest ancestor that takes taps.
		public Action TapOn(Shown shown)
		{
			if (!Enabled(shown.Element))
				return null;
			if (shown.Tap != null)
				return shown.Tap;
			for (var element = shown.Element; element != null && !(element is Page); element = element.Parent)
			{
				switch (element)
				{
					case Button button:
						return button.SendClicked;
					case ImageButton imageButton:
						return ((IButtonController)imageButton).SendClicked;
					case InputView input:
						return () => input.Focus();
					case Switch toggle:
						return () => toggle.IsToggled = !toggle.IsToggled;
					case CheckBox check:
						return () => check.IsChecked = !check.IsChecked;
					case RadioButton radio:
						// A view drawn over it in the same grid (a transparent tap area) takes the finger first.
						var cover = (radio.Parent as Grid)?.Children.SkipWhile(c => c != radio).Skip(1)
							.FirstOrDefault(c => c.IsVisible && c.GestureRecognizers.OfType<TapGestureRecognizer>().Any());
						if (cover != null)
							return () => cover.GestureRecognizers.OfType<TapGestureRecognizer>().First().SendTapped(cover);
						return () => radio.IsChecked = true;
				}
				if (element is View view)
				{
					var tap = view.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault();
					if (tap != null)
						return () => tap.SendTapped(view);
				}
				var row = Items.FirstOrDefault(i => i.Element == element && i.Tap != null);
				if (row != null)
					return row.Tap;
			}
			return null;
		}

		// A finger reaches an element only when it and every layout around it are enabled (a disabled layout takes its children's touches).
		public static bool Enabled(Element element) => element == null || (!(element is VisualElement visual) || visual.IsEnabled) && Enabled(element.Parent);
	}
}
