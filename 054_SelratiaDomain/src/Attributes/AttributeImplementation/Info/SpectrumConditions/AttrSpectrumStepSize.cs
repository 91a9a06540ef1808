/*
 * Shows the step size of the current spectrum format as text, recalculating when the format
 * changes.
 */
using Selratia.Domain.Attributes.Levels;

namespace Selratia.Domain.Attributes.AttributeImplementation.Info.SpectrumConditions
{

    public class AttrSpectrumStepSize : AttributeCore<string>, IJobMeasEvalAttr
    {

        private AttrSpectrumFormat attrSpectrumFormat;

        protected override void InitDependencies()
        {
            this.attrSpectrumFormat = Context.GetOrCreateAttribute<AttrSpectrumFormat>();
            WatchDependencyChanges(attrSpectrumFormat);
        }

        protected override string CalculateValue()
        {
            // Null when no spectrum format exists.
            return attrSpectrumFormat.Value?.Step.ToString();
        }
    }
}
