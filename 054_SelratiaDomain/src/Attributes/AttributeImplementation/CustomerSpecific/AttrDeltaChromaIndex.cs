/*
 * Compares the measured chroma index with the target chroma index and wraps the difference as a
 * limit-checked result. Both inputs are watched.
 */
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Attributes.LimitAttributeImplementation;

namespace Selratia.Domain.Attributes.AttributeImplementation.CustomerSpecific;

/// <summary>
/// deltaCi = contentSce.chromaIndex - target.chromaIndex
/// </summary>
public class AttrDeltaChromaIndex : LimitAttribute<AttrResultCompoundDouble>, IJobMeasEvalAttr {
    private AttrTargetChromaIndex attrTargetChromaIndex = null!;
    private AttrChromaIndex attrChromaIndex = null!;

    protected override void InitDependencies() {
        attrTargetChromaIndex = Context.GetOrCreateAttribute<AttrTargetChromaIndex>();
        WatchDependencyChanges( attrTargetChromaIndex );
        attrChromaIndex = Context.GetOrCreateAttribute<AttrChromaIndex>();
        WatchDependencyChanges( attrChromaIndex );
    }

    protected override AttrResultCompoundDouble CalculateValue() {
        double ci = attrChromaIndex.Value?.Value ?? double.NaN;
        double targetCi = attrTargetChromaIndex.Value?.Value ?? double.NaN;

        // Example: a measured index of 25 and a target of 20 give 5. NaN on either side, including
        // NaN from a missing permission, yields NaN.
        double deltaCi = ci - targetCi;

        return CalcDoubleResultCompound( deltaCi );
    }
}
