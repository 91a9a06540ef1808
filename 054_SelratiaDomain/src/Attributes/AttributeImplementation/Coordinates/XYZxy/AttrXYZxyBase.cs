/*
 * Shared skeleton for attributes that turn a spectrum into CIE coordinates. The base watches
 * illuminant, observer and facts condition, while subclasses add their own spectrum source and
 * supply it through GetSpectrumData. CalculateValue combines that spectrum with the current
 * illuminant and observer via CieColorCoordinateBaseCalculator, and returns null when no spectrum
 * is available.
 */
using Selratia.Compute.Abstractions.Common;
using Selratia.Compute.Abstractions.Common.Colorimetry;
using Selratia.Compute.Abstractions.Enums;
using Selratia.Compute.Services.Colorimetry;
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Constants;
using Selratia.Domain.Converters;

namespace Selratia.Domain.Attributes.AttributeImplementation.Coordinates.XYZxy;

public abstract class AttrXYZxyBase : AttributeCore<CieCoordinatesDto>, IJobMeasEvalAttr
{
    private readonly CieColorCoordinateBaseCalculator cieColorCoordinateBaseCalculator;
    private AttrStdIlluminant attrStdIlluminant;
    private AttrStdObserver attrStdObserver;
    private AttrFactsCondition attrFactsCondition;

    protected AttrXYZxyBase(
        CieColorCoordinateBaseCalculator cieColorCoordinateBaseCalculator)
    {
        this.cieColorCoordinateBaseCalculator = cieColorCoordinateBaseCalculator;
    }

    /// <summary>
    /// Subclasses call this base method before adding their spectrum dependency; skipping it would
    /// leave illuminant, observer and facts condition unset and unwatched.
    /// </summary>
    protected override void InitDependencies()
    {
        attrStdIlluminant = Context.GetOrCreateAttribute<AttrStdIlluminant>();
        WatchDependencyChanges(attrStdIlluminant);

        attrStdObserver = Context.GetOrCreateAttribute<AttrStdObserver>();
        WatchDependencyChanges(attrStdObserver);

        // The facts condition is watched only so that its changes trigger recalculation; its value
        // is not read in this class.
        attrFactsCondition = Context.GetOrCreateAttribute<AttrFactsCondition>();
        WatchDependencyChanges(attrFactsCondition);
    }

    protected override CieCoordinatesDto CalculateValue()
    {
        // The ?. lets a missing dependency pass null through, and the calculator then returns null
        // rather than throwing.
        var illuminant = attrStdIlluminant?.Value;
        var observer = attrStdObserver?.Value;
        var spectrum = GetSpectrumData();
        if (spectrum == null)
        {
            return null;
        }
        return cieColorCoordinateBaseCalculator.CalculateValue(spectrum, illuminant, observer);
    }

    /// <summary>
    /// Returns the spectrum for the concrete variant, or null when its source has no value.
    /// </summary>
    protected abstract SpectrumDto GetSpectrumData();
}
