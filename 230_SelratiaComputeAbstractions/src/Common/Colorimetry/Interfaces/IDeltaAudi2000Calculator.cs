/*
 * Contract comparing lists of standard and sample LabCh values, with kL, kC and kH defaulting to
 * 1.
 */
namespace Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;

public interface IDeltaAudi2000Calculator
{

    IDeltaAudi2000 CalculateDeltaAudi2000(
        IList<LabChDto> standards, 
        IList<LabChDto> samples,
        double kL = 1,
        double kC = 1,
        double kH = 1
    );
}
