/*
 * Computes up to three metamerism indices, each comparing a measured spectrum with a target
 * spectrum under a reference illuminant and under one alternative illuminant. InitDependencies
 * fetches and watches the context's illuminant, observer, target spectrum and measured spectrum
 * attributes. The alternative illuminants come from the ParametersIndexOfMetamerism parameter.
 * CalculateValue pairs each illuminant with the shared observer, maps each pair to a compute-side
 * IlluminantObserver, and converts both spectra to CIE coordinates for every mapped pair. It then
 * asks IMetamerismIndexCalculator for one index per configured alternative. The result carries
 * each alternative's type next to its index.
 */
using Selratia.Compute.Abstractions.Common;
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Compute.Abstractions.Enums;
using Selratia.Domain.Attributes.AttributeContextImplementation;
using Selratia.Domain.Attributes.AttributeImplementation.Parameters;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Constants;
using Selratia.Domain.Converters;
using Selratia.Domain.Interfaces.Services;
using Selratia.Compute.Abstractions.Common.Colorimetry;

// ReSharper disable InvertIf

namespace Selratia.Domain.Attributes.AttributeImplementation.Differences.Metamerism;

public class AttrMetamerismResultIndex : AttrWithParameters<MetamerismIndexResultDto, ParametersIndexOfMetamerism>,
                                         IJobMeasEvalAttr
{
    #region Fields

    private readonly IColibriLoggerSingleton                 log;
    private readonly IMetamerismIndexCalculator              metamerismIndexCalculator;
    private readonly ICieCoordinateCalculator                cieCoordinateCalculator;
    private readonly IStdIlluminantObserverMapper            stdIlluminantObserverMapper;
    private          AttrStdIlluminant?                      attrStdIlluminant;
    private          AttrStdObserver?                        attrStdObserver;
    private          AttrTargetSpectrum?                     attrTargetSpectrum;
    private          AttrSpectrum?                           attrSpectrum;

    #endregion

    #region Constructors

    public AttrMetamerismResultIndex(
        IColibriLoggerSingleton log,
        IMetamerismIndexCalculator metamerismIndexCalculator,
        ICieCoordinateCalculator cieCoordinateCalculator,
        IStdIlluminantObserverMapper stdIlluminantObserverMapper)
    {
        this.log = log;
        this.metamerismIndexCalculator = metamerismIndexCalculator;
        this.cieCoordinateCalculator = cieCoordinateCalculator;
        this.stdIlluminantObserverMapper = stdIlluminantObserverMapper;
    }

    #endregion

    #region Methods

    protected override void InitDependencies()
    {
        attrStdIlluminant = Context.GetOrCreateAttribute<AttrStdIlluminant>();
        WatchDependencyChanges(attrStdIlluminant);
        attrStdObserver = Context.GetOrCreateAttribute<AttrStdObserver>();
        WatchDependencyChanges(attrStdObserver);

        attrTargetSpectrum = Context.GetOrCreateAttribute<AttrTargetSpectrum>();
        WatchDependencyChanges(attrTargetSpectrum);

        attrSpectrum = Context.GetOrCreateAttribute<AttrSpectrum>();
        WatchDependencyChanges(attrSpectrum);
    }

    protected override MetamerismIndexResultDto CalculateValue()
    {
        // On the linked job-measurement context itself, the all-null result is returned without
        // logging.
        if (Context == Context.GetLinkedContext<JobMeasEvalAttributeContext>())
        {
            return CreateEmpty();
        }

        StdIlluminant? stdIlluminant = attrStdIlluminant?.Value;
        StdObserver? stdObserver = attrStdObserver?.Value;

        ParametersIndexOfMetamerism? stdIlluminantForMetamerism = GetParameter();

        // Missing illuminant, observer or parameter is logged and gives the all-null result. The
        // spectra are not checked here, so a null spectrum goes on to CalculateFromSpectrum as it
        // is.
        if (stdIlluminant is null
            || stdIlluminantForMetamerism is null
            || stdObserver is null)
        {
            log.ErrorFormat("stdIlluminant or stdIlluminantForMetamerism or stdObserver are null.");
            return CreateEmpty();
        }

        SpectrumDto? measurementSpectrum = attrSpectrum?.Value?.SpectrumDto;
        SpectrumDto? targetSpectrum = attrTargetSpectrum?.Value?.SpectrumDto;

        // std1 is the reference illuminant from the attribute, while std2 to std4 are the
        // alternatives from the parameter, and any of those may be null.
        StdIlluminant std1 = stdIlluminant;
        StdIlluminant? std2 = stdIlluminantForMetamerism.StdIlluminant1;
        StdIlluminant? std3 = stdIlluminantForMetamerism.StdIlluminant2;
        StdIlluminant? std4 = stdIlluminantForMetamerism.StdIlluminant3;

        // Each illuminant is paired with the one shared observer; for pairs 2 to 4, a null pair
        // skips mapping and leaves its IlluminantObserver null.
        StdIlluminantObserver? std1Obs = StdIlluminantObserver.TryFromIllAndObs(std1, stdObserver);
        StdIlluminantObserver? std2Obs = StdIlluminantObserver.TryFromIllAndObs(std2, stdObserver);
        StdIlluminantObserver? std3Obs = StdIlluminantObserver.TryFromIllAndObs(std3, stdObserver);
        StdIlluminantObserver? std4Obs = StdIlluminantObserver.TryFromIllAndObs(std4, stdObserver);

        IlluminantObserver? illobs1 = stdIlluminantObserverMapper.ToCompute(std1Obs);
        IlluminantObserver? illobs2 = std2Obs != null ? stdIlluminantObserverMapper.ToCompute(std2Obs) : null;
        IlluminantObserver? illobs3 = std3Obs != null ? stdIlluminantObserverMapper.ToCompute(std3Obs) : null;
        IlluminantObserver? illobs4 = std4Obs != null ? stdIlluminantObserverMapper.ToCompute(std4Obs) : null;

        // Coordinates are computed only for mapped pairs, and the same IlluminantObserver is used
        // for target and measurement so that each pair compares like with like.
        CieCoordinatesDto? target1 = illobs1 != null ? cieCoordinateCalculator.CalculateFromSpectrum(targetSpectrum, illobs1) : null;
        CieCoordinatesDto? target2 = illobs2 != null ? cieCoordinateCalculator.CalculateFromSpectrum(targetSpectrum, illobs2) : null;
        CieCoordinatesDto? target3 = illobs3 != null ? cieCoordinateCalculator.CalculateFromSpectrum(targetSpectrum, illobs3) : null;
        CieCoordinatesDto? target4 = illobs4 != null ? cieCoordinateCalculator.CalculateFromSpectrum(targetSpectrum, illobs4) : null;

        CieCoordinatesDto? value1 = illobs1 != null ? cieCoordinateCalculator.CalculateFromSpectrum(measurementSpectrum, illobs1) : null;
        CieCoordinatesDto? value2 = illobs2 != null ? cieCoordinateCalculator.CalculateFromSpectrum(measurementSpectrum, illobs2) : null;
        CieCoordinatesDto? value3 = illobs3 != null ? cieCoordinateCalculator.CalculateFromSpectrum(measurementSpectrum, illobs3) : null;
        CieCoordinatesDto? value4 = illobs4 != null ? cieCoordinateCalculator.CalculateFromSpectrum(measurementSpectrum, illobs4) : null;

        // Each index compares the reference pair target1/value1 with one alternative pair.
        // Example: a parameter with only StdIlluminant1 set gives index1 from Calculate, while
        // index2 and index3 are NaN. The test is on the illuminant, so a set illuminant whose
        // pairing or mapping came back null still calls Calculate, with null coordinates for that
        // alternative.
        double index1 = std2 is null
            ? double.NaN
            : metamerismIndexCalculator.Calculate(target1, target2, value1, value2);
        double index2 = std3 is null
            ? double.NaN
            : metamerismIndexCalculator.Calculate(target1, target3, value1, value3);
        double index3 = std4 is null
            ? double.NaN
            : metamerismIndexCalculator.Calculate(target1, target4, value1, value4);

        // Each alternative's type precedes its index; a type is null wherever that pair did not
        // map.
        return new MetamerismIndexResultDto(illobs2?.TypeEnum, index1, illobs3?.TypeEnum, index2, illobs4?.TypeEnum, index3);
    }

    /// <summary>
    /// All six fields are null here, unlike the normal path, where an unconfigured alternative
    /// gives a null type with a NaN index.
    /// </summary>
    MetamerismIndexResultDto CreateEmpty()
    {
        return new MetamerismIndexResultDto(null, null, null, null, null, null);
    }

    #endregion
}
