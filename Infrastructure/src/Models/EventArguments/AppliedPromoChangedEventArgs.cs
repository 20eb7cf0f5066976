/*
 * Carries a promo view model and the kind of change made to it, both set once in the constructor
 * and read-only afterwards. It does not derive from EventArgs.
 */
using Infrastructure.Models.UI;

namespace Infrastructure.Models.EventArguments
{
    public class AppliedPromoChangedEventArgs
    {
        #region Constructors

        public AppliedPromoChangedEventArgs(PromoViewModel promo, AppliedPromoChangedEventType eventType)
        {
            Promo = promo;
            EventType = eventType;
        }

        #endregion

        #region Properties

        public PromoViewModel Promo { get; }

        public AppliedPromoChangedEventType EventType { get; }

        #endregion
    }
}
