/*
 * Discount sources: Offer, Reward and Coupon, numbered 0 to 2.
 */
namespace Infrastructure.Models.Api.SybevanOrderModel.Enums
{
    public enum DiscountType
    {
        Offer,

        Reward,

        Coupon
    }
}
