/*
 * Backs a XAML-defined content view whose markup is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElmeLor.Views.Cells
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MessageCell : ContentView
    {
        public MessageCell()
        {
            // Loads the XAML layout; named elements stay null before this call.
            InitializeComponent();
        }
    }
}
