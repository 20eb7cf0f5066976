// Stand-in for Xamarin.CommunityToolkit.UI.Views' TabView/TabViewItem: tab headers as tappable labels, only the selected tab's content in the tree.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Xamarin.Forms;

namespace Xamarin.CommunityToolkit.UI.Views
{
    [ContentProperty(nameof(TabItems))]
    public class TabView : StackLayout
    {
        public static readonly BindableProperty SelectedIndexProperty = BindableProperty.Create(
            nameof(SelectedIndex), typeof(int), typeof(TabView), 0, BindingMode.TwoWay,
            propertyChanged: (bindable, oldValue, newValue) => ((TabView)bindable).UpdateSelection());

        /// <summary>
        /// Stored only: this stub has no swiping between tabs, unlike the toolkit's TabView.
        /// </summary>
        public static readonly BindableProperty IsSwipeEnabledProperty =
            BindableProperty.Create(nameof(IsSwipeEnabled), typeof(bool), typeof(TabView), true);

        /// <summary>
        /// Stored only: no tab strip is drawn, so this colour shows nowhere.
        /// </summary>
        public static readonly BindableProperty TabStripBackgroundColorProperty =
            BindableProperty.Create(nameof(TabStripBackgroundColor), typeof(Color), typeof(TabView), Color.Default);

        private readonly ObservableCollection<TabViewItem> _tabItems = new ObservableCollection<TabViewItem>();

        public TabView()
        {
            Spacing = 0;
            // Each item stacks its own header above its content in one vertical list, unlike the
            // toolkit, which puts all headers in one strip above a single content area.
            _tabItems.CollectionChanged += (s, e) =>
            {
                Children.Clear();
                foreach (var item in _tabItems)
                {
                    Children.Add(item);
                }

                UpdateSelection();
            };
        }

        public IList<TabViewItem> TabItems => _tabItems;

        public int SelectedIndex
        {
            get => (int)GetValue(SelectedIndexProperty);
            set => SetValue(SelectedIndexProperty, value);
        }

        public bool IsSwipeEnabled
        {
            get => (bool)GetValue(IsSwipeEnabledProperty);
            set => SetValue(IsSwipeEnabledProperty, value);
        }

        public Color TabStripBackgroundColor
        {
            get => (Color)GetValue(TabStripBackgroundColorProperty);
            set => SetValue(TabStripBackgroundColorProperty, value);
        }

        internal void Select(TabViewItem item)
        {
            var index = _tabItems.IndexOf(item);
            if (index >= 0)
            {
                SelectedIndex = index;
            }
        }

        private void UpdateSelection()
        {
            for (var i = 0; i < _tabItems.Count; i++)
            {
                _tabItems[i].IsSelected = i == SelectedIndex;
            }
        }
    }

    [ContentProperty(nameof(Content))]
    public class TabViewItem : StackLayout
    {
        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(TabViewItem), null);

        public static readonly BindableProperty ContentProperty = BindableProperty.Create(
            nameof(Content), typeof(View), typeof(TabViewItem), null,
            propertyChanged: (bindable, oldValue, newValue) => ((TabViewItem)bindable).Refresh());

        public static readonly BindableProperty IsSelectedProperty = BindableProperty.Create(
            nameof(IsSelected), typeof(bool), typeof(TabViewItem), false,
            propertyChanged: (bindable, oldValue, newValue) => ((TabViewItem)bindable).Refresh());

        public static readonly BindableProperty TextColorProperty = BindableProperty.Create(
            nameof(TextColor), typeof(Color), typeof(TabViewItem), Color.Default,
            propertyChanged: (bindable, oldValue, newValue) => ((TabViewItem)bindable).Refresh());

        public static readonly BindableProperty FontSizeProperty = BindableProperty.Create(
            nameof(FontSize), typeof(double), typeof(TabViewItem), 14d,
            propertyChanged: (bindable, oldValue, newValue) => ((TabViewItem)bindable).Refresh());

        public static readonly BindableProperty FontSizeSelectedProperty = BindableProperty.Create(
            nameof(FontSizeSelected), typeof(double), typeof(TabViewItem), 14d,
            propertyChanged: (bindable, oldValue, newValue) => ((TabViewItem)bindable).Refresh());

        public static readonly BindableProperty FontAttributesProperty = BindableProperty.Create(
            nameof(FontAttributes), typeof(FontAttributes), typeof(TabViewItem), FontAttributes.None,
            propertyChanged: (bindable, oldValue, newValue) => ((TabViewItem)bindable).Refresh());

        public static readonly BindableProperty FontAttributesSelectedProperty = BindableProperty.Create(
            nameof(FontAttributesSelected), typeof(FontAttributes), typeof(TabViewItem), FontAttributes.None,
            propertyChanged: (bindable, oldValue, newValue) => ((TabViewItem)bindable).Refresh());

        private readonly Label _header = new Label();

        public TabViewItem()
        {
            Spacing = 0;
            _header.SetBinding(Label.TextProperty, new Binding(nameof(Text), source: this));
            _header.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new Command(() => (Parent as TabView)?.Select(this))
            });
            Refresh();
        }

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public View Content
        {
            get => (View)GetValue(ContentProperty);
            set => SetValue(ContentProperty, value);
        }

        public bool IsSelected
        {
            get => (bool)GetValue(IsSelectedProperty);
            set => SetValue(IsSelectedProperty, value);
        }

        public Color TextColor
        {
            get => (Color)GetValue(TextColorProperty);
            set => SetValue(TextColorProperty, value);
        }

        public double FontSize
        {
            get => (double)GetValue(FontSizeProperty);
            set => SetValue(FontSizeProperty, value);
        }

        public double FontSizeSelected
        {
            get => (double)GetValue(FontSizeSelectedProperty);
            set => SetValue(FontSizeSelectedProperty, value);
        }

        public FontAttributes FontAttributes
        {
            get => (FontAttributes)GetValue(FontAttributesProperty);
            set => SetValue(FontAttributesProperty, value);
        }

        public FontAttributes FontAttributesSelected
        {
            get => (FontAttributes)GetValue(FontAttributesSelectedProperty);
            set => SetValue(FontAttributesSelectedProperty, value);
        }

        // The header label always stays; the content is in the tree only while the tab is selected.
        private void Refresh()
        {
            _header.TextColor = TextColor;
            _header.FontSize = IsSelected ? FontSizeSelected : FontSize;
            _header.FontAttributes = IsSelected ? FontAttributesSelected : FontAttributes;

            var content = IsSelected ? Content : null;
            if (Children.Count == 1 + (content == null ? 0 : 1) && (content == null || Children[1] == content))
            {
                return;
            }

            Children.Clear();
            Children.Add(_header);
            if (content != null)
            {
                Children.Add(content);
            }
        }
    }
}
