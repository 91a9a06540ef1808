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
    public class AttrDensityLambdaMaxManual : AttributeCore<double?>, IJobMeasEvalAttr
    {
        /// <summary>
        /// Reads the peak-wavelength density typed in by hand for the patch, and takes no part in
        /// dependency tracking.
        /// </summary>
        protected override void InitDependencies()
        {
        }

        protected override double? CalculateValue()
        {
            // Metadata on the target context comes first; the measurement's own metadata is used
            // only when the target has none.
            var metaDataFromBreakdown = (Context as IHasTargetContext)?.TargetContext?.GetOrCreateAttribute<AttrJobMeasMetaDataCmykPrint>()?.Value;
            if (metaDataFromBreakdown == null)
            {
                metaDataFromBreakdown = Context.GetOrCreateAttribute<AttrJobMeasMetaDataCmykPrint>()?.Value;
            }

            // Null means no manual value, which callers treat as NaN.
            if (metaDataFromBreakdown == null) return null;

            return metaDataFromBreakdown.ManualDensityLambdaMax;
        }
    }
}
