/*
 * A tappable checkbox view. Its TapCommand flips the bindable IsChecked value, which binds
 * two-way, and CanDisable decides whether a tap may clear a box that is already checked.
 * DescriptionView holds a view that markup sets once. Each wrapper setter skips unchanged values,
 * and otherwise stores the new value and then raises a property change.
 */
using System.Windows.Input;
using Prism.Commands;
using Xamarin.Forms;

namespace Infrastructure.Controls
{
    public partial class CustomCheckbox : ContentView
    {
        public static readonly BindableProperty DescriptionViewProperty = BindableProperty.Create(nameof(DescriptionView), typeof(View), typeof(CustomCheckbox), default(View), BindingMode.OneTime, propertyChanged: DescriptionViewPropertyChanged);
        /// <summary>
        /// Two-way, so a tap that toggles the box also writes the new state back to the bound
        /// source.
        /// </summary>
        public static readonly BindableProperty IsCheckedProperty = BindableProperty.Create(nameof(IsChecked), typeof(bool), typeof(CustomCheckbox), null, BindingMode.TwoWay, propertyChanged: IsCheckedPropertyChanged);
        public static readonly BindableProperty CanDisableProperty = BindableProperty.Create(nameof(CanDisable), typeof(bool), typeof(CustomCheckbox), true, BindingMode.OneWay, propertyChanged: CanDisablePropertyChanged);
        ICommand _tapCommand;
        public CustomCheckbox()
        {
            // The command is created before InitializeComponent so it already exists while the
            // XAML content is built.
            TapCommand = new DelegateCommand(TapExecute);
            InitializeComponent();
        }
        public bool IsChecked
        {
            get => (bool)GetValue(IsCheckedProperty);
            set
            {
                // Returning on an unchanged value avoids a redundant PropertyChanged and ends the
                // round trip when the changed callback assigns the value it was just given.
                if(value == IsChecked)
                    return;

                SetValue(IsCheckedProperty, value);
                OnPropertyChanged();
            }
        }
        public View DescriptionView
        {
            get => (View)GetValue(DescriptionViewProperty);
            set
            {
                if(Equals(DescriptionView, value))
                    return;

                SetValue(DescriptionViewProperty, value);
                OnPropertyChanged();
            }
        }
        public bool CanDisable
        {
            get => (bool) GetValue(CanDisableProperty);

            set
            {
                if(value == CanDisable)
                    return;

                SetValue(CanDisableProperty, value);
                OnPropertyChanged();
            }
        }
        public ICommand TapCommand
        {
            get => _tapCommand;
            set
            {
                if (Equals(_tapCommand, value))
                    return;

                _tapCommand = value;
                OnPropertyChanged();
            }
        }
        static void IsCheckedPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // Passes a value set through the bindable property on to the wrapper setter, whose
            // equality check returns at once when the stored value already matches.
            if(bindable is CustomCheckbox ctr && newValue != null)
            {
                ctr.IsChecked = (bool)newValue;
            }
        }
        static void DescriptionViewPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is CustomCheckbox ctr && newValue is View view)
            {
                ctr.DescriptionView = view;
            }
        }
        static void CanDisablePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if(bindable is CustomCheckbox ctr && newValue is bool boolValue)
            {
                ctr.CanDisable = boolValue;
            }
        }
        void TapExecute()
        {
            // With CanDisable false, a checked box ignores taps, so tapping can check it but never
            // clear it. Otherwise each tap inverts IsChecked, so false becomes true and true
            // becomes false.
            if(!CanDisable && IsChecked)
                return;

            IsChecked = !IsChecked;
        }
    }
}
