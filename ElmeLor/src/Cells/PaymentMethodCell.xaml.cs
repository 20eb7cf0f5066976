/*
 * A XAML-compiled content view that exposes a bindable TapCommand property, so a containing page
 * can bind a command to it.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElmeLor.Views.Cells
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PaymentMethodCell : ContentView
    {
        /// <summary>
        /// Defaults to null and binds two-way unless a binding sets another mode.
        /// </summary>
        public static BindableProperty TapCommandProperty = BindableProperty.Create(
           propertyName: "TapCommand",
           returnType: typeof(System.Windows.Input.ICommand),
           declaringType: typeof(PaymentMethodCell),
           defaultValue: null,
           defaultBindingMode: BindingMode.TwoWay);

        public PaymentMethodCell()
        {
            InitializeComponent();
        }

        public System.Windows.Input.ICommand TapCommand
        {
            get
            {
                return (System.Windows.Input.ICommand)GetValue(TapCommandProperty);
            }

            set
            {
                // object.Equals handles null on either side, so re-assigning the same command, or
                // null over null, returns early without setting the value or raising a change.
                if (object.Equals(TapCommand, value))
                    return;

                SetValue(TapCommandProperty, value);
                OnPropertyChanged("TapCommand");
            }
        }
    }
}
