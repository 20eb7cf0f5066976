/*
 * Generic base for converters that work both as binding converters and as XAML markup extensions.
 * The untyped IValueConverter methods pass their input to the typed overloads and use default(T)
 * when the input is null or of another type. ProvideValue returns the converted ConverterValue
 * when XAML content sets it, and otherwise returns the converter itself for use in bindings.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Infrastructure.Utils.Converters.Abstract
{
    [ContentProperty(nameof(ConverterValue))]
    public abstract class BaseConverter<TFrom, TTo> : IMarkupExtension, IValueConverter
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        public object ConverterValue { get; set; }

        public abstract TTo Convert(TFrom value);
        
        public virtual TFrom ConvertBack(TTo value)
        {
            return default(TFrom);
        }

        public virtual object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // With TFrom bool, a null or string input converts as false.
            return Convert(value is TFrom val ? val : default(TFrom));
        }
        
        public virtual object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ConvertBack(value is TTo val ? val : default(TTo));
        }

        public virtual object ProvideValue(IServiceProvider serviceProvider)
        {
            return ConverterValue != null ? Convert(ConverterValue, typeof(TTo), null, CultureInfo.CurrentCulture) : this;
        }
    }
}
