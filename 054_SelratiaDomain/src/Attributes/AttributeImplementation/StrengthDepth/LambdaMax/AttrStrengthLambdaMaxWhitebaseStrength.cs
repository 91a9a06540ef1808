/*
 * Exposes WhiteBaseStrength from the AttrStrengthLambdaMaxResult DTO as a LimitAttribute value and
 * falls back to NaN when that DTO is null.
 */
using Selratia.Compute.Abstractions.Common;
using Selratia.Compute.Abstractions.Common.Colorimetry;
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Attributes.LimitAttributeImplementation;

namespace Selratia.Domain.Attributes.AttributeImplementation.StrengthDepth.LambdaMax
{
    public class AttrStrengthLambdaMaxWhitebaseStrength : LimitAttribute<AttrResultCompoundDouble>, IJobMeasEvalAttr
    {
        private AttrStrengthLambdaMaxResult attrStrengthLambdaMaxResult;

        protected override void InitDependencies()
        {
            // Only InitDependencies assigns this field; if CalculateValue ran first, it would
            // throw a NullReferenceException.
            attrStrengthLambdaMaxResult = Context.GetOrCreateAttribute<AttrStrengthLambdaMaxResult>();

            WatchDependencyChanges(attrStrengthLambdaMaxResult);
        }

        /// <summary>
        /// Recomputes from the current Value on each call; this class caches nothing.
        /// </summary>
        protected override AttrResultCompoundDouble CalculateValue()
        {
            ColorStrengthResultDto? strengthResultDto = attrStrengthLambdaMaxResult.Value;
            double doubleVal = double.NaN;
            if (strengthResultDto != null)
            {
                // Copied without change before CalcDoubleResultCompound builds the compound
                // result.
                doubleVal = strengthResultDto.WhiteBaseStrength;
            }
            return CalcDoubleResultCompound(doubleVal);
        }
    }
}
