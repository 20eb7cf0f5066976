/*
 * Card-adding choices, with None first at value 0.
 */
namespace Infrastructure.Enums
{
    public enum AddCardOptionEnum
    {
        None,
        Add,
        Buy
    }
}
