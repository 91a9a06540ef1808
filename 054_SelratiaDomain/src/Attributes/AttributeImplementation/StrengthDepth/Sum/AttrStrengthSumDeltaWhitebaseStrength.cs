/*
 * Copies DeltaWhiteBaseStrength out of the AttrStrengthSumResult value into a LimitAttribute
 * result, substituting NaN when the value is null.
 */
using Selratia.Compute.Abstractions.Common;
using Selratia.Compute.Abstractions.Common.Colorimetry;
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Attributes.LimitAttributeImplementation;

namespace Selratia.Domain.Attributes.AttributeImplementation.StrengthDepth.Sum
{
    public class AttrStrengthSumDeltaWhitebaseStrength : LimitAttribute<AttrResultCompoundDouble>, IJobMeasEvalAttr
    {
        private AttrStrengthSumResult attrStrengthSumResult;

        protected override void InitDependencies()
        {
            // Must be set before CalculateValue runs, since that method dereferences it.
            attrStrengthSumResult = Context.GetOrCreateAttribute<AttrStrengthSumResult>();

            WatchDependencyChanges(attrStrengthSumResult);
        }

        protected override AttrResultCompoundDouble CalculateValue()
        {
            ColorStrengthResultDto? strengthResultDto = attrStrengthSumResult.Value;
            // Default for the null case; a null Value, for instance, passes NaN on.
            double doubleVal = double.NaN;
            if (strengthResultDto != null)
            {
                // The property is read only after the null check.
                doubleVal = strengthResultDto.DeltaWhiteBaseStrength;
            }
            return CalcDoubleResultCompound(doubleVal);
        }
    }
}
