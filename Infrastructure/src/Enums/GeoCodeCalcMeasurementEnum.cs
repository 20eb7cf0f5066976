/*
 * Distance units, Miles at 0 and Kilometers at 1.
 */
namespace Infrastructure.Enums
{
    public enum GeoCodeCalcMeasurementEnum
    {
        Miles,

        Kilometers
    }
}
