/*
 * Builds the home tab page, whose constructor loads its XAML-declared layout.
 */
using Xamarin.Forms;
using ElmeLor.Views.Pages.Base;

namespace ElmeLor.Views.Pages.Tabs
{
    public partial class HomePage : BaseContentPage
    {
        public HomePage()
        {
            InitializeComponent();
        }
    }
}
