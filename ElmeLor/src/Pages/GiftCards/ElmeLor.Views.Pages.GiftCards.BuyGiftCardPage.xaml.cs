using ElmeLor.Views.Pages.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElmeLor.Views.Pages.GiftCards
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BuyGiftCardPage : BaseContentPage
    {
    }
}
