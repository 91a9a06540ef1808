/*
 * Returns the username from the context through IHasUsername. The null-conditional operator means
 * a null typed context or a null name gives null.
 */
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Attributes.AttributeContextImplementation;

namespace Selratia.Domain.Attributes.AttributeImplementation.Info.SampleInfo;

public class AttrUser : AttributeCore<string>, IJobMeasEvalAttr
{
    protected override void InitDependencies() { }

    protected override string? CalculateValue() => GetTypedContextWithCheck<IHasUsername>()?.Username;
}
