using Selratia.Domain.Attributes.Levels;

namespace Selratia.Domain.Attributes.AttributeImplementation.Coordinates.XYZxy;

/// <summary>
/// Chromaticity x over black; NaN when the over-black coordinates are null.
/// </summary>
public class AttrXLowercaseOverBlack : AttributeCore<double>, IJobMeasEvalAttr {
    private AttrXYZxyOverBlack attrXyzOverBlack = null!;

    protected override void InitDependencies() {
        attrXyzOverBlack = Context.GetOrCreateAttribute<AttrXYZxyOverBlack>();
        WatchDependencyChanges( attrXyzOverBlack );
    }

    protected override double CalculateValue() {
        return attrXyzOverBlack.Value?.x ?? double.NaN;
    }
}
