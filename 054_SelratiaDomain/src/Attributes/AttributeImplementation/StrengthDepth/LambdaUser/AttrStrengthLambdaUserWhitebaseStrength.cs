/*
 * Surfaces the WhiteBaseStrength of the AttrStrengthLambdaUserResult value as a LimitAttribute
 * double. CalcDoubleResultCompound builds the result from either that number or NaN.
 */
using Selratia.Compute.Abstractions.Common;
using Selratia.Compute.Abstractions.Common.Colorimetry;
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Attributes.LimitAttributeImplementation;

namespace Selratia.Domain.Attributes.AttributeImplementation.StrengthDepth.LambdaUser
{
    public class AttrStrengthLambdaUserWhitebaseStrength : LimitAttribute<AttrResultCompoundDouble>, IJobMeasEvalAttr
    {
        private AttrStrengthLambdaUserResult attrStrengthLambdaUserResult;

        protected override void InitDependencies()
        {
            // Assigned only here, so InitDependencies has to precede CalculateValue.
            attrStrengthLambdaUserResult = Context.GetOrCreateAttribute<AttrStrengthLambdaUserResult>();

            // Registers exactly the instance that is read below.
            WatchDependencyChanges(attrStrengthLambdaUserResult);
        }

        protected override AttrResultCompoundDouble CalculateValue()
        {
            ColorStrengthResultDto? strengthResultDto = attrStrengthLambdaUserResult.Value;
            // NaN signals a null DTO; a present DTO always overwrites it.
            double doubleVal = double.NaN;
            if (strengthResultDto != null)
            {
                doubleVal = strengthResultDto.WhiteBaseStrength;
            }
            return CalcDoubleResultCompound(doubleVal);
        }
    }
}
