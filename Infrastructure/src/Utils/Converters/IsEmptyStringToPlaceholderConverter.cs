/*
 * Binding converter that shows a localized placeholder for empty text. A non-string value gives
 * null, an empty string gives the translation under key "n_a", and any other string passes through
 * unchanged.
 */
using System;
using System.Globalization;
using I18NPortable;
using Prism.Ioc;
using Xamarin.Forms;

namespace Infrastructure.Utils.Converters
{
    public class IsEmptyStringToPlaceholderConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is string val)) return null;
            // The translator is resolved from the Prism container on every conversion, so the
            // container must be ready before any binding uses this converter.
            var i18N = ContainerLocator.Container.Resolve<II18N>();

            return string.IsNullOrEmpty(val) ? i18N["n_a"] : val;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
