/*
 * Code-behind for a XAML view whose markup is compiled at build time.
 */
using Xamarin.Forms.Xaml;

namespace ElmeLor.Views.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UpdatePhotoOptionPopup
    {
        public UpdatePhotoOptionPopup()
        {
            // Builds the controls declared in this class's XAML markup.
            InitializeComponent();
        }
    }
}
