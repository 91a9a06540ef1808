/*
 * Shows the spectral range text of the current spectrum format, which is watched for changes.
 */
using Selratia.Domain.Attributes.Levels;

namespace Selratia.Domain.Attributes.AttributeImplementation.Info.SpectrumConditions
{
    public class AttrSpectrumRange : AttributeCore<string>, IJobMeasEvalAttr
    {
        private AttrSpectrumFormat attrSpectrumFormat;


        protected override void InitDependencies()
        {
            this.attrSpectrumFormat = Context.GetOrCreateAttribute<AttrSpectrumFormat>();
            WatchDependencyChanges(attrSpectrumFormat);
        }

        protected override string CalculateValue()
        {
            // Null when no spectrum format could be derived.
            return attrSpectrumFormat.Value?.SpectralRangeString;
        }
    }
}
