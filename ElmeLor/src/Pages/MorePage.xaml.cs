/*
 * Code-behind for a page whose constructor only loads its XAML-defined content.
 */
namespace ElmeLor.Views.Pages
{
    public partial class MorePage
    {
        public MorePage()
        {
            // Must run before any code touches the page's named controls.
            InitializeComponent();
        }
    }
}
