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
        /// The status E value and the target metadata holding the manual entry are watched.
        /// </summary>
        private AttrDensityStatusEValue attrDensityStatusEValue;

        protected override void InitDependencies()
        {
            attrDensityStatusEValue = Context.GetOrCreateAttribute<AttrDensityStatusEValue>();
            WatchDependencyChanges(attrDensityStatusEValue);
            var attrTargetMetaData = (Context as IHasTargetContext)?.TargetContext?.GetOrCreateAttribute<AttrJobMeasMetaDataCmykPrint>();
            if (attrTargetMetaData != null)
            {
                WatchDependencyChanges(attrTargetMetaData);
            }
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
