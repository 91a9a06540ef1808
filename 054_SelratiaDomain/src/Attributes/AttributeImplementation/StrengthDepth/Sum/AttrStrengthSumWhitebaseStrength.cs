/*
 * Surfaces the WhiteBaseStrength of the AttrStrengthSumResult value as a LimitAttribute double,
 * falling back to NaN for a null value.
 */
using Selratia.Compute.Abstractions.Common;
using Selratia.Compute.Abstractions.Common.Colorimetry;
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Attributes.LimitAttributeImplementation;

namespace Selratia.Domain.Attributes.AttributeImplementation.StrengthDepth.Sum
{
    public class AttrStrengthSumWhitebaseStrength : LimitAttribute<AttrResultCompoundDouble>, IJobMeasEvalAttr
    {
        private AttrStrengthSumResult attrStrengthSumResult;

        protected override void InitDependencies()
        {
            // Resolved through Context and registered below, before any CalculateValue call can
            // use it.
            attrStrengthSumResult = Context.GetOrCreateAttribute<AttrStrengthSumResult>();

            WatchDependencyChanges(attrStrengthSumResult);
        }

        protected override AttrResultCompoundDouble CalculateValue()
        {
            ColorStrengthResultDto? strengthResultDto = attrStrengthSumResult.Value;
            // A null DTO gives CalcDoubleResultCompound(NaN); otherwise the strength is copied
            // unchanged.
            double doubleVal = double.NaN;
            if (strengthResultDto != null)
            {
                doubleVal = strengthResultDto.WhiteBaseStrength;
            }
            // The NaN case and the value case share this single return.
            return CalcDoubleResultCompound(doubleVal);
        }
    }
}
