using Infrastructure.Models.UI.Products;
using Xamarin.Forms;

namespace Infrastructure.Controls
{
    /// <summary>
    /// One comment of a comment group on the product page (BindingContext: CommentsViewModel): a
    /// checkbox captioned with the comment's name.
    /// </summary>
    public class SelectCommentView : ContentView
    {
        public SelectCommentView()
        {
            var nameLabel = new Label { VerticalTextAlignment = TextAlignment.Center };
            nameLabel.SetBinding(Label.TextProperty, nameof(CommentsViewModel.Name));
            nameLabel.SetDynamicResource(StyleProperty, "PrimaryLabelStyle");

            var checkbox = new CustomCheckbox { CanDisable = false, DescriptionView = nameLabel };
            checkbox.SetBinding(CustomCheckbox.IsCheckedProperty, nameof(CommentsViewModel.IsSelected));
            Content = checkbox;
        }
    }
}
