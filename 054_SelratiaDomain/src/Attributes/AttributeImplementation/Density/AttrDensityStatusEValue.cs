/*
 * Reports Status E density for limit evaluation, but only for printed patches; the measurement's
 * CMYK print metadata is watched and checked first.
 */
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Attributes.LimitAttributeImplementation;

namespace Selratia.Domain.Attributes.AttributeImplementation.Density
{
    public class AttrDensityStatusEValue : LimitAttribute<AttrResultCompoundDouble>, IJobMeasEvalAttr
    {
        private AttrDensityStatusEResult attrDensityStatusEResult;
        private AttrJobMeasMetaDataCmykPrint attrJobMeasMetaDataCmykPrint;

        protected override void InitDependencies()
        {
            attrDensityStatusEResult = Context.GetOrCreateAttribute<AttrDensityStatusEResult>();
            if (attrDensityStatusEResult == null)
            {
                throw new System.Exception("AttrDensityAnsiEResult was null");
            }
            WatchDependencyChanges(attrDensityStatusEResult);

            attrJobMeasMetaDataCmykPrint = Context.GetOrCreateAttribute<AttrJobMeasMetaDataCmykPrint>();
            WatchDependencyChanges(attrJobMeasMetaDataCmykPrint);
        }

        protected override AttrResultCompoundDouble CalculateValue()
        {
            var measMetaData = attrJobMeasMetaDataCmykPrint.Value;

            // Missing metadata or a substrate measurement gives NaN, so paper patches produce no
            // Status E value even when their spectra exist.
            if (measMetaData == null || measMetaData.IsSubstrate())
            {
                return CalcDoubleResultCompound(double.NaN);
            }

            // A NaN from missing spectra in the Status E result passes through unchanged.
            var result = attrDensityStatusEResult.Value.Density;

            return CalcDoubleResultCompound(result);
        }
    }
}
