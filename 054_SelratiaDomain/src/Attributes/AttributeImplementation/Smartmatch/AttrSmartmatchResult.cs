/*
 * Computes a smartmatch result for one measurement. It uses the measured spectrum, the target
 * spectrum, the substrate spectrum, and the illuminant/observer of the same attribute context. The
 * delta type and its k parameters come from the ParametersSmartmatchDelta configured for this
 * attribute. InitDependencies must run before CalculateValue, because it fills the attribute
 * fields that CalculateValue reads. If any spectrum or the illuminant/observer is missing, the
 * result is null and no calculation takes place.
 */
using Selratia.Compute.Abstractions.Common.Colorimetry;
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Domain.Attributes.AttributeImplementation.Parameters;
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Constants.Attributes;
using Selratia.Domain.Interfaces.Services;
using Selratia.Specify.Infrastructure.Mappers;

namespace Selratia.Domain.Attributes.AttributeImplementation.Smartmatch;

internal class AttrSmartmatchResult : AttrWithParameters<SmartMatchResultsDto, ParametersSmartmatchDelta>,
    IJobMeasEvalAttr
{

    #region Services

    private IColibriLoggerSingleton log;
    private ISmartmatchCalculator smartmatchCalculator;

    #endregion

    #region Attributes

    private AttrSpectrum attrSpectrum;
    private AttrTargetSpectrum attrTargetSpectrum;
    private AttrSubstrateSpectrum attrSubstrateSpectrum;
    private AttrTargetContext attrTargetContext;
    private AttrIlluminantObserver attrIlluminantObserver;

    #endregion

    public AttrSmartmatchResult(IColibriLoggerSingleton log, ISmartmatchCalculator smartmatchCalculator)
    {
        this.log = log;
        this.smartmatchCalculator = smartmatchCalculator;
    }

    /// <summary>
    /// Each sibling attribute is fetched or created in the shared Context and registered through
    /// WatchDependencyChanges.
    /// </summary>
    protected override void InitDependencies()
    {
        attrTargetContext = Context.GetOrCreateAttribute<AttrTargetContext>();
        WatchDependencyChanges(attrTargetContext);

        attrSpectrum = Context.GetOrCreateAttribute<AttrSpectrum>();
        WatchDependencyChanges(attrSpectrum);

        attrTargetSpectrum = Context.GetOrCreateAttribute<AttrTargetSpectrum>();
        WatchDependencyChanges(attrTargetSpectrum);

        attrSubstrateSpectrum = Context.GetOrCreateAttribute<AttrSubstrateSpectrum>();
        WatchDependencyChanges(attrSubstrateSpectrum);

        attrIlluminantObserver = Context.GetOrCreateAttribute<AttrIlluminantObserver>();
        WatchDependencyChanges(attrIlluminantObserver);

    }

    protected override SmartMatchResultsDto CalculateValue()
    {
        // The configured delta type supplies both the k parameters and the compute-side delta type
        // used below.
        var parametersSmartmatchDelta = GetParameter();
        ColibriSpectrumDto spectrum = attrSpectrum?.Value;
        ColibriSpectrumDto target = attrTargetSpectrum?.Value;
        ColibriSpectrumDto substrate = attrSubstrateSpectrum?.Value;
        var deltaType = parametersSmartmatchDelta.SmartmatchDeltaType;
        var illuminantObserver = attrIlluminantObserver?.Value;

        // All three spectra need spectral data, and an illuminant/observer must be present.
        // Otherwise the method logs and returns null.
        if (spectrum?.SpectrumDto?.SpectralData == null ||
            target?.SpectrumDto?.SpectralData == null ||
            substrate?.SpectrumDto?.SpectralData == null ||
            illuminantObserver == null)
        {
            log.Debug($"Not enough data");
            return null;
        }

        // The spectra are passed in the order substrate, target, then measured. The delta type is
        // converted with ToCompute before the call.
        return smartmatchCalculator.DoCalculation(substrate.SpectrumDto,
            target.SpectrumDto,
            spectrum.SpectrumDto,
            false,
            deltaType.KParameters,
            deltaType.DeltaType.ToCompute(),
            illuminantObserver);
    }
}
