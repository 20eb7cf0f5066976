/*
 * Ice and sugar comment options ordered by name rather than amount, so the values 0 to 11 don't
 * rise with quantity.
 */
namespace Infrastructure.Models.Api.SybevanOrderModel.Enums
{
    public enum CommentDescriptionEnum
    {
        Extra25Sugar,

        ExtraIce,

        NoIce,

        NoSugar,

        The100Ice,

        The100Sugar,

        The30Ice,

        The30Sugar,

        The50Ice,

        The50Sugar,

        The70Ice,

        The70Sugar
    }
}
