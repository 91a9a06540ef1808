/*
 * Exposes DeltaColorStrength from the AttrStrengthSumResult DTO as a compound double.
 * InitDependencies obtains and registers the result attribute, and CalculateValue reads it
 * afterwards.
 */
using Selratia.Compute.Abstractions.Common;
using Selratia.Compute.Abstractions.Common.Colorimetry;
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Attributes.LimitAttributeImplementation;

namespace Selratia.Domain.Attributes.AttributeImplementation.StrengthDepth.Sum
{
    public class AttrStrengthSumDeltaColorStrength : LimitAttribute<AttrResultCompoundDouble>, IJobMeasEvalAttr
    {
        private AttrStrengthSumResult attrStrengthSumResult;

        protected override void InitDependencies()
        {
            attrStrengthSumResult = Context.GetOrCreateAttribute<AttrStrengthSumResult>();

            // Registers the same instance that is stored in the field.
            WatchDependencyChanges(attrStrengthSumResult);
        }

        protected override AttrResultCompoundDouble CalculateValue()
        {
            ColorStrengthResultDto? strengthResultDto = attrStrengthSumResult.Value;
            // NaN for a null DTO keeps a missing result distinct from a delta of 0.
            double doubleVal = double.NaN;
            if (strengthResultDto != null)
            {
                doubleVal = strengthResultDto.DeltaColorStrength;
            }
            // NaN and real values take the same path into CalcDoubleResultCompound.
            return CalcDoubleResultCompound(doubleVal);
        }
    }
}
