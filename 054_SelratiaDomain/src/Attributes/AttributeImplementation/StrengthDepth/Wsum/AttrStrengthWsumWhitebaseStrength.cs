/*
 * Surfaces WhiteBaseStrength from the AttrStrengthWsumResult value as a LimitAttribute double,
 * with NaN when the value is null.
 */
using Selratia.Compute.Abstractions.Common;
using Selratia.Compute.Abstractions.Common.Colorimetry;
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Attributes.LimitAttributeImplementation;

namespace Selratia.Domain.Attributes.AttributeImplementation.StrengthDepth.Wsum
{
    public class AttrStrengthWsumWhitebaseStrength : LimitAttribute<AttrResultCompoundDouble>, IJobMeasEvalAttr
    {
        private AttrStrengthWsumResult attrStrengthWsumResult;

        protected override void InitDependencies()
        {
            // Assigned only here; CalculateValue needs it set first.
            attrStrengthWsumResult = Context.GetOrCreateAttribute<AttrStrengthWsumResult>();

            WatchDependencyChanges(attrStrengthWsumResult);
        }

        protected override AttrResultCompoundDouble CalculateValue()
        {
            ColorStrengthResultDto? strengthResultDto = attrStrengthWsumResult.Value;
            // NaN is the default for a null DTO; a present DTO always replaces it.
            double doubleVal = double.NaN;
            if (strengthResultDto != null)
            {
                doubleVal = strengthResultDto.WhiteBaseStrength;
            }
            // Both cases share this one call to CalcDoubleResultCompound.
            return CalcDoubleResultCompound(doubleVal);
        }
    }
}
