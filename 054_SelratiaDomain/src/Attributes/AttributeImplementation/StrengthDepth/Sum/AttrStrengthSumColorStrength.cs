/*
 * Reads ColorStrength from the AttrStrengthSumResult DTO and wraps it with
 * CalcDoubleResultCompound, so the Sum strength result gets its own LimitAttribute.
 */
using Selratia.Compute.Abstractions.Common;
using Selratia.Compute.Abstractions.Common.Colorimetry;
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Attributes.LimitAttributeImplementation;

namespace Selratia.Domain.Attributes.AttributeImplementation.StrengthDepth.Sum
{
    public class AttrStrengthSumColorStrength : LimitAttribute<AttrResultCompoundDouble>, IJobMeasEvalAttr
    {
        private AttrStrengthSumResult attrStrengthSumResult;

        protected override void InitDependencies()
        {
            // Resolved through Context; CalculateValue relies on this assignment having happened.
            attrStrengthSumResult = Context.GetOrCreateAttribute<AttrStrengthSumResult>();

            WatchDependencyChanges(attrStrengthSumResult);
        }

        protected override AttrResultCompoundDouble CalculateValue()
        {
            ColorStrengthResultDto? strengthResultDto = attrStrengthSumResult.Value;
            // A null DTO leaves NaN, so CalcDoubleResultCompound(NaN) is returned instead of a
            // strength value.
            double doubleVal = double.NaN;
            if (strengthResultDto != null)
            {
                // Read only when the DTO is non-null.
                doubleVal = strengthResultDto.ColorStrength;
            }
            return CalcDoubleResultCompound(doubleVal);
        }
    }
}
