/*
 * Contract producing a DeltaELabCHResultDto from a target and a sample LabCh colour.
 */
namespace Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;

public interface IDeltaECalculator
{
    DeltaELabCHResultDto Calculate(IHasLabCh target, IHasLabCh sample);
}
