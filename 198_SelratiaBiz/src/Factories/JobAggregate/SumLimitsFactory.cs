/*
 * Creates SumLimits entities holding fix, lower and upper values for the binder and colorant sums,
 * two PIGMENT_OPTIMIZATION_MODE settings, an enforcement flag and unit settings. The empty
 * default, the copy overload and the value overload all end in the eleven-argument Create, which
 * assigns each field on an entity from the base Create().
 */
namespace Selratia.Biz.Factories.JobAggregate
{
    using Selratia.Domain.Constants;
    using Selratia.Domain.DbEntities.JobAggregate.CombinatoricsParametersBlob;
    using Selratia.Domain.Interfaces.Factory;
    using Framework.Architecture;

    public class SumLimitsFactory : EntityFactoryBase<SumLimits>, ISumLimitsFactory
    {
        /// <summary>
        /// Defaults: all six binder and colorant values are 0, both modes are TRY_TOLERATE,
        /// constraints are enforced in correction, and the unit is PERCENTAGE with a base amount of
        /// 100.
        /// </summary>
        public SumLimits CreateEmpty()
        {
            return Create(0, 0, 0, 0, 0, 0, PIGMENT_OPTIMIZATION_MODE.TRY_TOLERATE, PIGMENT_OPTIMIZATION_MODE.TRY_TOLERATE, true, MIN_MAX_UNIT.PERCENTAGE, 100);
        }

        /// <summary>
        /// Copies another SumLimits field by field after a null check; the arguments follow the
        /// value overload's parameter order, so both must change together if a field is added.
        /// </summary>
        public SumLimits Create(SumLimits? sumLimits)
        {
            Check.ArgumentNullCheck(sumLimits, nameof(sumLimits), nameof(Create));
            return Create(sumLimits.BinderFix, sumLimits.BinderLower, sumLimits.BinderUpper, sumLimits.ColorantsFix, sumLimits.ColorantsLower, sumLimits.ColorantsUpper, sumLimits.NumberOfBinderLimits, sumLimits.NumberOfColorantLimits, sumLimits.EnforceConstraintsInCorrection, sumLimits.MinMaxUnit, sumLimits.MinMaxBaseAmount);
        }

        /// <summary>
        /// No relation between the values, such as lower not exceeding upper, is checked; each
        /// value is stored as given.
        /// </summary>
        public SumLimits Create(double binderFix, double binderLower, double binderUpper, double colorantsFix, double colorantsLower, double colorantsUpper, PIGMENT_OPTIMIZATION_MODE numberOfBinderLimits, PIGMENT_OPTIMIZATION_MODE numberOfColorantLimits, bool enforceConstraintsInCorrection, MIN_MAX_UNIT minMaxUnit, double minMaxBaseAmount)
        {
            var result = Create();

            result.BinderFix = binderFix;
            result.BinderLower = binderLower;
            result.BinderUpper = binderUpper;
            result.ColorantsFix = colorantsFix;
            result.ColorantsLower = colorantsLower;
            result.ColorantsUpper = colorantsUpper;
            result.NumberOfBinderLimits = numberOfBinderLimits;
            result.NumberOfColorantLimits = numberOfColorantLimits;
            result.EnforceConstraintsInCorrection = enforceConstraintsInCorrection;
            result.MinMaxUnit = minMaxUnit;
            result.MinMaxBaseAmount = minMaxBaseAmount;

            return result;
        }
    }
}
