// Stand-in for ZXing.Net.Mobile.Forms' ZXingBarcodeImageView: encodes BarcodeValue with ZXing.Net's writer; Matrix holds the bars, EncodingError why there are none.
using System;
using Xamarin.Forms;
using ZXing;
using ZXing.Common;

namespace ZXing.Net.Mobile.Forms
{
    public class ZXingBarcodeImageView : Image
    {
        public static readonly BindableProperty BarcodeValueProperty =
            BindableProperty.Create(nameof(BarcodeValue), typeof(string), typeof(ZXingBarcodeImageView), propertyChanged: Reencode);

        public static readonly BindableProperty BarcodeFormatProperty =
            BindableProperty.Create(nameof(BarcodeFormat), typeof(BarcodeFormat), typeof(ZXingBarcodeImageView), BarcodeFormat.QR_CODE, propertyChanged: Reencode);

        public static readonly BindableProperty BarcodeOptionsProperty =
            BindableProperty.Create(nameof(BarcodeOptions), typeof(EncodingOptions), typeof(ZXingBarcodeImageView), propertyChanged: Reencode);

        BitMatrix _matrix;
        string _encodingError;

        public string BarcodeValue
        {
            get => (string)GetValue(BarcodeValueProperty);
            set => SetValue(BarcodeValueProperty, value);
        }

        public BarcodeFormat BarcodeFormat
        {
            get => (BarcodeFormat)GetValue(BarcodeFormatProperty);
            set => SetValue(BarcodeFormatProperty, value);
        }

        public EncodingOptions BarcodeOptions
        {
            get => (EncodingOptions)GetValue(BarcodeOptionsProperty);
            set => SetValue(BarcodeOptionsProperty, value);
        }

        /// <summary>The encoded barcode, or null when there is no value or it cannot be encoded in BarcodeFormat.</summary>
        public BitMatrix Matrix
        {
            get => _matrix;
            private set { _matrix = value; OnPropertyChanged(); }
        }

        /// <summary>ZXing's message when BarcodeValue cannot be encoded in BarcodeFormat, else null.</summary>
        public string EncodingError
        {
            get => _encodingError;
            private set { _encodingError = value; OnPropertyChanged(); }
        }

        static void Reencode(BindableObject bindable, object oldValue, object newValue)
        {
            var view = (ZXingBarcodeImageView)bindable;
            if (string.IsNullOrEmpty(view.BarcodeValue))
            {
                view.Matrix = null;
                view.EncodingError = null;
                return;
            }
            try
            {
                var writer = new BarcodeWriterGeneric { Format = view.BarcodeFormat, Options = view.BarcodeOptions ?? new EncodingOptions() };
                view.Matrix = writer.Encode(view.BarcodeValue);
                view.EncodingError = null;
            }
            catch (Exception ex)
            {
                view.Matrix = null;
                view.EncodingError = ex.Message;
            }
        }
    }
}
