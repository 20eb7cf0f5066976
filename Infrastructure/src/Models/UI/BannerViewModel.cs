/*
 * Adds a bindable image and link to the tappable base model; each setter skips equal values,
 * otherwise stores and notifies.
 */
using Xamarin.Forms;

namespace Infrastructure.Models.UI
{
	public class BannerViewModel: TappableViewModel
	{
        private ImageSource _imageSource;
        public ImageSource ImageSource
        {
            get => _imageSource;
            set
            {
                // Equals(object, object) uses reference equality unless ImageSource overrides it,
                // so a new instance of the same image still notifies.
                if (Equals(_imageSource,value))
                {
                    return;
                }
                _imageSource = value;
                OnPropertyChanged();
            }
        }

        private string _url;
        public string Url
        {
            get => _url;
            set
            {
                if (string.Equals(_url, value))
                {
                    return;
                }
                _url = value;
                OnPropertyChanged();
            }
        }
	}
}
