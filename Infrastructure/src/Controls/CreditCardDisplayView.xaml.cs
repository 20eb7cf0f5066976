/*
 * A StackLayout whose content is defined in its XAML. The constructor loads that content through
 * InitializeComponent.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Infrastructure.Controls
{
    public partial class CreditCardDisplayView : StackLayout
    {
        public CreditCardDisplayView()
        {
            InitializeComponent();
        }
    }
}
