/*
 * Declares the bindable properties through which the cell gets its edit, remove and rewards
 * commands and a promo flag from a binding.
 */
using Infrastructure.Models.UI;
using Infrastructure.Models.UI.Products;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElmeLor.Views.Cells.Products
{
    public partial class BagProductCell : ContentView
    {
        /// <summary>
        /// Command properties have no default value, so they stay null until something binds or
        /// sets them.
        /// </summary>
        public static BindableProperty EditProductCommandProperty = BindableProperty.Create(nameof(EditProductCommand), typeof(ICommand), typeof(BagProductCell));
        public static BindableProperty RemoveProductCommandProperty = BindableProperty.Create(nameof(RemoveProductCommand), typeof(ICommand), typeof(BagProductCell));
        public static BindableProperty UseRewardsCommandProperty = BindableProperty.Create(nameof(UseRewardsCommand), typeof(ICommand), typeof(BagProductCell));
        /// <summary>
        /// Starts false and binds two-way by default, so a change made in the cell goes back to the
        /// source; each change runs HasActivatedPromoPropertyChanged.
        /// </summary>
        public static BindableProperty HasActivatedPromoProperty = BindableProperty.Create(nameof(HasActivatedPromo), typeof(bool), typeof(BagProductCell), defaultValue: false, defaultBindingMode: BindingMode.TwoWay, propertyChanged: HasActivatedPromoPropertyChanged);
    }
}
