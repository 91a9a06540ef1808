/*
 * Maps the evaluation condition's standard illuminant and observer to the compute-layer
 * IlluminantObserver. It watches the evaluation condition attribute and returns null while that
 * attribute has no value.
 */
using Selratia.Compute.Abstractions.Enums;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Converters;
using Selratia.Domain.Extensions;

namespace Selratia.Domain.Attributes.AttributeImplementation;

public class AttrIlluminantObserver : AttributeCore<IlluminantObserver>,
                                      IJobMeasEvalAttr
{
    private readonly IStdIlluminantObserverMapper stdIlluminantObserverMapper;

    private AttrEvaluationCondition? attrEvaluationCondition;

    public AttrIlluminantObserver(IStdIlluminantObserverMapper stdIlluminantObserverMapper)
    {
        this.stdIlluminantObserverMapper = stdIlluminantObserverMapper;
    }

    protected override void InitDependencies()
    {
        attrEvaluationCondition = Context.GetOrCreateAttribute<AttrEvaluationCondition>();
        // add dependencies
        WatchDependencyChanges(attrEvaluationCondition);
    }

    protected override IlluminantObserver? CalculateValue()
    {
        if (attrEvaluationCondition?.Value == null)
        {
            return null;
        }

        // The mapper converts the domain illuminant/observer pair read from the condition into the
        // compute type.
        return stdIlluminantObserverMapper.ToCompute(attrEvaluationCondition.Value.GetStdIlluminantObserver());
    }
}
