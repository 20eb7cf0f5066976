/*
 * Discount kinds with explicit values that skip 2, so Percentage is 3.
 */
namespace Infrastructure.Enums
{
    public enum PromoDiscountTypeEnum
    {
        Unset = 0,

        Value = 1,

        Percentage = 3
    }
}
