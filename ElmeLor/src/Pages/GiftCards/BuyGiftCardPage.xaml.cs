/*
 * Page code-behind that builds its content from XAML markup and adds no logic beyond its base
 * page.
 */
using ElmeLor.Views.Pages.Base;
using Personal.Presentation.ViewModels.Pages.GiftCards;
using Xamarin.Forms.Xaml;

namespace ElmeLor.Views.Pages.GiftCards
{
    [XamlFilePath("Views\\Pages\\GiftCards\\BuyGiftCardPage.xaml")]
    public partial class BuyGiftCardPage : BaseContentPage
    {
        public BuyGiftCardPage()
        {
            // Builds the controls from the XAML markup, so they exist only after this call.
            InitializeComponent();
        }
    }
}
