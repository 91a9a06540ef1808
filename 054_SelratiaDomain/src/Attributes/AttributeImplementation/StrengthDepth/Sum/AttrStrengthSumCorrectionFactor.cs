/*
 * Passes the ColorCorrectionFactor of the AttrStrengthSumResult value through
 * CalcDoubleResultCompound as a LimitAttribute double, using NaN when there is no DTO.
 */
using Selratia.Compute.Abstractions.Common;
using Selratia.Compute.Abstractions.Common.Colorimetry;
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Attributes.LimitAttributeImplementation;

namespace Selratia.Domain.Attributes.AttributeImplementation.StrengthDepth.Sum
{
    public class AttrStrengthSumCorrectionFactor : LimitAttribute<AttrResultCompoundDouble>, IJobMeasEvalAttr
    {
        private AttrStrengthSumResult attrStrengthSumResult;

        protected override void InitDependencies()
        {
            // The field is unset until this runs, and CalculateValue reads it without a null
            // check.
            attrStrengthSumResult = Context.GetOrCreateAttribute<AttrStrengthSumResult>();

            WatchDependencyChanges(attrStrengthSumResult);
        }

        /// <summary>
        /// Computed fresh from Value on each call.
        /// </summary>
        protected override AttrResultCompoundDouble CalculateValue()
        {
            ColorStrengthResultDto? strengthResultDto = attrStrengthSumResult.Value;
            double doubleVal = double.NaN;
            if (strengthResultDto != null)
            {
                // For example, a factor of 1.1 is passed on as 1.1.
                doubleVal = strengthResultDto.ColorCorrectionFactor;
            }
            return CalcDoubleResultCompound(doubleVal);
        }
    }
}
