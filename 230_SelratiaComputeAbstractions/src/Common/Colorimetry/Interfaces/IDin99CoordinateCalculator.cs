/*
 * Converts CIE Lab/LCh coordinates to DIN99 Lab/LCh. The weights kC and kE both default to 1.
 */
namespace Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;

public interface IDin99CoordinateCalculator
{
    LabChDto Din99LabChFromCieLabCh(IHasLabCh labCh, double kC = 1, double kE = 1);
}
