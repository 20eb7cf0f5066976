/*
 * Version priority levels, with Critical at 0 and NotCritical at 1.
 */
namespace Infrastructure.Enums
{
    public enum MobileVersionPriorityType
    {
        Critical,
        NotCritical
    }
}
