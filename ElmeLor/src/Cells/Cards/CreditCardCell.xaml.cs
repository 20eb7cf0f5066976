/*
 * Code-behind for a ContentView whose layout lives in build-time compiled XAML; it only loads that
 * markup.
 */
using Infrastructure.Models.UI.Cards;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElmeLor.Views.Cells.Cards
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CreditCardCell : ContentView
    {
        public CreditCardCell()
        {
            // Builds the children declared in XAML; without this call the view renders empty.
            InitializeComponent();
        }
    }
}
