using ElmeLor.Helpers;
using ElmeLor.Models;
using ElmeLor.Services;
using ElmeLor.ViewModels.Pages;
using ElmeLor.Views.Pages.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElmeLor.Views.Pages
{
    public partial class ScanPage : BaseContentPage
    {
        public ScanPage()
        {
            // Loads the XAML layout; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
