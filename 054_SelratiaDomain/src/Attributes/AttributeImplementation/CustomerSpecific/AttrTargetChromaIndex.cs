/*
 * Computes the chroma index of the target's SCE and SCI LCh values by borrowing
 * AttrChromaIndex.CalculateChromaIndex. The target and measured indices therefore share one
 * formula and one permission gate.
 */
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Domain.Attributes.AttributeImplementation.Coordinates.LabCh;
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Attributes.LimitAttributeImplementation;

namespace Selratia.Domain.Attributes.AttributeImplementation.CustomerSpecific;

/// <summary>
/// target.chromaIndex = (target.SCE.chromaValue - target.SCI.chromaValue) * 10
/// </summary>
public class AttrTargetChromaIndex : LimitAttribute<AttrResultCompoundDouble>, IJobMeasEvalAttr {
    private AttrTargetLabChSci attrTargetLabChSci = null!;
    private AttrTargetLabChSce attrTargetLabChSce = null!;
    private AttrChromaIndex attrChromaIndex = null!;

    protected override void InitDependencies() {
        attrTargetLabChSci = Context.GetOrCreateAttribute<AttrTargetLabChSci>();
        WatchDependencyChanges( attrTargetLabChSci );
        attrTargetLabChSce = Context.GetOrCreateAttribute<AttrTargetLabChSce>();
        WatchDependencyChanges( attrTargetLabChSce );
        // Only this instance's method is used here; its own value is not read.
        attrChromaIndex = Context.GetOrCreateAttribute<AttrChromaIndex>();
        WatchDependencyChanges( attrTargetLabChSce );
    }


    protected override AttrResultCompoundDouble CalculateValue() {
        IHasLabCh? sce = attrTargetLabChSce.Value;
        IHasLabCh? sci = attrTargetLabChSci.Value;

        // SCE goes first and SCI second, matching the method's parameters; swapping them flips the
        // sign.
        double chromaIndex = attrChromaIndex.CalculateChromaIndex( sce, sci );

        return CalcDoubleResultCompound( chromaIndex );
    }
}
