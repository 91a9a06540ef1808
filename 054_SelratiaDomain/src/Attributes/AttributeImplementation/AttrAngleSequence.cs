/*
 * Exposes the angle sequence of the context's evaluation condition as an integer attribute. It
 * requires a context that implements IHasEvaluationCondition, and it reports 0 when no angle
 * sequence is set.
 */
using Selratia.Domain.Attributes.AttributeContextImplementation;
using Selratia.Domain.Attributes.Levels;

namespace Selratia.Domain.Attributes.AttributeImplementation;

public class AttrAngleSequence : AttributeCore<int>, IJobMeasEvalAttr
{
    private AttrSpectrum? attrSpectrum;

    protected override void InitDependencies ()
    {
        this.attrSpectrum = Context.GetOrCreateAttribute<AttrSpectrum> ();
        if ( this.attrSpectrum == null )
            throw new Exception ( "AttributeMeasurement is only valid in contexts which have an AttributePatchSample." );

        // The spectrum is registered as a watched dependency, but CalculateValue reads only the
        // evaluation condition.
        WatchDependencyChanges ( this.attrSpectrum );
    }

    protected override int CalculateValue ()
    {
        if ( this.Context is not IHasEvaluationCondition ctx )
            throw new InvalidOperationException ( "This attribute can only be used on an attribute context that implements IHasEvaluationCondition" );

        return ctx.EvaluationCondition.AngleSequence ?? 0;
    }
}
