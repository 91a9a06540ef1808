/*
 * Pulls ColorStrength from the AttrStrengthLambdaUserResult DTO and hands it to
 * CalcDoubleResultCompound. This gives the user-wavelength strength result a color strength
 * LimitAttribute.
 */
using Selratia.Compute.Abstractions.Common;
using Selratia.Compute.Abstractions.Common.Colorimetry;
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Attributes.LimitAttributeImplementation;

namespace Selratia.Domain.Attributes.AttributeImplementation.StrengthDepth.LambdaUser
{
    public class AttrStrengthLambdaUserColorStrength : LimitAttribute<AttrResultCompoundDouble>, IJobMeasEvalAttr
    {
        private AttrStrengthLambdaUserResult attrStrengthLambdaUserResult;

        protected override void InitDependencies()
        {
            // Resolved from Context in InitDependencies and kept for every later CalculateValue
            // call.
            attrStrengthLambdaUserResult = Context.GetOrCreateAttribute<AttrStrengthLambdaUserResult>();

            WatchDependencyChanges(attrStrengthLambdaUserResult);
        }

        protected override AttrResultCompoundDouble CalculateValue()
        {
            ColorStrengthResultDto? strengthResultDto = attrStrengthLambdaUserResult.Value;
            // A null DTO means NaN is wrapped instead of a strength.
            double doubleVal = double.NaN;
            if (strengthResultDto != null)
            {
                // For example, a ColorStrength of 98.4 is passed on as 98.4.
                doubleVal = strengthResultDto.ColorStrength;
            }
            return CalcDoubleResultCompound(doubleVal);
        }
    }
}
