/*
 * Code-behind for a Xamarin.Forms page with compiled XAML, whose constructor only loads that
 * markup.
 */
using Infrastructure.ViewModels.Pages.CreditCards;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElmeLor.Views.Pages.CreditCards
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddCreditCardPage
    {
        public AddCreditCardPage()
        {
            // Builds the controls declared in the XAML; named elements are unset until this call
            // runs.
            InitializeComponent();
        }
    }
}
