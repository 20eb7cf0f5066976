/*
 * Binding converter from a string to an image source. A non-string value gives null, and an empty
 * string gives the fallback image "ic_product_empty". Any other text goes to the
 * ConvertBase64StringToImageSource extension.
 */
using System;
using System.Globalization;
using Infrastructure.Utils.Extensions;
using Xamarin.Forms;

namespace Infrastructure.Utils.Converters
{
    public class ImageStringToImageSourceConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is string imageValue))
            {
                return null;
            }

            // The cast relies on ImageSource's implicit conversion from string, which creates a
            // file image source.
            return string.IsNullOrEmpty(imageValue) ? (ImageSource) "ic_product_empty" : imageValue.ConvertBase64StringToImageSource();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
