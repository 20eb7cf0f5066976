/*
 * A Xamarin.Forms view whose layout comes from its XAML, compiled at build time.
 */
namespace ElmeLor.Views.Cells.Cards
{
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GiftCardCell : ContentView
    {
        public GiftCardCell()
        {
            // Builds the children declared in XAML; without this call the view stays empty.
            InitializeComponent();
        }
    }
}
