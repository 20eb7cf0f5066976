/*
 * Lets a containing page or list hand four ICommand handlers (info, favourite, pickup order, map
 * route) to a store cell through bindable properties. Each property is registered one-way with no
 * default command, and its CLR setter skips equal values before storing. The constructor only
 * loads the XAML layout that goes with this partial class.
 */
using System.Windows.Input;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElmeLor.Views.Cells
{
    public partial class StoreCell : ContentView
    {
        /// <summary>
        /// Starts as null, so the property reads null until a binding or caller supplies a command.
        /// The three properties below follow the same pattern.
        /// </summary>
        public static BindableProperty InfoCommandProperty =
            BindableProperty.Create(nameof(InfoCommand), typeof(ICommand), typeof(StoreCell), null, BindingMode.OneWay);

        public ICommand InfoCommand
        {
            get => (ICommand) GetValue(InfoCommandProperty);
            set
            {
                // Static object.Equals counts two nulls as equal, so re-assigning the command
                // already held returns before SetValue and raises no extra notification.
                if (Equals(InfoCommand, value))
                    return;

                SetValue(InfoCommandProperty, value);
                // Runs only when code assigns through this setter. A binding writes through
                // SetValue on the bindable property and does not call this setter.
                OnPropertyChanged(nameof(InfoCommand));
            }
        }

        public static BindableProperty SetFavouriteCommandProperty =
            BindableProperty.Create(nameof(SetFavouriteCommand), typeof(ICommand), typeof(StoreCell), null, BindingMode.OneWay);

        public ICommand SetFavouriteCommand
        {
            get => (ICommand) GetValue(SetFavouriteCommandProperty);
            set
            {
                if (Equals(SetFavouriteCommand, value))
                    return;

                SetValue(SetFavouriteCommandProperty, value);
                OnPropertyChanged(nameof(SetFavouriteCommand));
            }
        }

        public static BindableProperty OrderPickupCommandProperty =
            BindableProperty.Create(nameof(OrderPickupCommand), typeof(ICommand), typeof(StoreCell), null, BindingMode.OneWay);

        public ICommand OrderPickupCommand
        {
            get => (ICommand) GetValue(OrderPickupCommandProperty);
            set
            {
                if (Equals(OrderPickupCommand, value))
                    return;

                SetValue(OrderPickupCommandProperty, value);
                OnPropertyChanged(nameof(OrderPickupCommand));
            }
        }

        public static BindableProperty ShowRouteToStoreInMapCommandProperty =
            BindableProperty.Create(nameof(ShowRouteToStoreInMapCommand), typeof(ICommand), typeof(StoreCell), null, BindingMode.OneWay);

        public ICommand ShowRouteToStoreInMapCommand
        {
            get => (ICommand) GetValue(ShowRouteToStoreInMapCommandProperty);
            set
            {
                if (Equals(ShowRouteToStoreInMapCommand, value))
                    return;

                SetValue(ShowRouteToStoreInMapCommandProperty, value);
                OnPropertyChanged(nameof(ShowRouteToStoreInMapCommand));
            }
        }

        public StoreCell()
        {
            // Must run first, before any element declared in the XAML exists on this view.
            InitializeComponent();
        }
    }
}
