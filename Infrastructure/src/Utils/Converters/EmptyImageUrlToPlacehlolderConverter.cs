using System;
using System.Globalization;
using Xamarin.Forms;

namespace Infrastructure.Utils.Converters
{
    /// <summary>
    /// Image URL to image source: an empty URL shows Placeholder instead (PromoCaruselCell, PromoPopup).
    /// </summary>
    public class EmptyImageUrlToPlacehlolderConverter : IValueConverter
    {
        public string Placeholder { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var url = value as string;
            return (ImageSource)(string.IsNullOrWhiteSpace(url) ? Placeholder : url);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
