using Xamarin.Forms.Xaml;
using Xamarin.Forms;

namespace ElmeLor.Resources
{
    public partial class Styles : ResourceDictionary
    {
        /// <summary>
        /// Loads the XAML colours and styles; without this call the dictionary stays empty.
        /// </summary>
        public Styles() { InitializeComponent(); }
    }
}
