using Infrastructure.Models.UI.Products;
using Xamarin.Forms;

namespace Infrastructure.Controls
{
    /// <summary>
    /// One comment of a comment group on the product page (BindingContext: CommentsViewModel): a
    /// checkbox captioned with the comment's name. The temperature and cup size views are this one
    /// captioned with their own text path.
    /// </summary>
    public class SelectCommentView : ContentView
    {
        public SelectCommentView() : this(nameof(CommentsViewModel.Name))
        {
        }

        protected SelectCommentView(string textPath)
        {
            var nameLabel = new Label { VerticalTextAlignment = TextAlignment.Center };
            nameLabel.SetBinding(Label.TextProperty, textPath);
            nameLabel.SetDynamicResource(StyleProperty, "PrimaryLabelStyle");

            var checkbox = new CustomCheckbox { CanDisable = false, DescriptionView = nameLabel };
            checkbox.SetBinding(CustomCheckbox.IsCheckedProperty, nameof(CommentsViewModel.IsSelected));
            Content = checkbox;
        }
    }
}
