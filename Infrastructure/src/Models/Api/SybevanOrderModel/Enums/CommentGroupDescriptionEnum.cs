/*
 * Comment groups, Ice at 0 and Sugar at 1.
 */
namespace Infrastructure.Models.Api.SybevanOrderModel.Enums
{
    public enum CommentGroupDescriptionEnum
    {
        Ice,

        Sugar,
    }
}
