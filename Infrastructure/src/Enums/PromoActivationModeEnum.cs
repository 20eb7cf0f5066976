/*
 * Promotion activation modes, numbered explicitly 1 to 3, which leaves 0 unnamed.
 */
namespace Infrastructure.Enums
{
    public enum PromoActivationModeEnum
    {
        Automatically = 1,
        Manually = 2,
        Barcode = 3
    }
}
