/*
 * Exposes the aperture recorded in the watched job measurement data.
 */
using Selratia.Domain.Attributes.Levels;

namespace Selratia.Domain.Attributes.AttributeImplementation.Info.SpectrumConditions
{
    public class AttrAperture : AttributeCore<string>, IJobMeasEvalAttr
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
            // Missing measurement data gives an empty string, whereas a present entity may still
            // return a null Aperture.
            if (measurementDataEntity is null)
                return "";
            return measurementDataEntity.Aperture;

        }
    }
}
