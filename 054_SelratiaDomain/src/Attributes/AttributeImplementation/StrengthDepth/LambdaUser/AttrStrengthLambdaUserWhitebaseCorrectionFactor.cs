/*
 * Reads WhiteBaseCorrectionFactor from the AttrStrengthLambdaUserResult DTO and converts it with
 * CalcDoubleResultCompound, using NaN when the DTO is null. The source attribute is resolved and
 * registered in InitDependencies.
 */
using Selratia.Compute.Abstractions.Common;
using Selratia.Compute.Abstractions.Common.Colorimetry;
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Attributes.LimitAttributeImplementation;

namespace Selratia.Domain.Attributes.AttributeImplementation.StrengthDepth.LambdaUser
{
    public class AttrStrengthLambdaUserWhitebaseCorrectionFactor : LimitAttribute<AttrResultCompoundDouble>, IJobMeasEvalAttr
    {
        private AttrStrengthLambdaUserResult attrStrengthLambdaUserResult;

        protected override void InitDependencies()
        {
            // Must run before CalculateValue, which dereferences this field without checking it.
            attrStrengthLambdaUserResult = Context.GetOrCreateAttribute<AttrStrengthLambdaUserResult>();

            WatchDependencyChanges(attrStrengthLambdaUserResult);
        }

        /// <summary>
        /// Reads Value afresh on every call.
        /// </summary>
        protected override AttrResultCompoundDouble CalculateValue()
        {
            ColorStrengthResultDto? strengthResultDto = attrStrengthLambdaUserResult.Value;
            double doubleVal = double.NaN;
            if (strengthResultDto != null)
            {
                // For example, a factor of 0.97 goes on unchanged as 0.97.
                doubleVal = strengthResultDto.WhiteBaseCorrectionFactor;
            }
            return CalcDoubleResultCompound(doubleVal);
        }
    }
}
