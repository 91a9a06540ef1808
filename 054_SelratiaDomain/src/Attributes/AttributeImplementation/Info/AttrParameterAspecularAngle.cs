/*
 * Computes the aspecular angle, as an integer, for the current measurement. It watches the
 * spectrum, facts-condition and evaluation-condition attributes so that any of them changing
 * triggers recalculation. The geometry comes from the facts condition and the angle index from the
 * evaluation condition's AngleSequence. The geometry then maps that index to an angle.
 */
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Extensions;
using Selratia.Framework.Interfaces;

namespace Selratia.Domain.Attributes.AttributeImplementation.Info
{
    public class AttrParameterAspecularAngle : AttributeCore<int>, IJobMeasEvalAttr
    {
        private readonly IColibriLogger log;
        private AttrSpectrum attrSpectrum;
        private AttrFactsCondition attrFactsCondition;
        private AttrEvaluationCondition attrEvaluationCondition;

        public AttrParameterAspecularAngle(IColibriLogger log)
        {
            this.log = log;
        }

        protected override void InitDependencies()
        {
            this.attrSpectrum = Context.GetOrCreateAttribute<AttrSpectrum>();
            WatchDependencyChanges(attrSpectrum);
            this.attrFactsCondition = Context.GetOrCreateAttribute<AttrFactsCondition>();
            WatchDependencyChanges(attrFactsCondition);
            this.attrEvaluationCondition = Context.GetOrCreateAttribute<AttrEvaluationCondition>();
            WatchDependencyChanges(attrEvaluationCondition);
        }

        protected override int CalculateValue()
        {

            // A missing geometry is logged as an error and yields 0 rather than throwing.
            if (attrFactsCondition.Value.GeometryType() == null)
            {

                log.ErrorFormat("hasGeometryInformation.Geometry == null. Returning default value 0.0");
                return 0;
            }

            var geometry = attrFactsCondition.Value.GeometryType();
            // Returns 0 when no evaluation condition exists or it has no angle sequence, so 0
            // doubles as "not available".
            if (attrEvaluationCondition.Value == null || attrEvaluationCondition.Value.AngleSequence.HasValue == false) return 0;
            int angleSequence = (int)attrEvaluationCondition.Value.AngleSequence;
            // The nullable sequence is cast to int and handed to the geometry, which turns that
            // index into the aspecular angle.
            return geometry.GetAspecularAngleAsInt(angleSequence);
        }
    }
}
