using Infrastructure.Enums;
using Infrastructure.Utils.Converters.Abstract;
using Infrastructure.Utils.Extensions;
using Xamarin.Forms;

namespace Infrastructure.Utils.Converters
{
    /// <summary>
    /// A typed card number shows the card image once its brand is recognised.
    /// </summary>
    public class CardConverter : BaseConverter<string, ImageSource>
    {
        public override ImageSource Convert(string value)
        {
            return value.ToCreditCardType() == CreditCardType.NotRecognized ? null : "ic_credit_card";
        }
    }
}
