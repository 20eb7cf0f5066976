/*
 * Code-behind for a XAML page whose constructor only loads its markup via InitializeComponent.
 */
using ElmeLor.Views.Pages.Base;

namespace ElmeLor.Views.Pages.GiftCards
{
    public partial class SendGiftCardPage : BaseContentPage
    {
        public SendGiftCardPage()
        {
            InitializeComponent();
        }
    }
}
