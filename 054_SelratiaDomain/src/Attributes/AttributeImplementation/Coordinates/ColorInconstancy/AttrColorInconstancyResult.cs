/*
 * Computes a colour inconstancy value for a measurement: the colour difference the colorimetry
 * engine reports for the context's spectrum between two illuminant/observer pairs. One pair is the
 * context's own; the other uses the illuminant from the parameter with the same observer.
 * InitDependencies must run before CalculateValue, because it fetches or creates the spectrum,
 * illuminant and observer attributes and watches them so that any change recalculates the result.
 * Every missing input is logged and gives a result of NaN with no illuminant.
 */
using Selratia.Domain.Attributes.AttributeImplementation.Parameters;
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.Levels;
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Domain.Extensions;
using Selratia.Framework.Interfaces;
using Selratia.Domain.Constants;
using Selratia.Domain.Converters;

namespace Selratia.Domain.Attributes.AttributeImplementation.Coordinates.ColorInconstancy;

/// <summary>
/// Berechnet einen Colorimetry.ColorInconstancy-Wert aus dem übergebenen Spektrum.
/// </summary>
public class AttrColorInconstancyResult : AttrWithParameters<ColorInconstancyResult, ParameterColorInconstancy>, IJobMeasEvalAttr

{
    private readonly IColorimetryEngine           colorimetryEngine;
    private readonly IColibriLogger               log;
    
    private          IStdIlluminantObserverMapper stdIlluminantObserverMapper;

    public AttrColorInconstancyResult(
        IColorimetryEngine           colorimetryEngine,
        IColibriLogger               log,
        IStdIlluminantObserverMapper stdIlluminantObserverMapper)
    {
        this.colorimetryEngine           = colorimetryEngine;
        this.log                         = log;
        this.stdIlluminantObserverMapper = stdIlluminantObserverMapper;
    }

    /// <summary>
    /// These are set only in InitDependencies, and CalculateValue reads their values.
    /// </summary>
    private AttrSpectrum    attrSpectrum;
    private AttrStdObserver attrStdObserver;
    private AttrStdIlluminant attrStdIlluminant;
    protected override void InitDependencies()
    {
        attrSpectrum = Context.GetOrCreateAttribute<AttrSpectrum>();
        WatchDependencyChanges(attrSpectrum);

        attrStdIlluminant = Context.GetOrCreateAttribute<AttrStdIlluminant>();
        WatchDependencyChanges(attrStdIlluminant);
        
        attrStdObserver = Context.GetOrCreateAttribute<AttrStdObserver>();
        WatchDependencyChanges(attrStdObserver);
    }
    
    protected override ColorInconstancyResult CalculateValue()
    {
        // The illuminant for the second pair comes from the parameter, not from the context. It is
        // checked first, so a missing parameter illuminant stops the calculation before the
        // spectrum is read.
        var stdIlluminantForColorInconstancy = GetParameter().StdIlluminant;

        if (stdIlluminantForColorInconstancy == null)
        {
            log.ErrorFormat("stdIlluminantForColorInconstancy was null.");

            return EmptyResult();
        }

        var overwhiteSpectrum = attrSpectrum.Value?.SpectrumDto;

        if (overwhiteSpectrum == null)
        {
            log.ErrorFormat("overwhiteSpectrum was null.");

            return EmptyResult();
        }


        var stdIlluminant = attrStdIlluminant.Value;

        if (stdIlluminant == null)
        {
            log.ErrorFormat("stdIlluminant was null.");

            return EmptyResult();
        }

        var observer = attrStdObserver.Value;

        if (observer == null)
        {
            log.ErrorFormat("stdObserver was null.");

            return EmptyResult();
        }
        

        // The reference pair is built from the context's illuminant and observer and converted by
        // the mapper into the form the engine takes.
        var stdIlluminantObserver = stdIlluminantObserverMapper.ToCompute(
            StdIlluminantObserver.TryFromIllAndObs(stdIlluminant, observer));

        // The test pair shares the same observer, so only the illuminant differs between the two
        // pairs.
        var stdIlluminantObserverForColorInconstancy =
            stdIlluminantObserverMapper.ToCompute(
                StdIlluminantObserver.TryFromIllAndObs(
                    stdIlluminantForColorInconstancy,
                    observer));

        var colorInconstancyResult =
            colorimetryEngine.ColorInconstancy(
                overwhiteSpectrum,
                stdIlluminantObserver,
                stdIlluminantObserverForColorInconstancy);

        // Only DeltaE from the engine result is kept, paired with the parameter illuminant it was
        // computed for.
        return new ColorInconstancyResult(colorInconstancyResult.DeltaE, stdIlluminantForColorInconstancy);


    }

    private static ColorInconstancyResult EmptyResult() => new(
        double.NaN,
        null);
}
