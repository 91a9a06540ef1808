/*
 * Declares creation of SumLimits: empty, copied from another SumLimits, or built from explicit
 * limit values.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.JobAggregate.CombinatoricsParametersBlob;

namespace Selratia.Domain.Interfaces.Factory;

public interface ISumLimitsFactory : IEntityFactoryBase<SumLimits>
{
    SumLimits CreateEmpty();
    SumLimits Create(SumLimits sumLimits);

    /// <summary>
    /// Binder and colorant values each come in fix, lower, upper order, followed by the limit
    /// modes, a unit and a base amount. Swapping adjacent doubles would still compile.
    /// </summary>
    SumLimits Create(double binderFix, double binderLower, double binderUpper, double colorantsFix,
        double colorantsLower, double colorantsUpper, PIGMENT_OPTIMIZATION_MODE numberOfBinderLimits,
        PIGMENT_OPTIMIZATION_MODE numberOfColorantLimits, bool enforceConstraintsInCorrection, MIN_MAX_UNIT minMaxUnit,
        double minMaxBaseAmount);
}
