/*
 * Exposes the instrument offset of the watched evaluation-condition attribute. It is null whenever
 * that condition is missing.
 */
using Selratia.Domain.Attributes.Levels;

namespace Selratia.Domain.Attributes.AttributeImplementation.Info
{
  public class AttrInstrumentOffset : AttributeCore<double?>, IJobMeasEvalAttr
  {
    private AttrEvaluationCondition attrEvaluationCondition;


    protected override void InitDependencies()
    {
      this.attrEvaluationCondition = Context.GetOrCreateAttribute<AttrEvaluationCondition>();
      WatchDependencyChanges(attrEvaluationCondition);


    }

    protected override double? CalculateValue()
    {
      // Unlike the instrument factor attribute, there is no setup check, so this relies on
      // GetOrCreateAttribute returning a non-null attribute.
      return this.attrEvaluationCondition.Value?.InstrumentOffset;
    }
  }
}
