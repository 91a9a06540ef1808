/*
 * Gathers the sample and target inputs for a color strength calculation into one
 * ColorStrengthParametersDto. InitDependencies fetches thirteen related attributes from the shared
 * Context and passes each to WatchDependencyChanges. CalculateValue then reads their values and
 * returns null, after logging a warning, as soon as a required input is missing. The result pairs
 * the measured spectrum with an optional target spectrum and a default white base spectrum. It
 * adds the illuminant/observer, a user wavelength, concentrations, thicknesses and a Kubelka-Munk
 * boundary condition derived from the sample kind.
 */
using Selratia.Compute.Abstractions.Common;
using Selratia.Compute.Abstractions.Common.Colorimetry;
using Selratia.Compute.Abstractions.Enums;
using Selratia.Domain.Attributes.AttributeImplementation.Info.SampleInfo;
using Selratia.Domain.Attributes.AttributeImplementation.Info.SpectrumConditions;
using Selratia.Domain.Attributes.AttributeImplementation.StrengthDepth.Depth;
using Selratia.Domain.Attributes.AttributeImplementation.StrengthDepth.LambdaUser;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Constants;
using Selratia.Framework.Interfaces;

namespace Selratia.Domain.Attributes.AttributeImplementation.StrengthDepth;

public class AttrColorStrengthParameters : AttributeCore<ColorStrengthParametersDto>, IJobMeasEvalAttr
{
    /// <summary>
    /// Used only for the warnings CalculateValue logs when an input is missing.
    /// </summary>
    private IColibriLogger logger;

    public AttrColorStrengthParameters(IColibriLogger colibriLogger)
    {
        logger = colibriLogger;
    }

    /// <summary>
    /// The attribute fields below are set in InitDependencies and stay null until it runs;
    /// CalculateValue's null checks on them then return null instead of throwing.
    /// </summary>
    private AttrSpectrum attrSpectrum;
    private AttrTargetSpectrum attrTargetSpectrum;

    private AttrEvaluationCondition attrEvaluationCondition;

    private AttrThickness attrThickness;
    private AttrTargetThickness attrTargetThickness;

    private AttrSampleConcentration attrSampleConcentration;
    private AttrTargetSampleConcentration attrTargetSampleConcentration;
    private AttrActualColorDepthLevel attrActualColorDepthLevel;

    private AttrFactsCondition attrFactsCondition;
    private AttrSpecularType attrSpecularType;
    private AttrSeSampleKind attrSeSampleKind;
    private AttrStrengthLambdaUserWavelength attrStrengthLambdaUserWavelength;
    private AttrIlluminantObserver attrIlluminantObserver;


    /// <summary>
    /// Each dependency is fetched and then passed to WatchDependencyChanges; an input newly read in
    /// CalculateValue needs the same pair of calls here.
    /// </summary>
    protected override void InitDependencies()
    {
        attrSpectrum = Context.GetOrCreateAttribute<AttrSpectrum>();
        WatchDependencyChanges(attrSpectrum);

        attrTargetSpectrum = Context.GetOrCreateAttribute<AttrTargetSpectrum>();
        WatchDependencyChanges(attrTargetSpectrum);

        attrEvaluationCondition = Context.GetOrCreateAttribute<AttrEvaluationCondition>();
        WatchDependencyChanges(attrEvaluationCondition);

        attrThickness = Context.GetOrCreateAttribute<AttrThickness>();
        WatchDependencyChanges(attrThickness);

        attrTargetThickness = Context.GetOrCreateAttribute<AttrTargetThickness>();
        WatchDependencyChanges(attrTargetThickness);

        attrSampleConcentration = Context.GetOrCreateAttribute<AttrSampleConcentration>();
        WatchDependencyChanges(attrSampleConcentration);

        attrTargetSampleConcentration = Context.GetOrCreateAttribute<AttrTargetSampleConcentration>();
        WatchDependencyChanges(attrTargetSampleConcentration);

        attrActualColorDepthLevel = Context.GetOrCreateAttribute<AttrActualColorDepthLevel>();
        WatchDependencyChanges(attrActualColorDepthLevel);

        attrFactsCondition = Context.GetOrCreateAttribute<AttrFactsCondition>();
        WatchDependencyChanges(attrFactsCondition);

        attrSpecularType = Context.GetOrCreateAttribute<AttrSpecularType>();
        WatchDependencyChanges(attrSpecularType);

        attrSeSampleKind = Context.GetOrCreateAttribute<AttrSeSampleKind>();
        WatchDependencyChanges(attrSeSampleKind);

        attrStrengthLambdaUserWavelength = Context.GetOrCreateAttribute<AttrStrengthLambdaUserWavelength>();
        WatchDependencyChanges(attrStrengthLambdaUserWavelength);


        attrIlluminantObserver = Context.GetOrCreateAttribute<AttrIlluminantObserver>();
        WatchDependencyChanges(attrIlluminantObserver);
    }

