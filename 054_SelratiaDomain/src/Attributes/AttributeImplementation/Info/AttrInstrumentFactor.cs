/*
 * Exposes the instrument factor of the current evaluation condition as a nullable double.
 * InitDependencies must resolve the evaluation-condition attribute first. It fails fast when the
 * context cannot supply one, and watches it so the factor recalculates on change.
 */
using System;
using Selratia.Domain.Attributes.Levels;

namespace Selratia.Domain.Attributes.AttributeImplementation.Info
{
    public class AttrInstrumentFactor : AttributeCore<double?>, IJobMeasEvalAttr
    {
        private AttrEvaluationCondition attrEvaluationCondition;

        protected override void InitDependencies()
        {
            this.attrEvaluationCondition = Context.GetOrCreateAttribute<AttrEvaluationCondition>();
            // Throws right away during setup rather than failing later with a null dereference
            // inside CalculateValue.
            if (this.attrEvaluationCondition == null)
                throw new Exception(Name + " is only valid in contexts which have an " + typeof(AttrEvaluationCondition).Name + ".");
            WatchDependencyChanges(attrEvaluationCondition);
        }

        protected override double? CalculateValue()
        {
            // Null when no evaluation condition is set, or when the condition itself carries no
            // factor.
            return this.attrEvaluationCondition.Value?.InstrumentFactor;
        }
    }
}
