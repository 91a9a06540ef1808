using Selratia.Compute.Abstractions.Common;
using Selratia.Compute.Abstractions.Enums;
using Selratia.Computation.Extensions;
using Selratia.Domain.Constants;
using Selratia.Domain.Converters;
using Selratia.Domain.Interfaces.Computation;
using DELTA_TYPE = Selratia.Specify.Infrastructure.Persistence.Entities.Enums.DELTA_TYPE;

namespace Selratia.Computation.Colorimetry.Implementations;

/// <summary>
/// Smartmatch for the domain interface (used by the business objects' colour difference through the desktop colorimetry's
/// Smartmatch): the spectra go to the compute layer's calculator as 43-value spectra (360-780 nm),
/// and its results come back as they are.
/// </summary>
public class SmartmatchCalculator : ISmartmatchCalculator
{
    private readonly Compute.Abstractions.Common.Colorimetry.Interfaces.ISmartmatchCalculator smartmatchCalculator;
    private readonly IStdIlluminantObserverMapper stdIlluminantObserverMapper;

    public SmartmatchCalculator(
        Compute.Abstractions.Common.Colorimetry.Interfaces.ISmartmatchCalculator smartmatchCalculator,
        IStdIlluminantObserverMapper stdIlluminantObserverMapper)
    {
        this.smartmatchCalculator = smartmatchCalculator;
        this.stdIlluminantObserverMapper = stdIlluminantObserverMapper;
    }

    public ISmartmatchResult DoCalculation(double[] substrate, double[] standardSpectrum, double[] sampleSpectrum,
        bool absoluteWhite, double[] kParameters, DELTA_TYPE deltaType, StdIlluminant stdIlluminant, StdObserver stdObserver,
        Spectrometer.Abstractions.Constants.BandpassCorrectedState bandpassCorrected)
    {
        var conditions = new MeasurementConditionsDto(
            SpectrumTypeEnum.Reflectance,
            MeasGeometryTypeEnum.Undefined,
            MeasIlluminationTypeEnum.M0,
            AspecularAngleEnum.Diffuse,
            SpectrometerModelEnum.Unknown,
            "",
            ToCompute(bandpassCorrected),
            new Dictionary<SpectrumProcessingTypeEnum, object>());

        var illuminantObserver = stdIlluminantObserverMapper.ToCompute(
            StdIlluminantObserver.TryFromIllAndObs(stdIlluminant, stdObserver));

        // The compute calculator knows CMC, CIE94 and CIEDE2000 and takes every other type as
        // CIELab, as the domain's delta types do.
        var computeDeltaType = deltaType switch
        {
            DELTA_TYPE.CMC => DeltaTypeEnum.CMC,
            DELTA_TYPE.E94 => DeltaTypeEnum.E94,
            DELTA_TYPE.E2000 => DeltaTypeEnum.E2000,
            _ => DeltaTypeEnum.CieLab,
        };

        // The substrate is not read when absoluteWhite is set.
        var result = smartmatchCalculator.DoCalculation(
            substrate == null ? null : new SpectrumDto(LegacySpectrumConverter.ConvertSpectrum(substrate), conditions),
            new SpectrumDto(LegacySpectrumConverter.ConvertSpectrum(standardSpectrum), conditions),
            new SpectrumDto(LegacySpectrumConverter.ConvertSpectrum(sampleSpectrum), conditions),
            absoluteWhite,
            kParameters,
            computeDeltaType,
            illuminantObserver);

        return new SmartmatchResult(result.SmartmatchDelta, result.SmartmatchCorrection, result.SmartmatchSpectrum,
            result.StdDensity, result.SmpDensity);
    }

    /// <summary>
    /// Both enums name NotCorrected and Corrected alike; the other states go through the shared
    /// conversion.
    /// </summary>
    private static BandpassCorrectedState ToCompute(Spectrometer.Abstractions.Constants.BandpassCorrectedState bandpassCorrected)
    {
        return bandpassCorrected switch
        {
            Spectrometer.Abstractions.Constants.BandpassCorrectedState.NotCorrected => BandpassCorrectedState.NotCorrected,
            Spectrometer.Abstractions.Constants.BandpassCorrectedState.Corrected => BandpassCorrectedState.Corrected,
            _ => bandpassCorrected.ConvertToCompute(),
        };
    }
}
