/*
 * Base for payment outcomes, holding a success flag and a remaining decimal amount as plain
 * settable properties.
 */
namespace Infrastructure.Models.Common
{
    public abstract class PaymentResult
    {
        #region Properties

        public bool IsSuccess { get; set; }

        public decimal RemainingAmount { get; set; }

        #endregion
    }
}
