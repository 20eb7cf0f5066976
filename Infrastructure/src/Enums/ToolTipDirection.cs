/*
 * Four tooltip directions, numbered 0 to 3 in declaration order.
 */
namespace Infrastructure.Enums
{
    public enum ToolTipDirection
    {
        Up,
        Left,
        Down,
        Right,
    }
}
