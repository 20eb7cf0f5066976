using Infrastructure.Models.UI;

namespace Infrastructure.Controls
{
    /// <summary>
    /// One cup size on the product page (BindingContext: CupSizeViewModel): a checkbox captioned
    /// with the size's name. A tap can pick it but not unpick it.
    /// </summary>
    public class SelectCupSizeView : SelectCommentView
    {
        public SelectCupSizeView() : base(nameof(CupSizeViewModel.SizeName))
        {
        }
    }
}
