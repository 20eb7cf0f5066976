/*
 * Reward discount forms, Percent at 0 and Amount at 1.
 */
namespace Infrastructure.Models.Api.SybevanOrderModel.Enums
{
    public enum RewardDiscountType
    {
        Percent,

        Amount
    }
}
