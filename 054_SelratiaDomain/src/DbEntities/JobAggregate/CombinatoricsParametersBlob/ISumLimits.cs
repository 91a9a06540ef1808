/*
 * Sum limits for binders and colorants, with a min/max unit and a base amount. The binder fix,
 * lower and upper values, the colorants fix value and both optimization modes are settable.
 * ColorantsLower, ColorantsUpper and EnforceConstraintsInCorrection are get-only.
 */
using Selratia.Domain.Constants;

namespace Selratia.Domain.DbEntities.JobAggregate.CombinatoricsParametersBlob;

public interface ISumLimits
{
    MIN_MAX_UNIT GetMinMaxUnit();
    double GetMinMaxBaseAmount();
    PIGMENT_OPTIMIZATION_MODE BinderLimitsOptimizationMode { get; set; }
    PIGMENT_OPTIMIZATION_MODE ColorantLimitsOptimizationMode { get; set; }
    bool EnforceConstraintsInCorrection { get; }

    double BinderFix { get; set; }
    double BinderLower { get; set; }
    double BinderUpper { get; set; }
    double ColorantsFix { get; set; }
    double ColorantsLower { get; }
    double ColorantsUpper { get; }
}
