/*
 * Shows the instrument type id from the facts condition. Setup refuses contexts that cannot supply
 * a facts-condition attribute.
 */
using System;
using Selratia.Domain.Attributes.Levels;

namespace Selratia.Domain.Attributes.AttributeImplementation.Info.SpectrumConditions
{
    public class AttrInstrument : AttributeCore<string>, IJobMeasEvalAttr
    {
        private AttrFactsCondition attrFactsCondition;

        protected override void InitDependencies()
        {
            this.attrFactsCondition = Context.GetOrCreateAttribute<AttrFactsCondition>();
            // Failing here at setup means CalculateValue can dereference the attribute without a
            // further check.
            if (this.attrFactsCondition == null)
                throw new Exception("AttrInstrument is only valid in contexts which have an AttributeSpectrumCondition.");
            WatchDependencyChanges(attrFactsCondition);
        }


        protected override string CalculateValue()
        {
            var spectrumData = attrFactsCondition.Value;

            // The attribute exists but has no condition yet, so the result is "".
            if (spectrumData is null)
                return "";
            return spectrumData.InstrumentTypeId;
        }
    }
}
