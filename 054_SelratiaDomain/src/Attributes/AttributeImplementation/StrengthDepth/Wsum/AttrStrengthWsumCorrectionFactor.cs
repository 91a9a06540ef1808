/*
 * Exposes the ColorCorrectionFactor of the AttrStrengthWsumResult value as a compound double.
 * InitDependencies resolves and registers that attribute, and CalculateValue reads it each time.
 */
using Selratia.Compute.Abstractions.Common;
using Selratia.Compute.Abstractions.Common.Colorimetry;
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Attributes.LimitAttributeImplementation;

namespace Selratia.Domain.Attributes.AttributeImplementation.StrengthDepth.Wsum
{
    public class AttrStrengthWsumCorrectionFactor : LimitAttribute<AttrResultCompoundDouble>, IJobMeasEvalAttr
    {
        private AttrStrengthWsumResult attrStrengthWsumResult;

        protected override void InitDependencies()
        {
            // CalculateValue would throw if this field were still unset.
            attrStrengthWsumResult = Context.GetOrCreateAttribute<AttrStrengthWsumResult>();

            WatchDependencyChanges(attrStrengthWsumResult);
        }

        protected override AttrResultCompoundDouble CalculateValue()
        {
            ColorStrengthResultDto? strengthResultDto = attrStrengthWsumResult.Value;
            // NaN marks a null DTO and is kept separate from any real factor.
            double doubleVal = double.NaN;
            if (strengthResultDto != null)
            {
                doubleVal = strengthResultDto.ColorCorrectionFactor;
            }
            // Both the NaN case and the real case end in this call.
            return CalcDoubleResultCompound(doubleVal);
        }
    }
}
