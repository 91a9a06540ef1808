/*
 * Pairs a thickness value with its unit as given, with no validation or unit conversion.
 */
using Selratia.Compute.Abstractions.Enums;

namespace Selratia.Compute.Abstractions.Common
{
    public class ThicknessDto
    {
        public ThicknessDto(double thickness, ThicknessUnitEnum thicknessUnit)
        {
            Thickness = thickness;
            ThicknessUnit = thicknessUnit;
        }

        public double Thickness { get; }
        public ThicknessUnitEnum ThicknessUnit { get; }
    }
}
