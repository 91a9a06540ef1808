/*
 * Builds a corrected spectrum for one measurement from its raw spectrum, its evaluation and facts
 * conditions and, when a target context exists, an adjustment against the target spectrum.
 * InitDependencies resolves five sibling attributes from the same context and watches them, so a
 * change in any of them leads to a new CalculateValue run. CalculateValue returns null when a
 * condition or the raw spectrum is missing. Otherwise it settles the measurement geometry,
 * converts the spectrum format if one is set, and loads instrument settings into a
 * SpectrumDtoBuilder. With a target context, SpectrumAdjuster adjusts the spectrum, using a mode
 * from this attribute's parameter or, failing that, from the Strength parameters.
 */
using Selratia.Compute.Abstractions.Common;
using Selratia.Compute.Abstractions.Enums;
using Selratia.Domain.Attributes.AttributeContextImplementation;
using Selratia.Domain.Attributes.AttributeImplementation.Coordinates.XYZxy;
using Selratia.Domain.Attributes.AttributeImplementation.Info;
using Selratia.Domain.Attributes.AttributeImplementation.Info.SampleInfo;
using Selratia.Domain.Attributes.AttributeImplementation.Info.SpectrumConditions;
using Selratia.Domain.Attributes.AttributeImplementation.Parameters;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Computation;
using Selratia.Domain.Constants;
using Selratia.Domain.Constants.Attributes;
using Selratia.Domain.DbEntities.ColorQualityAggregate.Enums;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Framework.Interfaces;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Domain.Attributes.AttributeImplementation._Spectrum;

namespace Selratia.Domain.Attributes.AttributeImplementation;

