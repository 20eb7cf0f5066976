/*
 * Mobile platforms, Ios at 0 and Android at 1.
 */
namespace Infrastructure.Enums
{
    public enum MobileOperationSystem
    {
        Ios,
        Android
    }
}
