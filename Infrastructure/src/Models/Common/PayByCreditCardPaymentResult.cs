/*
 * Adds a charge ID and a card number string to the success flag and remaining amount shared by all
 * payment results.
 */
namespace Infrastructure.Models.Common
{
    public class PayByCreditCardPaymentResult : PaymentResult
    {
        #region Properties

        public string CloverPayChargeId { get; set; }

        public string CreditCardNumber { get; set; }

        #endregion
    }
}
