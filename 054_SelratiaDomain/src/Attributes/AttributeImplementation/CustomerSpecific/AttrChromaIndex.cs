/*
 * Computes a chroma index from the chroma of the SCE and SCI LCh attributes, gated on the current
 * user's ChromaIndex permission, and wraps it as a limit-checked result. CalculateChromaIndex is
 * internal, and AttrTargetChromaIndex calls it to apply the same formula and permission check to
 * target values.
 */
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Domain.Attributes.AttributeImplementation.Coordinates.LabCh;
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Attributes.LimitAttributeImplementation;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Permissions;

namespace Selratia.Domain.Attributes.AttributeImplementation.CustomerSpecific;

/// <summary>
/// (contentSceChromaValue - contentSciChromaValue) * 10
/// </summary>
public class AttrChromaIndex( IColibriClaimsPrincipalProvider colibriClaimsPrincipalProvider ) : LimitAttribute<AttrResultCompoundDouble>, IJobMeasEvalAttr {
    private AttrLabChSci attrLabChSci = null!;
    private AttrLabChSce attrLabChSce = null!;

    protected override void InitDependencies() {
        attrLabChSci = Context.GetOrCreateAttribute<AttrLabChSci>();
        WatchDependencyChanges( attrLabChSci );
        attrLabChSce = Context.GetOrCreateAttribute<AttrLabChSce>();
        WatchDependencyChanges( attrLabChSce );
    }

    protected override AttrResultCompoundDouble CalculateValue() {
        double chromaIndex = CalculateChromaIndex( attrLabChSce.Value, attrLabChSci.Value );
        return CalcDoubleResultCompound( chromaIndex );
    }

    internal double CalculateChromaIndex( IHasLabCh? sce, IHasLabCh? sci ) {
        // Without the ChromaIndex permission on the claims principal, the index is NaN whatever
        // the inputs.
        if( !colibriClaimsPrincipalProvider.ClaimsPrincipal.HasColibriPermission( Permission.ChromaIndex ) ) return double.NaN;
        double chromaSce = sce?.C ?? double.NaN;
        double chromaSci = sci?.C ?? double.NaN;
        // Example: SCE chroma 42.5 and SCI chroma 40.0 give (42.5 - 40.0) * 10 = 25. A null side
        // makes the result NaN.
        return (chromaSce - chromaSci) * 10;
    }
}
