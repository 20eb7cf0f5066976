/*
 * A XAML-compiled ContentView that keeps three ICommand values and one Boolean flag in bindable
 * properties. Each property reads through GetValue and writes through a setter that skips
 * unchanged values. A static change callback for the flag writes the new value back through that
 * setter.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElmeLor.Views.Cells.Products
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BagProductCell : ContentView
    {
        public BagProductCell()
        {
            // Builds the XAML-declared content, so it must run before any named element is
            // touched.
            InitializeComponent();
        }

        public ICommand EditProductCommand
        {
            get => (ICommand)GetValue(EditProductCommandProperty);
            set
            {
                // Equals also covers null, so assigning null over a stored null returns early and
                // sends no notification.
                if (Equals(EditProductCommand, value))
                    return;

                SetValue(EditProductCommandProperty, value);
                // OnPropertyChanged takes the caller's name, here EditProductCommand, and raises a
                // further change notification after SetValue has stored the value.
                OnPropertyChanged();
            }
        }

        public ICommand RemoveProductCommand
        {
            get => (ICommand)GetValue(RemoveProductCommandProperty);
            set
            {
                if (Equals(RemoveProductCommand, value))
                    return;

                SetValue(RemoveProductCommandProperty, value);
                OnPropertyChanged();
            }
        }

        public ICommand UseRewardsCommand
        {
            get => (ICommand)GetValue(UseRewardsCommandProperty);
            set
            {
                if (Equals(UseRewardsCommand, value))
                    return;

                SetValue(UseRewardsCommandProperty, value);
                OnPropertyChanged();
            }
        }

        public Boolean HasActivatedPromo
        {
            get => (Boolean)GetValue(HasActivatedPromoProperty);
            set
            {
                // When the static callback calls this setter, the stored value already equals
                // newValue, so this check returns and the assignment does not recurse.
                if (HasActivatedPromo == value)
                    return;

                SetValue(HasActivatedPromoProperty, value);
                OnPropertyChanged();
            }
        }

        private static void HasActivatedPromoPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var view = (BagProductCell)bindable;
            // Casting newValue to Boolean unboxes it, so a null newValue would throw here.
            view.HasActivatedPromo = (Boolean)newValue;
        }
    }
}
