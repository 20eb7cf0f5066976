/*
 * Builds the item templates, in code, for the product page's cup-size choices and comment groups,
 * each created fresh per bound item. Cup sizes become checkboxes bound to their selection state
 * and carrying a size label. Comment groups become a bold heading above a bound list of comments.
 * FindStyle supplies the styles, preferring the page's own resources.
 */
using Infrastructure.Controls;
using Infrastructure.Models.UI;
using Infrastructure.Models.UI.Products;
using Xamarin.Forms;

namespace ElmeLor.Views.Pages.Order
{
    public partial class ProductDetailsPage : Base.BaseContentPage
    {
        private DataTemplate CreateCupSizeTemplate()
        {
            // The factory runs once per rendered item, so each cup size gets its own label and
            // checkbox bound to that item's SizeName and IsSelected.
            return new DataTemplate(() =>
            {
                var sizeLabel = new Label();
                sizeLabel.SetBinding(Label.TextProperty, nameof(CupSizeViewModel.SizeName));
                sizeLabel.Style = FindStyle("PrimaryLabelStyle");
                sizeLabel.VerticalTextAlignment = TextAlignment.Center;

                var checkbox = new CustomCheckbox();
                checkbox.SetBinding(CustomCheckbox.IsCheckedProperty, nameof(CupSizeViewModel.IsSelected));
                checkbox.SetValue(CustomCheckbox.CanDisableProperty, false);
                // The label becomes the checkbox's description view rather than a layout child, so
                // the checkbox alone is the template's root.
                checkbox.SetValue(CustomCheckbox.DescriptionViewProperty, sizeLabel);
                return checkbox;
            });
        }

        private DataTemplate CreateCommentsGroupTemplate()
        {
            return new DataTemplate(() =>
            {
                var groupLayout = new StackLayout { Spacing = 10 };

                var nameLabel = new Label();
                nameLabel.SetBinding(Label.TextProperty, nameof(CommentsGroupViewModel.Name));
                nameLabel.Style = FindStyle("BoldPrimaryLabelStyle");
                groupLayout.Children.Add(nameLabel);

                var commentsLayout = new StackLayout();
                // OneWay binding carries the group's Comments collection into the layout, which
                // renders each entry with MyTemplate.
                commentsLayout.SetBinding(BindableLayout.ItemsSourceProperty, nameof(CommentsGroupViewModel.Comments), BindingMode.OneWay);
                commentsLayout.Spacing = 8;
                BindableLayout.SetItemTemplate(commentsLayout, MyTemplate);
                groupLayout.Children.Add(commentsLayout);

                return groupLayout;
            });
        }

        private Style FindStyle(string key)
        {
            // A page-level style overrides an application-wide style with the same key.
            if (Resources != null && Resources.TryGetValue(key, out var style))
            {
                return (Style)style;
            }
            return (Style)Application.Current.Resources[key];
        }
    }
}
