/*
 * Code-behind for a XAML page built on BaseContentPage, with its markup compiled at build time.
 */
using Infrastructure.ViewModels.Pages.CreditCards;
using Xamarin.Forms.Xaml;

namespace ElmeLor.Views.Pages.CreditCards
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PaymentMethodsPage : Base.BaseContentPage
    {
        public PaymentMethodsPage()
        {
            // Creates the controls declared in XAML, so they are null until this call runs.
            InitializeComponent();
        }
    }
}
