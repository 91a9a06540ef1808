using Selratia.Compute.Abstractions.Common;
using Selratia.Compute.Abstractions.Enums;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Domain.Attributes.AttributeImplementation;

public static class AttrSpectrumDtoExtensions
{
    /// <summary>
    /// True when either instrument-correction marker (instrument factor or offset) is present in
    /// the applied processing; the two count the same.
    /// </summary>
    public static bool IsInstrumentCorrected(this SpectrumDto spectrumDto)
    {
        return spectrumDto.MeasurementConditions.AppliedProcessing
            .ContainsKey(SpectrumProcessingTypeEnum.InstrumentFactor) ||
               spectrumDto.MeasurementConditions.AppliedProcessing.ContainsKey(SpectrumProcessingTypeEnum
                   .InstrumentOffset);
    }
}
