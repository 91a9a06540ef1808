/*
 * Builds the geometry text from two watched attributes: the geometry type and the angle sequence.
 */
using Selratia.Domain.Attributes.Levels;

namespace Selratia.Domain.Attributes.AttributeImplementation.Info.SpectrumConditions
{
    public class AttrGeometry : AttributeCore<string>, IJobMeasEvalAttr
    {
        private AttrGeometryType attrGeometryType;
        private AttrAngleSequence attrAngleSequence;

        protected override void InitDependencies()
        {
            this.attrGeometryType = Context.GetOrCreateAttribute<AttrGeometryType>();
            this.attrAngleSequence = Context.GetOrCreateAttribute<AttrAngleSequence>();
            WatchDependencyChanges(attrGeometryType);
            WatchDependencyChanges(attrAngleSequence);
        }

        protected override string CalculateValue()
        {
            // The geometry type formats itself using the angle sequence, so the text changes
            // whenever either dependency changes.
            return this.attrGeometryType.Value.GetDisplayString(attrAngleSequence.Value);
        }
    }
}