    protected override ColorStrengthParametersDto CalculateValue()
    {
        // These four are read through ?. so a missing attribute yields null here, and the checks
        // further down decide what that means.
        var colibriSpectrumDto = attrSpectrum?.Value;
        var targetLibrarySpectrumDto = attrTargetSpectrum?.Value;
        var eval = attrEvaluationCondition?.Value;
        var colorDepth = attrActualColorDepthLevel?.Value;

        // The checks run in a fixed order, so only the first missing input is logged: with both
        // thickness attributes absent, only "No attrTargetThickness." appears and the method
        // returns.
        if (attrTargetThickness == null)
        {
            logger.Warn("No attrTargetThickness.");
            return null;
        }

        // Only the attribute object is null-checked, not its Value, so whatever Value holds goes
        // into the DTO unchanged; the same holds for the other thickness and concentration reads.
        var targetThickness = attrTargetThickness.Value;

        if (attrThickness == null)
        {
            logger.Warn("No attrThickness.");
            return null;
        }

        var sampleThickness = attrThickness.Value;

        if (attrTargetSampleConcentration == null)
        {
            logger.Warn("No attrTargetSampleConcentration.");
            return null;
        }

        var targetConcentration = attrTargetSampleConcentration.Value;

        if (attrSampleConcentration == null)
        {
            logger.Warn("No attrSampleConcentration.");
            return null;
        }

        var sampleConcentration = attrSampleConcentration.Value;

        // The measured spectrum is required because its MeasurementConditions are reused for the
        // white base spectrum below; the target spectrum has no such check and may reach the DTO
        // as null.
        if (colibriSpectrumDto?.SpectrumDto == null)
        {
            logger.Warn("No SpectralData found.");
            return null;
        }

        // Logs only: a missing evaluation condition or ApplySaunderson setting does not stop the
        // calculation.
        if (eval?.ApplySaunderson == null)
        {
            logger.Warn("condition.ApplySaunderson was null.");
        }

        // The actual depth level must be present even though the DTO below is always built with
        // ColorDepthEnum.NONE.
        if (colorDepth == null)
        {
            logger.Warn("No Actual ColorDepthLevel.");
            return null;
        }

        IlluminantObserver illuminantObserverEnum = attrIlluminantObserver?.Value;

        if (illuminantObserverEnum == null)
        {
            logger.Warn("No illuminantObserverEnum.");
            return null;
        }

        // The sample kind may be null; it is not checked and goes to FromEnumOrDefault as the
        // nullable value.
        SeSampleKind? sampleKind = attrSeSampleKind?.Value;

        if (attrStrengthLambdaUserWavelength == null)
        {
            logger.Warn("No attrStrengthLambdaUserWavelength.");
            return null;
        }

        int lambdaUserWavelength = attrStrengthLambdaUserWavelength.Value;

        KubelkaMunkBoundaryConditionType boundaryCondition = KubelkaMunkBoundaryConditionType.FromEnumOrDefault(sampleKind);

        // Argument order matters. The target concentration and thickness come before the sample's,
        // with concentration before thickness in each pair. The white base is the default constant
        // converted by LegacySpectrumConverter and paired with the measured spectrum's measurement
        // conditions.
        return new ColorStrengthParametersDto(
            ColorDepthEnum.NONE,
            targetLibrarySpectrumDto?.SpectrumDto,
            colibriSpectrumDto.SpectrumDto,
            new SpectrumDto(LegacySpectrumConverter.ConvertSpectrum(Constants.Constants.DEFAULT_WHITEBASE()), colibriSpectrumDto.SpectrumDto.MeasurementConditions),
            illuminantObserverEnum,
            lambdaUserWavelength,
            targetConcentration,
            targetThickness,
            sampleConcentration,
            sampleThickness,
            boundaryCondition.ToCompute());
    }
}
