/*
 * Exposes the DeltaColorStrength of the AttrStrengthLambdaUserResult DTO as a LimitAttribute
 * value, with NaN used when there is no DTO.
 */
using Selratia.Compute.Abstractions.Common;
using Selratia.Compute.Abstractions.Common.Colorimetry;
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Attributes.LimitAttributeImplementation;

namespace Selratia.Domain.Attributes.AttributeImplementation.StrengthDepth.LambdaUser
{
    public class AttrStrengthLambdaUserDeltaColorStrength : LimitAttribute<AttrResultCompoundDouble>, IJobMeasEvalAttr
    {
        private AttrStrengthLambdaUserResult attrStrengthLambdaUserResult;

        protected override void InitDependencies()
        {
            // The same instance is passed to WatchDependencyChanges and read in CalculateValue.
            attrStrengthLambdaUserResult = Context.GetOrCreateAttribute<AttrStrengthLambdaUserResult>();

            WatchDependencyChanges(attrStrengthLambdaUserResult);
        }

        protected override AttrResultCompoundDouble CalculateValue()
        {
            ColorStrengthResultDto? strengthResultDto = attrStrengthLambdaUserResult.Value;
            double doubleVal = double.NaN;
            if (strengthResultDto != null)
            {
                // This line is reached only with a non-null DTO, so the property access cannot
                // fail on a null DTO.
                doubleVal = strengthResultDto.DeltaColorStrength;
            }
            return CalcDoubleResultCompound(doubleVal);
        }
    }
}
