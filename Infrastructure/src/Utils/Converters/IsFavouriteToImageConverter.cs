using Infrastructure.Utils.Converters.Abstract;
using Xamarin.Forms;

namespace Infrastructure.Utils.Converters
{
    /// <summary>
    /// A favourite shows the full lemon, any other the empty one.
    /// </summary>
    public class IsFavouriteToImageConverter : BaseBoolToValueConverter<ImageSource>
    {
        public IsFavouriteToImageConverter() : base("ic_lemon", "ic_empty_lemon")
        {
        }
    }
}