/// <summary>
/// Calculates for a spectrum measurement the extra adjusted spectrum based on substrate
/// and parameter contact sample.
/// Note that this method only returns the extra adjusted extra spectrum. A completeate
/// spectrum might contain more corrections, which are not process here.
/// </summary>
/// <remarks>
/// Do not name your attribute ...AddjustedSpectra, AddjustedSpectrumRaw won't work then
/// </remarks>
public class AttrExtraAdjustedSpectrum : AttrWithParameters<ColibriSpectrumDto, ParameterSpectrumAdjustement>,
                                         IJobMeasEvalAttr
{
    private readonly IColibriLogger              logger;
    /// <summary>
    /// Does the target-based adjustment, and is called only in the branch where a target context
    /// exists.
    /// </summary>
    private readonly SpectrumAdjuster             spectrumAdjuster;
    /// <summary>
    /// Used only when the evaluation condition names a spectrum format other than Wildcard.
    /// </summary>
    private readonly ISpectrumHelper             spectrumHelper;
    /// <summary>
    /// Sibling attributes stay unset until InitDependencies runs, which is why CalculateValue reads
    /// them through null-conditional access.
    /// </summary>
    private          AttrTargetSpectrum?         attrTargetSpectrum;
    private          AttrRawSpectrum?            attrRawSpectrum;
    private          AttrSubstrateSpectrum?      attrSubstrateSpectrum;
    private          AttrSeSampleKind?           attrSeSampleKind;
    private          AttrSpecularType?           attrSpecularType;

    /// <summary>
    /// Only stores the injected services; sibling attributes are looked up later, in
    /// InitDependencies, through Context.
    /// </summary>
    public AttrExtraAdjustedSpectrum(IColibriLogger logger, SpectrumAdjuster spectrumAdjuster, ISpectrumHelper spectrumHelper)
    {
        this.logger = logger;
        this.spectrumAdjuster = spectrumAdjuster;
        this.spectrumHelper = spectrumHelper;
    }

    protected override void InitDependencies()
    {
        // Each sibling is fetched from this attribute's own context, so all values refer to the
        // same measurement.
        attrTargetSpectrum    = Context.GetOrCreateAttribute<AttrTargetSpectrum>();
        attrRawSpectrum       = Context.GetOrCreateAttribute<AttrRawSpectrum>();
        attrSubstrateSpectrum = Context.GetOrCreateAttribute<AttrSubstrateSpectrum>();
        attrSeSampleKind = Context.GetOrCreateAttribute<AttrSeSampleKind>();
        attrSpecularType = Context.GetOrCreateAttribute<AttrSpecularType>();

        // Watching all five ties this value to changes in the target spectrum, raw spectrum,
        // substrate, sample kind and specular type.
        WatchDependencyChanges(attrTargetSpectrum);
        WatchDependencyChanges(attrRawSpectrum);
        WatchDependencyChanges(attrSubstrateSpectrum);
        WatchDependencyChanges(attrSeSampleKind);
        WatchDependencyChanges(attrSpecularType);
    }

    protected override ColibriSpectrumDto? CalculateValue()
    {
        // The evaluation condition supplies factor, offset, Saunderson flag, spectrum format,
        // illuminant and observer; without it there is nothing to build.
        IEvaluationCondition? evaluationCondition = GetTypedContextWithCheck<IHasEvaluationCondition>().EvaluationCondition;

        if (evaluationCondition == null)
        {
            logger.Debug("No evaluationCondition defined! Cannot get spectrum.");
            return null;
        }

        IFactsCondition? factsCondition = GetTypedContextWithCheck<IHasFactsCondition>().FactsCondition;

        if (factsCondition == null)
        {
            logger.Debug("No factsCondition defined! Cannot get spectrum.");
            return null;
        }

        // A null raw spectrum and an empty one both stop here, so every later step works on at
        // least one value.
        if (attrRawSpectrum?.Value is null or { Length: 0 })
        {
            logger.Debug("No spectral data found! Cannot get extra adjusted spectrum.");
            return null;
        }

        double? factor                 = evaluationCondition.InstrumentFactor;
        double? offset                 = evaluationCondition.InstrumentOffset;
        // A missing Saunderson flag counts as false, so no Saunderson correction is added to the
        // builder.
        bool    applySaunderson        = evaluationCondition.ApplySaunderson ?? false;
        ColorQualitySpecularGeometryType measurementGeometry = factsCondition.GetSpecularGeometryType().ToColorQualitySpecularGeometryType();
        SpecularType? specularTypeEntity = attrSpecularType?.Value;
        // Without a specular type, Wildcard is used; in the D8SciSce case below that resolves to
        // D8Sce.
        SpecularType specularType = specularTypeEntity ?? SpecularType.Wildcard;

        //overrule measurement geometry according to instrument if sample kind is sce or sci
        if (measurementGeometry == ColorQualitySpecularGeometryType.D8SciSce)
        {
            // A combined SCI/SCE geometry is narrowed by the specular type: SPIN gives D8Sci, and
            // every other value, Wildcard included, gives D8Sce. A Wildcard geometry becomes
            // Undefined, and all other geometries pass through unchanged.
            measurementGeometry = specularType == SpecularType.SPIN
                                      ? ColorQualitySpecularGeometryType.D8Sci
                                      : ColorQualitySpecularGeometryType.D8Sce;
        }
        else if (measurementGeometry == ColorQualitySpecularGeometryType.Wildcard)
        {
            //never no info available?! should not happen
            measurementGeometry = ColorQualitySpecularGeometryType.Undefined;
        }

        MeasGeometryTypeEnum measurementGeometryCompute = measurementGeometry.ToCompute();
        // A missing serial number is passed as an empty string rather than null.
        string instrumentSerial = factsCondition.InstrumentSerialNumber ?? "";
        SpectrometerModelEnum model = factsCondition.InstrumentType().ToCompute();

        // Tags the raw values with the specular type so that format conversion and adjustment know
        // which component they hold.
        var   readOnlySpectrum    = new ReadOnlyColibriSpectrum(attrRawSpectrum.Value, specularType);
        SpectrumFormat spectrumFormat = evaluationCondition.SpectrumFormat().ToSpectrumFormat();

        // Wildcard means no conversion, and the wrapped raw spectrum is used as it is.
        var convertedSpectrum = spectrumFormat == SpectrumFormat.Wildcard
            ? readOnlySpectrum
            : spectrumHelper.ConvertSpectrumFormat(readOnlySpectrum, spectrumFormat);

        // A new builder is made for each calculation, so no settings carry over from an earlier
        // run.
        ISpectrumDtoBuilder spectrumDtoBuilder = new global::Selratia.Compute.Services.Colorimetry.Spectrum.SpectrumDtoBuilder();

        // Factor and offset are passed on even when null; the result of each call is reassigned,
        // and the chain relies on that.
        spectrumDtoBuilder = spectrumDtoBuilder
            .WithMeasurementGeometry(measurementGeometryCompute)
            .WithInstrumentSerialNumber(instrumentSerial)
            .WithInstrumentFactor(factor)
            .WithInstrumentOffset(offset)
            .MeasuredWithInstrumentModel(model);

        // The Saunderson correction goes on the builder only when the flag is true.
        if (applySaunderson)
        {
            spectrumDtoBuilder = spectrumDtoBuilder.WithSaundersonCorrection();
        }

        // This context's thickness and concentration, given to the adjuster next to the target's
        // own values.
        IHasThicknessAndConcentration thisAttrInterface = GetTypedContextWithCheck<IHasThicknessAndConcentration>();

        IHasTargetContext targetInterface = GetTypedContextWithCheck<IHasTargetContext>();

        // Without a target there is nothing to adjust against, so the spectrum, converted or not,
        // goes into the builder as a plain array.
        if (targetInterface.TargetContext is null)
        {
            logger.Debug("No target context available, cannot adjust spectrum");
            var extraAdjustedSpectrum = LegacySpectrumConverter.ConvertSpectrum(convertedSpectrum);
            spectrumDtoBuilder = spectrumDtoBuilder.WithSpectrum(extraAdjustedSpectrum);
        }
        else
        {
            // A target context that cannot supply thickness and concentration throws instead of
            // returning null.
            if (targetInterface.TargetContext is not IHasThicknessAndConcentration targetAttrInterface)
            {
                throw new InvalidOperationException("Given target context of Attribute does not implement IHasThicknessAndConcentration.");
            }

            // The mode from this attribute's parameter decides first; a null mode or None falls
            // back to the method set for the Strength attribute.
            SpectrumAdjustmentMode adjustmentMode = SpectrumAdjustmentMode.GetFromEnum(GetParameter().AdjustmentMode);

            if (adjustmentMode is null || adjustmentMode == SpectrumAdjustmentMode.None)
            {
                // Strength parameters are looked up by the Strength attribute's identifier; if
                // they are absent, no mode can be chosen, so the code throws.
                ParametersStrengthRelated? paramter = GetParameter<ParametersStrengthRelated>(AttributeType.Strength.AttributeOid);

                if (paramter is null)
                {
                    throw new InvalidOperationException("ParametersStrengthRelated was not found!");
                }

                adjustmentMode = SpectrumAdjustmentMode.GetFromColorStrengthMethodEnum(paramter.Method);
            }

            // The adjuster gets the converted spectrum, both thickness/concentration sources, the
            // target spectrum (null when the target attribute has no value), the mode, the
            // instrument settings, the facts, the sample kind, and the standard illuminant and
            // observer; its result is flattened to an array.
            double[] extraAdjustedSpectrum = LegacySpectrumConverter.ConvertSpectrum(spectrumAdjuster.GetAdjustedSpectrum(convertedSpectrum,
                                                                     thisAttrInterface,
                                                                     attrTargetSpectrum?.Value?.ToReadOnlySpectrum(),
                                                                     targetAttrInterface,
                                                                     adjustmentMode,
                                                                     factor,
                                                                     offset,
                                                                     applySaunderson,
                                                                     factsCondition,
                                                                     attrSeSampleKind?.Value,
                                                                     evaluationCondition.StdIlluminant(),
                                                                     evaluationCondition.StdObserver()).ToArray());

            spectrumDtoBuilder = spectrumDtoBuilder.WithSpectrum(extraAdjustedSpectrum);
        }

        // Build is taken as non-null here; the spectrum set in either branch above becomes part of
        // the result.
        SpectrumDto spectrum = spectrumDtoBuilder.Build()!;

        // Pairs the built spectrum with the requested format, which stays Wildcard when no
        // conversion took place.
        return new ColibriSpectrumDto(
            spectrum,
            spectrumFormat);
    }
}
