/*
 * Takes DeltaWhiteBaseStrength from the AttrStrengthWsumResult value and wraps it with
 * CalcDoubleResultCompound. The result attribute is resolved and registered in InitDependencies,
 * which CalculateValue relies on.
 */
using Selratia.Compute.Abstractions.Common;
using Selratia.Compute.Abstractions.Common.Colorimetry;
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Attributes.LimitAttributeImplementation;

namespace Selratia.Domain.Attributes.AttributeImplementation.StrengthDepth.Wsum
{
    public class AttrStrengthWsumDeltaWhitebaseStrength : LimitAttribute<AttrResultCompoundDouble>, IJobMeasEvalAttr
    {
        private AttrStrengthWsumResult attrStrengthWsumResult;

        protected override void InitDependencies()
        {
            // This is the only assignment of this field.
            attrStrengthWsumResult = Context.GetOrCreateAttribute<AttrStrengthWsumResult>();

            WatchDependencyChanges(attrStrengthWsumResult);
        }

        protected override AttrResultCompoundDouble CalculateValue()
        {
            ColorStrengthResultDto? strengthResultDto = attrStrengthWsumResult.Value;
            // A null DTO leaves NaN; a delta of 0.4, by contrast, would be passed on as 0.4.
            double doubleVal = double.NaN;
            if (strengthResultDto != null)
            {
                doubleVal = strengthResultDto.DeltaWhiteBaseStrength;
            }
            return CalcDoubleResultCompound(doubleVal);
        }
    }
}
