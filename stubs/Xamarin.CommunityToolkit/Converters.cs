// Stand-in for Xamarin.CommunityToolkit.Converters: the four converters the XAML uses, each also a markup extension.
using System;
using System.Collections;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Xamarin.CommunityToolkit.Converters
{
    public abstract class ValueConverterExtension : BindableObject, IMarkupExtension<IValueConverter>
    {
        public IValueConverter ProvideValue(IServiceProvider serviceProvider) => (IValueConverter)this;

        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider) => ProvideValue(serviceProvider);
    }

    public class InvertedBoolConverter : ValueConverterExtension, IValueConverter
    {
        /// <summary>
        /// Anything but a bool gives false here, where the toolkit throws an ArgumentException.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => value is bool b ? !b : false;

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => Convert(value, targetType, parameter, culture);
    }

    public class IsNotNullOrEmptyConverter : ValueConverterExtension, IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            value != null && !(value is string text && string.IsNullOrWhiteSpace(text));

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotImplementedException();
    }

    public class IntToBoolConverter : ValueConverterExtension, IValueConverter
    {
        /// <summary>
        /// Any IConvertible is read here, such as a double or a numeric string, where the toolkit
        /// accepts only an int and throws otherwise.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            value is IConvertible number && System.Convert.ToDouble(number, CultureInfo.InvariantCulture) != 0;

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => value is bool b && b ? 1 : 0;
    }

    public class ListIsNotNullOrEmptyConverter : ValueConverterExtension, IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            value is IEnumerable list && list.GetEnumerator().MoveNext();

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotImplementedException();
    }
}
