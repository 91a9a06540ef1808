/*
 * Derives a light reflectance value from the lightness L of the Lab/LCh attribute and from the
 * illuminant/observer attribute, leaving the formula to the injected calculator. Both inputs are
 * watched, so a change in either recalculates.
 */
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Compute.Abstractions.Enums;

namespace Selratia.Domain.Attributes.AttributeImplementation.Coordinates;

public class AttrLrv( ILightReflectanceValueCalculator lightReflectanceValueCalculator ) :
    AttributeCore<double>, Levels.IJobMeasEvalAttr {
    private LabCh.AttrLabCh attrLabCh = null!;
    private AttrIlluminantObserver attrIlluminantObserver = null!;

    protected override void InitDependencies() {
        attrLabCh = Context.GetOrCreateAttribute<LabCh.AttrLabCh>();
        WatchDependencyChanges( attrLabCh );
        attrIlluminantObserver = Context.GetOrCreateAttribute<AttrIlluminantObserver>();
        WatchDependencyChanges( attrIlluminantObserver );
    }

    protected override double CalculateValue() {
        double? labL = attrLabCh?.Value?.L;
        IlluminantObserver? illuminantObserver = attrIlluminantObserver?.Value;

        // When either input is absent the result is NaN and the calculator is not called.
        if( labL == null || illuminantObserver == null ) return double.NaN;

        return lightReflectanceValueCalculator.CalculateLightReflectanceValue( (double)labL, illuminantObserver );
    }
}
