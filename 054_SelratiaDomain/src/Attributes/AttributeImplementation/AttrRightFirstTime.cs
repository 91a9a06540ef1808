/*
 * Reports whether the job passed right the first time. It takes the decision of the first
 * sequence's passed attribute in the collection.
 */
using Selratia.Domain.Attributes.AttributeImplementation.AggregateAttributes;
using Selratia.Domain.Attributes.AttributeImplementation.AggregateAttributes.PassedDecision.JobSequenceEvalAttributes;
using Selratia.Domain.Attributes.Levels;

namespace Selratia.Domain.Attributes.AttributeImplementation;

public class AttrRightFirstTime : AggregateAttribute<bool?>, IJobEvalAttr
{
    protected override void InitDependencies()
    {
    }

    protected override bool? CalculateValue()
    {
        IList<AttrJobSequenceEvalPassed> passedAttributes = AttributeCollectionContext.GetAttributes<AttrJobSequenceEvalPassed>();

        // Without any sequence there is no decision, so null rather than false.
        if (passedAttributes.Count == 0)
        {
            return null;
        }

        // Null also when the first sequence has no passed decision yet.
        return passedAttributes[0].Value?.Value;
    }
}
