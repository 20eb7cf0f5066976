/*
 * Two card kinds, CreditCard at 0 and GiftCard at 1.
 */
namespace Infrastructure.Enums
{
    public enum CardTypeEnum
    {
        CreditCard,

        GiftCard
    }
}
