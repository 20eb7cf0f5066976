/*
 * Provides a header frame whose bindable properties for the title, title font size, left image,
 * command text, points and toolbar commands are copied onto child elements declared in its XAML.
 * Each public property reads and writes its BindableProperty, skips the write when the value is
 * unchanged, and then raises PropertyChanged. When a stored value changes, the static callback
 * registered for that property copies a non-null new value onto the matching child: Label,
 * LeftImage, ButtonLabel, RewardsPointsLabel or RewardsPointsStack. A toolbar tap runs
 * ToolbarButtonTappedCommand, which forwards to whatever ToolbarButtonCommand currently holds.
 */
using System;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace ElmeLor.Views.Headers
{
    public partial class TitleHeader : Frame
    {
        public TitleHeader()
        {
            // This must run before any property callback can fire, because the callbacks write to
            // the named children (Label, LeftImage, ButtonLabel and others) that it creates.
            InitializeComponent();
        }

        public TextTransform TitleTextTransform
        {
            get => (TextTransform)GetValue(TitleTextTransformProperty);
            set
            {
                // Every setter below follows the same pattern: compare with the stored value,
                // return early if it is equal, otherwise store it and raise PropertyChanged under
                // the caller's member name.
                if (TitleTextTransform == value)
                    return;

                SetValue(TitleTextTransformProperty, value);
                OnPropertyChanged();
            }
        }

        public string TitleText
        {
            get => (string)GetValue(TitleTextProperty);
            set
            {
                // Ordinal comparison makes the equality check case-sensitive, so changing only the
                // letter case still counts as a change and is stored.
                if (string.Equals(TitleText, value, StringComparison.Ordinal))
                    return;

                SetValue(TitleTextProperty, value);
                OnPropertyChanged();
            }
        }

        public string TitleFontSize
        {
            // The value is stored as an int but exposed as a string. For example, the default 20
            // is read back as "20".
            get => Convert.ToString(GetValue(TitleFontSizeProperty));
            set
            {
                // The comparison is done on strings, so "020" differs from "20" and is written
                // even though both convert to the same number.
                if (string.Equals(TitleFontSize, value, StringComparison.Ordinal))
                    return;

                // Convert.ToInt32 turns "24" into 24. A null value becomes 0, and text that is not
                // a number throws a FormatException before anything is stored.
                SetValue(TitleFontSizeProperty, Convert.ToInt32(value));
                OnPropertyChanged();
            }
        }

        public string LeftImageSource
        {
            get => (string)GetValue(LeftImageSourceProperty);
            set
            {
                if (string.Equals(LeftImageSource, value, StringComparison.Ordinal))
                    return;

                SetValue(LeftImageSourceProperty, value);
                OnPropertyChanged();
            }
        }

        public bool LeftImageVisible
        {
            get => (bool)GetValue(LeftImageVisibleProperty);
            set
            {
                if (LeftImageVisible == value)
                    return;

                SetValue(LeftImageVisibleProperty, value);
                OnPropertyChanged();
            }
        }

        public string CommandText
        {
            get => (string)GetValue(CommandTextProperty);
            set
            {
                if (string.Equals(CommandText, value, StringComparison.Ordinal))
                    return;

                SetValue(CommandTextProperty, value);
                OnPropertyChanged();
            }
        }

        public int Points
        {
            get => (int)GetValue(PointsProperty);
            set
            {
                if (Points == value)
                    return;

                SetValue(PointsProperty, value);
                OnPropertyChanged();
            }
        }

        public bool IsPointsVisible
        {
            get => (bool)GetValue(IsPointsVisibleProperty);
            set
            {
                if (IsPointsVisible == value)
                    return;

                SetValue(IsPointsVisibleProperty, value);
                OnPropertyChanged();
            }
        }

        public System.Windows.Input.ICommand BackButtonCommand
        {
            get => (System.Windows.Input.ICommand)GetValue(BackButtonCommandProperty);
            set
            {
                // Equals compares the two command references through their own Equals override, so
                // a different command instance with the same behaviour is still written.
                if (Equals(BackButtonCommand, value))
                    return;

                SetValue(BackButtonCommandProperty, value);
                OnPropertyChanged();
            }
        }

        public System.Windows.Input.ICommand ToolbarButtonCommand
        {
            get => (System.Windows.Input.ICommand)GetValue(ToolbarButtonCommandProperty);
            set
            {
                if (Equals(ToolbarButtonCommand, value))
                    return;

                SetValue(ToolbarButtonCommandProperty, value);
                // ToolbarButtonTappedCommand is announced as changed as well, so any binding
                // re-reads it and gets a fresh command wrapper after the toolbar command is
                // replaced.
                OnPropertyChanged(nameof(ToolbarButtonTappedCommand));
                OnPropertyChanged();
            }
        }

        public View ToolbarRightView
        {
            get => (View)GetValue(ToolbarRightViewProperty);
            set
            {
                if (Equals(ToolbarRightView, value))
                    return;

                SetValue(ToolbarRightViewProperty, value);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Each read builds a new DelegateCommand around OnToolbarButtonTapped. The wrapper holds
        /// no command of its own, so it always reaches the ToolbarButtonCommand that is current at
        /// tap time.
        /// </summary>
        public System.Windows.Input.ICommand ToolbarButtonTappedCommand => new DelegateCommand(OnToolbarButtonTapped);

        /// <summary>
        /// The title, transform, font size, image, visibility, command text and points properties
        /// use TwoWay binding by default, so a binding without an explicit mode can also push
        /// changes back to the source.
        /// </summary>
        public static BindableProperty TitleTextProperty = BindableProperty.Create(
            propertyName: "TitleText",
            returnType: typeof(string),
            declaringType: typeof(TitleHeader),
            defaultValue: string.Empty,
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: TitleTextChanged);

        public static BindableProperty TitleTextTransformProperty = BindableProperty.Create(
            propertyName: "TitleTextTransform",
            returnType: typeof(TextTransform),
            declaringType: typeof(TitleHeader),
            defaultValue: default,
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: TitleTextTransformChanged);

        /// <summary>
        /// The return type is int while the public property is a string. The getter and setter
        /// convert between the two, and the font size callback converts the stored int to a double.
        /// </summary>
        public static readonly BindableProperty TitleFontSizeProperty = BindableProperty.Create(
            propertyName: "TitleFontSize",
            returnType: typeof(int),
            declaringType: typeof(TitleHeader),
            defaultValue: 20,
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: TitleFontSizePropertyChanged);

        public static BindableProperty LeftImageSourceProperty = BindableProperty.Create(
            propertyName: "LeftImageSource",
            returnType: typeof(string),
            declaringType: typeof(TitleHeader),
            defaultValue: string.Empty,
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: LeftImageSourceChanged);

        /// <summary>
        /// This is the only one of these properties whose default is true, so the left image is
        /// meant to be shown unless it is turned off.
        /// </summary>
        public static BindableProperty LeftImageVisibleProperty = BindableProperty.Create(
            propertyName: "LeftImageVisible",
            returnType: typeof(bool),
            declaringType: typeof(TitleHeader),
            defaultValue: true,
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: LeftImageVisibleChanged);

        public static BindableProperty CommandTextProperty = BindableProperty.Create(
            propertyName: "CommandText",
            returnType: typeof(string),
            declaringType: typeof(TitleHeader),
            defaultValue: string.Empty,
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: CommandTextChanged);

        public static BindableProperty PointsProperty = BindableProperty.Create(
            propertyName: "Points",
            returnType: typeof(int),
            declaringType: typeof(TitleHeader),
            defaultValue: 0,
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: PointsChanged);

        public static BindableProperty IsPointsVisibleProperty = BindableProperty.Create(
            propertyName: "IsPointsVisible",
            returnType: typeof(bool),
            declaringType: typeof(TitleHeader),
            defaultValue: false,
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: IsPointsVisibleChanged);

        /// <summary>
        /// This property has no change callback. The command is only stored here for the XAML or a
        /// binding to read, and with OneTime binding it is picked up once rather than tracked.
        /// </summary>
        public static BindableProperty BackButtonCommandProperty = BindableProperty.Create(
            propertyName: "BackButtonCommand",
            returnType: typeof(System.Windows.Input.ICommand),
            declaringType: typeof(TitleHeader),
            defaultValue: null,
            defaultBindingMode: BindingMode.OneTime);

        public static BindableProperty ToolbarButtonCommandProperty = BindableProperty.Create(
            propertyName: "ToolbarButtonCommand",
            returnType: typeof(System.Windows.Input.ICommand),
            declaringType: typeof(TitleHeader),
            defaultValue: null,
            defaultBindingMode: BindingMode.OneTime);

        public static BindableProperty ToolbarRightViewProperty = BindableProperty.Create(
            propertyName: "ToolbarRightView",
            returnType: typeof(View),
            declaringType: typeof(TitleHeader),
            defaultBindingMode: BindingMode.OneTime,
            propertyChanged: ToolbarRightViewChanged);

        private static void TitleTextChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // A null new value is ignored, so the label keeps its previous text instead of being
            // cleared. The other callbacks with a null check behave the same way.
            if (bindable is TitleHeader header && newValue != null) {
                header.Label.Text = (string)newValue;
            }

        }
        private static void TitleTextTransformChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is TitleHeader header && newValue != null) {
                header.Label.TextTransform = (TextTransform)newValue;
            }

        }
        private static void LeftImageSourceChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is TitleHeader header && newValue != null) {
                header.LeftImage.Source = (string)newValue;
            }

        }
        private static void TitleFontSizePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is TitleHeader header && newValue != null) {
                header.Label.FontSize = Convert.ToDouble(newValue);
            }

        }
        private static void CommandTextChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is TitleHeader header && newValue != null) {
                header.ButtonLabel.Text = (string)newValue;
                // Visibility follows the text: an empty string hides the button label, and any
                // non-empty text shows it. A null value is skipped by the guard above, so in that
                // case the current visibility stays as it is.
                header.ButtonLabel.IsVisible = !string.IsNullOrEmpty(header.ButtonLabel.Text);
            }

        }
        private static void PointsChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is TitleHeader header && newValue != null) {
                // The number is shown with ToString, so 1500 appears as "1500" with no grouping or
                // suffix.
                header.RewardsPointsLabel.Text = newValue.ToString();
            }

        }
        private static void IsPointsVisibleChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is TitleHeader header && newValue != null) {
                // This toggles the whole points stack, not just the label, so anything grouped
                // with the points is hidden or shown with it.
                header.RewardsPointsStack.IsVisible = (bool)newValue;
            }
        }
        private static void ToolbarRightViewChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is TitleHeader header) {
                // A new value that is not a View, including null, leaves the property as it is. A
                // View is written back through the setter, whose equality check returns early
                // because the value is already stored.
                if (newValue is View toolbarRightView) {
                    header.ToolbarRightView = toolbarRightView;
                }
            }

        }
        private static void LeftImageVisibleChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // The bool is written back through the LeftImageVisible setter. The setter's equality
            // check stops there because the value is already stored.
            if (bindable is TitleHeader header && newValue is bool leftImageVisible) {
                header.LeftImageVisible = leftImageVisible;
            }
        }

        private void OnToolbarButtonTapped()
        {
            // The null-conditional operator makes a tap a no-op when no command is set. Otherwise
            // Execute is called with a null parameter, and CanExecute is not checked first.
            ToolbarButtonCommand?.Execute(null);
        }
    }
}
