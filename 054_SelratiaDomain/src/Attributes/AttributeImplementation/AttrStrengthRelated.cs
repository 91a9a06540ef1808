/*
 * Decides whether the sample would pass the job's active limits once it is corrected by color
 * strength. It returns null when the measurement already passes all active limits, or when the
 * strength parameter, conditions, spectra or active limits are missing, or when anything throws.
 * Otherwise it computes a strength-adjusted spectrum with the global calculator and evaluates each
 * active limit against that spectrum. The result is true only when the highest index any limit
 * returns is at most the job's passed index.
 */
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Attributes.AttributeContextImplementation;
using Selratia.Domain.Attributes.AttributeImplementation.AggregateAttributes.PassedDecision.JobMeasurementEvalAttributes;
using Selratia.Domain.Attributes.AttributeImplementation.Coordinates.LabCh;
using Selratia.Domain.Attributes.AttributeImplementation.Info.SampleInfo;
using Selratia.Domain.Attributes.AttributeImplementation.Info.SpectrumConditions;
using Selratia.Domain.Attributes.AttributeImplementation.Parameters;
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Attributes.LimitEvaluation;
using Selratia.Domain.Computation;
using Selratia.Domain.Constants;
using Selratia.Domain.Constants.Attributes;
using Selratia.Domain.Converters;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Services;
using Selratia.Compute.Abstractions.Common;
using Selratia.Compute.Abstractions.Common.Colorimetry;
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Compute.Abstractions.Enums;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Domain.Attributes.AttributeImplementation;

public class AttrStrengthRelated : AttrWithParameters<bool?, ParametersStrengthRelated>, IJobMeasEvalAttr
{
    private readonly LimitEvaluationService limitEvaluationService;
    private readonly IColibriLoggerSingleton logger;
    private readonly IGlobalColorStrengthCalculator colorStrengthCalculator;
    private readonly IStdIlluminantObserverMapper stdIlluminantObserverMapper;

    /// <summary>
    /// Watched so that changes trigger a recalculation; CalculateValue itself reads the
    /// AllActiveLimitsPassed property of the context rather than this attribute's value.
    /// </summary>
    private AttrAllActiveLimitsPassed attrAllActiveLimitsPassed;

    private AttrTargetSpectrum attrTargetSpectrum;
    private AttrSpectrum attrSpectrum;
    private AttrSubstrateSpectrum attrSubstrateSpectrum;

    private AttrLabCh attrLabCh;

    private AttrSeSampleKind attrSeSampleKind;

    public AttrStrengthRelated(LimitEvaluationService limitEvaluationService, IColibriLoggerSingleton log,
        IGlobalColorStrengthCalculator colorStrengthCalculatorStateless, IStdIlluminantObserverMapper illuminantObserverMapper)
    {
        this.limitEvaluationService = limitEvaluationService;
        logger = log;
        this.colorStrengthCalculator = colorStrengthCalculatorStateless;
        this.stdIlluminantObserverMapper = illuminantObserverMapper;
    }

    protected override void InitDependencies()
    {
        attrAllActiveLimitsPassed = Context.GetOrCreateAttribute<AttrAllActiveLimitsPassed>();

        attrTargetSpectrum = Context.GetOrCreateAttribute<AttrTargetSpectrum>();
        attrSpectrum = Context.GetOrCreateAttribute<AttrSpectrum>();
        attrSubstrateSpectrum = Context.GetOrCreateAttribute<AttrSubstrateSpectrum>();

        attrLabCh = Context.GetOrCreateAttribute<AttrLabCh>();

        attrSeSampleKind = Context.GetOrCreateAttribute<AttrSeSampleKind>();

        WatchDependencyChanges(attrAllActiveLimitsPassed);

        WatchDependencyChanges(attrTargetSpectrum);
        WatchDependencyChanges(attrSpectrum);
        WatchDependencyChanges(attrSubstrateSpectrum);

        WatchDependencyChanges(attrLabCh);

        WatchDependencyChanges(attrSeSampleKind);
    }

