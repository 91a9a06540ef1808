/*
 * Computes the gloss difference, sample minus standard, as a compound double result that
 * recalculates when either source attribute changes. InitDependencies fetches the target-context
 * attribute and the gloss attribute from the shared context and watches both. CalculateValue
 * resolves the target context from the first attribute, reads its gloss as the standard, and
 * passes it with the measured gloss to Calc. Missing dependencies, evaluation on the linked
 * job-measurement context itself, or a null gloss on either side all end in a NaN result.
 */
using Selratia.Compute.Abstractions.Common.Colorimetry;
using Selratia.Domain.Attributes.AttributeContextImplementation;
using Selratia.Domain.Attributes.AttributeImplementation.Coordinates.LabCh;
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Attributes.LimitAttributeImplementation;

// ReSharper disable CheckNamespace
namespace Selratia.Domain.Attributes.AttributeImplementation.Differences;

// ReSharper restore CheckNamespace
public class AttrDeltaGloss : LimitAttribute<AttrResultCompoundDouble>, IJobMeasEvalAttr
{
    private AttrGloss? gloss;

    private AttrTargetContext? attrTargetContext;

    protected override void InitDependencies()
    {
        attrTargetContext = Context.GetOrCreateAttribute<AttrTargetContext>();
        WatchDependencyChanges(attrTargetContext);

        gloss = Context.GetOrCreateAttribute<AttrGloss>();
        WatchDependencyChanges(gloss);
    }
    protected override AttrResultCompoundDouble CalculateValue()
    {
        if (attrTargetContext == null
            || gloss == null)
        {
            return EmptyResult();
        }

        // attrTargetContext and gloss have this context as parent
        if (Context == Context.GetLinkedContext<JobMeasEvalAttributeContext>())
        {
            return EmptyResult();
        }

        IHasTargetContext targetContextHasTargetContext =
            this.GetTypedContextWithCheck<IHasTargetContext>(attrTargetContext.Value);

        double? value = Calc(targetContextHasTargetContext.TargetContext.Gloss, gloss.Value?.Value);

        return CalcDoubleResultCompound(value ?? double.NaN);
    }

    /// <summary>
    /// Argument order matters: standard 40.0 and sample 42.5 give +2.5, and swapping them gives
    /// -2.5; a null on either side gives null, which the caller turns into NaN.
    /// </summary>
    public double? Calc(double? standardGloss, double? sampleGloss)
    {
        if (standardGloss is null || sampleGloss is null)
        {
            return null;
        }

        return sampleGloss.Value - standardGloss.Value;
    }
    private AttrResultCompoundDouble EmptyResult()
    {
        return CalcDoubleResultCompound(double.NaN);
    }
}
