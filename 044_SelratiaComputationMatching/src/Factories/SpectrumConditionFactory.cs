/*
 * Copies a spectrum condition for a predicted spectrum: the spectral layout, mode, geometry,
 * specular setting, aperture, cut-off and bandpass state are kept, the origin is set to Predicted,
 * and the instrument fields and origin info are set to empty strings.
 */
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Computation.Matching.Factories;

public class SpectrumConditionFactory
{
    public SpectrumCondition CreateSpectrumConditionForPrediction(SpectrumCondition spectrumCondition)
    {
        // A new object is returned, so the input condition is left unchanged.
        return new SpectrumCondition
        {
            Mode = spectrumCondition.Mode,
            Geometry = spectrumCondition.Geometry,
            Specular = spectrumCondition.Specular,
            FirstValue = spectrumCondition.FirstValue,
            Step = spectrumCondition.Step,
            ValuesCount = spectrumCondition.ValuesCount,
            XUnit = spectrumCondition.XUnit,
            YUnit = spectrumCondition.YUnit,
            Origin = SpectrumOriginType.Predicted.OriginId,
            InstrumentSupplier = String.Empty,
            InstrumentType = String.Empty,
            InstrumentSerialNumber = String.Empty,
            OriginInfo = String.Empty,
            Aperture = spectrumCondition.Aperture,
            CutOff = spectrumCondition.CutOff,
            BandpassCorrectedState = spectrumCondition.BandpassCorrectedState,
        };
    }
}
