/*
 * Backs a XAML-compiled page whose constructor only builds the controls declared in its markup.
 */
using Xamarin.Forms.Xaml;
using ElmeLor.Views.Pages.Base;

namespace ElmeLor.Views.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FeedbackPage : BaseContentPage
    {
        public FeedbackPage()
        {
            // Creates the XAML-declared elements; anything using them must come after this call.
            InitializeComponent();
        }
    }
}
