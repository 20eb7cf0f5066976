/*
 * Update page that blocks the hardware back button while its bound view model reports a forced
 * update.
 */
using Infrastructure.ViewModels.Pages.Shared;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElmeLor.Views.Pages.Shared
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UpdatePage : ContentPage
    {
        public UpdatePage()
        {
            InitializeComponent();
        }
        protected override bool OnBackButtonPressed()
        {
            // Returning true swallows the back press; a non-UpdatePageViewModel binding context
            // gets default handling.
            return (BindingContext as UpdatePageViewModel)?.IsForceUpdate ?? base.OnBackButtonPressed();
        }
    }
}
