/*
 * A Frame-based control exposes four bindable properties so XAML can bind them: a guest flag, an
 * II18N localization object, and sign-up and login commands. Each property defaults to TwoWay
 * binding. Each CLR setter skips a value equal to the stored one, then stores it with SetValue and
 * raises a change notification. Each propertyChanged callback writes a non-null new value back
 * through that setter, and the equality check then makes the setter return at once.
 */
using Xamarin.Forms;
using System.Windows.Input;
using I18NPortable;
using Xamarin.Forms.Xaml;

namespace ElmeLor.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GuestView : Frame
    {
        public GuestView()
        {
            // Loads the compiled XAML; named child elements exist only after this call.
            InitializeComponent();
        }

        /// <summary>
        /// Defaults to false; TwoWay means a binding that names no mode also pushes changes made on
        /// the control back to its source.
        /// </summary>
        public static readonly BindableProperty IsGuestProperty =
            BindableProperty.Create(
                nameof(IsGuest),
                typeof(bool),
                typeof(GuestView),
                false,
                BindingMode.TwoWay,
                propertyChanged: OnIsGuestChanged);

        public static readonly BindableProperty LocalizationProperty =
            BindableProperty.Create(
                nameof(Localization),
                typeof(II18N),
                typeof(GuestView),
                null,
                BindingMode.TwoWay,
                propertyChanged: OnLocalizationChanged);

        public static readonly BindableProperty SignUpCommandProperty =
            BindableProperty.Create(
                nameof(SignUpCommand),
                typeof(ICommand),
                typeof(GuestView),
                null,
                BindingMode.TwoWay,
                propertyChanged: SignUpCommandChanged);

        public static readonly BindableProperty LoginCommandProperty =
            BindableProperty.Create(
                nameof(LoginCommand),
                typeof(ICommand),
                typeof(GuestView),
                null,
                BindingMode.TwoWay,
                propertyChanged: LoginCommandChanged);

        public bool IsGuest
        {
            get => (bool)this.GetValue(IsGuestProperty);
            set
            {
                // Stops the write when nothing changed, and ends the re-entry from
                // OnIsGuestChanged, because the property system has already stored the new value
                // when that callback runs.
                if (this.IsGuest == value)
                {
                    return;
                }

                this.SetValue(IsGuestProperty, value);
                // With no argument, the notification carries the calling member's name, here
                // IsGuest.
                OnPropertyChanged();
            }
        }

        public II18N Localization
        {
            get => (II18N)this.GetValue(LocalizationProperty);
            set
            {
                // The static Equals accepts null on either side, so clearing or first setting the
                // value never throws.
                if (Equals(this.Localization, value))
                {
                    return;
                }

                this.SetValue(LocalizationProperty, value);
                OnPropertyChanged();
            }
        }

        public ICommand SignUpCommand
        {
            get => (ICommand)this.GetValue(SignUpCommandProperty);
            set
            {
                if (Equals(this.SignUpCommand, value))
                {
                    return;
                }

                this.SetValue(SignUpCommandProperty, value);
                OnPropertyChanged();
            }
        }

        public ICommand LoginCommand
        {
            get => (ICommand)this.GetValue(LoginCommandProperty);
            set
            {
                if (Equals(this.LoginCommand, value))
                {
                    return;
                }

                this.SetValue(LoginCommandProperty, value);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Runs after the value is stored, so the setter call below finds an equal value and does
        /// nothing further.
        /// </summary>
        private static void OnIsGuestChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is GuestView view && newValue != null)
            {
                view.IsGuest = (bool)newValue;
            }
        }

        private static void OnLocalizationChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // A null new value is already stored by the property system; skipping it here only
            // avoids the redundant setter call.
            if (bindable is GuestView view && newValue != null)
            {
                view.Localization = (II18N)newValue;
            }
        }

        private static void SignUpCommandChanged(BindableObject bindable, object oldvalue, object newValue)
        {
            if (bindable is GuestView view && newValue != null)
            {
                view.SignUpCommand = (ICommand)newValue;
            }
        }

        private static void LoginCommandChanged(BindableObject bindable, object oldvalue, object newValue)
        {
            if (bindable is GuestView view && newValue != null)
            {
                view.LoginCommand = (ICommand)newValue;
            }
        }
    }
}
