/*
 * Derives the measurement geometry type from the facts condition. InitDependencies fetches the
 * facts-condition attribute from the context and registers it as a watched dependency before any
 * CalculateValue call. Its changes therefore lead to recalculation here.
 */
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Extensions;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Domain.Attributes.AttributeImplementation.Info
{
    public class AttrGeometryType : AttributeCore<GeometryType>, IJobMeasEvalAttr
    {
        private AttrFactsCondition attrFactsCondition;
      


        protected override void InitDependencies()
        {
            this.attrFactsCondition = Context.GetOrCreateAttribute<AttrFactsCondition>();
            WatchDependencyChanges(this.attrFactsCondition);


        }

        protected override GeometryType CalculateValue()
        {
            // With no facts condition there is no geometry to read, so Wildcard is returned
            // instead.
            if (this.attrFactsCondition.Value == null)
                return GeometryType.Wildcard;
            return this.attrFactsCondition.Value.GeometryType();
        }
    }
}
