// Stand-in for ZXing.Net.Mobile.Forms' ZXingScannerView. Device-side hook: RaiseScanResult(text) plays the camera reading a code.
using System.Windows.Input;
using Xamarin.Forms;
using ZXing;

namespace ZXing.Net.Mobile.Forms
{
    public class ZXingScannerView : View
    {
        public static readonly BindableProperty IsScanningProperty =
            BindableProperty.Create(nameof(IsScanning), typeof(bool), typeof(ZXingScannerView), false);

        public static readonly BindableProperty IsAnalyzingProperty =
            BindableProperty.Create(nameof(IsAnalyzing), typeof(bool), typeof(ZXingScannerView), true);

        public static readonly BindableProperty ScanResultCommandProperty =
            BindableProperty.Create(nameof(ScanResultCommand), typeof(ICommand), typeof(ZXingScannerView));

        public bool IsScanning
        {
            get => (bool)GetValue(IsScanningProperty);
            set => SetValue(IsScanningProperty, value);
        }

        public bool IsAnalyzing
        {
            get => (bool)GetValue(IsAnalyzingProperty);
            set => SetValue(IsAnalyzingProperty, value);
        }

        public ICommand ScanResultCommand
        {
            get => (ICommand)GetValue(ScanResultCommandProperty);
            set => SetValue(ScanResultCommandProperty, value);
        }

        /// <summary>
        /// Device-side hook: the camera "reads" a QR code holding text. Like the platform scanner, it
        /// only reports while IsScanning and IsAnalyzing; then ScanResultCommand runs with a ZXing.Result
        /// of the text if it can execute. Returns whether the result was handed on.
        /// </summary>
        public bool RaiseScanResult(string text)
        {
            if (!IsScanning || !IsAnalyzing)
                return false;
            var result = new Result(text, null, null, BarcodeFormat.QR_CODE);
            var command = ScanResultCommand;
            if (command == null || !command.CanExecute(result))
                return false;
            command.Execute(result);
            return true;
        }
    }
}