    protected override bool? CalculateValue()
    {
        try
        {
            // Only a JobMeasEvalAttributeContext offers AllActiveLimitsPassed; for other contexts
            // the cast yields null and the calculation goes on.
            var targetContext = Context as JobMeasEvalAttributeContext;
            // we can cache this check since all active limits passed is property of the job measurement evaluation context
            if (targetContext is { AllActiveLimitsPassed: true })
            {
                // No decision is produced while the measurement already passes all its active
                // limits.
                return null;
            }

            EnsureContextRequirements(out var hasFactsCondition, out var hasEvaluationCondition,
                out var limitProvider, out var hasJobSettings, out var hasThicknessAndConcentration, out var targetHasThicknessAndConcentration);

            // The parameter is looked up under the Strength attribute's identifier, not this
            // attribute's own, so both attributes work from the same strength configuration.
            ParametersStrengthRelated? strengthParameter =
                GetParameter<ParametersStrengthRelated>(AttributeType.Strength.AttributeOid);
            if (strengthParameter == null)
            {
                logger.DebugFormat("{0} was not found! Cannot calculate strength related attribute.",
                    nameof(ParametersStrengthRelated));
                return null;
            }

            IFactsCondition? factsCondition = hasFactsCondition.FactsCondition;
            if (factsCondition == null)
            {
                logger.Debug("FactsCondition was not found! Cannot calculate strength related attribute.");
                return null;
            }

            IEvaluationCondition? evalCondition = hasEvaluationCondition.EvaluationCondition;
            if (evalCondition == null)
            {
                logger.Debug("EvaluationCondition was not found! Cannot calculate strength related attribute.");
                return null;
            }
            var userWaveLength = strengthParameter.UserWaveLength;
            var method = strengthParameter.Method;
            // Kubelkas API somehow mixes up those two. So they set strengthmethod to SaundersonCorrected.. while in fact meaning the saunderson correction..
            // So here we need to set this flag to true, when the user wants the saunderson correction, so that we calculated with the saunderson correction.
            var doSaundersonCorrection = strengthParameter.DoSaundersonCorrection;


            var specularType = factsCondition.SpecularType();
            // The evaluation condition's illuminant/observer pair is mapped to the compute library
            // type and used both for the strength calculation and for every limit evaluation.
            IlluminantObserver stdIlluminant =
                stdIlluminantObserverMapper.ToCompute(evalCondition.GetStdIlluminantObserver());

            // Missing values default to concentration 1.0 and thickness 0.0, for both the
            // analytical sample and the target.
            var concentrationAnalytical = hasThicknessAndConcentration?.Concentration ?? 1.0;
            var thicknessAnalytical = hasThicknessAndConcentration?.Thickness ?? 0.0;

            var concentrationTarget = targetHasThicknessAndConcentration?.Concentration ?? 1.0;
            var thicknessTarget = targetHasThicknessAndConcentration?.Thickness ?? 0.0;


            var targetSpectrum = attrTargetSpectrum.Value;
            var sampleSpectrumDto = attrSpectrum.Value;
            var whiteBaseSpectrumDto = attrSubstrateSpectrum.Value;

            // Target and sample must be present and non-empty. The substrate may be absent, but if
            // present it must not be empty; otherwise null is returned.
            if (targetSpectrum == null || sampleSpectrumDto == null ||
                targetSpectrum?.SpectrumDto.SpectralData.Length == 0 ||
                sampleSpectrumDto?.SpectrumDto.SpectralData.Length == 0 ||
                whiteBaseSpectrumDto?.SpectrumDto.SpectralData.Length == 0)
            {
                logger.DebugFormat("Missing spectra. targetSpectrum:{0} sampleSpectrum:{1} whiteBaseSpectrum:{2}",
                    targetSpectrum,
                    sampleSpectrumDto, whiteBaseSpectrumDto);
                return null;
            }

            // The sample's evaluation format sets the format of the default whitebase and of the
            // adjusted spectrum. Wildcard, compared by reference, is replaced by
            // NewDefaultMaxRange.
            var specFormat = sampleSpectrumDto.EvaluationSpectrumFormat;
            if (ReferenceEquals(specFormat, SpectrumFormat.Wildcard))
            {
                specFormat = SpectrumFormat.NewDefaultMaxRange;
            }

            ColibriSpectrumDto whiteBaseSpectrumDtoNonNull;
            // A missing substrate becomes the default whitebase in the chosen format, converted to
            // the new spectrum type and given the sample's measurement conditions.
            if (whiteBaseSpectrumDto == null)
            {
                logger.Debug("Missing spectra: whiteBaseSpectrum -> Fallback to default whitebase (like in AttrStrength)");
                var defaultWhitebase = Constants.Constants.DEFAULT_WHITEBASE(specFormat);
                whiteBaseSpectrumDtoNonNull = new ColibriSpectrumDto(
                    new SpectrumDto(LegacySpectrumConverter.ConvertSpectrum(defaultWhitebase),
                        sampleSpectrumDto.SpectrumDto.MeasurementConditions), specFormat);
            }
            else
            {
                whiteBaseSpectrumDtoNonNull = whiteBaseSpectrumDto;
            }


            // With no active limits there is nothing to judge the adjusted spectrum against, so
            // the result is null.
            var activeLimits = limitProvider.GetActiveLimits();

            if (activeLimits == null || activeLimits.Count <= 0)
            {
                logger.Debug("No active limits found. Cannot decide whether strength corrected result is better.");
                return null;
            }

            // only consider the KM boundary types for strength corrected
            KubelkaMunkBoundaryConditionType boundaryConditionType =
                KubelkaMunkBoundaryConditionType.FromEnumOrDefault(attrSeSampleKind.Value);


            // The color depth level is fixed at AUTO, and the sample kind is mapped to a
            // Kubelka-Munk boundary condition type through FromEnumOrDefault.
            var colorStrengthParametersStrengthRelated = new ColorStrengthParametersDto(
                ColorDepthLevel.AUTO.ToCompute(),
                targetSpectrum.SpectrumDto,
                sampleSpectrumDto.SpectrumDto,
                whiteBaseSpectrumDtoNonNull.SpectrumDto,
                stdIlluminant, userWaveLength, concentrationAnalytical,
                thicknessAnalytical, concentrationTarget, thicknessTarget,
                boundaryConditionType.ToCompute()
            );

            // The parameter's method is mapped to the compute enum; the AdjustedSpectrum of this
            // result is what each limit is tested against.
            var colorStrengthResultDto =
                colorStrengthCalculator.CalculateColorStrength(
                    ColorStrengthMethodEnumMapper.Map(method),
                    colorStrengthParametersStrengthRelated
                );

            // Calc Limits
            logger.Debug(
                "Found active limits. Will decided whether strength corrected spectrum passes.");
            // Holds the highest index returned by any limit; limits that return no index are
            // skipped.
            int? smallestValue = null;
            foreach (IJobLimit activeLimit in activeLimits)
            {
                // Each limit compares the target spectrum with the adjusted spectrum, wrapped in
                // the sample's evaluation format.
                var isPassed = limitEvaluationService.Evaluate(Context, activeLimit, targetSpectrum,
                    new ColibriSpectrumDto(colorStrengthResultDto.AdjustedSpectrum,specFormat), stdIlluminant);
                if (!isPassed.HasValue)
                {
                    continue;
                }

                smallestValue ??= isPassed;
                if (isPassed > smallestValue)
                {
                    smallestValue = isPassed;
                }
            }

            // Example: limits returning 1, null and 3 leave 3, which gives false with PassedIndex
            // 2 and true with PassedIndex 3. If every limit returns null, the result is false.
            if (smallestValue.HasValue && smallestValue.Value <= hasJobSettings.Settings.PassedIndex)
            {
                return true;
            }

            return false;
        }
        catch (Exception e)
        {
            // Any exception here, including those from the context lookups inside the try, is
            // logged and becomes null instead of propagating to the caller.
            logger.Error("Exception while trying to calculate attr strength related value", e);

            return null;
        }
    }

    /// <summary>
    /// The target's thickness/concentration view is null when the target context does not implement
    /// IHasThicknessAndConcentration, which the ?? defaults in CalculateValue handle.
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
