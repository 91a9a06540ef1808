/*
 * Builds a ColibriSpectrumDto attribute value by passing a raw spectrum to
 * ColibriSpectrumDtoCalculator. The subclass supplies the raw spectrum. InitDependencies resolves
 * the target-spectrum, sample-kind and specular-type attributes from the shared context and
 * watches them, so a change in any of them leads to a recalculation. CalculateValue then collects
 * the evaluation condition, the facts condition, the thickness/concentration view and the target
 * context through typed context lookups. It adds the three dependency values and hands everything
 * to the calculator in a single call.
 */
using Selratia.Compute.Abstractions.Enums;
using Selratia.Domain.Attributes.AttributeImplementation.Coordinates.XYZxy;
using Selratia.Domain.Attributes.AttributeImplementation.Info.SampleInfo;
using Selratia.Domain.Attributes.AttributeImplementation.Info.SpectrumConditions;
using Selratia.Domain.Attributes.AttributeContextImplementation;
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Computation;
using Selratia.Domain.Constants;
using Selratia.Domain.Extensions;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Domain.Attributes.AttributeImplementation._Spectrum;

namespace Selratia.Domain.Attributes.AttributeImplementation;

public abstract class AttrSpectrumBase : AttributeCore<ColibriSpectrumDto>, IJobMeasEvalAttr
{
    private readonly ColibriSpectrumDtoCalculator selratiaSpectrumDtoCalculator;
    private AttrTargetSpectrum attrTargetSpectrum;
    private AttrSeSampleKind attrSeSampleKind;
    private AttrSpecularType attrSpecularType;

    /// <summary>
    /// Called on every CalculateValue, between the typed context lookups; its result is the
    /// spectrum the calculator turns into this attribute's value.
    /// </summary>
    protected abstract ReadOnlyColibriSpectrum GetRawSpectrum();

    protected AttrSpectrumBase(ColibriSpectrumDtoCalculator selratiaSpectrumDtoCalculator)
    {
        this.selratiaSpectrumDtoCalculator = selratiaSpectrumDtoCalculator;
    }

    protected override void InitDependencies()
    {
        attrTargetSpectrum = Context.GetOrCreateAttribute<AttrTargetSpectrum>();
        attrSeSampleKind = Context.GetOrCreateAttribute<AttrSeSampleKind>();
        attrSpecularType = Context.GetOrCreateAttribute<AttrSpecularType>();

        WatchDependencyChanges(attrTargetSpectrum);
        WatchDependencyChanges(attrSeSampleKind);
        WatchDependencyChanges(attrSpecularType);
    }

    protected override ColibriSpectrumDto? CalculateValue()
    {
        var evaluationCondition = this.GetTypedContextWithCheck<IHasEvaluationCondition>().EvaluationCondition;
        var factsCondition = this.GetTypedContextWithCheck<IHasFactsCondition>().FactsCondition;
        var rawSpectrum = GetRawSpectrum();
        var thicknessAndConcentrationContext = this.GetTypedContextWithCheck<IHasThicknessAndConcentration>();
        var targetHasThicknessAndConcentration = this.GetTypedContextWithCheck<IHasTargetContext>();
        var targetSpectrum = attrTargetSpectrum?.Value;
        SeSampleKind? sampleKind = attrSeSampleKind?.Value;

        // A missing specular-type attribute or value falls back to Wildcard, while a missing
        // target spectrum or sample kind is passed on as null.
        SpecularType specularType = attrSpecularType?.Value ?? SpecularType.Wildcard;

        return selratiaSpectrumDtoCalculator.CalculateValue(
            evaluationCondition,
            specularType,
            factsCondition,
            rawSpectrum,
            thicknessAndConcentrationContext,
            targetHasThicknessAndConcentration,
            targetSpectrum,
            sampleKind
            );
    }
}
