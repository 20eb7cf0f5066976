/*
 * Defines a page whose constructor only builds its layout from XAML.
 */
using ElmeLor.Views.Pages.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElmeLor.Views.Pages
{
    public partial class ScanPage : BaseContentPage
    {
        private ScanPage This;
        private IndicatorView IndicatorView;

        public ScanPage()
        {
            // Loads the XAML markup, so named elements exist only after this call.
            InitializeComponent();
        }
    }
}
