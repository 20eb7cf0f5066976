/*
 * Gives the order details page a parameterless constructor that loads its XAML-defined layout.
 */
using Xamarin.Forms;

namespace ElmeLor.Views.Pages.Order
{
    public partial class OrderDetailsPage
    {
        public OrderDetailsPage()
        {
            InitializeComponent();
        }
    }
}
