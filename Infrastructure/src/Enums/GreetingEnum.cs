/*
 * Time-of-day greetings, numbered 0 to 2 in declaration order.
 */
namespace Infrastructure.Enums
{
    public enum GreetingEnum
    {
        Morning,
        Afternoon,
        Evening
    }
}
