/*
 * Wraps a Picker in a StackLayout with a caption label, an error label, an arrow icon and an
 * underline BoxView, and exposes their settings as bindable properties. A value set on one of
 * these properties reaches the child views through that property's static change callback. The
 * constructor copies the starting values into the children and subscribes to the Picker's focus
 * and selection events. Dispose removes those same three handlers. Focus changes recolour the
 * underline, and a selection made in the Picker is copied back into SelectedItem so a two-way
 * binding can see it.
 */
using System;
using System.Collections;
using System.Windows.Input;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Infrastructure.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ArrowCaptionPickerLayout : StackLayout, IDisposable
    {
        /// <summary>
        /// Holds the last non-empty caption without the required marker, so IsRequiredChanged can
        /// add or remove the " *" suffix without stacking it. It stays null until CaptionText is
        /// first set to a non-empty string.
        /// </summary>
        private string _originalCaption;

        /// <summary>
        /// Setting either colour property paints the underline at once with that colour, whatever
        /// the current focus state. The focus handlers later choose between the two colours.
        /// </summary>
        public static BindableProperty FocusedColorProperty = BindableProperty.Create(nameof(FocusedColor), typeof(Color),
                                                                                      typeof(ArrowCaptionPickerLayout), Color.Default,
                                                                                      BindingMode.TwoWay,
                                                                                      propertyChanged: FocusedColorChanged);

        public static BindableProperty UnfocusedColorProperty = BindableProperty.Create(nameof(UnfocusedColor), typeof(Color),
                                                                                        typeof(ArrowCaptionPickerLayout), Color.Default,
                                                                                        BindingMode.TwoWay,
                                                                                        propertyChanged: UnfocusedColorChanged);

        /// <summary>
        /// Toggles a " *" suffix on the caption label, built from _originalCaption.
        /// </summary>
        public static BindableProperty IsRequiredProperty = BindableProperty.Create(nameof(IsRequired), typeof(bool), typeof(ArrowCaptionPickerLayout),
                                                                                    null, BindingMode.TwoWay,
                                                                                    propertyChanged: IsRequiredChanged);

        public static BindableProperty IsShowErrorProperty = BindableProperty.Create(nameof(IsShowError), typeof(bool), typeof(ArrowCaptionPickerLayout),
                                                                                     null, BindingMode.TwoWay,
                                                                                     propertyChanged: IsShowErrorChanged);

        /// <summary>
        /// Shows or hides CaptionStack. A later non-empty CaptionText makes the stack visible again
        /// regardless of this value.
        /// </summary>
        public static BindableProperty IsCaptionVisibleProperty = BindableProperty.Create(nameof(IsCaptionVisible), typeof(bool),
                                                                                          typeof(ArrowCaptionPickerLayout),
                                                                                          true, BindingMode.TwoWay,
                                                                                          propertyChanged: IsCaptionVisibleChanged);

        public static BindableProperty CaptionTextProperty = BindableProperty.Create(nameof(CaptionText), typeof(string),
                                                                                     typeof(ArrowCaptionPickerLayout),
                                                                                     null, BindingMode.TwoWay,
                                                                                     propertyChanged: CaptionTextChanged);

        /// <summary>
        /// Applied to both the Picker and the caption label, but not to the error label. The
        /// default is 14.0.
        /// </summary>
        public static BindableProperty FontSizeProperty = BindableProperty.Create(nameof(FontSize), typeof(double), typeof(ArrowCaptionPickerLayout),
                                                                                  14.0, BindingMode.TwoWay,
                                                                                  propertyChanged: OnFontSizePropertyChanged);

        public static BindableProperty ErrorTextProperty = BindableProperty.Create(nameof(ErrorText), typeof(string), typeof(ArrowCaptionPickerLayout),
                                                                                   null, BindingMode.TwoWay,
                                                                                   propertyChanged: ErrorTextChanged);

        /// <summary>
        /// Also tints the arrow icon, so the arrow and the picker text stay the same colour.
        /// </summary>
        public static BindableProperty PickerTextColorProperty = BindableProperty.Create(nameof(PickerTextColor), typeof(Color),
                                                                                         typeof(ArrowCaptionPickerLayout),
                                                                                         null, BindingMode.TwoWay,
                                                                                         propertyChanged: PickerTextColorChanged);

        /// <summary>
        /// OneTime mode means a binding reads its source once and does not follow later changes.
        /// </summary>
        public static BindableProperty OnFocusCommandProperty = BindableProperty.Create(nameof(OnFocusCommand), typeof(ICommand),
                                                                                        typeof(ArrowCaptionPickerLayout),
                                                                                        null, BindingMode.OneTime);

        /// <summary>
        /// Only non-null lists are passed on to the Picker, so assigning null leaves the previous
        /// items in place.
        /// </summary>
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IList),
                                                                                              typeof(ArrowCaptionPickerLayout),
                                                                                              null, BindingMode.OneWay, null,
                                                                                              OnItemsSourceChanged);

        /// <summary>
        /// Two-way, so a choice made in the Picker reaches the bound view model through
        /// OnPickerSelectedIndexChanged.
        /// </summary>
        public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create(nameof(SelectedItem), typeof(object),
                                                                                                typeof(ArrowCaptionPickerLayout),
                                                                                                null, BindingMode.TwoWay, null,
                                                                                                OnSelectedItemChanged);

        public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string),
                                                                                         typeof(ArrowCaptionPickerLayout),
                                                                                         null, BindingMode.OneWay, null,
                                                                                         OnTitleChanged);

        public static readonly BindableProperty IsUnderlineVisibleProperty = BindableProperty.Create(nameof(IsUnderlineVisible), typeof(bool),
                                                                                                     typeof(ArrowCaptionPickerLayout),
                                                                                                     true, BindingMode.OneWay, null,
                                                                                                     OnIsUnderlineVisiblePropertyChanged);

        public static readonly BindableProperty IsArrowVisibleProperty = BindableProperty.Create(nameof(IsArrowVisible), typeof(bool),
                                                                                                 typeof(ArrowCaptionPickerLayout),
                                                                                                 true, BindingMode.OneWay, null,
                                                                                                 OnIsArrowVisiblePropertyChanged);

        /// <summary>
        /// Change callbacks run only when a value changes, not for defaults, so the constructor
        /// copies the current values into the child views itself.
        /// </summary>
        public ArrowCaptionPickerLayout()
        {
            InitializeComponent();
            
            Picker.TextColor = PickerTextColor;
            CaptionLabel.Text = CaptionText;
            ErrorLabel.Text = ErrorText;
            BoxView.BackgroundColor = UnfocusedColor;
            
            // Subscribed after the initial copy, so setting up the children does not trigger these
            // handlers.
            Picker.Focused += OnPickerFocused;
            Picker.Unfocused += OnPickerUnfocused;
            Picker.SelectedIndexChanged += OnPickerSelectedIndexChanged;
        }

        /// <summary>
        /// Detaches exactly the three handlers attached in the constructor. The bindable-property
        /// callbacks are static and need no removal.
        /// </summary>
        public void Dispose()
        {
            Picker.Focused -= OnPickerFocused;
            Picker.Unfocused -= OnPickerUnfocused;
            Picker.SelectedIndexChanged -= OnPickerSelectedIndexChanged;
        }

        #region Properties

        /// <summary>
        /// Every wrapper setter follows the same pattern: it returns early when the value already
        /// matches, then stores it and raises PropertyChanged under the caller's property name.
        /// Bindings and XAML go through SetValue directly, so the static change callbacks, not
        /// these setters, are what update the child views.
        /// </summary>
        public bool IsRequired {
            get => (bool) GetValue(IsRequiredProperty);
            set
            {
                if (IsRequired == value)
                {
                    return;
                }

                SetValue(IsRequiredProperty, value);
                OnPropertyChanged();
            }
        }

        public bool IsShowError
        {
            get => (bool)GetValue(IsShowErrorProperty);
            set
            {
                if (IsShowError == value)
                {
                    return;
                }

                SetValue(IsShowErrorProperty, value);
                OnPropertyChanged();
            }
        }

        public bool IsCaptionVisible
        {
            get => (bool)GetValue(IsCaptionVisibleProperty);
            set
            {
                if (IsCaptionVisible == value)
                {
                    return;
                }

                SetValue(IsCaptionVisibleProperty, value);
                OnPropertyChanged();
            }
        }

        public string CaptionText
        {
            get => (string)GetValue(CaptionTextProperty);
            set
            {
                // An ordinal comparison treats "Name" and "name" as different, so a change in
                // letter case still counts as a change.
                if (string.Equals(CaptionText, value, StringComparison.Ordinal))
                {
                    return;
                }

                SetValue(CaptionTextProperty, value);
                OnPropertyChanged();
            }
        }

        public double FontSize
        {
            get => (double)GetValue(FontSizeProperty);
            set
            {
                if (FontSize == value)
                {
                    return;
                }

                SetValue(FontSizeProperty, value);
                OnPropertyChanged();
            }
        }

        public string ErrorText
        {
            get => (string)GetValue(ErrorTextProperty);
            set
            {
                if (string.Equals(ErrorText, value, StringComparison.Ordinal))
                {
                    return;
                }

                SetValue(ErrorTextProperty, value);
                OnPropertyChanged();
            }
        }

        public IList ItemsSource
        {
            get => (IList)GetValue(ItemsSourceProperty);
            set
            {
                // Equals(object, object) handles a null on either side and otherwise uses the
                // stored list's own Equals, so assigning the same list instance again is ignored.
                if (Equals(ItemsSource, value))
                {
                    return;
                }

                SetValue(ItemsSourceProperty, value);
                OnPropertyChanged();
            }
        }

        public object SelectedItem
        {
            get => GetValue(SelectedItemProperty);
            set
            {
                // This check also ends the round trip from OnPickerSelectedIndexChanged. When the
                // Picker already holds the item, assigning it back does not store it or notify
                // again.
                if (Equals(SelectedItem, value))
                {
                    return;
                }

                SetValue(SelectedItemProperty, value);
                OnPropertyChanged();
            }
        }

        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set
            {
                if (string.Equals(Title, value, StringComparison.Ordinal))
                {
                    return;
                }

                SetValue(TitleProperty, value);
                OnPropertyChanged();
            }
        }
        
        public bool IsUnderlineVisible
        {
            get => (bool)GetValue(IsUnderlineVisibleProperty);
            set
            {
                if (IsUnderlineVisible == value)
                {
                    return;
                }

                SetValue(IsUnderlineVisibleProperty, value);
                OnPropertyChanged();
            }
        }

        public bool IsArrowVisible
        {
            get => (bool)GetValue(IsArrowVisibleProperty);
            set
            {
                if (IsArrowVisible == value)
                {
                    return;
                }

                SetValue(IsArrowVisibleProperty, value);
                OnPropertyChanged();
            }
        }

        public Color PickerTextColor
        {
            get => (Color)GetValue(PickerTextColorProperty);
            set
            {
                if (PickerTextColor == value)
                {
                    return;
                }

                SetValue(PickerTextColorProperty, value);
                OnPropertyChanged();
            }
        }

        public Color FocusedColor
        {
            get => (Color)GetValue(FocusedColorProperty);
            set
            {
                if (FocusedColor == value)
                {
                    return;
                }

                SetValue(FocusedColorProperty, value);
                OnPropertyChanged();
            }
        }

        public Color UnfocusedColor
        {
            get => (Color)GetValue(UnfocusedColorProperty);
            set
            {
                if (UnfocusedColor == value)
                {
                    return;
                }

                SetValue(UnfocusedColorProperty, value);
                OnPropertyChanged();
            }
        }

        public ICommand OnFocusCommand
        {
            get => (ICommand)GetValue(OnFocusCommandProperty);
            set
            {
                if (Equals(OnFocusCommand, value))
                {
                    return;
                }

                SetValue(OnFocusCommandProperty, value);
                OnPropertyChanged();
            }
        }

        #endregion

        #region Events

        private static void FocusedColorChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // The null test guards the unboxing cast.
            if (bindable is ArrowCaptionPickerLayout control && newValue is not null)
            {
                // This repaints the underline even when the Picker is not focused. OnPickerFocused
                // later uses the new value the next time focus arrives.
                control.BoxView.BackgroundColor = (Color)newValue;
            }
        }

        private static void UnfocusedColorChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is ArrowCaptionPickerLayout control && newValue is not null)
            {
                control.BoxView.BackgroundColor = (Color)newValue;
            }
        }

        private static void IsRequiredChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is ArrowCaptionPickerLayout control && newValue is not null)
            {
                // For example, with the caption "Country" the label reads "Country *" when true
                // and "Country" when false. If CaptionText has not been set yet, the true branch
                // gives just " *".
                if ((bool)newValue)
                {
                    control.CaptionLabel.Text = $"{control._originalCaption} *";
                }
                else
                {
                    control.CaptionLabel.Text = control._originalCaption;
                }
            }
        }

        private static void IsShowErrorChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is ArrowCaptionPickerLayout control && newValue is not null)
            {
                // Only the label's visibility changes here. The text comes from ErrorText
                // separately.
                control.ErrorLabel.IsVisible = (bool)newValue;
            }
        }

        private static void IsCaptionVisibleChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is ArrowCaptionPickerLayout control && newValue is not null)
            {
                control.CaptionStack.IsVisible = (bool)newValue;
            }
        }

        private static void CaptionTextChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is ArrowCaptionPickerLayout control)
            {
                // A null or empty caption hides the whole caption row but leaves _originalCaption
                // and the label text unchanged. Showing a caption again needs a non-empty value.
                if (!string.IsNullOrEmpty((string)newValue))
                {
                    // This forces the row visible even if IsCaptionVisible is false, so the later
                    // of the two assignments decides visibility.
                    control.CaptionStack.IsVisible = true;
                    control._originalCaption = (string)newValue;
                    // This writes the plain caption, so any " *" added earlier by IsRequired is
                    // dropped until IsRequired changes again.
                    control.CaptionLabel.Text = (string)newValue;
                }
                else
                {
                    control.CaptionStack.IsVisible = false;
                }
            }
        }

        private static void OnFontSizePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is ArrowCaptionPickerLayout control && newValue is not null)
            {
                control.Picker.FontSize = (double)newValue;
                control.CaptionLabel.FontSize = (double)newValue;
            }
        }

        private static void ErrorTextChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is ArrowCaptionPickerLayout control && newValue is not null)
            {
                // A null ErrorText is ignored, so the label keeps its previous text. An empty
                // string does clear it.
                control.ErrorLabel.Text = (string)newValue;
            }
        }

        private static void PickerTextColorChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is ArrowCaptionPickerLayout control && newValue is not null)
            {
                control.Picker.TextColor = (Color)newValue;
                // IconTintColorEffect from the Xamarin Community Toolkit recolours the arrow image
                // with the same colour as the picker text.
                IconTintColorEffect.SetTintColor(control.Arrow, (Color)newValue);
            }
        }

        private static void OnItemsSourceChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is ArrowCaptionPickerLayout control && newValue is not null)
            {
                // The same IList instance is handed to the Picker rather than a copy.
                control.Picker.ItemsSource = (IList)newValue;
            }
        }

        private static void OnSelectedItemChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // Unlike most callbacks here, this one has no null check, so setting SelectedItem to
            // null clears the Picker's selection too.
            if (bindable is ArrowCaptionPickerLayout control)
            {
                control.Picker.SelectedItem = newValue;
            }
        }

        private static void OnTitleChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is ArrowCaptionPickerLayout control && newValue is not null)
            {
                // A null Title is skipped, so the Picker keeps its last title.
                control.Picker.Title = (string)newValue;
            }
        }

        private static void OnIsUnderlineVisiblePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is ArrowCaptionPickerLayout control && newValue is not null)
            {
                // Writing the new value back through the CLR setter ends at its equality check,
                // because the bindable value already matches.
                control.IsUnderlineVisible = (bool)newValue;
            }
        }

        private static void OnIsArrowVisiblePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is ArrowCaptionPickerLayout control && newValue is not null)
            {
                // Same write-back as for the underline flag. The setter's equality check returns
                // at once, so the callback does not run again.
                control.IsArrowVisible = (bool)newValue;
            }
        }

        /// <summary>
        /// An unfocused underline uses UnfocusedColor at half opacity. This is a dimmer look than
        /// the full-opacity line the constructor leaves until the first focus cycle, if the XAML
        /// sets no opacity.
        /// </summary>
        private void OnPickerUnfocused(object sender, FocusEventArgs e)
        {
            BoxView.BackgroundColor = UnfocusedColor;
            BoxView.Opacity = 0.5;
        }

        private void OnPickerFocused(object sender, FocusEventArgs e)
        {
            // A focused underline is shown at full strength in FocusedColor. This pairs with the
            // half-opacity state in OnPickerUnfocused.
            BoxView.BackgroundColor = FocusedColor;
            BoxView.Opacity = 1;
        }

        private void OnPickerSelectedIndexChanged(object sender, EventArgs e)
        {
            // Copies the user's choice into the bindable property so two-way bindings receive it.
            // OnSelectedItemChanged then hands the same item back to the Picker.
            SelectedItem = Picker.SelectedItem;
        }

        private void OnControlTapped(object sender, EventArgs e)
        {
            // Tapping anywhere on the layout asks the Picker for focus. When focus is granted,
            // this opens it and raises Focused, which in turn runs OnPickerFocused.
            Picker.Focus();
        }

        #endregion
    }
}
