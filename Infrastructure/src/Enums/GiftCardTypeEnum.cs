/*
 * Three gift card type members with implicit values 0, 1 and 2.
 */
namespace Infrastructure.Enums
{
    public enum GiftCardTypeEnum
    {
        G,
        C,
        D
    }
}
