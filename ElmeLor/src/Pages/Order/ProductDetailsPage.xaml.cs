/*
 * Page code-behind that only loads its XAML-declared layout when constructed.
 */
using Prism.Navigation;

using static ElmeLor.Constants;

namespace ElmeLor.Views.Pages.Order
{
    public partial class ProductDetailsPage : ElmeLor.Views.Pages.Base.BaseContentPage
    {
        /// <summary>
        /// InitializeComponent builds the controls declared in the matching XAML file.
        /// </summary>
        public ProductDetailsPage() =>
            InitializeComponent();
    }
}
