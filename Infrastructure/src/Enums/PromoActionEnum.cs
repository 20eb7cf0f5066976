/*
 * Promotion action kinds with explicit values 1 to 10, so 0 has no name and reordering members
 * keeps the numbers stable.
 */
namespace Infrastructure.Enums
{
    public enum PromoActionEnum
    {
        ForceTheGivenAmountToItemsSold = 1,

        SellTheChipestItems = 2,

        SellTheMostExpensiveItems = 3,

        DiscountToPromotedItems = 4,

        DiscountToTheTransaction = 5,

        SellAnArticle = 6,

        OfferTheCheapestItems = 7,

        OfferTheMostExpensiveItems = 8,

        PrintPromoVoucher = 9,

        PrintText = 10
    }
}
