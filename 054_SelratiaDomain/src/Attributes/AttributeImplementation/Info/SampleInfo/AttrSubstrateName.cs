/*
 * Returns the SampleName of the substrate context held by the watched AttrSubstrateContext
 * attribute. The null-conditional chain yields null when either the attribute or its value is
 * missing.
 */
using Selratia.Domain.Attributes.AttributeImplementation.Info.JobInfo;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Attributes.AttributeContextImplementation;

namespace Selratia.Domain.Attributes.AttributeImplementation.Info.SampleInfo;

public class AttrSubstrateName : AttributeCore<string>, IJobMeasEvalAttr
{
    AttrSubstrateContext attrSubstrateContext;

    protected override void InitDependencies()
    {
        attrSubstrateContext = Context.GetOrCreateAttribute<AttrSubstrateContext>();
        WatchDependencyChanges(attrSubstrateContext);
    }

    protected override string? CalculateValue() => attrSubstrateContext?.Value?.SampleName;
}
