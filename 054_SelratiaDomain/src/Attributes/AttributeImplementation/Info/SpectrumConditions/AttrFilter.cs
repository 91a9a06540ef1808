/*
 * Shows the display name of the filter type referenced by the watched facts condition.
 */
using Selratia.Domain.Attributes.Levels;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Domain.Attributes.AttributeImplementation.Info.SpectrumConditions
{
  public class AttrFilter : AttributeCore<string>, IJobMeasEvalAttr
  {
    private AttrFactsCondition attrFactsCondition;


    protected override void InitDependencies()
    {
      this.attrFactsCondition = Context.GetOrCreateAttribute<AttrFactsCondition>();
      WatchDependencyChanges(attrFactsCondition);


    }

    protected override string CalculateValue()
    {
      // A null FilterTypeId is replaced by "" before the lookup. An id with no match gives a null
      // display name through the null-conditional.
      return FilterType.FromId(attrFactsCondition.Value.FilterTypeId ?? "")?.DisplayName;
    }
  }
}
