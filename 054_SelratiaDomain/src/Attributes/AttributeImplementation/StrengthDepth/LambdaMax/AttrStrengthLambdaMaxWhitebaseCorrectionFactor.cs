/*
 * Reads WhiteBaseCorrectionFactor from the AttrStrengthLambdaMaxResult value and wraps it with
 * CalcDoubleResultCompound. The result attribute is fetched and registered in InitDependencies,
 * and CalculateValue depends on that step having run.
 */
using Selratia.Compute.Abstractions.Common;
using Selratia.Compute.Abstractions.Common.Colorimetry;
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Attributes.LimitAttributeImplementation;

namespace Selratia.Domain.Attributes.AttributeImplementation.StrengthDepth.LambdaMax
{
    public class AttrStrengthLambdaMaxWhitebaseCorrectionFactor : LimitAttribute<AttrResultCompoundDouble>, IJobMeasEvalAttr
    {
        private AttrStrengthLambdaMaxResult attrStrengthLambdaMaxResult;

        protected override void InitDependencies()
        {
            attrStrengthLambdaMaxResult = Context.GetOrCreateAttribute<AttrStrengthLambdaMaxResult>();

            // Registers the same instance that CalculateValue reads.
            WatchDependencyChanges(attrStrengthLambdaMaxResult);
        }

        protected override AttrResultCompoundDouble CalculateValue()
        {
            ColorStrengthResultDto? strengthResultDto = attrStrengthLambdaMaxResult.Value;
            // NaN marks a null DTO; a WhiteBaseCorrectionFactor of 1.02, for example, is passed
            // through as 1.02.
            double doubleVal = double.NaN;
            if (strengthResultDto != null)
            {
                doubleVal = strengthResultDto.WhiteBaseCorrectionFactor;
            }
            return CalcDoubleResultCompound(doubleVal);
        }
    }
}
