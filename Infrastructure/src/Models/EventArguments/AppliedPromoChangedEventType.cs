/*
 * Promotion change kinds, Applied at 0 and Canceled at 1.
 */
namespace Infrastructure.Models.EventArguments
{
    public enum AppliedPromoChangedEventType
    {
        Applied,
        Canceled
    }
}
