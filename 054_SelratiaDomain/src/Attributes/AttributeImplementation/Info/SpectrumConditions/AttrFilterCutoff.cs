/*
 * Shows the filter cutoff of the watched job measurement data as text.
 */
using Selratia.Domain.Attributes.Levels;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Domain.Attributes.AttributeImplementation.Info.SpectrumConditions
{
    public class AttrFilterCutoff : AttributeCore<string>, IJobMeasEvalAttr
    {
        private AttrJobMeasData attrJobMeasData;

        protected override void InitDependencies()
        {
            this.attrJobMeasData = Context.GetOrCreateAttribute<AttrJobMeasData>();
            WatchDependencyChanges(attrJobMeasData);
        }


        protected override string CalculateValue()
        {
            // FromCutoffOrNull turns an unrecognised cutoff into null, which this method passes on
            // as a null result instead of a string.
            var filterCutoffType = FilterCutoffType.FromCutoffOrNull(attrJobMeasData.Value.CutOff);
            if (filterCutoffType is null)
                return null;
            // Uses the cutoff stored on the resolved filter cutoff type, not the raw CutOff value.
            return filterCutoffType.Cutoff.ToString();
        }
    }
}
