/*
 * Shows a promo passed in through navigation and closes when the user taps the get-it action.
 * Initialize reads a PromoViewModel under the key "PromoViewModel". GetItCommand just runs the
 * base class's OnBack, so this popup sets no result of its own.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using Infrastructure.Models.UI;
using Infrastructure.Services;
using Infrastructure.ViewModels.Pages.Base;
using Infrastructure.ViewModels.Pages.Order;
using I18NPortable;
using Prism.Commands;
using Prism.Navigation;
using Xamarin.CommunityToolkit.ObjectModel;

namespace Infrastructure.ViewModels.Popups
{
    public class PromoPopupViewModel : BasePopupPageViewModel
    {
        /// <summary>
        /// Backing field for the lazily created GetItCommand.
        /// </summary>
        private ICommand _getItCommand;

        public PromoPopupViewModel(INavigationService navigationService, II18N localization)
            : base(navigationService, localization)
        {
        }

        #region -- Public properties --

        public static string PageName => "PromoPopup";

        private PromoViewModel _promo;
        public PromoViewModel Promo
        {
            get => _promo;
            set
            {
                if (Equals(_promo, value))
                {
                    return;
                }

                _promo = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The command is built on first read, and the same instance is reused after that.
        /// </summary>
        public ICommand GetItCommand => _getItCommand ??= new AsyncCommand(OnGetItCommand);

        #endregion

        #region -- Overrides --

        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);
            if (parameters.TryGetValue("PromoViewModel", out PromoViewModel promo))
            {
                Promo = promo;
            }
        }

        /// <summary>
        /// Returns OnBack's task so that AsyncCommand awaits the close.
        /// </summary>
        private Task OnGetItCommand()
        {
            return OnBack();
        }

        #endregion
    }
}
