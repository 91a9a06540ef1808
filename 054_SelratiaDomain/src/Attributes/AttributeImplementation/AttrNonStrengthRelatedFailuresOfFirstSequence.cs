/*
 * Holds an aggregate count that is not derived here: CalculateValue hands back the stored
 * AttributeValue.
 */
using Selratia.Domain.Attributes.AttributeImplementation.AggregateAttributes;
using Selratia.Domain.Attributes.Levels;

namespace Selratia.Domain.Attributes.AttributeImplementation;

public class AttrNonStrengthRelatedFailuresOfFirstSequence : AggregateAttribute<int?>, IJobEvalAttr
{
    protected override void InitDependencies()
    {
    }
    protected override int? CalculateValue() => AttributeValue;
}
