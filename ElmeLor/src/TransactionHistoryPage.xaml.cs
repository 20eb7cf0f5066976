/*
 * Code-behind for a page whose XAML is compiled at build time.
 */
using ElmeLor.Views.Pages.Base;
using Infrastructure.ViewModels.Pages.Service;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElmeLor.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TransactionHistoryPage : BaseContentPage
    {
        public TransactionHistoryPage()
        {
            // Loads the controls declared in the XAML; they cannot be used before this call.
            InitializeComponent();
        }
    }
}
