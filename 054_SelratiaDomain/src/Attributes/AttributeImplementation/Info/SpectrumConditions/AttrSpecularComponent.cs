/*
 * Describes the specular component for display. It starts from the display name of the computed
 * specular type. For SPIN only, it appends the gloss subtraction percentage when the evaluation
 * condition enables subtraction.
 */
using Selratia.Domain.Attributes.Levels;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Domain.Attributes.AttributeImplementation.Info.SpectrumConditions
{
    public class AttrSpecularComponent : AttributeCore<string>, IJobMeasEvalAttr
    {
        private AttrEvaluationCondition attrEvaluationCondition;
        private AttrSpecularType attrSpecularType;


        protected override void InitDependencies()
        {
            this.attrEvaluationCondition = Context.GetOrCreateAttribute<AttrEvaluationCondition>();
            WatchDependencyChanges(attrEvaluationCondition);
            this.attrSpecularType = Context.GetOrCreateAttribute<AttrSpecularType>();
            WatchDependencyChanges(attrSpecularType);
        }

        protected override string CalculateValue()
        {
            var evaluationCondition = attrEvaluationCondition.Value;
            // Without an evaluation condition the result is "", regardless of the specular type.
            if (evaluationCondition is null)
                return "";
          var specularType = attrSpecularType.Value;
          string specularComponent = specularType.DisplayName;
          if (specularType == SpecularType.SPIN)
          {
            // A null SubtractGlossSample counts as false, so nothing is appended.
            if (evaluationCondition.SubtractGlossSample ?? false)
              specularComponent += " (-" + (evaluationCondition.GlossSubtractionSample ?? 0.0).ToString("0.0") + "%)";
          }
          return specularComponent;
        }
    }
}
