using Infrastructure.Utils.Converters.Abstract;

namespace Infrastructure.Utils.Converters
{
    /// <summary>
    /// TrueValue and FalseValue are set where the converter is declared, e.g. an opacity of 1 or 0.
    /// </summary>
    public class BoolToDoubleConverter : BaseBoolToValueConverter<double>
    {
    }
}
