/*
 * Holds an image URL for a popup that shows a notification picture. The URL is read from the
 * navigation parameters under the key "String" and exposed through ImageUrl for binding. The class
 * has no commands and sets no result.
 */
using I18NPortable;
using Infrastructure.Services;
using Infrastructure.ViewModels.Pages.Base;
using Prism.Commands;
using Prism.Navigation;

namespace Infrastructure.ViewModels.Popups
{
    public class NotificationImagePopupViewModel : BasePopupPageViewModel
    {
        public NotificationImagePopupViewModel(INavigationService navigationService, II18N localization)
            : base(navigationService, localization)
        {
        }

        public static string PageName => "NotificationImagePopup";

        private string _imageUrl;
        public string ImageUrl
        {
            get => _imageUrl;
            set
            {
                if (string.Equals(_imageUrl, value, System.StringComparison.Ordinal))
                {
                    return;
                }

                _imageUrl = value;
                OnPropertyChanged();
            }
        }

        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);
            // Without that key, ImageUrl stays null and the setter is never called.
            if (parameters.TryGetValue("String", out string imageUrl))
            {
                ImageUrl = imageUrl;
            }
        }
    }
}
