/*
 * Wraps a nullable-date picker in a frame with a small hint label above it, and an underline bar
 * and a note line below it. The note line also shows the error message. Each bindable property
 * either pushes its new value straight onto one named child (Entry, Hint, Note, UnderlineBoxView)
 * or calls UpdateLayoutState, UpdateFontSize, UpdateFontFamily or UpdateHintFontFamily to
 * recompute several children at once. Property-changed callbacks do not run for default values, so
 * the constructor calls Init after InitializeComponent to copy the current values into the
 * children once. Date flows both ways: the control pushes Date into Entry.NullableDate, and
 * EntryOnPropertyChanged copies a picked date back, shows the hint and clears HasError.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;

namespace Infrastructure.Controls
{
    public partial class DatePickerLayout : Frame
    {
        /// <summary>
        /// Text of the small label over the picker. Changing it only sets Hint.Text; whether the
        /// label is visible is decided separately, from whether a date is present (see
        /// EntryOnPropertyChanged).
        /// </summary>
        public static BindableProperty HintTextProperty = BindableProperty.Create(
            propertyName: nameof(HintText),
            returnType: typeof(string),
            declaringType: typeof(DatePickerLayout),
            defaultValue: string.Empty,
            defaultBindingMode: BindingMode.OneWay,
            propertyChanged: HintTextChanged);

        /// <summary>
        /// Helper text under the underline, shown only when there is no error and the text is
        /// non-empty. Changes go through UpdateLayoutState rather than writing Note.Text directly,
        /// so they never overwrite an error message that is being shown.
        /// </summary>
        public static BindableProperty NoteTextProperty = BindableProperty.Create(
            propertyName: nameof(NoteText),
            returnType: typeof(string),
            declaringType: typeof(DatePickerLayout),
            defaultValue: string.Empty,
            defaultBindingMode: BindingMode.OneWay,
            propertyChanged: NoteTextChanged);

        public static BindableProperty HintTextColorProperty = BindableProperty.Create(
            propertyName: nameof(HintTextColor),
            returnType: typeof(Color),
            declaringType: typeof(DatePickerLayout),
            defaultValue: Color.Gray,
            defaultBindingMode: BindingMode.OneWay,
            propertyChanged: HintTextColorChanged);

        /// <summary>
        /// Two-way, so a date picked in the entry flows back to the bound source. Null means no
        /// date chosen, which keeps the hint label hidden.
        /// </summary>
        public static BindableProperty DateProperty = BindableProperty.Create(
            propertyName: nameof(Date),
            returnType: typeof(DateTime?),
            declaringType: typeof(DatePickerLayout),
            defaultValue: null,
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: DateChanged);

        public static BindableProperty TextColorProperty = BindableProperty.Create(
            propertyName: nameof(TextColor),
            returnType: typeof(Color),
            declaringType: typeof(DatePickerLayout),
            defaultValue: Color.Gray,
            defaultBindingMode: BindingMode.OneWay,
            propertyChanged: EntryTextColorChanged);

        public static BindableProperty PlaceholderProperty = BindableProperty.Create(
            propertyName: nameof(Placeholder),
            returnType: typeof(string),
            declaringType: typeof(DatePickerLayout),
            defaultValue: string.Empty,
            defaultBindingMode: BindingMode.OneWay,
            propertyChanged: EntryPlaceholderChanged);

        public static BindableProperty PlaceholderColorProperty = BindableProperty.Create(
            propertyName: nameof(PlaceholderColor),
            returnType: typeof(Color),
            declaringType: typeof(DatePickerLayout),
            defaultValue: Color.Gray,
            defaultBindingMode: BindingMode.OneWay,
            propertyChanged: EntryPlaceholderColorChanged);

        /// <summary>
        /// The defaults DateTime.MinValue and DateTime.MaxValue leave the entry's selectable range
        /// effectively unbounded until a consumer sets either limit.
        /// </summary>
        public static BindableProperty MaximumDateProperty = BindableProperty.Create(
            propertyName: nameof(MaximumDate),
            returnType: typeof(DateTime),
            declaringType: typeof(DatePickerLayout),
            defaultValue: DateTime.MaxValue,
            defaultBindingMode: BindingMode.OneWay,
            propertyChanged: MaximumDateChanged);

        public static readonly BindableProperty MinimumDateProperty = BindableProperty.Create(
            propertyName: nameof(MinimumDate),
            returnType: typeof(DateTime),
            declaringType: typeof(DatePickerLayout),
            defaultValue: DateTime.MinValue,
            defaultBindingMode: BindingMode.OneWay,
            propertyChanged: OnMinimumDatePropertyChanged);

        /// <summary>
        /// Shown in the note line only while HasError is true, and in that state it takes the place
        /// of NoteText rather than adding a second line.
        /// </summary>
        public static readonly BindableProperty ErrorTextProperty = BindableProperty.Create(
            propertyName: nameof(ErrorText),
            returnType: typeof(string),
            declaringType: typeof(DatePickerLayout),
            defaultValue: default(string),
            defaultBindingMode: BindingMode.OneWay,
            propertyChanged: OnErrorTextPropertyChanged);

        /// <summary>
        /// Two-way because the control itself resets it to false whenever the entry's date changes,
        /// and that reset has to reach the bound source.
        /// </summary>
        public static readonly BindableProperty HasErrorProperty =
            BindableProperty.Create(nameof(HasError), typeof(bool), typeof(DatePickerLayout), false, BindingMode.TwoWay, propertyChanged: OnHasErrorPropertyChanged);

        public static readonly BindableProperty ErrorColorProperty =
            BindableProperty.Create(nameof(ErrorColor), typeof(Color), typeof(DatePickerLayout), Color.Red, BindingMode.OneWay, propertyChanged: OnErrorColorPropertyChanged);

        /// <summary>
        /// The underline takes the focused or unfocused color on each call of UpdateLayoutState,
        /// based on Entry.IsFocused. The focus handlers must therefore re-run it for the underline
        /// to follow focus.
        /// </summary>
        public static readonly BindableProperty FocusedBorderColorProperty =
            BindableProperty.Create(nameof(FocusedBorderColor), typeof(Color), typeof(DatePickerLayout), Color.Black, BindingMode.OneWay, propertyChanged: OnFocusedBorderColorPropertyChanged);

        public static readonly BindableProperty UnfocusedBorderColorProperty =
            BindableProperty.Create(nameof(UnfocusedBorderColor), typeof(Color), typeof(DatePickerLayout), Color.LightGray, BindingMode.OneWay, propertyChanged: OnUnfocusedBorderColorPropertyChanged);

        public static readonly BindableProperty NoteTextColorProperty =
            BindableProperty.Create(nameof(NoteTextColor), typeof(Color), typeof(DatePickerLayout), Color.Black, BindingMode.OneWay, propertyChanged: OnNoteTextColorPropertyChanged);

        /// <summary>
        /// Each DatePickerLayout gets its own default list, and behaviours added to it later are
        /// attached to the entry as well.
        /// </summary>
        public static readonly BindableProperty EntryBehavioursProperty =
            BindableProperty.Create(nameof(EntryBehaviours), typeof(IList<Behavior>), typeof(DatePickerLayout), null, BindingMode.OneWay, propertyChanged: OnEntryBehavioursPropertyChanged,
                defaultValueCreator: bindable =>
                {
                    // A fresh ObservableCollection per instance means instances never share one
                    // default list. Subscribing here lets additions made through the getter reach
                    // Entry.Behaviors via OnEntryBehavioursCollectionChanged.
                    var behaviours = new ObservableCollection<Behavior>();
                    behaviours.CollectionChanged += ((DatePickerLayout)bindable).OnEntryBehavioursCollectionChanged;
                    return behaviours;
                });

        /// <summary>
        /// Base size for the entry text. The hint and note labels are drawn 2 smaller, so the
        /// default 14 gives labels of 12.
        /// </summary>
        public static readonly BindableProperty FontSizeProperty = BindableProperty.Create(
            nameof(FontSize),
            typeof(double),
            typeof(DatePickerLayout),
            14d,
            BindingMode.OneWay,
            propertyChanged: OnFontSizePropertyChanged);

        /// <summary>
        /// Applies only to the entry. The hint, note and error text each have their own family
        /// property.
        /// </summary>
        public static readonly BindableProperty FontFamilyProperty = BindableProperty.Create(
            nameof(FontFamily),
            typeof(string),
            typeof(DatePickerLayout),
            default(string),
            BindingMode.OneWay,
            propertyChanged: OnFontFamilyPropertyChanged);

        public static readonly BindableProperty HintFontFamilyProperty = BindableProperty.Create(
            nameof(HintFontFamily),
            typeof(string),
            typeof(DatePickerLayout),
            default(string),
            BindingMode.OneWay,
            propertyChanged: OnHintFontFamilyPropertyChanged);

        public static readonly BindableProperty NoteFontFamilyProperty = BindableProperty.Create(
            nameof(NoteFontFamily),
            typeof(string),
            typeof(DatePickerLayout),
            default(string),
            BindingMode.OneWay,
            propertyChanged: OnNoteFontFamilyPropertyChanged);

        public static readonly BindableProperty ErrorFontFamilyProperty = BindableProperty.Create(
            nameof(ErrorFontFamily),
            typeof(string),
            typeof(DatePickerLayout),
            default(string),
            BindingMode.OneWay,
            propertyChanged: OnErrorFontFamilyPropertyChanged);

        /// <summary>
        /// "d" is the .NET standard short-date pattern, so the entry shows dates in the current
        /// culture's short form until another pattern is set.
        /// </summary>
        public static readonly BindableProperty FormatProperty = BindableProperty.Create(
            nameof(Format),
            typeof(string),
            typeof(DatePickerLayout),
            "d",
            BindingMode.OneWay,
            propertyChanged: OnFormatPropertyChanged);

        public static BindableProperty MonthOnlyProperty = BindableProperty.Create(
            propertyName: nameof(MonthOnly),
            returnType: typeof(bool),
            declaringType: typeof(DatePickerLayout),
            defaultValue: false,
            defaultBindingMode: BindingMode.OneWay,
            propertyChanged: MonthOnlyChanged);

        public DatePickerLayout()
        {
            // Must run first, because it creates the named children that Init and the property
            // callbacks write to.
            InitializeComponent();

            // Needed because BindableProperty callbacks fire only on changes, not for default
            // values, so the children would otherwise never receive those defaults.
            Init();
        }

        void Init()
        {
            Hint.TextColor = HintTextColor;
            Hint.Text = HintText;
            // The hint starts hidden. EntryOnPropertyChanged shows it once the entry reports a
            // date, so the label sits above a filled field.
            Hint.IsVisible = false;

            Entry.MinimumDate = MinimumDate;
            Entry.MaximumDate = MaximumDate;
            Entry.Format = Format;
            Entry.NullableDate = Date;
            Entry.TextColor = TextColor;
            Entry.PlaceholderTextColor = PlaceholderColor;
            Entry.Placeholder = Placeholder;

            // Behaviours already in the list are attached once here. Later changes arrive through
            // OnEntryBehavioursCollectionChanged or OnEntryBehavioursPropertyChanged.
            foreach (var behaviour in EntryBehaviours)
                Entry.Behaviors.Add(behaviour);

            UpdateFontFamily();
            UpdateFontSize();

            UpdateHintFontFamily();
            // Computes the initial underline color and note visibility from HasError, the entry's
            // focus state and NoteText.
            UpdateLayoutState();
        }

        public string HintText
        {
            get => (string)GetValue(HintTextProperty);

            set
            {
                // Ordinal comparison treats null and "" as different, so switching between them
                // still writes the value. An equal value returns early without calling SetValue.
                if (string.Equals(HintText, value, StringComparison.Ordinal))
                    return;
                SetValue(HintTextProperty, value);
                OnPropertyChanged(nameof(HintText));
            }
        }

        public string NoteText
        {
            get => (string)GetValue(NoteTextProperty);

            set
            {
                if (string.Equals(NoteText, value, StringComparison.Ordinal))
                    return;
                SetValue(NoteTextProperty, value);
                OnPropertyChanged(nameof(NoteText));
            }
        }

        public Color HintTextColor
        {
            get => (Color)GetValue(HintTextColorProperty);

            set
            {
                if (HintTextColor == value)
                    return;
                SetValue(HintTextColorProperty, value);
                OnPropertyChanged(nameof(HintTextColor));
            }
        }

        public DateTime? Date
        {
            get => (DateTime?)GetValue(DateProperty);

            set
            {
                // Nullable.Equals treats two nulls as equal and compares the dates otherwise.
                // Re-assigning the date the entry just reported therefore stops here instead of
                // going round again through DateChanged.
                if (Nullable.Equals(Date, value))
                    return;
                SetValue(DateProperty, value);
                OnPropertyChanged(nameof(Date));
            }
        }

        public Color TextColor

        {
            get => (Color)GetValue(TextColorProperty);

            set
            {
                if (TextColor == value)
                    return;
                SetValue(TextColorProperty, value);
                OnPropertyChanged(nameof(TextColor));
            }
        }

        public string Placeholder
        {
            get => (string)GetValue(PlaceholderProperty);

            set
            {
                if (string.Equals(Placeholder, value, StringComparison.Ordinal))
                    return;
                SetValue(PlaceholderProperty, value);
                OnPropertyChanged(nameof(Placeholder));
            }
        }

        public Color PlaceholderColor
        {
            get => (Color)GetValue(PlaceholderColorProperty);

            set
            {
                if (PlaceholderColor == value)
                    return;
                SetValue(PlaceholderColorProperty, value);
                OnPropertyChanged(nameof(PlaceholderColor));
            }
        }

        public DateTime MaximumDate
        {
            get => (DateTime)GetValue(MaximumDateProperty);

            set
            {
                if (DateTime.Equals(MaximumDate, value))
                    return;
                SetValue(MaximumDateProperty, value);
                OnPropertyChanged(nameof(MaximumDate));
            }
        }

        public DateTime MinimumDate
        {
            get => (DateTime)GetValue(MinimumDateProperty);

            set
            {
                if (DateTime.Equals(MinimumDate, value))
                    return;
                SetValue(MinimumDateProperty, value);
                OnPropertyChanged(nameof(MinimumDate));
            }
        }

        public string ErrorText

        {
            get => (string)GetValue(ErrorTextProperty);

            set
            {
                if (string.Equals(ErrorText, value, StringComparison.Ordinal))
                    return;
                SetValue(ErrorTextProperty, value);
                OnPropertyChanged(nameof(ErrorText));
            }
        }

        public bool HasError
        {
            get => (bool)GetValue(HasErrorProperty);
            set
            {
                if (HasError == value)
                    return;
                SetValue(HasErrorProperty, value);
                OnPropertyChanged(nameof(HasError));
            }
        }

        public Color ErrorColor
        {
            get => (Color)GetValue(ErrorColorProperty);
            set
            {
                if (ErrorColor == value)
                    return;
                SetValue(ErrorColorProperty, value);
                OnPropertyChanged(nameof(ErrorColor));
            }
        }

        public Color FocusedBorderColor
        {
            get => (Color)GetValue(FocusedBorderColorProperty);
            set
            {
                if (FocusedBorderColor == value)
                    return;
                SetValue(FocusedBorderColorProperty, value);
                OnPropertyChanged(nameof(FocusedBorderColor));
            }
        }

        public Color UnfocusedBorderColor
        {
            get => (Color)GetValue(UnfocusedBorderColorProperty);
            set
            {
                if (UnfocusedBorderColor == value)
                    return;
                SetValue(UnfocusedBorderColorProperty, value);
                OnPropertyChanged(nameof(UnfocusedBorderColor));
            }
        }

        public Color NoteTextColor
        {
            get => (Color)GetValue(NoteTextColorProperty);
            set
            {
                if (NoteTextColor == value)
                    return;
                SetValue(NoteTextColorProperty, value);
                OnPropertyChanged(nameof(NoteTextColor));
            }
        }

        public IList<Behavior> EntryBehaviours
        {
            get => (IList<Behavior>)GetValue(EntryBehavioursProperty);
            set
            {
                // Compares list references, so assigning a different list that holds the same
                // behaviours still runs OnEntryBehavioursPropertyChanged and swaps them on the
                // entry.
                if (Equals(EntryBehaviours, value))
                    return;
                SetValue(EntryBehavioursProperty, value);
                OnPropertyChanged(nameof(EntryBehaviours));
            }
        }

        public double FontSize
        {
            get => (double)GetValue(FontSizeProperty);
            set
            {
                // Exact double comparison: any different value, however close, re-runs
                // UpdateFontSize.
                if (FontSize == value)
                    return;
                SetValue(FontSizeProperty, value);
                OnPropertyChanged(nameof(FontSize));
            }
        }

        public string FontFamily
        {
            get => (string)GetValue(FontFamilyProperty);
            set
            {
                if (string.Equals(FontFamily, value, StringComparison.Ordinal))
                    return;
                SetValue(FontFamilyProperty, value);
                OnPropertyChanged(nameof(FontFamily));
            }
        }

        public string HintFontFamily
        {
            get => (string)GetValue(HintFontFamilyProperty);
            set
            {
                if (string.Equals(HintFontFamily, value, StringComparison.Ordinal))
                    return;
                SetValue(HintFontFamilyProperty, value);
                OnPropertyChanged(nameof(HintFontFamily));
            }
        }

        public string NoteFontFamily
        {
            get => (string)GetValue(NoteFontFamilyProperty);
            set
            {
                if (string.Equals(NoteFontFamily, value, StringComparison.Ordinal))
                    return;
                SetValue(NoteFontFamilyProperty, value);
                OnPropertyChanged(nameof(NoteFontFamily));
            }
        }

        public string ErrorFontFamily
        {
            get => (string)GetValue(ErrorFontFamilyProperty);
            set
            {
                if (string.Equals(ErrorFontFamily, value, StringComparison.Ordinal))
                    return;
                SetValue(ErrorFontFamilyProperty, value);
                OnPropertyChanged(nameof(ErrorFontFamily));
            }
        }

        public string Format
        {
            get => (string)GetValue(FormatProperty);
            set
            {
                if (string.Equals(Format, value, StringComparison.Ordinal))
                    return;
                SetValue(FormatProperty, value);
                OnPropertyChanged(nameof(Format));
            }
        }

        public bool MonthOnly
        {
            get => (bool)GetValue(MonthOnlyProperty);
            set
            {
                if (MonthOnly == value)
                    return;
                SetValue(MonthOnlyProperty, value);
                OnPropertyChanged(nameof(MonthOnly));
            }
        }

        static void HintTextChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // Skips the write when the Hint label does not exist yet. Init copies HintText later
            // in that case.
            if (bindable is DatePickerLayout picker && picker.Hint != null)
                picker.Hint.Text = (string)newValue;
        }

        static void NoteTextChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // Does not touch Note.Text itself. UpdateLayoutState decides whether the note or the
            // error text is shown.
            if (bindable is DatePickerLayout picker)
                picker.UpdateLayoutState();
        }

        static void HintTextColorChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (!(bindable is DatePickerLayout picker))
                return;

            if (picker.Hint == null)
                return;

            if (newValue != null)
                picker.Hint.TextColor = (Color)newValue;
        }

        static void DateChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (!(bindable is DatePickerLayout picker))
                return;

            if (picker.Entry == null)
                return;

            // The `as` cast turns a null Date into a null NullableDate, which clears the entry
            // instead of throwing on an unboxing cast.
            picker.Entry.NullableDate = newValue as DateTime?;
        }

        static void EntryTextColorChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (!(bindable is DatePickerLayout picker))
                return;

            if (picker.Entry == null)
                return;

            if (newValue != null)
                picker.Entry.TextColor = (Color)newValue;
        }

        static void EntryPlaceholderChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (!(bindable is DatePickerLayout picker))
                return;

            if (picker.Entry == null)
                return;

            if (newValue != null)
                picker.Entry.Placeholder = (string)newValue;
        }

        static void EntryPlaceholderColorChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (!(bindable is DatePickerLayout picker))
                return;

            if (picker.Entry == null)
                return;

            if (newValue != null)
                picker.Entry.PlaceholderTextColor = (Color)newValue;
        }

        static void MaximumDateChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (!(bindable is DatePickerLayout picker))
                return;

            if (picker.Entry == null)
                return;

            // Only the entry's limit changes here. The control does not clamp Date to the new
            // range.
            if (newValue != null)
                picker.Entry.MaximumDate = (DateTime)newValue;
        }

        static void OnMinimumDatePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (!(bindable is DatePickerLayout picker))
                return;

            if (picker.Entry == null)
                return;

            if (newValue != null)
                picker.Entry.MinimumDate = (DateTime)newValue;
        }

        static void OnErrorTextPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (!(bindable is DatePickerLayout picker))
                return;

            // Error text only matters while HasError is true, but recomputing the whole state
            // keeps the underline and note consistent in both modes.
            picker.UpdateLayoutState();
        }

        static void OnHasErrorPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (!(bindable is DatePickerLayout picker))
                return;

            picker.UpdateLayoutState();
        }

        static void OnErrorColorPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (!(bindable is DatePickerLayout picker))
                return;

            picker.UpdateLayoutState();
        }

        static void OnFocusedBorderColorPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (!(bindable is DatePickerLayout picker))
                return;

            picker.UpdateLayoutState();
        }

        static void OnUnfocusedBorderColorPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (!(bindable is DatePickerLayout picker))
                return;

            picker.UpdateLayoutState();
        }

        static void OnNoteTextColorPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (!(bindable is DatePickerLayout picker))
                return;

            picker.UpdateLayoutState();
        }

        static void OnEntryBehavioursPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (!(bindable is DatePickerLayout picker))
                return;

            // Behaviours from the replaced list are detached first, so they do not stay attached
            // next to those of the new list.
            if (oldValue is IList<Behavior> oldCollection)
            {
                foreach (var item in oldCollection)
                    picker.Entry.Behaviors.Remove(item);
            }

            if (!(newValue is IList<Behavior> newCollection))
                return;

            if (picker.Entry == null)
                return;

            // Each behaviour in the new list is attached once. Later Add and Remove calls on a
            // list are mirrored only when its CollectionChanged is wired to
            // OnEntryBehavioursCollectionChanged, which happens for the per-instance default list.
            foreach (var item in newCollection)
                picker.Entry.Behaviors.Add(item);
        }

        private void OnEntryBehavioursCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // The ReferenceEquals test ignores events from a list that has since been replaced
            // through the EntryBehaviours setter. Editing that old list therefore leaves the entry
            // untouched.
            if (Entry == null || !ReferenceEquals(sender, EntryBehaviours))
                return;

            // Removals run before additions, so a Replace event, which fills both OldItems and
            // NewItems, ends with the new behaviour attached. This holds even when the same item
            // appears on both sides.
            if (e.OldItems != null)
                foreach (Behavior item in e.OldItems)
                    Entry.Behaviors.Remove(item);

            if (e.NewItems != null)
                foreach (Behavior item in e.NewItems)
                    Entry.Behaviors.Add(item);
        }

        static void OnFontSizePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (!(bindable is DatePickerLayout picker))
                return;

            picker.UpdateFontSize();
        }

        static void OnFontFamilyPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (!(bindable is DatePickerLayout picker))
                return;

            picker.UpdateFontFamily();
        }

        static void OnHintFontFamilyPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (!(bindable is DatePickerLayout picker))
                return;

            picker.UpdateHintFontFamily();
        }

        static void OnNoteFontFamilyPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (!(bindable is DatePickerLayout picker))
                return;

            picker.UpdateLayoutState();
        }

        static void OnErrorFontFamilyPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (!(bindable is DatePickerLayout picker))
                return;

            picker.UpdateLayoutState();
        }

        static void OnFormatPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (!(bindable is DatePickerLayout picker))
                return;

            if (picker.Entry == null)
                return;

            // The `as string` cast passes a null Format through as null instead of throwing.
            picker.Entry.Format = newValue as string;
        }

        static void MonthOnlyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (!(bindable is DatePickerLayout picker))
                return;

            picker.MonthOnly = (bool)newValue;
        }

        void EntryOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only changes to the entry's NullableDate matter here; notifications for any other
            // entry property return at once.
            if (e.PropertyName != ExtendedDatePicker.NullableDateProperty.PropertyName)
                return;

            // Copies the picked date into the two-way Date property. DateChanged then writes the
            // same value back to the entry, and if the entry reports it again, the Date setter's
            // equality check ends the exchange.
            Date = Entry.NullableDate;
            // The hint label shows only while a date is set. Picking a date shows it, and clearing
            // back to null hides it again.
            Hint.IsVisible = Entry.NullableDate.HasValue;
            // Any date change counts as correcting the input, so the error state is cleared and
            // flows out through the two-way binding. OnHasErrorPropertyChanged, and with it
            // UpdateLayoutState, runs only if HasError was true.
            HasError = false;
        }

        /// <summary>
        /// Re-evaluates the underline so it switches to UnfocusedBorderColor when focus leaves the
        /// entry, unless error mode is active.
        /// </summary>
        void Entry_Unfocused(object sender, FocusEventArgs e) => UpdateLayoutState();

        /// <summary>
        /// Same recomputation on focus gain, which switches the underline to FocusedBorderColor
        /// outside error mode.
        /// </summary>
        void Entry_Focused(object sender, FocusEventArgs e) => UpdateLayoutState();

        void OnControlTapped(object sender, EventArgs e)
        {
            // Forwards a tap anywhere on the layout to the entry, so the whole frame acts as the
            // touch target for the picker.
            Entry.Focus();
        }

        void UpdateLayoutState()
        {
            // Needs all three children. Before they exist the call does nothing, which is why Init
            // calls it again after InitializeComponent.
            if (Note == null || UnderlineBoxView == null || Entry == null)
                return;

            // Error mode wins over focus. For example, HasError true on a focused entry still
            // paints the underline in ErrorColor, and the note is made visible with ErrorText even
            // if that text is null or empty.
            if (HasError)
            {
                UnderlineBoxView.BackgroundColor = ErrorColor;
                Note.TextColor = ErrorColor;
                Note.Text = ErrorText;
                Note.IsVisible = true;
            }
            else
            {
                // Outside error mode the note is hidden when NoteText is null or "". A hidden view
                // takes no layout space in Xamarin.Forms, so an empty note leaves no gap.
                UnderlineBoxView.BackgroundColor = Entry.IsFocused ? FocusedBorderColor : UnfocusedBorderColor;
                Note.TextColor = NoteTextColor;
                Note.Text = NoteText;
                Note.IsVisible = !string.IsNullOrEmpty(NoteText);
            }
        }

        void UpdateFontSize()
        {
            if (Entry == null || Note == null)
                return;

            // The entry gets FontSize unchanged. Both labels are derived from it on the next line.
            Entry.FontSize = FontSize;

            // Hint and note share a size 2 below the entry's: a FontSize of 16 gives 14 for both
            // labels.
            Note.FontSize = Hint.FontSize = FontSize - 2d;
        }

        void UpdateFontFamily()
        {
            if (Entry == null)
                return;

            // Writes FontFamily as is, including null, in which case Xamarin.Forms uses the
            // platform's default font for the entry.
            Entry.FontFamily = FontFamily;
        }

        void UpdateHintFontFamily()
        {
            if (Hint == null)
                return;

            // The hint font is set apart from the entry font, so the floating label can use a
            // different typeface from the date text.
            Hint.FontFamily = HintFontFamily;
        }
    }
}
