/*
 * Shows the origin type of the watched job measurement data as text.
 */
using Selratia.Domain.Attributes.Levels;

namespace Selratia.Domain.Attributes.AttributeImplementation.Info.SpectrumConditions
{
    public class AttrSpectrumOrigin : AttributeCore<string>, IJobMeasEvalAttr
    {
        private AttrJobMeasData attrJobMeasData;

        protected override void InitDependencies()
        {
            this.attrJobMeasData = Context.GetOrCreateAttribute<AttrJobMeasData>();
            WatchDependencyChanges(attrJobMeasData);
        }


        protected override string CalculateValue()
        {
            var measurementDataEntity = attrJobMeasData.Value;
            // Missing measurement data gives "".
            if (measurementDataEntity is null)
                return "";

            // A null OriginType yields null. Otherwise the text is whatever ToString returns for
            // that origin type.
            return measurementDataEntity.OriginType?.ToString();

        }
    }
}
