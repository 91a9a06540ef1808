/*
 * Every public overload funnels into Calculate. The SpectrumDS forms first pull remission arrays
 * out of their datasets, the short forms supply the default weights, and the ISample form builds
 * its own IlluminantDS from calculation parameters. Calculate turns the condition's light and the
 * other lights into a de-duplicated list. For each light it computes the coordinates of both
 * spectra, their difference and one output row. Row 0 keeps the reference coordinates that later
 * rows' metamerism and inconstancy are measured against, and only row 0 receives the nearest
 * colour depth and the colour strength.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Selratia.Biz.Datasets;
using Selratia.Biz.Interfaces;
using Selratia.Computation.Colorimetry;
using Selratia.Computation.Colorimetry.Implementations;
using Selratia.Domain.Computation;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.SampleAggregate.SampleBlob;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Utils.Converters;
using BandpassCorrectedState = Selratia.Spectrometer.Abstractions.Constants.BandpassCorrectedState;

namespace Selratia.Colorimetry;

/// <summary>
/// Colour differences of a sample against a standard, written as ColorDifferenceDS rows: row 0 under
/// the condition's illuminant and observer, one further row per other light of the IlluminantDS
/// (with the metamerism and colour inconstancy indices against row 0). The values come from the
/// computation part. Columns this class does not compute (densities, dot gain, tone values,
/// smartmatch, haze, gloss) are NaN; the callers fill those they need.
/// </summary>
public class ColorimetricCalculator(
    IColorCoordinateCalculator colorCoordinateCalculator,
    IColorimetryEngine colorimetryEngine,
    IColorStrengthCalculatorStateless colorStrengthCalculator,
    IColorAssessmentCalculator colorAssessmentCalculator) : IColorimetricCalculator
{
    // The fixed weights the computation uses when none are given: CIE94 and CIEDE2000 1:1:1, CMC 2:1.
    private const double DefaultE94K = 1, DefaultCmcL = 2, DefaultCmcC = 1, DefaultE00K = 1;

    /// <summary>
    /// Colour strength methods and the column suffix each one fills.
    /// </summary>
    private static readonly (ColorStrengthMethodEnum Method, string Suffix)[] StrengthColumns =
    [
        (ColorStrengthMethodEnum.ColorStrengthDin, "DIN"),
        (ColorStrengthMethodEnum.ColorStrengthColorDepth, "Gall"),
        (ColorStrengthMethodEnum.ColorStrengthRalletec, "RALLETEC"),
        (ColorStrengthMethodEnum.ColorStrengthLambdaMaxSwl, "LambdaMax"),
        (ColorStrengthMethodEnum.ColorStrengthUserSwl, "LambdaUser"),
        (ColorStrengthMethodEnum.ColorStrengthX, "X"),
        (ColorStrengthMethodEnum.ColorStrengthY, "Y"),
        (ColorStrengthMethodEnum.ColorStrengthZ, "Z"),
        (ColorStrengthMethodEnum.ColorStrengthSum, "SUM"),
        (ColorStrengthMethodEnum.ColorStrengthWsum, "WSUM"),
    ];

    /// <summary>
    /// Reads the first spectrum row of each dataset as remission data, so both datasets need at
    /// least one spectrum row. It then uses the double[] overload with the default weights.
    /// </summary>
    public ColorDifferenceDS GetColorDifference(SpectrumDS standardDs, ISpectrumDescriptor spectrumDescriptorStd, SpectrumDS referenceDs, ISpectrumDescriptor spectrumDescriptorSample, IlluminantDS illuminant,
        ICoordCalcCondition coordCalcCondition, IReadOnlyBlobSample? optionalBlobOfStandard, IReadOnlyBlobSample? optionalBlobOfSample,
        BandpassCorrectedState bandpassCorrectedTarget, BandpassCorrectedState bandpassCorrectedSample)
    {
        return GetColorDifference(SpectrumConverterDS.GetRemissionData(standardDs.Spectrum[0]), spectrumDescriptorStd, SpectrumConverterDS.GetRemissionData(referenceDs.Spectrum[0]), spectrumDescriptorSample, illuminant,
            coordCalcCondition, optionalBlobOfStandard, optionalBlobOfSample, bandpassCorrectedTarget, bandpassCorrectedSample);
    }

    /// <summary>
    /// Picks each dataset's spectrum by the given sequence, then hands everything else unchanged to
    /// the fully weighted double[] overload.
    /// </summary>
    public ColorDifferenceDS GetColorDifference(SpectrumDS standardSpectrum, int standardSpectrumSequence, ISpectrumDescriptor spectrumDescriptorStd, SpectrumDS sampleSpectrum, int sampleSpectrumSequence, ISpectrumDescriptor spectrumDescriptorSample,
        IlluminantDS illuminant, double e94Kl, double e94Kc, double e94Kh, double cmcL, double cmcC, double e00Kl,
        double e00Kc, double e00Kh, string filterStatus, bool filterRelativeMode, bool densityLambdaMaxRelativeMode,
        bool densityDinRelativeMode, bool densityIsoERelativeMode, bool densityIsoTRelativeMode,
        double[] whitebase, ICoordCalcCondition coordCalcCondition, IReadOnlyBlobSample? optionalBlobOfStandard, IReadOnlyBlobSample? optionalBlobOfSample,
        BandpassCorrectedState bandpassCorrectedTarget, BandpassCorrectedState bandpassCorrectedSample)
    {
        return GetColorDifference(SpectrumConverterDS.GetRemissionData(standardSpectrum, standardSpectrumSequence), spectrumDescriptorStd,
            SpectrumConverterDS.GetRemissionData(sampleSpectrum, sampleSpectrumSequence), spectrumDescriptorSample, illuminant,
            e94Kl, e94Kc, e94Kh, cmcL, cmcC, e00Kl, e00Kc, e00Kh, filterStatus, filterRelativeMode, densityLambdaMaxRelativeMode,
            densityDinRelativeMode, densityIsoERelativeMode, densityIsoTRelativeMode, whitebase, coordCalcCondition,
            optionalBlobOfStandard, optionalBlobOfSample, bandpassCorrectedTarget, bandpassCorrectedSample);
    }

    /// <summary>
    /// Uses the fixed default weights and passes no white base. Calculate therefore skips colour
    /// strength, and those columns stay NaN. Aspecular angle and user wavelength are 0.
    /// </summary>
    public ColorDifferenceDS GetColorDifference(double[] standard, ISpectrumDescriptor spectrumDescriptorStd, double[] sample, ISpectrumDescriptor spectrumDescriptorSample, IlluminantDS illuminant,
        ICoordCalcCondition coordCalcCondition, IReadOnlyBlobSample? optionalBlobOfStandard, IReadOnlyBlobSample? optionalBlobOfSample,
        BandpassCorrectedState bandpassCorrectedTarget, BandpassCorrectedState bandpassCorrectedSample)
    {
        return Calculate(standard, spectrumDescriptorStd, sample, spectrumDescriptorSample, illuminant,
            DefaultE94K, DefaultE94K, DefaultE94K, DefaultCmcL, DefaultCmcC, DefaultE00K, DefaultE00K, DefaultE00K,
            null, 0, 0, ColorDepthLevel.DEFAULT, coordCalcCondition, bandpassCorrectedTarget, bandpassCorrectedSample);
    }

    /// <summary>
    /// Passes the caller's weights and white base, so row 0 gets colour strength. Aspecular angle
    /// and user wavelength go in as 0 and the colour depth level as DEFAULT.
    /// </summary>
    public ColorDifferenceDS GetColorDifference(double[] standard, ISpectrumDescriptor spectrumDescriptorStd, double[] sample, ISpectrumDescriptor spectrumDescriptorSample, IlluminantDS illuminant1, double e94Kl,
        double e94Kc, double e94Kh, double cmcL, double cmcC, double e00Kl, double e00Kc, double e00Kh, string filterStatus,
        bool filterRelativeMode, bool densityLambdaMaxRelativeMode, bool densityDinRelativeMode, bool densityIsoERelativeMode,
        bool densityIsoTRelativeMode, double[] whitebase,
        ICoordCalcCondition coordCalcCondition, IReadOnlyBlobSample? optionalBlobOfStandard, IReadOnlyBlobSample? optionalBlobOfSample,
        BandpassCorrectedState bandpassCorrectedTarget, BandpassCorrectedState bandpassCorrectedSample)
    {
        return Calculate(standard, spectrumDescriptorStd, sample, spectrumDescriptorSample, illuminant1,
            e94Kl, e94Kc, e94Kh, cmcL, cmcC, e00Kl, e00Kc, e00Kh,
            whitebase, 0, 0, ColorDepthLevel.DEFAULT, coordCalcCondition, bandpassCorrectedTarget, bandpassCorrectedSample);
    }

    /// <summary>
    /// The form that reaches Calculate with the caller's weights, white base, aspecular angle, user
    /// wavelength and colour depth level all set.
    /// </summary>
    public ColorDifferenceDS GetColorDifference(double[] standard, ISpectrumDescriptor spectrumDescriptorStd, double[] sample, ISpectrumDescriptor spectrumDescriptorSample, IlluminantDS illuminant, double e94Kl,
        double e94Kc, double e94Kh, double cmcL, double cmcC, double e00Kl, double e00Kc, double e00Kh, string filterStatus,
        bool filterRelativeMode, bool densityLambdaMaxRelativeMode, bool densityDinRelativeMode, bool densityIsoERelativeMode,
        bool densityIsoTRelativeMode, double[] whitebase, double[] substrate, double[] fulltoneStandard,
        double[] fulltoneSample, double breakdownLevel, double aspecularAngle, int userWavelength, ColorDepthLevel colorDepthLevel,
        ICoordCalcCondition coordCalcCondition, IReadOnlyBlobSample? optionalBlobOfStandard, IReadOnlyBlobSample? optionalBlobOfSample,
        BandpassCorrectedState bandpassCorrectedTarget, BandpassCorrectedState bandpassCorrectedSample)
    {
        return Calculate(standard, spectrumDescriptorStd, sample, spectrumDescriptorSample, illuminant,
            e94Kl, e94Kc, e94Kh, cmcL, cmcC, e00Kl, e00Kc, e00Kh,
            whitebase, aspecularAngle, userWavelength, colorDepthLevel, coordCalcCondition, bandpassCorrectedTarget, bandpassCorrectedSample);
    }

    /// <summary>
    /// Forwards to Calculate exactly as the previous overload does.
    /// </summary>
    public ColorDifferenceDS GetColorDifference(double[] standard, ISpectrumDescriptor spectrumDescriptorStd, double[] sample, ISpectrumDescriptor spectrumDescriptorSample, IlluminantDS illuminant, double e94Kl,
        double e94Kc, double e94Kh, double cmcL, double cmcC, double e00Kl, double e00Kc, double e00Kh, string filterStatus,
        bool filterRelativeMode, bool densityLambdaMaxRelativeMode, bool densityDinRelativeMode, bool densityIsoERelativeMode,
        bool densityIsoTRelativeMode, double[] whitebase, double[] substrate, double[] fulltoneStandard,
        double[] fulltoneSample, double[] fulltoneStandardSubstrate, double breakdownLevel, double aspecularAngle, int userWavelength, ColorDepthLevel colorDepthLevel,
        ICoordCalcCondition coordCalcCondition, IReadOnlyBlobSample? optionalBlobOfStandard, IReadOnlyBlobSample? optionalBlobOfSample,
        BandpassCorrectedState bandpassCorrectedTarget, BandpassCorrectedState bandpassCorrectedSample)
    {
        return Calculate(standard, spectrumDescriptorStd, sample, spectrumDescriptorSample, illuminant,
            e94Kl, e94Kc, e94Kh, cmcL, cmcC, e00Kl, e00Kc, e00Kh,
            whitebase, aspecularAngle, userWavelength, colorDepthLevel, coordCalcCondition, bandpassCorrectedTarget, bandpassCorrectedSample);
    }

    /// <summary>
    /// The difference of two samples' default over-white spectra under the parameters' illuminant
    /// and observer (further illuminants as extra rows), weighted with K1..K3 as the recipe screens
    /// do. Null when either sample or its spectrum is missing.
    /// </summary>
    public ColorDifferenceDS? GetColorDifference(ISample? standard, ISample? sample, ICalculationParameters calculationParameters)
    {
        // Each sample needs a spectrum measurement collection whose first default measurement has
        // an over-white spectrum. If either lacks one, the result is null instead of an exception.
        var standardSpectrum = DefaultOverWhiteSpectrum(standard);
        var sampleSpectrum = DefaultOverWhiteSpectrum(sample);
        if (standardSpectrum == null || sampleSpectrum == null)
            return null;

        // The parameters' illuminant is added first, then each other light once. A light equal to
        // the main one is skipped, and a null Illuminants list adds nothing. Every row uses the
        // parameters' observer.
        var illuminants = new IlluminantDS();
        illuminants.Illuminant.AddIlluminantRow(calculationParameters.Illuminant, calculationParameters.Observer, true);
        foreach (var light in calculationParameters.Illuminants ?? [])
        {
            if (light != calculationParameters.Illuminant)
                illuminants.Illuminant.AddIlluminantRow(light, calculationParameters.Observer, true);
        }

        // K1..K3 fill all three CIE94 and CIEDE2000 slots, and K1 and K2 become CMC l and c. For
        // example, K1=2, K2=1, K3=1 gives CMC 2:1 and weights of 2:1:1 for E94 and E00. The
        // default white base is passed, so row 0 also gets colour strength.
        double k1 = calculationParameters.K1, k2 = calculationParameters.K2, k3 = calculationParameters.K3;
        return Calculate(standardSpectrum.YData, new SpectrumDescriptorImpl(standardSpectrum), sampleSpectrum.YData, new SpectrumDescriptorImpl(sampleSpectrum), illuminants,
            k1, k2, k3, k1, k2, k1, k2, k3, Selratia.Domain.Constants.Constants.DEFAULT_WHITEBASE(), 0, 0, ColorDepthLevel.DEFAULT,
            new CoordCalcConditionImpl(calculationParameters.Observer, calculationParameters.Illuminant),
            standardSpectrum.SpectrumConditions.GetBandpassCorrected(), sampleSpectrum.SpectrumConditions.GetBandpassCorrected());
    }

    /// <summary>
    /// The colour depth level nearest to the standard, under the condition's illuminant and
    /// observer (the computation's colorimetry engine).
    /// </summary>
    public IColorDepthLevel GetNearestColorDepthStandard(double[] standard, ISpectrumDescriptor spectrumDescriptorStd, ICoordCalcCondition coordCalcCondition, BandpassCorrectedState bandpassCorrected)
    {
        // The light is sized to the spectrum's length, and the descriptor's GlossIncluded flag
        // picks SPIN or SPEX. level starts at AUTO and goes in by ref, but only the returned level
        // reaches the caller.
        var light = LightFactory.GetInstance(standard.Length, coordCalcCondition.Observer, coordCalcCondition.Illuminant, bandpassCorrected);
        var specularType = spectrumDescriptorStd.GlossIncluded ? SpecularType.SPIN : SpecularType.SPEX;
        IColorDepthLevel level = ColorDepthLevel.AUTO;
        return ColorimetryEngine.NearestColorDepthStandard(light, new ReadOnlyColibriSpectrum(standard, specularType, false, false), ref level);
    }

    public double CorrelatedHaze(double[] spectrumOverWhite, double[] spectrumOverBlack, string illuminant, BandpassCorrectedState bandpassCorrected)
    {
        // The illuminant arrives as a name and is parsed with StdIlluminant.FromString before the
        // coordinate calculator is called.
        return colorCoordinateCalculator.CorrelatedHaze(spectrumOverWhite, spectrumOverBlack, StdIlluminant.FromString(illuminant), bandpassCorrected);
    }

    public double MfxIndex(double[] specGlossIncluded, double[] specGlossExcluded)
    {
        return colorCoordinateCalculator.MfxIndex(specGlossIncluded, specGlossExcluded);
    }

    /// <summary>
    /// Looks only at the first default spectrum measurement, and the using declaration disposes the
    /// enumerator. Null comes back for a null sample, a sample without measurements, an empty
    /// enumeration or a measurement with no over-white spectrum.
    /// </summary>
    private static ISpectrumLegacy? DefaultOverWhiteSpectrum(ISample? sample)
    {
        if (sample == null || !sample.HasSpectrumMeasCollection)
            return null;
        using var measurements = sample.SpectrumMeasCollection.DefaultSpectrumMeasEnum;
        return measurements.MoveNext() ? measurements.Current?.DefaultOverWhiteSpectrum : null;
    }

    /// <summary>
    /// Every row uses the same coordinate condition and weights. Each spectrum keeps its own
    /// bandpass state, so a standard and a sample with different correction states are each handled
    /// as given.
    /// </summary>
    private ColorDifferenceDS Calculate(double[] standard, ISpectrumDescriptor spectrumDescriptorStd, double[] sample, ISpectrumDescriptor spectrumDescriptorSample, IlluminantDS illuminants,
        double e94Kl, double e94Kc, double e94Kh, double cmcL, double cmcC, double e00Kl, double e00Kc, double e00Kh,
        double[]? whitebase, double aspecularAngle, int userWavelength, ColorDepthLevel colorDepthLevel,
        ICoordCalcCondition coordCalcCondition, BandpassCorrectedState bandpassCorrectedTarget, BandpassCorrectedState bandpassCorrectedSample)
    {
        // Row 0 is the condition's light; every other light of the IlluminantDS follows once.
        var lights = new List<(string Light, int Observer)> { (coordCalcCondition.Illuminant, coordCalcCondition.Observer) };
        // Skips deleted rows and rows without a light, and a row without an observer takes the
        // condition's observer. Contains compares the whole light-and-observer pair. For example,
        // a condition of D65/10 with rows D65/10 and D65/2 gives two rows, D65/10 then D65/2, not
        // three.
        foreach (IlluminantDS.IlluminantRow row in illuminants?.Illuminant ?? Enumerable.Empty<IlluminantDS.IlluminantRow>())
        {
            if (row.RowState == DataRowState.Deleted || row.IsLightNull()) continue;
            var entry = (row.Light, row.IsObserverNull() ? coordCalcCondition.Observer : row.Observer);
            if (!lights.Contains(entry)) lights.Add(entry);
        }

        var result = new ColorDifferenceDS();
        IColorCoordinate? mainStandard = null, mainSample = null;
        Light? mainSampleLight = null;
        foreach (var (lightName, observer) in lights)
        {
            // Each light is built for its own spectrum's length, so a standard and a sample with
            // different wavelength counts each get a matching light.
            var standardLight = Light.GetInstance(standard.Length, observer, lightName, bandpassCorrectedTarget);
            var sampleLight = Light.GetInstance(sample.Length, observer, lightName, bandpassCorrectedSample);
            var standardCoord = new ColorCoordinateEx(standard, spectrumDescriptorStd, standardLight, coordCalcCondition, bandpassCorrectedTarget);
            var sampleCoord = new ColorCoordinateEx(sample, spectrumDescriptorSample, sampleLight, coordCalcCondition, bandpassCorrectedSample);
            // The aspecular angle and the standard's illuminant and observer are used for every
            // difference, next to the Lab, XYZ and relative coordinates of both spectra.
            var difference = ColorDifferenceCalculator.ColorDifference(standardCoord.LabCh, sampleCoord.LabCh, e94Kl, e94Kc, e94Kh, cmcL, cmcC,
                e00Kl, e00Kc, e00Kh, aspecularAngle, standardCoord.StdIlluminant, standardCoord.StdObserver,
                standardCoord.XYZxy, sampleCoord.XYZxy, standardCoord.SelreRelCh, sampleCoord.SelreRelCh);

            // Blanks every double column first, so any column that FillDifference and
            // FillColorStrength don't write reads NaN rather than 0.
            var row = result.ColorDifference.NewColorDifferenceRow();
            foreach (DataColumn column in result.ColorDifference.Columns)
            {
                if (column.DataType == typeof(double)) row[column] = double.NaN;
            }
            // No density channel either (the business objects' density attributes read it without a null check).
            row.CMYK = "";

            row.Light = lightName;
            row.Observer = observer;
            FillDifference(row, difference);

            // The first pass through the loop is the condition's light, which becomes row 0. It
            // stores the reference coordinates and the sample light, sets both indices to 0, and
            // computes the nearest colour depth. Colour strength follows only when a white base
            // was given, computed under that light's name and observer.
            if (mainStandard == null)
            {
                mainStandard = standardCoord;
                mainSample = sampleCoord;
                mainSampleLight = sampleLight;
                row.IndexOfMetamerism = 0;
                row.ColorInconstancyIndex = 0;
                row.NearestColorDepth = GetNearestColorDepthStandard(standard, spectrumDescriptorStd, coordCalcCondition, bandpassCorrectedTarget).Code;
                if (whitebase != null)
                    FillColorStrength(row, standard, sample, whitebase, spectrumDescriptorSample, colorDepthLevel, userWavelength, lightName, observer, bandpassCorrectedTarget);
            }
            else
            {
                // Metamerism gets row 0's and this light's LabCh for both standard and sample.
                // Colour inconstancy uses only the sample spectrum, between row 0's light and this
                // one, and keeps the DeltaE of the result.
                row.IndexOfMetamerism = colorimetryEngine.IndexOfMetamerism(mainStandard.LabCh, standardCoord.LabCh, mainSample!.LabCh, sampleCoord.LabCh);
                row.ColorInconstancyIndex = colorimetryEngine.ColorInconstancy(new ReadOnlyColibriSpectrum(sample, SpecularType.Wildcard), mainSampleLight!, sampleLight, bandpassCorrectedSample).DeltaE;
            }

            result.ColorDifference.AddColorDifferenceRow(row);
        }

        // AcceptChanges marks every added row as Unchanged, so the returned dataset shows no
        // pending additions.
        result.AcceptChanges();
        return result;
    }

    /// <summary>
    /// Copies the difference fields across, though several names differ: CMC comes from DeltaCMC,
    /// E00 from DeltaE2000, and dE_Hunter and da_Hunter from the SelreRel values. A new column
    /// therefore needs its own line here. The four assessment texts come from the assessment
    /// calculator, and hAssessmentShort is the same hue call with its last argument set to true.
    /// </summary>
    private void FillDifference(ColorDifferenceDS.ColorDifferenceRow row, IColorDifference difference)
    {
        row.dL = difference.dL;
        row.da = difference.da;
        row.db = difference.db;
        row.dC = difference.dC;
        row.dH = difference.dH;
        row.dE = difference.dE;
        row.CMC = difference.DeltaCMC;
        row.DeltaLCmc = difference.DeltaLcmc;
        row.DeltaCCmc = difference.DeltaCcmc;
        row.DeltaHCmc = difference.DeltaHcmc;
        row.FMC2 = difference.Fmc2;
        row.E94 = difference.E94;
        row.E00 = difference.DeltaE2000;
        row.DeltaLprimeE00 = difference.DeltaLprimeE2000;
        row.DeltaCprimeE00 = difference.DeltaCprimeE2000;
        row.DeltaHprimeE00 = difference.DeltaHprimeE2000;
        row.dE_Hunter = difference.SelreRelDeltaE;
        row.dL_Hunter = difference.HunterDeltaL;
        row.da_Hunter = difference.SelreRelDeltaA;
        row.db_Hunter = difference.HunterDeltaB;
        row.dab_Hunter = difference.HunterDeltaAb;
        row.dX = difference.DeltaX;
        row.dY = difference.DeltaY;
        row.dZ = difference.DeltaZ;
        row.Deltax = difference.Deltax;
        row.Deltay = difference.Deltay;
        row.DeltaCGe = difference.DeltaGeResult.DeltaCGe;
        row.DeltaYyGe = difference.DeltaGeResult.DeltaYyGe;
        row.DeltaxGe = difference.DeltaGeResult.DeltaxGe;
        row.DeltayGe = difference.DeltaGeResult.DeltayGe;
        row.DIN6175_2 = difference.DeltaDIN6175_2;
        row.DIN6175_2_paintout = difference.DeltaDIN6175_2_paintout;
        row.GreyScaleISO = difference.GreyScaleISO;
        row.GreyScaleDifferenceIso105A04 = difference.GreyScaleDifferenceIso105A04;
        row.StainingScaleRatingIso105A04 = difference.StainingScaleRatingIso105A04;
        row.SValue = difference.SValue;
        row.LAssessment = colorAssessmentCalculator.LAssessment(difference.CIEDeltaELabCHResult);
        row.CAssessment = colorAssessmentCalculator.CAssessment(difference.CIEDeltaELabCHResult);
        row.hAssessment = colorAssessmentCalculator.HAssessment(difference.CIEDeltaELabCHResult, difference.StandardLabCh, false);
        row.hAssessmentShort = colorAssessmentCalculator.HAssessment(difference.CIEDeltaELabCHResult, difference.StandardLabCh, true);
    }

    /// <summary>
    /// The sample's colour strength against the standard over the white base, one column group per
    /// method of the computation's stateless colour strength calculator.
    /// </summary>
    private void FillColorStrength(ColorDifferenceDS.ColorDifferenceRow row, double[] standard, double[] sample, double[] whitebase, ISpectrumDescriptor spectrumDescriptorSample,
        ColorDepthLevel colorDepthLevel, int userWavelength, string lightName, int observer, BandpassCorrectedState bandpassCorrected)
    {
        // The sample descriptor's gloss flag sets SPIN or SPEX for all three spectra, including
        // the standard and the white base.
        var specularType = spectrumDescriptorSample.GlossIncluded ? SpecularType.SPIN : SpecularType.SPEX;
        var parameters = colorStrengthCalculator.GetParameters(colorDepthLevel,
            new ReadOnlyColibriSpectrum(standard, specularType, false, false),
            new ReadOnlyColibriSpectrum(sample, specularType, false, false),
            new ReadOnlyColibriSpectrum(whitebase, specularType, false, false),
            // The computation names an opaque layer R (plain reflectance), as its Kubelka-Munk transform does.
            spectrumDescriptorSample.ColorimetrySampleType.SE_SampleKind is SeSampleKind.Opaque ? SeSampleKind.R : spectrumDescriptorSample.ColorimetrySampleType.SE_SampleKind,
            spectrumDescriptorSample.ColorimetrySampleType.DoSaunderson,
            userWavelength, StdIlluminant.FromString(lightName), StdObserver.FromInt(observer), 1, 1, 1, 1, bandpassCorrected);

        // Each method fills six columns named by prefix plus suffix: DIN, for example, fills
        // ColorStrengthDIN, DeltaColorStrengthDIN and so on. A null result leaves that group at
        // NaN. Only the LambdaMax method also writes WavelengthMaxAbsorption.
        foreach (var (method, suffix) in StrengthColumns)
        {
            var strength = colorStrengthCalculator.CalculateColorStrength(method, parameters);
            if (strength == null) continue;
            row["ColorStrength" + suffix] = strength.ColorStrength;
            row["DeltaColorStrength" + suffix] = strength.DeltaColorStrength;
            row["CorrectionFactorColorStrength" + suffix] = strength.ColorCorrectionFactor;
            row["StrengthBase" + suffix] = strength.WhiteBaseStrength;
            row["DeltaStrengthBase" + suffix] = strength.DeltaWhiteBaseStrength;
            row["CorrectionFactorStrengthBase" + suffix] = strength.WhiteBaseCorrectionFactor;
            if (method == ColorStrengthMethodEnum.ColorStrengthLambdaMaxSwl)
                row.WavelengthMaxAbsorption = strength.Wavelength;
        }
    }
}
