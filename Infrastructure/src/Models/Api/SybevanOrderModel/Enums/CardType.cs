/*
 * Order card kinds, Credit at 0 and Gift at 1.
 */
namespace Infrastructure.Models.Api.SybevanOrderModel.Enums
{
    public enum CardType
    {
        Credit,

        Gift
    }
}
