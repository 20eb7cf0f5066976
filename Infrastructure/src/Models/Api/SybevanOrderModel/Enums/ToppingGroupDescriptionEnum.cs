/*
 * Three topping group members with implicit values 0 to 2.
 */
namespace Infrastructure.Models.Api.SybevanOrderModel.Enums
{
    public enum ToppingGroupDescriptionEnum
    {
        The75Topping,

        The10Topping,

        WaffleTopping
    }
}
