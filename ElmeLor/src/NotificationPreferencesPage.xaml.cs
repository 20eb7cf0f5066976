/*
 * Xamarin.Forms page code-behind whose only logic is building its XAML-declared layout when
 * constructed.
 */
using Infrastructure.ViewModels.Cells;
using Infrastructure.ViewModels.Pages.AccountSettings;
using Prism.Mvvm;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElmeLor.Views
{
    public partial class NotificationPreferencesPage : Pages.Base.BaseContentPage
    {
        public NotificationPreferencesPage()
        {
            // Loads this partial class's XAML markup and creates its declared controls.
            InitializeComponent();
        }
    }
}
