using System.Windows.Input;
using Xamarin.Forms.Maps;

namespace Infrastructure.Controls.MapView
{
    /// <summary>
    /// A store's pin; TappedCommand runs when the pin is tapped.
    /// </summary>
    public class StorePin : Pin
    {
        public StorePin(string storeName)
        {
            StoreName = storeName;
        }

        public string StoreName { get; }

        public ICommand TappedCommand { get; set; }
    }
}
