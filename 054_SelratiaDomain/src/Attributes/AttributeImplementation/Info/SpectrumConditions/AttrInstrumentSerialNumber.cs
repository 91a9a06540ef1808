/*
 * Shows the instrument serial number taken from the watched facts condition.
 */
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.DbEntities.ColorQualityAggregate;

namespace Selratia.Domain.Attributes.AttributeImplementation.Info.SpectrumConditions
{
    public class AttrInstrumentSerialNumber : AttributeCore<string>, IJobMeasEvalAttr
    {
        private AttrFactsCondition attrFactsCondition;


        protected override void InitDependencies()
        {
            this.attrFactsCondition = Context.GetOrCreateAttribute<AttrFactsCondition>();
            WatchDependencyChanges(attrFactsCondition);
        }


        protected override string CalculateValue()
        {
            var spectrumData = attrFactsCondition.Value;
            // An absent facts condition yields "", while a present condition with no serial number
            // yields null.
            if (spectrumData is null)
                return "";
            return spectrumData.InstrumentSerialNumber;
        }
    }
}
