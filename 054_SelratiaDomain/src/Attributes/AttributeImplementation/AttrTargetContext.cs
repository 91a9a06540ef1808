/*
 * Exposes the context's TargetContext as an attribute value, which the other target attributes
 * obtain and watch. It observes the TargetContext property of the context itself, so replacing the
 * target recalculates this value and, through dependency watching, everything built on it.
 */
using Selratia.Domain.Attributes.AttributeContextImplementation;
using Selratia.Domain.Attributes.Levels;

namespace Selratia.Domain.Attributes.AttributeImplementation;

public class AttrTargetContext : AttributeCore<IJobMeasEvalContext>, IJobMeasEvalAttr
{
    protected override void InitDependencies()
    {
        WatchPropertyChanges(Context, nameof(IHasTargetContext.TargetContext));
    }

    protected override IJobMeasEvalContext CalculateValue()
    {
        var targetContextProvider = GetTargetContextProvider();
        return targetContextProvider.TargetContext;
    }

    /// <summary>
    /// Throws InvalidOperationException when Context is null or does not implement
    /// IHasTargetContext, so misuse fails during calculation instead of returning null.
    /// </summary>
    private IHasTargetContext GetTargetContextProvider()
    {
        if (Context is null)
        {
            throw new InvalidOperationException("TargetContext is null.");
        }

        if (Context is not IHasTargetContext targetContextProvider)
        {
            throw new InvalidOperationException(
                $"Context '{Context}' does not implement '{nameof(IHasTargetContext)}'");
        }

        return targetContextProvider;
    }
}
