/*
 * Computes a color strength number for the sample relative to the target. It watches the target,
 * sample and substrate spectra, the specular type and the sample kind attributes, so a change in
 * any of them triggers a recalculation. CalculateValue returns null, with a debug log, when the
 * strength parameter, facts condition or evaluation condition is missing. Otherwise it fills in
 * defaults for concentration, thickness and whitebase and converts all three spectra to the
 * NewDefaultMaxRange format. It then uses the stateless calculator twice: first to build the
 * parameter set, then to compute the strength with the configured method.
 */
using Selratia.Domain.Attributes.AttributeContextImplementation;
using Selratia.Domain.Attributes.AttributeImplementation.Info.SampleInfo;
using Selratia.Domain.Attributes.AttributeImplementation.Info.SpectrumConditions;
using Selratia.Domain.Attributes.AttributeImplementation.Parameters;
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Computation;
using Selratia.Domain.Constants;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Framework.Interfaces;
using Selratia.Produce.Cq.Entities.Common.Enums;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Domain.Attributes.AttributeImplementation;

public class AttrStrength : AttrWithParameters<double?, ParametersStrengthRelated>, IJobMeasEvalAttr
{
    private readonly IColibriLogger logger;
    private readonly IColorStrengthCalculatorStateless colorStrengthCalculatorStateless;
    private readonly ISpectrumHelper spectrumHelper;
    private AttrTargetSpectrum attrTargetSpectrum;
    private AttrSpectrum attrSpectrum;
    private AttrSubstrateSpectrum attrSubstrateSpectrum;
    private AttrSpecularType attrSpecularType;
    private AttrSeSampleKind attrSeSampleKind;


    public AttrStrength(IColibriLogger logger,
        IColorStrengthCalculatorStateless colorStrengthCalculatorStateless, ISpectrumHelper spectrumHelper)
    {
        this.logger = logger;
        this.colorStrengthCalculatorStateless = colorStrengthCalculatorStateless;
        this.spectrumHelper = spectrumHelper;
    }

    protected override void InitDependencies()
    {
        attrTargetSpectrum = Context.GetOrCreateAttribute<AttrTargetSpectrum>();
        attrSpectrum = Context.GetOrCreateAttribute<AttrSpectrum>();
        attrSubstrateSpectrum = Context.GetOrCreateAttribute<AttrSubstrateSpectrum>();
        attrSpecularType = Context.GetOrCreateAttribute<AttrSpecularType>();
        attrSeSampleKind = Context.GetOrCreateAttribute<AttrSeSampleKind>();


        WatchDependencyChanges(attrTargetSpectrum);
        WatchDependencyChanges(attrSpectrum);
        WatchDependencyChanges(attrSubstrateSpectrum);
        WatchDependencyChanges(attrSpecularType);
        WatchDependencyChanges(attrSeSampleKind);
    }

