/*
 * Kinds of bag change: removed, added, updated or cleared, numbered 0 to 3.
 */
using Infrastructure.Models.UI.Products;

namespace Infrastructure.Models.EventArguments
{
    public enum BagItemsEventType
    {
        Removed,
        Added,
        Updated,
        Cleared
    }
}
