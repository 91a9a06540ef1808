/*
 * Decides which specular type applies to a measurement. It watches both the evaluation condition
 * and the facts condition, and returns Wildcard if either is missing. For every geometry except
 * D8SciSce, the measured facts condition alone defines the specular type. For D8SciSce, the
 * evaluation condition's own choice is used.
 */
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.DomainMethods.SampleAggregate;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Domain.Attributes.AttributeImplementation.Info.SpectrumConditions
{
  public class AttrSpecularType : AttributeCore<SpecularType>, IJobMeasEvalAttr
  {
    private AttrEvaluationCondition attrEvaluationCondition;
    private AttrFactsCondition attrFactsCondition;

    protected override void InitDependencies()
    {
      this.attrEvaluationCondition = Context.GetOrCreateAttribute<AttrEvaluationCondition>();
      WatchDependencyChanges(attrEvaluationCondition);

      this.attrFactsCondition = Context.GetOrCreateAttribute<AttrFactsCondition>();
      WatchDependencyChanges(attrFactsCondition);
    }

    protected override SpecularType CalculateValue()
    {
      var evaluationCondition = attrEvaluationCondition.Value;
      if (evaluationCondition is null)
        return SpecularType.Wildcard;

      var factsCondition = attrFactsCondition.Value;
      if (factsCondition is null)
        return SpecularType.Wildcard;

      // Any geometry other than D8SciSce has a fixed specular type in the measured data.
      if (factsCondition.GetSpecularGeometryType() != SpecularGeometryType.D8SciSce)
        return factsCondition.SpecularType();

      // The D8SciSce geometry carries both variants, so the evaluation condition decides which one
      // applies.
      return evaluationCondition.GetSpecularType();
    }
  }
}