    protected override double? CalculateValue()
    {
        // All context lookups run before any null check, so a context lacking one of these
        // interfaces is handled by GetTypedContextWithCheck, not by the null returns below.
        EnsureContextRequirements(out var hasFactsCondition, out var hasEvaluationCondition, out var limitProvider,
            out var hasJobSettings, out var hasThicknessAndConcentration, out var targetHasThicknessAndConcentration);

        ParametersStrengthRelated? strengthParameter = GetParameter();
        if (strengthParameter == null)
        {
            logger.DebugFormat("{0} was not found! Cannot calculate strength attribute.",
                nameof(ParametersStrengthRelated));
            return null;
        }

        IFactsCondition? factsCondition = hasFactsCondition.FactsCondition;
        if (factsCondition == null)
        {
            logger.Debug("FactsCondition was not found! Cannot calculate strength attribute.");
            return null;
        }

        IEvaluationCondition? evalCondition = hasEvaluationCondition.EvaluationCondition;
        if (evalCondition == null)
        {
            logger.Debug("EvaluationCondition was not found! Cannot calculate strength attribute.");
            return null;
        }
        // Color Strength
        var stdIlluminant = evalCondition.StdIlluminant();
        var stdObserver = evalCondition.StdObserver();
        // Missing values default to concentration 1.0 and thickness 0.0, for the sample here and
        // for the target below.
        var concentrationSample = hasThicknessAndConcentration?.Concentration ?? 1.0;
        var thicknessSample = hasThicknessAndConcentration?.Thickness ?? 0.0;

        var concentrationTarget = targetHasThicknessAndConcentration?.Concentration ?? 1.0;
        var thicknessTarget = targetHasThicknessAndConcentration?.Thickness ?? 0.0;

        // Saunderson correction stays off unless the evaluation condition explicitly sets it.
        var doSaundersonCorrection = evalCondition.ApplySaunderson ?? false;
        var userWaveLength = strengthParameter.UserWaveLength;

        // The DTO values are converted to read-only spectra; a missing attribute value stays null
        // and is caught by the check below.
        var targetSpectrum = attrTargetSpectrum.Value?.ToReadOnlySpectrum();
        var sampleSpectrum = attrSpectrum.Value?.ToReadOnlySpectrum();
        var whiteBaseSpec = attrSubstrateSpectrum.Value?.ToReadOnlySpectrum();
        // Without a substrate spectrum, a default whitebase is built with as many points as the
        // target spectrum (0 when there is none). It also copies the sample's specular type and
        // strength/instrument correction flags, or Wildcard and false when the sample is missing.
        whiteBaseSpec ??= Constants.Constants.DefaultWhitebaseReadOnlyColibriSpectrum(
            targetSpectrum?.Count ?? 0,
            sampleSpectrum?.SpecularType ?? SpecularType.Wildcard,
            sampleSpectrum?.IsStrengthCorrected ?? false,
            sampleSpectrum?.IsInstrumentCorrected ?? false);

        // Missing or empty target and sample spectra end the calculation with null; the whitebase
        // can no longer be null at this point.
        if (targetSpectrum == null || sampleSpectrum == null ||
            targetSpectrum.Count == 0  ||
            sampleSpectrum.Count == 0)
        {
            logger.Debug("Missing spectra. Cannot calculate color strength.");
            return null;
        }

        // All three spectra are converted to the same format before use. The illuminant and
        // observer from the strength parameter override those of the evaluation condition; for
        // example, a parameter without an illuminant falls back to evalCondition.StdIlluminant().
        IColorStrengthParameters colorStrengthParams = colorStrengthCalculatorStateless.GetParameters(
            ColorDepthLevel.AUTO,
            spectrumHelper.ConvertSpectrumToNewFormat(targetSpectrum, SpectrumFormat.NewDefaultMaxRange),
            spectrumHelper.ConvertSpectrumToNewFormat(sampleSpectrum, SpectrumFormat.NewDefaultMaxRange),
            spectrumHelper.ConvertSpectrumToNewFormat(whiteBaseSpec, SpectrumFormat.NewDefaultMaxRange),
            attrSeSampleKind.Value,
            doSaundersonCorrection,
            userWaveLength,
            strengthParameter.IlluminantToUse ?? stdIlluminant,
            strengthParameter.ObserverToUse ?? stdObserver,
            concentrationTarget,
            thicknessTarget,
            concentrationSample,
            thicknessSample,
            factsCondition.BandpassCorrectedState.ConvertToSpectrometer()
        );

        // Only the ColorStrength field of the calculator's result becomes the attribute value.
        return colorStrengthCalculatorStateless.CalculateColorStrength(
            strengthParameter.Method,
            colorStrengthParams
        ).ColorStrength;
    }

    /// <summary>
    /// Resolves the typed context views CalculateValue needs. The target's thickness/concentration
    /// view is null when the target context does not implement IHasThicknessAndConcentration, and
    /// the ?? defaults in CalculateValue cover that case.
    /// </summary>
    private void EnsureContextRequirements(out IHasFactsCondition hasFactsCondition,
        out IHasEvaluationCondition hasEvaluationCondition,
        out ILimitProvider limitProvider, out IHasJobSettings hasJobSettings,
        out IHasThicknessAndConcentration hasThicknessAndConcentration,
        out IHasThicknessAndConcentration targetHasThicknessAndConcentration)
    {
        hasFactsCondition = this.GetTypedContextWithCheck<IHasFactsCondition>();
        hasEvaluationCondition = this.GetTypedContextWithCheck<IHasEvaluationCondition>();
        limitProvider = this.GetTypedContextWithCheck<ILimitProvider>();
        hasJobSettings = this.GetTypedContextWithCheck<IHasJobSettings>();
        hasThicknessAndConcentration = this.GetTypedContextWithCheck<IHasThicknessAndConcentration>();
        var hasTargetContext = this.GetTypedContextWithCheck<IHasTargetContext>();
        targetHasThicknessAndConcentration = hasTargetContext.TargetContext as IHasThicknessAndConcentration;
    }
}
