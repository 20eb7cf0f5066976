/*
 * Picks the cell template for a card list item from its view model type, with gift cards tested
 * before credit cards.
 */
using Infrastructure.Models.UI.Cards;
using Xamarin.Forms;

namespace ElmeLor.Views.Cells.Cards
{
    public class CardTemplateSelector : DataTemplateSelector
    {
        public DataTemplate CreditCardTemplate { get; set; }
        public DataTemplate GiftCardTemplate { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            if (item is GiftCardViewModel) return GiftCardTemplate;
            if (item is CreditCardViewModel) return CreditCardTemplate;

            // Any other item type, null included, gets no template and throws instead.
            throw new System.ArgumentException();
        }

    }
}
