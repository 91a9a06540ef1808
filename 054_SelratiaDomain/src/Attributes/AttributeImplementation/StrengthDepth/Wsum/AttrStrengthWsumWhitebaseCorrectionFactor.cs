/*
 * Reads WhiteBaseCorrectionFactor from the AttrStrengthWsumResult DTO and converts it with
 * CalcDoubleResultCompound, using NaN whenever that DTO is null.
 */
using Selratia.Compute.Abstractions.Common;
using Selratia.Compute.Abstractions.Common.Colorimetry;
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Attributes.LimitAttributeImplementation;

namespace Selratia.Domain.Attributes.AttributeImplementation.StrengthDepth.Wsum
{
    public class AttrStrengthWsumWhitebaseCorrectionFactor : LimitAttribute<AttrResultCompoundDouble>, IJobMeasEvalAttr
    {
        private AttrStrengthWsumResult attrStrengthWsumResult;

        protected override void InitDependencies()
        {
            // Must run before CalculateValue, which dereferences this field without a guard.
            attrStrengthWsumResult = Context.GetOrCreateAttribute<AttrStrengthWsumResult>();

            WatchDependencyChanges(attrStrengthWsumResult);
        }

        /// <summary>
        /// Reads the current Value on every call rather than caching it.
        /// </summary>
        protected override AttrResultCompoundDouble CalculateValue()
        {
            ColorStrengthResultDto? strengthResultDto = attrStrengthWsumResult.Value;
            // A null Value gives NaN, while a factor of 1.03, for example, passes through as 1.03.
            double doubleVal = double.NaN;
            if (strengthResultDto != null)
            {
                doubleVal = strengthResultDto.WhiteBaseCorrectionFactor;
            }
            return CalcDoubleResultCompound(doubleVal);
        }
    }
}
