using Xamarin.Forms;

namespace ElmeLor.Views.Pages.Order
{
    /// <summary>
    /// One ordered product (the card in OrderDetailsPage.xaml); OrderDetailsPage lists the order's products with it.
    /// </summary>
    public partial class OrderProductView : ContentView
    {
        public OrderProductView()
        {
            InitializeComponent();
        }
    }
}
