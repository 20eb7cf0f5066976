/*
 * Code-behind for the bag page, whose layout comes from XAML.
 */
using ElmeLor.Views.Pages.Base;
using Infrastructure.ViewModels.Pages.Order;

using Xamarin.Forms;

namespace ElmeLor.Views.Pages.Order
{
    public partial class BagPage : BaseContentPage
    {
        public BagPage()
        {
            // Builds the controls declared in XAML; named elements are null before this call.
            InitializeComponent();
        }
    }
}
