/*
 * Loads this page's XAML at runtime, then stores the element named "This" in a field.
 */
using Xamarin.Forms;

namespace ElmeLor.Views
{
    public partial class AccountSettingsPage
    {
        private ElmeLor.Views.Pages.Base.BaseContentPage This;

        private void __InitComponentRuntime()
        {
            Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(AccountSettingsPage));

            // This lookup must come after loading, because named elements exist only once the XAML
            // is parsed.
            This = this.FindByName<ElmeLor.Views.Pages.Base.BaseContentPage>("This");
        }
    }
}
