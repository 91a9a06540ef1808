/*
 * Builds the target DTO for the scientific engine from a stored standard. GetTargetDto first picks
 * the sample to describe: the original target, or a copy whose offset has been converted into
 * shifted spectra. That sample supplies the colour (remission over white plus the first light) and
 * the contrast part. The substrate and sample configuration are still taken from the unshifted
 * target. The substrate's measurement type decides whether a contrast constraint is sent at all.
 */
using Selratia.Computation.Matching.Calculation.CalcSe;
using Selratia.Computation.Matching.Domain;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.JobAggregate.CalculationParametersBlob;
using Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateV2;
using Selratia.Domain.Computation;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.ScientificEngine.Abstractions;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Domain;
using Selratia.Domain.DomainMethods.SampleAggregate;

namespace Selratia.Computation.Matching.Calculation;

public class TargetDtoWrapper
{
    private readonly Poco2SeSubstrateWrapper poco2SeSubstrateWrapper;
    private readonly Poco2SeLightWrapper poco2SeLightWrapper;

    private readonly SpectrumMeasurementService spectrumMeasurementService;

    private readonly IStandardFactory standardFactory;
    
    private readonly ISampleService sampleService;

    public TargetDtoWrapper(
        IPoco2SeSubstrateWrapper poco2SeSubstrateWrapper,
        IPoco2SeLightWrapper poco2SeLightWrapper,
        SpectrumMeasurementService spectrumMeasurementService,
        IStandardFactory standardFactory,
        ISampleService sampleService
    )
    {
        this.poco2SeSubstrateWrapper = (poco2SeSubstrateWrapper as Poco2SeSubstrateWrapper)!;
        this.poco2SeLightWrapper = (poco2SeLightWrapper as Poco2SeLightWrapper)!;
        this.spectrumMeasurementService = spectrumMeasurementService;
        this.standardFactory = standardFactory;
        this.sampleService = sampleService;
    }

    public ColibriTargetDto GetTargetDto(
        Standard target,
        CalculationParameters calculationParameters,
        SpectrumCondition spectrumCondition,
        bool hasOpticalContact
    )
    {
        // Colour and contrast use the possibly shifted standard; substrate and sample config use
        // the original target.
        var standard = HandleOffset(target, calculationParameters);

        var substrateDto = poco2SeSubstrateWrapper.GetSubstrateDto(target.Substrate, spectrumCondition);
        var sampleConfigDto = SampleConfigWrapper.GetSampleConfigDto(target, hasOpticalContact);

        var colorDto = GetColorDto(standard, calculationParameters, spectrumCondition);
        // The contrast constraint depends on the substrate's measurement type, so the substrate
        // DTO must be built first.
        var contrastDto = GetContrastDto(standard, calculationParameters, substrateDto.MeasuredSubstrateDto.measurement_type);

        return new ColibriTargetDto(sampleConfigDto, colorDto, contrastDto, substrateDto.MeasuredSubstrateDto);
    }

    private Standard HandleOffset(
        Standard target,
        CalculationParameters calculationParameters
    )
    {
        // Returns the target as is when offsets are hidden from results or when it has no offset.
        if (calculationParameters.GetHideOffsetsFromResult() || !target.HasOffset()) return target;
        
        // The shift is applied to the object returned by the factory, not to the target passed in.
        var shiftedCopy = standardFactory.Copy(target);

        // Only the first configured light supplies the illuminant and observer for the conversion,
        // so Lights must not be empty.
        sampleService.ConvertOffsetToShiftedSpectra(
            shiftedCopy,
            new IlluminantObserverPoco
            {
                Illuminant = StdIlluminant.FromString(calculationParameters.Lights.First().Illuminant),
                Observer = StdObserver.FromInt(calculationParameters.Lights.First().Observer)
            }
        );
        return shiftedCopy;
    }

    private ISelratiaTargetColor GetColorDto(
        Sample target,
        CalculationParameters calculationParameters,
        SpectrumCondition spectrumCondition
    )
    {
        return GetColorWithSpectrum(target, calculationParameters, spectrumCondition);
    }

    private ITargetContrast GetContrastDto(
        Sample target,
        CalculationParameters calculationParameters,
        MeasurementType measurementType
    )
    {
        // A contrast constraint is sent only for reflective measurements with contrast
        // optimization enabled; any other case accepts any contrast.
        if (measurementType != MeasurementType.Reflective || calculationParameters.DisableContrastOptimization)
        {
            return new AnyContrastDto();
        }

        return GetConstraintContrastDto(target, calculationParameters);
    }

    private ConstraintContrastDto GetConstraintContrastDto(
        Sample target,
        CalculationParameters calculationParameters
    )
    {
        // Floors the target contrast at 0.0049: null, NaN or 0.002 become 0.0049, while 0.3 stays
        // 0.3. NaN needs its own check because the pattern `< 0.0049` is false for NaN.
        var targettedContrast = target.Contrast is null or < 0.0049 || double.IsNaN(target.Contrast.Value) ? 0.0049 : target.Contrast.Value;
        return new ConstraintContrastDto(targettedContrast, calculationParameters.ContrastLowerLimit, calculationParameters.ContrastUpperLimit);
    }

    private ColibriColorWithSpectrumDto GetColorWithSpectrum(
        Sample target,
        CalculationParameters calculationParameters,
        SpectrumCondition spectrumCondition
    )
    {
        // The bandpass state comes from the spectrum condition and is passed to the light DTO,
        // while the measurement reports its own BandpassCorrected flag.
        var bandpassCorrectedState = spectrumCondition.GetBandpassCorrectedState();
        var measurement = spectrumMeasurementService.GetMeasurement(target, spectrumCondition);
        var remissionOverWhite = measurement.RemissionOverWhite;

        return new ColibriColorWithSpectrumDto(
            new ColorWithSpectrumDto(remissionOverWhite, poco2SeLightWrapper.GetLightDto(
                    calculationParameters.Lights.First(),
                    spectrumCondition.ValuesCount ?? throw new ApplicationException("Values count is null for the spectrum!"),
                    bandpassCorrectedState
                )
            ),
            measurement.BandpassCorrected
        );
    }
}
