/*
 * Wraps an entry in a frame together with a hint label, a note label, an underline box view and a
 * password-toggle button, and re-exposes the entry's settings as bindable properties of the frame.
 * Each bindable property has a change callback that either copies the new value onto a named child
 * or re-runs one of the Update methods. Init copies the starting values onto the children once,
 * after InitializeComponent. UpdateLayoutState alone decides the underline colour and what the
 * note label shows, from HasError, the entry's focus and the note and error properties. Text flows
 * both ways: OnTextChanged writes typed text into Text, and setting Text pushes it back into the
 * entry.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Windows.Input;
using Xamarin.Forms;

namespace Infrastructure.Controls
{
    public partial class EntryLayout : Frame
    {
        #region Dependency properties
        /// <summary>
        /// Bindings set these properties through SetValue, which skips the CLR setters further
        /// down. Each property therefore declares a propertyChanged callback that forwards the
        /// value to the child controls. A callback runs only when the stored value actually
        /// changes, and never for the default value.
        /// </summary>
        public static BindableProperty HintTextProperty = BindableProperty.Create(
            nameof(HintText),
            typeof(string),
            typeof(EntryLayout),
            string.Empty,
            BindingMode.OneWay,
            propertyChanged: HintTextChanged);
        /// <summary>
        /// The note text is shown only while HasError is false. In error state UpdateLayoutState
        /// puts ErrorText into the same label instead.
        /// </summary>
        public static BindableProperty NoteTextProperty = BindableProperty.Create(
            nameof(NoteText),
            typeof(string),
            typeof(EntryLayout),
            string.Empty,
            BindingMode.OneWay,
            propertyChanged: NoteTextChanged);
        public static BindableProperty HintTextColorProperty = BindableProperty.Create(
            nameof(HintTextColor),
            typeof(Xamarin.Forms.Color),
            typeof(EntryLayout),
            Xamarin.Forms.Color.Gray,
            BindingMode.OneWay,
            propertyChanged: HintTextColorChanged);
        /// <summary>
        /// TwoWay by default, so text typed into the entry reaches a bound source property without
        /// the binding asking for it. OnTextChanged is what writes the typed text into Text.
        /// </summary>
        public static BindableProperty TextProperty = BindableProperty.Create(
            nameof(Text),
            typeof(string),
            typeof(EntryLayout),
            string.Empty,
            BindingMode.TwoWay,
            propertyChanged: EntryTextChanged);
        public static BindableProperty TextColorProperty = BindableProperty.Create(
            nameof(TextColor),
            typeof(Xamarin.Forms.Color),
            typeof(EntryLayout),
            Xamarin.Forms.Color.Gray,
            BindingMode.OneWay,
            propertyChanged: EntryTextColorChanged);
        public static BindableProperty PlaceholderProperty = BindableProperty.Create(
            nameof(Placeholder),
            typeof(string),
            typeof(EntryLayout),
            string.Empty,
            BindingMode.OneWay,
            propertyChanged: EntryPlaceholderChanged);
        public static BindableProperty PlaceholderColorProperty = BindableProperty.Create(
            nameof(PlaceholderColor),
            typeof(Xamarin.Forms.Color),
            typeof(EntryLayout),
            Xamarin.Forms.Color.Gray,
            BindingMode.OneWay,
            propertyChanged: EntryPlaceholderColorChanged);
        /// <summary>
        /// Keyboard.Default is the starting keyboard. Init copies it to the entry, because a
        /// default value never raises KeyboardChanged.
        /// </summary>
        public static BindableProperty KeyboardProperty = BindableProperty.Create(
            nameof(Keyboard),
            typeof(Keyboard),
            typeof(EntryLayout),
            Keyboard.Default,
            BindingMode.OneWay,
            propertyChanged: KeyboardChanged);
        /// <summary>
        /// int.MaxValue as the default leaves the entry with no practical length cap until a
        /// smaller value is set.
        /// </summary>
        public static BindableProperty MaxLengthProperty = BindableProperty.Create(
            propertyName: nameof(MaxLength),
            returnType: typeof(int),
            declaringType: typeof(EntryLayout),
            defaultValue: int.MaxValue,
            defaultBindingMode: BindingMode.OneWay,
            propertyChanged: MaxLengthChanged);
        public static BindableProperty IsReadOnlyProperty = BindableProperty.Create(
            nameof(IsReadOnly),
            typeof(bool),
            typeof(EntryLayout),
            false,
            BindingMode.OneWay,
            propertyChanged: IsReadOnlyChanged);
        /// <summary>
        /// Next is the starting return key. A ReturnCommand, when set, is forwarded to the entry
        /// separately.
        /// </summary>
        public static readonly BindableProperty ReturnTypeProperty = BindableProperty.Create(
            nameof(ReturnType),
            typeof(ReturnType),
            typeof(EntryLayout),
            ReturnType.Next,
            BindingMode.OneWay,
            propertyChanged: ReturnTypePropertyChanged);
        /// <summary>
        /// With OneTime as the default binding mode, a binding hands over the command once when its
        /// context is applied, and later changes of the source property are not picked up.
        /// </summary>
        public static readonly BindableProperty ReturnCommandProperty = BindableProperty.Create(
            propertyName: nameof(ReturnCommand),
            returnType: typeof(ICommand),
            declaringType: typeof(EntryLayout),
            defaultValue: default(ICommand),
            defaultBindingMode: BindingMode.OneTime,
            propertyChanged: ReturnCommandPropertyChanged);
        public static BindableProperty IsPasswordProperty = BindableProperty.Create(nameof(IsPassword), typeof(bool), typeof(EntryLayout), false,
            BindingMode.OneWay, propertyChanged: IsPasswordChanged);
        /// <summary>
        /// Default is null. It is read only while HasError is true, when UpdateLayoutState copies
        /// it into the note label.
        /// </summary>
        public static BindableProperty ErrorTextProperty = BindableProperty.Create(
                    nameof(ErrorText),
                    typeof(string),
                    typeof(EntryLayout),
                    null,
                    propertyChanged: OnErrorTextPropertyChanged
                );
        /// <summary>
        /// TwoWay because the control clears HasError itself on every text change, and the binding
        /// carries that reset back to the source.
        /// </summary>
        public static BindableProperty HasErrorProperty = BindableProperty.Create(
            nameof(HasError),
            typeof(bool),
            typeof(EntryLayout),
            false,
            BindingMode.TwoWay,
            propertyChanged: OnHasErrorPropertyChanged
        );
        /// <summary>
        /// Red by default; in error state it colours both the underline and the note text.
        /// </summary>
        public static readonly BindableProperty ErrorColorProperty = BindableProperty.Create(
            nameof(ErrorColor),
            typeof(Xamarin.Forms.Color),
            typeof(EntryLayout),
            Xamarin.Forms.Color.Red,
            BindingMode.TwoWay,
            propertyChanged: OnErrorColorPropertyChanged
        );
        /// <summary>
        /// Used for the underline only while there is no error and the entry holds focus; otherwise
        /// UnfocusedBorderColor applies.
        /// </summary>
        public static readonly BindableProperty FocusedBorderColorProperty = BindableProperty.Create(
            nameof(FocusedBorderColor),
            typeof(Xamarin.Forms.Color),
            typeof(EntryLayout),
            Xamarin.Forms.Color.Black,
            propertyChanged: OnFocusedBorderColorPropertyChanged
        );
        public static readonly BindableProperty UnfocusedBorderColorProperty = BindableProperty.Create(
            nameof(UnfocusedBorderColor),
            typeof(Xamarin.Forms.Color),
            typeof(EntryLayout),
            Xamarin.Forms.Color.LightGray,
            propertyChanged: OnUnfocusedBorderColorPropertyChanged
        );
        public static readonly BindableProperty NoteTextColorProperty = BindableProperty.Create(
            nameof(NoteTextColor),
            typeof(Xamarin.Forms.Color),
            typeof(EntryLayout),
            Xamarin.Forms.Color.Black,
            propertyChanged: OnNoteTextColorPropertyChanged
        );
        /// <summary>
        /// A defaultValueCreator runs once per instance, so each control gets its own collection
        /// instead of sharing one default list. The creator also subscribes this control to that
        /// collection, so behaviours added to it later are mirrored onto the entry.
        /// </summary>
        public static readonly BindableProperty EntryBehavioursProperty = BindableProperty.Create(
            nameof(EntryBehaviours),
            typeof(IList<Behavior>),
            typeof(EntryLayout),
            null,
            propertyChanged: OnEntryBehavioursPropertyChanged,
            defaultValueCreator: bindable =>
            {
                var behaviours = new ObservableCollection<Behavior>();
                behaviours.CollectionChanged += ((EntryLayout)bindable).OnEntryBehavioursCollectionChanged;
                return behaviours;
            }
        );
        /// <summary>
        /// 14 is the entry's font size; the hint and note labels use two points less (see
        /// UpdateFontSize).
        /// </summary>
        public static readonly BindableProperty FontSizeProperty = BindableProperty.Create(
            nameof(FontSize),
            typeof(double),
            typeof(EntryLayout),
            14d,
            propertyChanged: OnFontSizePropertyChanged
        );
        /// <summary>
        /// No default value is given, so FontFamily starts as null and the entry keeps the font
        /// family it gets when null is assigned.
        /// </summary>
        public static readonly BindableProperty FontFamilyProperty = BindableProperty.Create(
            nameof(FontFamily),
            typeof(string),
            typeof(EntryLayout),
            propertyChanged: OnFontFamilyPropertyChanged
        );
        public static readonly BindableProperty HintFontFamilyProperty = BindableProperty.Create(
            nameof(HintFontFamily),
            typeof(string),
            typeof(EntryLayout),
            propertyChanged: OnHintFontFamilyPropertyChanged
        );
        public static readonly BindableProperty NoteFontFamilyProperty = BindableProperty.Create(
            nameof(NoteFontFamily),
            typeof(string),
            typeof(EntryLayout),
            propertyChanged: OnNoteFontFamilyPropertyChanged
        );
        public static readonly BindableProperty ErrorFontFamilyProperty = BindableProperty.Create(
            nameof(ErrorFontFamily),
            typeof(string),
            typeof(EntryLayout),
            propertyChanged: OnErrorFontFamilyPropertyChanged
        );
        /// <summary>
        /// TwoWay so a binding can move focus into or out of the entry. UpdateLayoutState also
        /// copies Entry.IsFocused here, which reports the entry's real focus back through the
        /// binding.
        /// </summary>
        public static readonly BindableProperty IsOnFocusProperty = BindableProperty.Create(
            nameof(IsOnFocus),
            typeof(bool),
            typeof(EntryLayout),
            false,
            BindingMode.TwoWay,
            propertyChanged: OnIsOnFocusPropertyChanged
        );
        /// <summary>
        /// True by default. Init still hides the hint at first; it appears once there is text.
        /// </summary>
        public static readonly BindableProperty IsHintAlwaysVisibleProperty = BindableProperty.Create(
            nameof(IsHintAlwaysVisible),
            typeof(bool),
            typeof(EntryLayout),
            true,
            BindingMode.TwoWay,
            propertyChanged: OnIsHintAlwaysVisibleChanged
        );
        #endregion

        public EntryLayout()
        {
            InitializeComponent();
            // Init has to follow InitializeComponent, because it reads the named children that
            // InitializeComponent creates.
            Init();
        }

        /// <summary>
        /// Copies the current property values onto the children once. Values left at their defaults
        /// never raise a propertyChanged callback, so without this pass the children would keep
        /// their own XAML settings instead of the control's defaults.
        /// </summary>
        private void Init()
        {
            // Label
            Hint.TextColor = HintTextColor;
            Hint.Text = HintText;
            // The hint starts hidden whatever IsHintAlwaysVisible says. OnTextChanged shows it
            // later once there is text, and OnIsHintAlwaysVisibleChanged shows it when that
            // property changes.
            Hint.IsVisible = false;

            // Entry
            Entry.Text = Text;
            Entry.TextColor = TextColor;
            Entry.PlaceholderColor = PlaceholderColor;
            Entry.Placeholder = Placeholder;
            Entry.MaxLength = MaxLength;
            Entry.ReturnType = ReturnType;
            Entry.ReturnCommand = ReturnCommand;
            Entry.Keyboard = Keyboard;
            Entry.IsReadOnly = IsReadOnly;
            // FocusEntryBehavior goes in first, ahead of any caller-supplied behaviours. It is not
            // in EntryBehaviours, so OnEntryBehavioursPropertyChanged never removes it.
            Entry.Behaviors.Add(new Behaviours.FocusEntryBehavior());
            // At this point EntryBehaviours is the empty collection just made by the
            // defaultValueCreator, so the loop adds nothing. Behaviours added later arrive through
            // OnEntryBehavioursCollectionChanged.
            foreach (var behaviour in EntryBehaviours)
            {
                Entry.Behaviors.Add(behaviour);
            }

            UpdateFontFamily();
            UpdateFontSize();
            // The password state and, last, the layout state are applied after the fonts. This
            // makes the toggle button, the entry's right margin, the underline and the note match
            // the starting values.
            UpdatePasswordState();
            UpdateHintFontFamily();


            UpdateLayoutState();
        }

        #region Props
        /// <summary>
        /// Every wrapper property follows one pattern. It compares the new value with the stored
        /// one and returns on no change; otherwise it calls SetValue and raises PropertyChanged
        /// with the caller's member name. The early return skips a redundant notification for an
        /// equal value.
        /// </summary>
        public string HintText
        {
            get => (string)GetValue(HintTextProperty);
            set
            {
                // Ordinal comparison, so strings that differ only in case count as a change.
                if (string.Equals(HintText, value, StringComparison.Ordinal)) return;

                SetValue(HintTextProperty, value);
                OnPropertyChanged();
            }
        }

        public string NoteText
        {
            get => (string)GetValue(NoteTextProperty);
            set
            {
                if (string.Equals(NoteText, value, StringComparison.Ordinal)) return;

                SetValue(NoteTextProperty, value);
                OnPropertyChanged();
            }
        }

        public Xamarin.Forms.Color HintTextColor
        {
            get => (Xamarin.Forms.Color)GetValue(HintTextColorProperty);
            set
            {
                if (HintTextColor == value) return;

                SetValue(HintTextColorProperty, value);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Also written by OnTextChanged on every keystroke. The equality check there stops the
        /// round trip once the entry and Text hold the same string.
        /// </summary>
        public string Text
        {
            get => (string)GetValue(TextProperty);
            set
            {
                if (string.Equals(Text, value, StringComparison.Ordinal)) return;

                SetValue(TextProperty, value);
                OnPropertyChanged();
            }
        }

        public Xamarin.Forms.Color TextColor
        {
            get => (Xamarin.Forms.Color)GetValue(TextColorProperty);
            set
            {
                if (TextColor == value) return;

                SetValue(TextColorProperty, value);
                OnPropertyChanged();
            }
        }

        public string Placeholder
        {
            get => (string)GetValue(PlaceholderProperty);
            set
            {
                if (string.Equals(Placeholder, value, StringComparison.Ordinal)) return;

                SetValue(PlaceholderProperty, value);
                OnPropertyChanged();
            }
        }

        public Xamarin.Forms.Color PlaceholderColor
        {
            get => (Xamarin.Forms.Color)GetValue(PlaceholderColorProperty);
            set
            {
                if (PlaceholderColor == value) return;

                SetValue(PlaceholderColorProperty, value);
                OnPropertyChanged();
            }
        }

        public Keyboard Keyboard
        {
            get => (Keyboard)GetValue(KeyboardProperty);
            set
            {
                // object.Equals handles a null on either side without throwing.
                if (Equals(Keyboard, value)) return;

                SetValue(KeyboardProperty, value);
                OnPropertyChanged();
            }
        }

        public int MaxLength
        {
            get => (int)GetValue(MaxLengthProperty);
            set
            {
                if (MaxLength == value) return;

                SetValue(MaxLengthProperty, value);
                OnPropertyChanged();
            }
        }

        public bool IsReadOnly
        {
            get => (bool)GetValue(IsReadOnlyProperty);
            set
            {
                if (IsReadOnly == value) return;

                SetValue(IsReadOnlyProperty, value);
                OnPropertyChanged();
            }
        }

        public ReturnType ReturnType
        {
            get => (ReturnType)GetValue(ReturnTypeProperty);
            set
            {
                if (ReturnType == value) return;

                SetValue(ReturnTypeProperty, value);
                OnPropertyChanged();
            }
        }

        public ICommand ReturnCommand
        {
            get => (ICommand)GetValue(ReturnCommandProperty);
            set
            {
                if (Equals(ReturnCommand, value)) return;

                SetValue(ReturnCommandProperty, value);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Setting this drives IsPasswordChanged, which shows or hides the toggle button and
        /// resizes the entry's right margin.
        /// </summary>
        public bool IsPassword
        {
            get
            {
                return (bool)GetValue(IsPasswordProperty);
            }
            set
            {
                if (IsPassword == value) return;
                SetValue(IsPasswordProperty, value);
                OnPropertyChanged();
            }
        }

        public string ErrorText
        {
            get => (string)GetValue(ErrorTextProperty);
            set
            {
                if (string.Equals(ErrorText, value, StringComparison.Ordinal)) return;
                SetValue(ErrorTextProperty, value);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// OnTextChanged sets this to false on each text change, so an error raised by validation
        /// lasts only until the next edit.
        /// </summary>
        public bool HasError
        {
            get => (bool)GetValue(HasErrorProperty);
            set
            {
                if (HasError == value) return;
                SetValue(HasErrorProperty, value);
                OnPropertyChanged();
            }
        }

        public Xamarin.Forms.Color ErrorColor
        {
            get => (Xamarin.Forms.Color)GetValue(ErrorColorProperty);
            set
            {
                if (ErrorColor == value) return;
                SetValue(ErrorColorProperty, value);
                OnPropertyChanged();
            }
        }

        public Xamarin.Forms.Color FocusedBorderColor
        {
            get => (Xamarin.Forms.Color)GetValue(FocusedBorderColorProperty);
            set
            {
                if (FocusedBorderColor == value) return;
                SetValue(FocusedBorderColorProperty, value);
                OnPropertyChanged();
            }
        }

        public Xamarin.Forms.Color UnfocusedBorderColor
        {
            get => (Xamarin.Forms.Color)GetValue(UnfocusedBorderColorProperty);
            set
            {
                if (UnfocusedBorderColor == value) return;
                SetValue(UnfocusedBorderColorProperty, value);
                OnPropertyChanged();
            }
        }

        public Xamarin.Forms.Color NoteTextColor
        {
            get => (Xamarin.Forms.Color)GetValue(NoteTextColorProperty);
            set
            {
                if (NoteTextColor == value) return;
                SetValue(NoteTextColorProperty, value);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Assigning a new list goes through OnEntryBehavioursPropertyChanged, which swaps the
        /// behaviours on the entry. The default collection stays subscribed to this control, which
        /// is why OnEntryBehavioursCollectionChanged checks the sender.
        /// </summary>
        public IList<Behavior> EntryBehaviours
        {
            get => (IList<Behavior>)GetValue(EntryBehavioursProperty);
            set
            {
                if (Equals(EntryBehaviours, value)) return;
                SetValue(EntryBehavioursProperty, value);
                OnPropertyChanged();
            }
        }

        public double FontSize
        {
            get => (double)GetValue(FontSizeProperty);
            set
            {
                if (FontSize == value) return;
                SetValue(FontSizeProperty, value);
                OnPropertyChanged();
            }
        }

        public string FontFamily
        {
            get => (string)GetValue(FontFamilyProperty);
            set
            {
                if (string.Equals(FontFamily, value, StringComparison.Ordinal)) return;
                SetValue(FontFamilyProperty, value);
                OnPropertyChanged();
            }
        }

        public string HintFontFamily
        {
            get => (string)GetValue(HintFontFamilyProperty);
            set
            {
                if (string.Equals(HintFontFamily, value, StringComparison.Ordinal)) return;
                SetValue(HintFontFamilyProperty, value);
                OnPropertyChanged();
            }
        }

        public string NoteFontFamily
        {
            get => (string)GetValue(NoteFontFamilyProperty);
            set
            {
                if (string.Equals(NoteFontFamily, value, StringComparison.Ordinal)) return;
                SetValue(NoteFontFamilyProperty, value);
                OnPropertyChanged();
            }
        }

        public string ErrorFontFamily
        {
            get => (string)GetValue(ErrorFontFamilyProperty);
            set
            {
                if (string.Equals(ErrorFontFamily, value, StringComparison.Ordinal)) return;
                SetValue(ErrorFontFamilyProperty, value);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Written both by a binding and by UpdateLayoutState; in the latter case it mirrors
        /// Entry.IsFocused.
        /// </summary>
        public bool IsOnFocus
        {
            get => (bool)GetValue(IsOnFocusProperty);
            set
            {
                if (IsOnFocus == value) return;
                SetValue(IsOnFocusProperty, value);
                OnPropertyChanged();
            }
        }

        public bool IsHintAlwaysVisible
        {
            get => (bool)GetValue(IsHintAlwaysVisibleProperty);
            set
            {
                if (IsHintAlwaysVisible == value) return;
                SetValue(IsHintAlwaysVisibleProperty, value);
                OnPropertyChanged();
            }
        }
        #endregion

        #region BindableProperty Changed Handlers
        /// <summary>
        /// Writes the text straight onto the hint label. Whether the label is visible is decided
        /// only by OnTextChanged, Init and OnIsHintAlwaysVisibleChanged.
        /// </summary>
        static void HintTextChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = bindable as EntryLayout;
            if (control != null)
            {
                control.Hint.Text = (string)newValue;
            }
        }

        /// <summary>
        /// Goes through UpdateLayoutState instead of setting Note.Text directly. While HasError is
        /// true the note label must keep showing ErrorText.
        /// </summary>
        static void NoteTextChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = bindable as EntryLayout;
            if (control != null)
            {
                control.UpdateLayoutState();
            }
        }


        static void HintTextColorChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = bindable as EntryLayout;
            if (control == null)
            {
                return;
            }

            // The named children are fields filled in by InitializeComponent, so the handlers
            // return while they are still null.
            if (control.Hint == null)
            {
                return;
            }
            if (newValue != null)
            {
                control.Hint.TextColor = (Xamarin.Forms.Color)newValue;
            }
        }

        /// <summary>
        /// When OnTextChanged is what set Text, the entry already holds this string, so assigning
        /// it again changes nothing.
        /// </summary>
        static void EntryTextChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = bindable as EntryLayout;
            if (control == null)
            {
                return;
            }

            if (control.Entry == null)
            {
                return;
            }
            // A null Text is forwarded too, so the entry is cleared when the bound value becomes
            // null. Placeholder and ReturnCommand below skip null values.
            control.Entry.Text = (string)newValue;
        }

        static void EntryTextColorChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = bindable as EntryLayout;
            if (control == null)
            {
                return;
            }

            if (control.Entry == null)
            {
                return;
            }
            if (newValue != null)
            {
                control.Entry.TextColor = (Xamarin.Forms.Color)newValue;
            }
        }

        static void EntryPlaceholderChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = bindable as EntryLayout;
            if (control == null)
            {
                return;
            }

            if (control.Entry == null)
            {
                return;
            }
            if (newValue != null)
            {
                control.Entry.Placeholder = (string)newValue;
            }
        }

        static void EntryPlaceholderColorChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = bindable as EntryLayout;
            if (control == null)
            {
                return;
            }

            if (control.Entry == null)
            {
                return;
            }
            if (newValue != null)
            {
                control.Entry.PlaceholderColor = (Xamarin.Forms.Color)newValue;
            }
        }

        static void KeyboardChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = bindable as EntryLayout;
            if (control == null)
            {
                return;
            }

            if (control.Entry == null)
            {
                return;
            }
            if (newValue != null)
            {
                control.Entry.Keyboard = (Keyboard)newValue;
            }
        }

        static void MaxLengthChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = bindable as EntryLayout;
            if (control == null)
            {
                return;
            }

            if (control.Entry == null)
            {
                return;
            }
            if (newValue != null)
            {
                control.Entry.MaxLength = (int)newValue;
            }
        }

        static void IsReadOnlyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = bindable as EntryLayout;
            if (control == null)
            {
                return;
            }

            if (control.Entry == null)
            {
                return;
            }
            if (newValue != null)
            {
                control.Entry.IsReadOnly = (bool)newValue;
            }
        }

        static void ReturnTypePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = bindable as EntryLayout;
            if (control == null)
            {
                return;
            }

            if (control.Entry == null)
            {
                return;
            }
            if (newValue != null)
            {
                control.Entry.ReturnType = (ReturnType)newValue;
            }
        }

        static void ReturnCommandPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = bindable as EntryLayout;
            if (control == null)
            {
                return;
            }

            if (control.Entry == null)
            {
                return;
            }
            if (newValue != null)
            {
                control.Entry.ReturnCommand = (ICommand)newValue;
            }
        }

        /// <summary>
        /// Delegates to UpdatePasswordState, so the button's visibility, the entry's right margin
        /// and the masking trigger change together.
        /// </summary>
        static void IsPasswordChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = bindable as EntryLayout;
            if (control == null)
            {
                return;
            }

            if (control.Entry == null)
            {
                return;
            }
            control.UpdatePasswordState();
        }

        /// <summary>
        /// The error and border settings below all feed UpdateLayoutState. It recomputes the
        /// underline and the note label together, so one changed value cannot leave them
        /// mismatched.
        /// </summary>
        static void OnErrorTextPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = bindable as EntryLayout;
            if (control == null)
            {
                return;
            }
            control.UpdateLayoutState();
        }

        static void OnHasErrorPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = bindable as EntryLayout;
            if (control == null)
            {
                return;
            }
            control.UpdateLayoutState();
        }

        static void OnErrorColorPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = bindable as EntryLayout;
            if (control == null)
            {
                return;
            }
            control.UpdateLayoutState();
        }

        static void OnFocusedBorderColorPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = bindable as EntryLayout;
            if (control == null)
            {
                return;
            }
            control.UpdateLayoutState();
        }

        static void OnUnfocusedBorderColorPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = bindable as EntryLayout;
            if (control == null)
            {
                return;
            }
            control.UpdateLayoutState();
        }

        static void OnNoteTextColorPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = bindable as EntryLayout;
            if (control == null)
            {
                return;
            }
            control.UpdateLayoutState();
        }

        /// <summary>
        /// Detaches every behaviour of the old list from the entry, then attaches every behaviour
        /// of the new list. FocusEntryBehavior, added by Init, is never in either list and stays
        /// attached.
        /// </summary>
        static void OnEntryBehavioursPropertyChanged(
            BindableObject bindable,
            object oldValue,
            object newValue
        )
        {
            var control = bindable as EntryLayout;
            if (control == null)
            {
                return;
            }

            if (oldValue is IList<Behavior> previousBehaviours)
            {
                foreach (var behaviour in previousBehaviours)
                {
                    control.Entry.Behaviors.Remove(behaviour);
                }
            }

            // The pattern match both tests the type and binds newBehaviours. A null or non-list
            // value returns after the old behaviours are gone, leaving only FocusEntryBehavior on
            // the entry.
            if (!(newValue is IList<Behavior> newBehaviours) || control.Entry == null)
            {
                return;
            }

            foreach (var behaviour in newBehaviours)
            {
                control.Entry.Behaviors.Add(behaviour);
            }
        }

        /// <summary>
        /// Mirrors adds and removes on the current EntryBehaviours list onto the entry. For a
        /// replace, OldItems holds the replaced behaviour and NewItems the new one, so the removal
        /// runs first and then the add. Events from a list that is no longer the property value are
        /// ignored through the ReferenceEquals check.
        /// </summary>
        private void OnEntryBehavioursCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (Entry == null || !ReferenceEquals(sender, EntryBehaviours))
                return;

            if (e.OldItems != null)
                foreach (Behavior behaviour in e.OldItems)
                    Entry.Behaviors.Remove(behaviour);

            if (e.NewItems != null)
                foreach (Behavior behaviour in e.NewItems)
                    Entry.Behaviors.Add(behaviour);
        }

        /// <summary>
        /// A new size reaches the entry and both labels together through UpdateFontSize.
        /// </summary>
        static void OnFontSizePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = bindable as EntryLayout;
            if (control == null)
            {
                return;
            }
            control.UpdateFontSize();
        }

        static void OnFontFamilyPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = bindable as EntryLayout;
            if (control == null)
            {
                return;
            }
            control.UpdateFontFamily();
        }

        /// <summary>
        /// Only the hint label's font family is updated here; the entry's is handled by
        /// UpdateFontFamily.
        /// </summary>
        static void OnHintFontFamilyPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = bindable as EntryLayout;
            if (control == null)
            {
                return;
            }
            control.UpdateHintFontFamily();
        }

        static void OnNoteFontFamilyPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = bindable as EntryLayout;
            if (control == null)
            {
                return;
            }
            control.UpdateLayoutState();
        }

        private static void OnErrorFontFamilyPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = bindable as EntryLayout;
            if (control == null)
            {
                return;
            }
            control.UpdateLayoutState();
        }

        /// <summary>
        /// Copies the new text into Text, which flows out through the TwoWay binding. The hint is
        /// shown only when IsHintAlwaysVisible is true and there is text. For example, with
        /// IsHintAlwaysVisible true, text "a" shows the hint and clearing it back to "" hides it
        /// again.
        /// </summary>
        private void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            Text = e.NewTextValue;
            Hint.IsVisible = IsHintAlwaysVisible && (!string.IsNullOrEmpty(e.NewTextValue) && e.NewTextValue.Length > 0);
            // Clearing the error re-runs UpdateLayoutState through OnHasErrorPropertyChanged only
            // when an error was showing. Otherwise the setter returns at its equality check.
            HasError = false;
        }

        /// <summary>
        /// Losing focus switches the underline back to UnfocusedBorderColor, unless an error is
        /// showing, and sets IsOnFocus to false.
        /// </summary>
        private void Entry_Unfocused(object sender, FocusEventArgs e)
        {
            UpdateLayoutState();
        }

        /// <summary>
        /// Gaining focus switches the underline to FocusedBorderColor, unless an error is showing,
        /// and sets IsOnFocus to true.
        /// </summary>
        private void Entry_Focused(object sender, FocusEventArgs e)
        {
            UpdateLayoutState();
        }

        /// <summary>
        /// Moves focus into the entry when the tap handler fires, so a tap on the frame acts like a
        /// tap on the text field.
        /// </summary>
        private void OnControlTapped(object sender, EventArgs e)
        {
            Entry.Focus();
        }

        /// <summary>
        /// Runs when IsOnFocus changes, including when UpdateLayoutState copies Entry.IsFocused
        /// into it. In that case the entry is already in the state being requested.
        /// </summary>
        private static void OnIsOnFocusPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = bindable as EntryLayout;

            if (control == null || !(newValue is bool value))
                return;

            if (value)
                control.Entry.Focus();
            else
                control.Entry.Unfocus();
        }

        /// <summary>
        /// Shows or hides the hint at once to match the new value, whether or not there is text
        /// yet. The assignment after it writes the value the property already holds, so the setter
        /// returns at its equality check.
        /// </summary>
        private static void OnIsHintAlwaysVisibleChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = bindable as EntryLayout;

            if (control == null || !(newValue is bool value))
                return;

            control.Hint.IsVisible = value;
            control.IsHintAlwaysVisible = value;
        }
        #endregion

        #region Visibility
        /// <summary>
        /// The one place that sets the underline colour and the note label. Error state wins: with
        /// HasError true both take ErrorColor, and the note shows ErrorText and stays visible even
        /// when ErrorText is empty. Otherwise the underline follows focus, and the note shows
        /// NoteText and is hidden when NoteText is null or empty. Example: HasError false, focused,
        /// NoteText "" gives the underline FocusedBorderColor (Black by default) and a hidden note.
        /// </summary>
        private void UpdateLayoutState()
        {
            // Returns while the children created by InitializeComponent are missing, so property
            // callbacks that arrive that early do nothing.
            if (Note == null || UnderlineBoxView == null || Entry == null)
                return;

            // IsOnFocus is synced before the colours are chosen. When its value changes, that goes
            // through OnIsOnFocusPropertyChanged.
            IsOnFocus = Entry.IsFocused;

            if (HasError)
            {
                UnderlineBoxView.BackgroundColor = ErrorColor;
                Note.TextColor = ErrorColor;
                Note.Text = ErrorText;
                Note.IsVisible = true;
            }
            else
            {
                UnderlineBoxView.BackgroundColor = Entry.IsFocused ? FocusedBorderColor : UnfocusedBorderColor;
                Note.TextColor = NoteTextColor;
                Note.Text = NoteText;
                Note.IsVisible = !string.IsNullOrEmpty(NoteText);
            }
        }

        /// <summary>
        /// Keeps the toggle button and the entry's right margin in step. With IsPassword true the
        /// button is shown, and the entry's right margin reserves the button's width plus 4. With
        /// IsPassword false the right margin goes back to 0. Example: WidthRequest 36 gives a right
        /// margin of 40. The left, top and bottom margins are carried over unchanged.
        /// </summary>
        private void UpdatePasswordState()
        {
            if (SwitchPasswordStateBtn == null || Entry == null)
                return;

            SwitchPasswordStateBtn.IsVisible = IsPassword;

            Entry.Margin = new Thickness(
                Entry.Margin.Left,
                Entry.Margin.Top,
                IsPassword ? SwitchPasswordStateBtn.WidthRequest + 4 : 0,
                Entry.Margin.Bottom
            );

            // The trigger takes IsPassword as its HidePassword value, so switching IsPassword on
            // starts with the text hidden.
            ShowPasswordActualTrigger.HidePassword = IsPassword;
        }

        /// <summary>
        /// The hint and note labels are two points smaller than the entry: FontSize 14 gives 14 for
        /// the entry and 12 for both labels.
        /// </summary>
        private void UpdateFontSize()
        {
            if (Entry == null
                || Note == null)
            {
                return;
            }

            Entry.FontSize = FontSize;
            Note.FontSize = Hint.FontSize = FontSize - 2;
        }

        /// <summary>
        /// FontFamily is passed through as is, including null while no family has been set.
        /// </summary>
        private void UpdateFontFamily()
        {
            if (Entry == null)
            {
                return;
            }

            Entry.FontFamily = FontFamily;
        }

        /// <summary>
        /// HintFontFamily is applied only to the hint label; the note label is not touched here.
        /// </summary>
        private void UpdateHintFontFamily()
        {
            if (Hint == null)
            {
                return;
            }

            Hint.FontFamily = HintFontFamily;
        }
        #endregion

        /// <summary>
        /// Sizes the password button from the entry's height whenever the entry resizes. On Android
        /// the button is half the entry height; elsewhere it is the entry height but at least 36.
        /// Examples: Android height 48 gives 24; another platform with height 30 gives 36, and with
        /// height 44 gives 44.
        /// </summary>
        private void EntryOnSizeChanged(object sender, EventArgs e)
        {
            var buttonHeight = Entry.Height;

            if (Device.RuntimePlatform == "Android")
            {
                buttonHeight *= 0.5;
            }
            else
            {
                buttonHeight = Math.Max(buttonHeight, 36);
            }

            SwitchPasswordStateBtn.HeightRequest = buttonHeight;
            // Width copies the height request, so the button is always square.
            SwitchPasswordStateBtn.WidthRequest = SwitchPasswordStateBtn.HeightRequest;

            // Must run after the resize, because the entry's right margin is computed from the
            // button's new WidthRequest.
            UpdatePasswordState();
        }

        /// <summary>
        /// Centres the button vertically on the entry through TranslationY, and only for password
        /// fields. halfYFix is half the difference between the button and entry heights. Example:
        /// Entry.Y 10, button 36, entry 30 gives halfYFix 3 and TranslationY 7. So the button
        /// reaches 3 above and 3 below the entry.
        /// </summary>
        private void UpdatePasswordButtonY()
        {
            if (!IsPassword)
                return;

            var entryY = Entry.Y;
            var halfYFix = (SwitchPasswordStateBtn.HeightRequest - Entry.Height) / 2.0;
            SwitchPasswordStateBtn.TranslationY = entryY - halfYFix;
        }

        /// <summary>
        /// Re-centres the password button whenever this handler sees a size change, since Entry.Y
        /// and the heights may have moved.
        /// </summary>
        private void OnSizeChanged(object sender, EventArgs e)
        {
            UpdatePasswordButtonY();
        }
    }
}
