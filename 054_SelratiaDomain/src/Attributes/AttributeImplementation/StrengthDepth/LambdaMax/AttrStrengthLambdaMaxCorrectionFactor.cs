/*
 * Turns the ColorCorrectionFactor of the AttrStrengthLambdaMaxResult value into an
 * AttrResultCompoundDouble. The result attribute is obtained and registered in InitDependencies
 * and read each time CalculateValue runs.
 */
using Selratia.Compute.Abstractions.Common;
using Selratia.Compute.Abstractions.Common.Colorimetry;
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Attributes.LimitAttributeImplementation;

namespace Selratia.Domain.Attributes.AttributeImplementation.StrengthDepth.LambdaMax
{
    public class AttrStrengthLambdaMaxCorrectionFactor : LimitAttribute<AttrResultCompoundDouble>, IJobMeasEvalAttr
    {
        private AttrStrengthLambdaMaxResult attrStrengthLambdaMaxResult;

        protected override void InitDependencies()
        {
            // This field is set only here, so calling CalculateValue before InitDependencies would
            // throw on the null field.
            attrStrengthLambdaMaxResult = Context.GetOrCreateAttribute<AttrStrengthLambdaMaxResult>();

            WatchDependencyChanges(attrStrengthLambdaMaxResult);
        }

        protected override AttrResultCompoundDouble CalculateValue()
        {
            ColorStrengthResultDto? strengthResultDto = attrStrengthLambdaMaxResult.Value;
            // NaN is the fallback for a null DTO, not zero.
            double doubleVal = double.NaN;
            if (strengthResultDto != null)
            {
                doubleVal = strengthResultDto.ColorCorrectionFactor;
            }
            return CalcDoubleResultCompound(doubleVal);
        }
    }
}
