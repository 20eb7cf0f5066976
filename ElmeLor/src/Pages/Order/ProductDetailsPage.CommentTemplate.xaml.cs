/*
 * Builds a data template that shows each comment option as a checkbox bound to its IsSelected
 * flag, with a styled label showing its Name.
 */
using Infrastructure.Controls;
using Infrastructure.Models.UI.Products;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElmeLor.Views.Pages.Order
{
    public partial class ProductDetailsPage : global::ElmeLor.Views.Pages.Base.BaseContentPage
    {
        DataTemplate MyTemplate = new DataTemplate(() =>
        {
            var checkbox = new CustomCheckbox();
            checkbox.SetBinding(CustomCheckbox.IsCheckedProperty, nameof(CommentsViewModel.IsSelected));
            checkbox.SetValue(CustomCheckbox.CanDisableProperty, false);

            var label = new Label();
            label.SetBinding(Label.TextProperty, nameof(CommentsViewModel.Name));
            // The style is read when each item is created, so the application resources must hold
            // this key by then.
            label.Style = (Style)Application.Current.Resources["PrimaryLabelStyle"];
            label.VerticalTextAlignment = TextAlignment.Center;

            // The label goes in as the checkbox's description view, so the checkbox is the
            // template's single root.
            checkbox.SetValue(CustomCheckbox.DescriptionViewProperty, label);
            return checkbox;
        });
    }
}
