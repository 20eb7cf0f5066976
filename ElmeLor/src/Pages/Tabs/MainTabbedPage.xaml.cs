/*
 * Tells the view model when the selected tab changes: whenever CurrentPage changes and the binding
 * context is a MainTabbedPageViewModel, it calls OnPageChanged.
 */
using ElmeLor.Views.Pages;
using Infrastructure.ViewModels.Pages.Tabs;
using Xamarin.Forms;

namespace ElmeLor.Views.Pages.Tabs
{
    public partial class MainTabbedPage : TabbedPage
    {
        public MainTabbedPage()
        {
            InitializeComponent();
        }

        protected override void OnPropertyChanged(string propertyName = null)
        {
            // The base handling runs first, before the view model is notified.
            base.OnPropertyChanged(propertyName);

            // Other property changes, or any other binding context, are ignored.
            if (BindingContext is MainTabbedPageViewModel viewModel
                && propertyName == nameof(CurrentPage)
            )
            {
                viewModel.OnPageChanged();
            }
        }
    }
}
