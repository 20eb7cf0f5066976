/*
 * Code-behind for a XAML page derived from BaseContentPage, adding no logic beyond loading its
 * markup.
 */
using ElmeLor.Views.Headers;
using Infrastructure.Models.UI;
using Infrastructure.ViewModels.Pages.Order;
using Prism.Mvvm;
using ElmeLor.Views.Pages.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElmeLor.Views.Pages.Order
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OrderHistoryPage : BaseContentPage
    {
        public OrderHistoryPage()
        {
            // Builds the controls declared in the paired XAML; fields named in that markup stay
            // null until this runs.
            InitializeComponent();
        }
    }
}
