/*
 * Code-behind for a XAML resource dictionary.
 */
using Xamarin.Forms.Xaml;
using Xamarin.Forms;

namespace ElmeLor.Resources
{
    public partial class Templates : ResourceDictionary
    {
        /// <summary>
        /// InitializeComponent loads the paired XAML's resources.
        /// </summary>
        public Templates() { InitializeComponent(); }
    }
}
