/*
 * Receives an OfferModel through navigation and exposes it as Offer for the popup's bindings.
 * Unlike the other popups, it derives from BaseViewModel, so it has no typed input or result.
 */
using I18NPortable;
using Infrastructure.Models.UI.Rewards;
using Infrastructure.ViewModels.Pages.Base;
using Prism.Navigation;

namespace Infrastructure.ViewModels.Popups
{
    public class OfferPopupViewModel : BaseViewModel
    {
        public static string PageName { get; } = "OfferPopup";

        public OfferPopupViewModel(INavigationService navigationService, II18N localization)
            : base(navigationService, localization)
        {
        }

        #region -- Public properties --

        private OfferModel _offer;
        public OfferModel Offer
        {
            get => _offer;
            set
            {
                if (Equals(_offer, value))
                {
                    return;
                }

                _offer = value;
                OnPropertyChanged();
            }
        }

        #endregion

        #region -- Overrides --

        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);
            // The key is nameof(OfferModel), which is the literal "OfferModel". When that key is
            // absent, Offer stays null.
            if (parameters.TryGetValue(nameof(OfferModel), out OfferModel offerModel))
            {
                Offer = offerModel;
            }
        }

        #endregion
    }
}
