/*
 * Reads ColorStrength from the AttrStrengthWsumResult DTO, held in the attrStrengthXResult field,
 * and wraps it with CalcDoubleResultCompound, using NaN when the DTO is null.
 */
using Selratia.Compute.Abstractions.Common;
using Selratia.Compute.Abstractions.Common.Colorimetry;
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Attributes.LimitAttributeImplementation;

namespace Selratia.Domain.Attributes.AttributeImplementation.StrengthDepth.Wsum
{
    public class AttrStrengthWsumColorStrength : LimitAttribute<AttrResultCompoundDouble>, IJobMeasEvalAttr
    {
        private AttrStrengthWsumResult attrStrengthXResult;

        protected override void InitDependencies()
        {
            // Assigned only in InitDependencies; CalculateValue dereferences it without a check.
            attrStrengthXResult = Context.GetOrCreateAttribute<AttrStrengthWsumResult>();

            // Registers the same instance that is read below.
            WatchDependencyChanges(attrStrengthXResult);
        }

        protected override AttrResultCompoundDouble CalculateValue()
        {
            ColorStrengthResultDto? strengthResultDto = attrStrengthXResult.Value;
            double doubleVal = double.NaN;
            if (strengthResultDto != null)
            {
                // For example, a ColorStrength of 101.3 is passed through as 101.3.
                doubleVal = strengthResultDto.ColorStrength;
            }
            return CalcDoubleResultCompound(doubleVal);
        }
    }
}
