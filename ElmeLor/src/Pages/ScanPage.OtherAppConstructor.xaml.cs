/*
 * Sets up the scan page: it loads the XAML, creates a view model that gets this page, binds the
 * page to that view model, and then adds the scanner view.
 */
using ElmeLor.Views.Pages.Base;
using Infrastructure.Models.App;
using Infrastructure.Models.UI.Cards;
using Infrastructure.Services;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZXing.Net.Mobile.Forms;
using static Infrastructure.Utils.LogUtils;
using static Xamarin.Essentials.Permissions;

namespace ElmeLor.Views.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ScanPage : BaseContentPage
    {
        ZXingScannerView ScannerView;

        #region == CTor ==

        public ScanPage()
        {
            InitializeComponent();
            ViewModel = new ScanPageViewModel(this);
            // This runs after the view model is created, so the XAML bindings resolve against that
            // instance instead of null.
            BindingContext = ViewModel;
            AddScanner();
        }

        #endregion
    }
}
