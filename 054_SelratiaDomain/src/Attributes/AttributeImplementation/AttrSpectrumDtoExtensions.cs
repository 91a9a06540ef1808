using Selratia.Compute.Abstractions.Common;
using Selratia.Compute.Abstractions.Enums;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Domain.Attributes.AttributeImplementation;

public static class AttrSpectrumDtoExtensions
{
    /// <summary>
    /// True when either instrument-correction marker is present in the applied processing, so a
    /// finished correction and an unconditional one count the same.
    /// </summary>
    public static bool IsInstrumentCorrected(this SpectrumDto spectrumDto)
    {
        return spectrumDto.MeasurementConditions.AppliedProcessing
            .ContainsKey(SpectrumProcessingTypeEnum.InstrumentCorrectionFinished) ||
               spectrumDto.MeasurementConditions.AppliedProcessing.ContainsKey(SpectrumProcessingTypeEnum
                   .UnconditionalInstrumentCorrection);
    }
}
