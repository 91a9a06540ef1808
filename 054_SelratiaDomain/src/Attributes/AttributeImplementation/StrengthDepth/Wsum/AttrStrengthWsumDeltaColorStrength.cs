/*
 * Copies DeltaColorStrength from the AttrStrengthWsumResult DTO into a LimitAttribute double,
 * substituting NaN when that DTO is null.
 */
using Selratia.Compute.Abstractions.Common;
using Selratia.Compute.Abstractions.Common.Colorimetry;
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Attributes.LimitAttributeImplementation;

namespace Selratia.Domain.Attributes.AttributeImplementation.StrengthDepth.Wsum
{
    public class AttrStrengthWsumDeltaColorStrength : LimitAttribute<AttrResultCompoundDouble>, IJobMeasEvalAttr
    {
        private AttrStrengthWsumResult attrStrengthWsumResult;

        protected override void InitDependencies()
        {
            // Fetched from Context; this must precede CalculateValue, which reads the field
            // without a null check.
            attrStrengthWsumResult = Context.GetOrCreateAttribute<AttrStrengthWsumResult>();

            WatchDependencyChanges(attrStrengthWsumResult);
        }

        protected override AttrResultCompoundDouble CalculateValue()
        {
            ColorStrengthResultDto? strengthResultDto = attrStrengthWsumResult.Value;
            // For a null Value, CalcDoubleResultCompound receives NaN, not 0.
            double doubleVal = double.NaN;
            if (strengthResultDto != null)
            {
                // Read only past the null check.
                doubleVal = strengthResultDto.DeltaColorStrength;
            }
            return CalcDoubleResultCompound(doubleVal);
        }
    }
}
