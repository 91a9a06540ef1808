/*
 * Exposes the context's job context as an attribute value, read through the IHasJobContext view,
 * with no dependencies.
 */
using Selratia.Domain.Attributes.AttributeContextImplementation;
using Selratia.Domain.Attributes.Levels;

namespace Selratia.Domain.Attributes.AttributeImplementation;

public class AttrJobContext : AttributeCore<IJobContext>,
                              IJobMeasEvalAttr
{
    protected override void InitDependencies()
    {
    }

    protected override IJobContext CalculateValue()
    {
        return GetTypedContextWithCheck<IHasJobContext>().JobContext;
    }
}
