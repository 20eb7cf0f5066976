/*
 * Icon image kinds with explicit values 1 to 10, which leaves 0 without a name.
 */
namespace Infrastructure.Models.Api.Crm
{
    public enum ImageType
    {
        MessageIcon = 1,
        OfferIcon = 2,
        RewardIcon = 3,
        AccountIcon = 4,
        HomeIcon = 5,
        ScanIcon = 6,
        OrderIcon = 7,
        GiftIcon = 8,
        SettingIcon = 9,
        ProgressIcon = 10
    }
}
