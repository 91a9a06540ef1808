/*
 * Exposes the context's facts condition as an attribute value. It is read through the
 * IHasFactsCondition view on each calculation and watches no dependencies.
 */
using Selratia.Domain.Attributes.AttributeContextImplementation;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Interfaces.Domain;

namespace Selratia.Domain.Attributes.AttributeImplementation;

public class AttrFactsCondition : AttributeCore<IFactsCondition>,
                                  IJobMeasEvalAttr
{
    protected override void InitDependencies()
    {
    }

    protected override IFactsCondition CalculateValue()
    {
        return GetTypedContextWithCheck<IHasFactsCondition>().FactsCondition;
    }
}
