/*
 * Maps a card type to its icon: gift cards show ic_gift, and every other type shows
 * ic_credit_card.
 */
using Infrastructure.Enums;
using Infrastructure.Utils.Converters.Abstract;
using Xamarin.Forms;

namespace Infrastructure.Utils.Converters
{
    public class CardTypeToImageSourceConverter : BaseConverter<CardTypeEnum, ImageSource>
    {
        public override ImageSource Convert(CardTypeEnum value)
        {
            return value == CardTypeEnum.GiftCard ? "ic_gift" : "ic_credit_card";
        }
    }
}
