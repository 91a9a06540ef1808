/*
 * Exposes the context's measurement evaluation contexts as a list attribute.
 */
using Selratia.Domain.Attributes.AttributeContextImplementation;
using Selratia.Domain.Attributes.Levels;

namespace Selratia.Domain.Attributes.Convenience;

internal class AttrJobMeasEvalContexts : AttributeCore<IList<IJobMeasEvalContext>>, IJobMeasEvalAttr
{
    #region Overrides of AttributeCore<IList<IJobMeasEvalContext>>

    /// <summary>
    /// It has no dependencies because the list is read directly from the context.
    /// </summary>
    protected override void InitDependencies ( )
    {
    }

    protected override IList<IJobMeasEvalContext> CalculateValue ( )
    {
        // Any context that does not implement IHasMeasurementContexts makes the calculation throw
        // rather than return an empty list.
        if ( Context is not IHasMeasurementContexts ctx )
            throw new InvalidOperationException (
                                                 "This attribute AttrJobMeasEvalContexts can only be used within a context which implements IHasMeasurementContexts" );

        return ctx.MeasurementEvaluationContexts;
    }

    #endregion
}
