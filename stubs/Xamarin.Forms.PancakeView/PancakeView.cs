// Stand-in for Xamarin.Forms.PancakeView: a ContentView that shows its Content and keeps corner, border and shadow as plain values.
using System;
using Xamarin.Forms;

namespace Xamarin.Forms.PancakeView
{
    public class PancakeView : ContentView
    {
        public static readonly BindableProperty CornerRadiusProperty =
            BindableProperty.Create(nameof(CornerRadius), typeof(CornerRadius), typeof(PancakeView), default(CornerRadius));

        public static readonly BindableProperty BorderProperty =
            BindableProperty.Create(nameof(Border), typeof(Border), typeof(PancakeView));

        public static readonly BindableProperty ShadowProperty =
            BindableProperty.Create(nameof(Shadow), typeof(DropShadow), typeof(PancakeView));

        public CornerRadius CornerRadius
        {
            get => (CornerRadius)GetValue(CornerRadiusProperty);
            set => SetValue(CornerRadiusProperty, value);
        }

        public Border Border
        {
            get => (Border)GetValue(BorderProperty);
            set => SetValue(BorderProperty, value);
        }

        public DropShadow Shadow
        {
            get => (DropShadow)GetValue(ShadowProperty);
            set => SetValue(ShadowProperty, value);
        }
    }

    /// <summary>An empty XAML value (Setter Value="") means no border.</summary>
    [TypeConverter(typeof(BorderTypeConverter))]
    public class Border
    {
        public Color Color { get; set; }
        public int Thickness { get; set; }
    }

    public class BorderTypeConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value)
        {
            if (string.IsNullOrWhiteSpace(value))
                return null;
            throw new InvalidOperationException($"Cannot convert \"{value}\" into {typeof(Border)}");
        }
    }

    public class DropShadow
    {
        public Color Color { get; set; }
        public Point Offset { get; set; }
        public float BlurRadius { get; set; }
    }
}
