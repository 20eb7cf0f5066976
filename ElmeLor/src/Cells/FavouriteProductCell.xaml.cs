/*
 * Defines a compiled XAML view for a favourite product entry. It exposes two bindable command
 * properties, one for selecting the product and one for adding it to the bag, so that a containing
 * page can bind actions to the cell.
 */
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElmeLor.Views.Cells
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FavouriteProductCell : ContentView
    {
        public FavouriteProductCell()
        {
            // Loads the compiled XAML layout. It must run before any elements defined in the
            // markup are used.
            InitializeComponent();
        }

        /// <summary>
        /// Registered with TwoWay as its default binding mode, so a value set on the cell can flow
        /// back to the bound source.
        /// </summary>
        public static BindableProperty SelectProductCommandProperty = BindableProperty.Create(nameof(SelectProductCommand), typeof(ICommand), typeof(FavouriteProductCell), defaultBindingMode: BindingMode.TwoWay);
        public ICommand SelectProductCommand
        {
            get { return (ICommand)GetValue(SelectProductCommandProperty); }
            set
            {
                // Returns early when this command instance is already stored, so no change
                // notification is raised.
                if (Equals(SelectProductCommand, value))
                    return;
                SetValue(SelectProductCommandProperty, value);
                OnPropertyChanged(nameof(SelectProductCommand));
            }
        }
        public static BindableProperty AddToBagCommandProperty = BindableProperty.Create(nameof(AddToBagCommand), typeof(ICommand), typeof(FavouriteProductCell), defaultBindingMode: BindingMode.TwoWay);
        public ICommand AddToBagCommand
        {
            get { return (ICommand)GetValue(AddToBagCommandProperty); }
            set
            {
                // Uses the same equality guard as SelectProductCommand before storing the value
                // and raising a change notification.
                if (Equals(AddToBagCommand, value))
                    return;
                SetValue(AddToBagCommandProperty, value);
                OnPropertyChanged(nameof(AddToBagCommand));
            }
        }
    }
}
