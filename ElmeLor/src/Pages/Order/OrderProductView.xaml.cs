using Xamarin.Forms;

namespace ElmeLor.Views.Pages.Order
{
    /// <summary>
    /// One ordered product (a card); OrderDetailsPage lists the order's products with it.
    /// </summary>
    public partial class OrderProductView : ContentView
    {
        public OrderProductView()
        {
            InitializeComponent();
        }
    }
}
