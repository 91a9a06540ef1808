/*
 * Returns the Wavelength of the AttrStrengthLambdaMaxResult DTO as a nullable int. It derives from
 * AttributeCore rather than LimitAttribute and does not use CalcDoubleResultCompound.
 */
using Selratia.Compute.Abstractions.Common;
using Selratia.Compute.Abstractions.Common.Colorimetry;
using Selratia.Domain.Attributes.Levels;

namespace Selratia.Domain.Attributes.AttributeImplementation.StrengthDepth.LambdaMax
{
    public class AttrStrengthLambdaMaxWavelength : AttributeCore<int?>, IJobMeasEvalAttr
    {
        private AttrStrengthLambdaMaxResult attrStrengthLambdaMaxResult;

        protected override void InitDependencies()
        {
            // Read without a null check in CalculateValue, so InitDependencies must run first.
            attrStrengthLambdaMaxResult = Context.GetOrCreateAttribute<AttrStrengthLambdaMaxResult>();

            WatchDependencyChanges(attrStrengthLambdaMaxResult);
        }

        protected override int? CalculateValue()
        {
            ColorStrengthResultDto? strengthResultDto = attrStrengthLambdaMaxResult.Value;
            // A null DTO gives null here, whereas the double readers fall back to NaN.
            if (strengthResultDto != null)
            {
                return strengthResultDto.Wavelength;
            }
            else
            {
                return null;
            }
        }
    }
}
