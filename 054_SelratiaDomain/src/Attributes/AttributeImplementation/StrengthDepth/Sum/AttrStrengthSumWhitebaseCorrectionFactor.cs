/*
 * Reads WhiteBaseCorrectionFactor from the AttrStrengthSumResult DTO and wraps it with
 * CalcDoubleResultCompound. When the DTO is null, it passes NaN instead.
 */
using Selratia.Compute.Abstractions.Common;
using Selratia.Compute.Abstractions.Common.Colorimetry;
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Attributes.LimitAttributeImplementation;

namespace Selratia.Domain.Attributes.AttributeImplementation.StrengthDepth.Sum
{
    public class AttrStrengthSumWhitebaseCorrectionFactor : LimitAttribute<AttrResultCompoundDouble>, IJobMeasEvalAttr
    {
        private AttrStrengthSumResult attrStrengthSumResult;

        protected override void InitDependencies()
        {
            // This is the only assignment of this field; CalculateValue would throw if invoked
            // before InitDependencies.
            attrStrengthSumResult = Context.GetOrCreateAttribute<AttrStrengthSumResult>();

            WatchDependencyChanges(attrStrengthSumResult);
        }

        /// <summary>
        /// Nothing is cached here; each call reads the current Value.
        /// </summary>
        protected override AttrResultCompoundDouble CalculateValue()
        {
            ColorStrengthResultDto? strengthResultDto = attrStrengthSumResult.Value;
            double doubleVal = double.NaN;
            if (strengthResultDto != null)
            {
                // For example, 0.95 is handed on unchanged.
                doubleVal = strengthResultDto.WhiteBaseCorrectionFactor;
            }
            return CalcDoubleResultCompound(doubleVal);
        }
    }
}
