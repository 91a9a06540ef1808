/*
 * Declares generation of RGB chart colors for a sample count from l and c values, an exclude start
 * and end, and an over-black flag.
 */
using Selratia.Domain.Interfaces.Computation;

namespace Selratia.Domain.Interfaces;

public interface ISpectrumChartColorGenerator
{
    List<IColorCoordRGB> GenerateColors(
        int numOfSamples, double l, double c, double excludeStart, double excludeEnd, bool hasOverBlack);
}
