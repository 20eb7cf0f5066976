/*
 * Passes credit cards, gift cards and two selection mode flags to a payment methods page. The
 * constructor turns null lists into empty ones, and the list properties are get-only, so
 * CreditCards and GiftCards are never null and can be enumerated without checks.
 */
using Infrastructure.Models.UI.Cards;
using System.Collections.Generic;

namespace Infrastructure.Models.NavigationParams
{
    public class PaymentMethodsPageParameter
    {
        #region Constructor

        public PaymentMethodsPageParameter(List<CreditCardViewModel> creditCards, List<GiftCardViewModel> giftCards, bool isGiftCardSelectionMode, bool isCreditCardSelectionMode)
        {
            // A non-null list is stored as passed, so the caller and this object share the same
            // list instance.
            CreditCards = creditCards ?? new List<CreditCardViewModel>();
            GiftCards = giftCards ?? new List<GiftCardViewModel>();
            IsGiftCardSelectionMode = isGiftCardSelectionMode;
            IsCreditCardSelectionMode = isCreditCardSelectionMode;
        }

        #endregion

        #region Properties

        public List<CreditCardViewModel> CreditCards { get; }

        public List<GiftCardViewModel> GiftCards { get; }

        /// <summary>
        /// Unlike the lists, both mode flags can still be changed after construction.
        /// </summary>
        public bool IsGiftCardSelectionMode { get; set; }

        public bool IsCreditCardSelectionMode { get; set; }

        #endregion
    }
}
