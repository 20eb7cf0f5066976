/*
 * Extends a payment result with the gift cards that were used. The list is created in the
 * constructor and has no setter, so callers add to it rather than replace it, and it is never
 * null.
 */
using Infrastructure.Models.Api.Requests;
using System.Collections.Generic;

namespace Infrastructure.Models.Common
{
    public class PayByGiftCarPaymentResult : PaymentResult
    {
        #region Constructors

        public PayByGiftCarPaymentResult()
        {
            UsedGiftCard = new List<GiftCardShortDto>();
        }

        #endregion

        #region Properties

        public List<GiftCardShortDto> UsedGiftCard { get; }

        #endregion
    }
}
