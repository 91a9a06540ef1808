using Selratia.Domain.Attributes.AttributeContextImplementation;
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.DbEntities.ColorQualityAggregate;

namespace Selratia.Domain.Attributes.AttributeImplementation.Density
{
    /// <summary>
    /// Definition::    Looks up if the manual density has been set and returns it,
    /// ///             otherwise the input for manual data that was entered before
    /// </summary>
    public class AttrDensityManual : AttributeCore<double?>, IJobMeasEvalAttr
    {
        /// <summary>
        /// Only the status E value is watched; a change to the manual entry itself does not trigger
        /// recalculation here.
        /// </summary>
        private AttrDensityStatusEValue attrDensityStatusEValue;

        protected override void InitDependencies()
        {
            attrDensityStatusEValue = Context.GetOrCreateAttribute<AttrDensityStatusEValue>();
            WatchDependencyChanges(attrDensityStatusEValue);
        }

        protected override double? CalculateValue()
        {

            // Reads the manual density from the target context only; null when there is no target
            // or no metadata.
            var metaDataFromBreakdown = (Context as IHasTargetContext)?.TargetContext.GetOrCreateAttribute<AttrJobMeasMetaDataCmykPrint>()?.Value;
            if (metaDataFromBreakdown == null)
            {
                return null;
            }

            return metaDataFromBreakdown.ManualDensity;
        }
    }
}
