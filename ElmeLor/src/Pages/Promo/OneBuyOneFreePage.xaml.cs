/*
 * Code-behind for a Xamarin.Forms page built on BaseContentPage; its XAML is compiled at build
 * time.
 */
using ElmeLor.Views.Pages.Base;
using Infrastructure.ViewModels.Pages.Promo;
using Xamarin.Forms.Xaml;

namespace ElmeLor.Views.Pages.Promo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OneBuyOneFreePage : BaseContentPage
    {
        /// <summary>
        /// InitializeComponent builds the page's controls from that compiled XAML.
        /// </summary>
        public OneBuyOneFreePage() => InitializeComponent();
    }
}
