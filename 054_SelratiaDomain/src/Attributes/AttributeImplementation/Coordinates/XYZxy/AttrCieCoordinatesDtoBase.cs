/*
 * Base for attributes that turn a spectrum into a CieCoordinatesDto. Each subclass picks the
 * spectrum through GetSpectrumData, and CalculateValue hands it, with the standard illuminant and
 * observer, to the injected calculator. InitDependencies registers watches on illuminant, observer
 * and facts condition; overriding subclasses call it first and then watch their own spectrum
 * attribute.
 */
using Selratia.Compute.Abstractions.Common;
using Selratia.Compute.Abstractions.Common.Colorimetry;
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Constants;

namespace Selratia.Domain.Attributes.AttributeImplementation.Coordinates.XYZxy;

public abstract class AttrCieCoordinatesDtoBase : AttributeCore<CieCoordinatesDto>, IJobMeasEvalAttr {
    private readonly CieColorCoordinateBaseCalculator calculator;

    private AttrStdIlluminant attrStdIlluminant = null!;
    private AttrStdObserver attrStdObserver = null!;
    private AttrFactsCondition attrFactsCondition = null!;

    protected abstract SpectrumDto? GetSpectrumData();

    protected AttrCieCoordinatesDtoBase( CieColorCoordinateBaseCalculator cieColorCoordinateBaseCalculator ) {
        calculator = cieColorCoordinateBaseCalculator;
    }

    protected override void InitDependencies() {
        attrStdIlluminant = Context.GetOrCreateAttribute<AttrStdIlluminant>();
        WatchDependencyChanges( attrStdIlluminant );
        attrStdObserver = Context.GetOrCreateAttribute<AttrStdObserver>();
        WatchDependencyChanges( attrStdObserver );
        attrFactsCondition = Context.GetOrCreateAttribute<AttrFactsCondition>();
        WatchDependencyChanges( attrFactsCondition );
    }

    protected override CieCoordinatesDto CalculateValue() {
        StdIlluminant? illuminant = attrStdIlluminant?.Value;
        StdObserver? observer = attrStdObserver?.Value;
        SpectrumDto? spectrumData = GetSpectrumData();

        // Null illuminant, observer or spectrum values are passed on as they are, so their
        // handling rests with the calculator.
        return calculator.CalculateValue( spectrumData, illuminant, observer );
    }
}
