/*
 * Reads ColorStrength from the ColorStrengthResultDto held by AttrStrengthLambdaMaxResult and
 * passes it to CalcDoubleResultCompound, so this LimitAttribute re-exposes one number of that
 * shared result.
 */
using Selratia.Compute.Abstractions.Common;
using Selratia.Compute.Abstractions.Common.Colorimetry;
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Attributes.LimitAttributeImplementation;

namespace Selratia.Domain.Attributes.AttributeImplementation.StrengthDepth.LambdaMax
{
    public class AttrStrengthLambdaMaxColorStrength : LimitAttribute<AttrResultCompoundDouble>, IJobMeasEvalAttr
    {
        private AttrStrengthLambdaMaxResult attrStrengthLambdaMaxResult;

        protected override void InitDependencies()
        {
            // Obtained through Context.GetOrCreateAttribute; CalculateValue dereferences this
            // field, so InitDependencies must have run first.
            attrStrengthLambdaMaxResult = Context.GetOrCreateAttribute<AttrStrengthLambdaMaxResult>();

            WatchDependencyChanges(attrStrengthLambdaMaxResult);
        }

        protected override AttrResultCompoundDouble CalculateValue()
        {
            ColorStrengthResultDto? strengthResultDto = attrStrengthLambdaMaxResult.Value;
            // A null Value yields CalcDoubleResultCompound(NaN), never 0.
            double doubleVal = double.NaN;
            if (strengthResultDto != null)
            {
                doubleVal = strengthResultDto.ColorStrength;
            }
            return CalcDoubleResultCompound(doubleVal);
        }
    }
}
