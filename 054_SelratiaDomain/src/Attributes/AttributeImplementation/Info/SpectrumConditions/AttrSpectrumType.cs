/*
 * Shows the spectrum type name that corresponds to the specular geometry type of the watched job
 * measurement data.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.Attributes.Levels;

namespace Selratia.Domain.Attributes.AttributeImplementation.Info.SpectrumConditions
{
    public class AttrSpectrumType : AttributeCore<string>, IJobMeasEvalAttr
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
            if (measurementDataEntity is null)
                return "";
          // Null when the geometry has no matching spectrum type; "" is returned only for missing
          // data.
          return measurementDataEntity.SpecularGeometryType.ToSpectrumType()?.Type;
        }
    }
}
