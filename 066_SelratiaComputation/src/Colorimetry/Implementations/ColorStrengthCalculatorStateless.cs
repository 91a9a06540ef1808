/*
 * Computes how strong a sample's color is relative to a standard, using one of several selectable
 * methods, and reports the result as percentages plus a corrected white-base spectrum.
 * GetParameters converts the caller's spectra to the default maximum-range format, checks the
 * point count and builds a matching light object. CalculateColorStrength then converts everything
 * again to ColorStrengthParameters.TargetSpectrumFormat through PreCalculateParameters and
 * dispatches on the method enum. Each method reduces the spectra to a single sample-to-standard
 * ratio, which flows through the GetColorStrengthResult overloads into one result object. No
 * mutable state is kept: the injected collaborators and the read-only wavelength-count set are
 * only read.
 */
using Selratia.Computation.SpectrumCalc;
using Selratia.Domain.Computation;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Computation.Colorimetry.Implementations;

/// <inheritdoc/>
public class ColorStrengthCalculatorStateless : IColorStrengthCalculatorStateless
{
    /// <summary>
    /// Creates light objects with the point count, observer, illuminant and bandpass state that a
    /// calculation needs.
    /// </summary>
    private readonly ILightFactory lightFactory;
    /// <summary>
    /// Converts spectra between formats, so that standard, sample, white base and light all share
    /// one point count.
    /// </summary>
    private readonly ISpectrumHelper spectrumHelper;
    /// <summary>
    /// Converts reflectance spectra to per-wavelength strength values (RtoKdS,
    /// SpectrumToColorStrength) and back (ColorStrengthToSpectrum), with optional Saunderson
    /// correction.
    /// </summary>
    private readonly IKubelkaMunkTransform kdsTransform;
    /// <summary>
    /// Supplies the c_ST and CorrFati values that the color-depth based methods divide.
    /// </summary>
    private readonly IColorDepthCalculator colorDepthCalculator;
    /// <summary>
    /// Holds the point counts of every user-selectable spectrum format, for example 16 or 31
    /// points. GetParameters rejects any other count after conversion.
    /// </summary>
    private readonly HashSet<int> allowedWavelengths = [.. SpectrumFormat.ForUserSelection.Select(i => i.ValuesCount)];

    /// <summary>
    ///     Initialisiert die Klasse mit den erforderlichen Berechnungsmethoden.
    /// </summary>
    /// <param name="kDs">Kubelka-Munk-Transformationsmethode.</param>
    /// <param name="depthCalculator">Methode zur Berechnung der Farbtiefe.</param>
    /// <param name="lf">Lichtobjektfabrik für spektrale Daten.</param>
    /// <param name="spectrumHelper">Hilfsklasse mit Methoden für Spektrum-Umwandlungen.</param>
    public ColorStrengthCalculatorStateless(IKubelkaMunkTransform kDs, IColorDepthCalculator depthCalculator, ILightFactory lf, ISpectrumHelper spectrumHelper)
    {
        this.kdsTransform = kDs;
        this.colorDepthCalculator = depthCalculator;
        this.lightFactory = lf;
        this.spectrumHelper = spectrumHelper;
    }

    /// <inheritdoc />
    public IColorStrengthParameters GetParameters(
        IColorDepthLevel targetColorDepthLevel,
        ReadOnlyColibriSpectrum stdSpectrumIn,
        ReadOnlyColibriSpectrum sampleSpectrumIn,
        ReadOnlyColibriSpectrum whiteBaseSpectrumIn,
        SeSampleKind? sampleKind,
        bool doSaundersonCorrection,
        int userWavelength,
        StdIlluminant stdIlluminant,
        StdObserver stdObserver,
        double stdConcentration,
        double stdThickness,
        double sampleConcentration,
        double sampleThickness,
        BandpassCorrectedState bandpassCorrected)
    {
        // All three inputs are converted to this one format so they share a point count. Only the
        // standard's converted count is checked afterwards, so the sample and white base are
        // assumed to come out of the conversion at the same length.
        SpectrumFormat spectrumFormat = SpectrumFormat.NewDefaultMaxRange;

        ReadOnlyColibriSpectrum stdSpectrum = spectrumHelper.ConvertSpectrumFormat(stdSpectrumIn, spectrumFormat);
        ReadOnlyColibriSpectrum sampleSpectrum = spectrumHelper.ConvertSpectrumFormat(sampleSpectrumIn, spectrumFormat);
        ReadOnlyColibriSpectrum whiteBaseSpectrum = spectrumHelper.ConvertSpectrumFormat(whiteBaseSpectrumIn, spectrumFormat);

        int format = stdSpectrum.Count;

        // A count outside the user-selectable formats has no matching light data, so the call
        // stops here before any light object is created.
        if (!this.allowedWavelengths.Contains(format))
        {
            throw new Exception($"Invalid spectrum format '{format}'");
        }

        // The light is built with the converted point count, so its weighting tables line up index
        // by index with the spectra passed on below.
        ILight light = this.lightFactory.GetInstance(format, stdObserver, stdIlluminant, bandpassCorrected);

        return new ColorStrengthParameters(
            stdSpectrum,
            sampleSpectrum,
            whiteBaseSpectrum,
            targetColorDepthLevel,
            sampleKind,
            doSaundersonCorrection,
            userWavelength,
            light,
            stdConcentration,
            stdThickness,
            sampleConcentration,
            sampleThickness);
    }

    /// <inheritdoc />
    public IColorStrengthResult? CalculateColorStrength(ColorStrengthMethodEnum method, IColorStrengthParameters colorStrengthParameters)
    {
        // Whatever format the caller's parameters use, every method below receives spectra and
        // light in TargetSpectrumFormat. This is what lets them index the spectra and the light
        // tables with the same index without further checks.
        colorStrengthParameters = this.PreCalculateParameters(colorStrengthParameters);

        // A method value not listed here returns null rather than throwing, so callers must handle
        // a null result.
        return method switch
        {
            ColorStrengthMethodEnum.ColorStrengthDin => this.StrengthIso787_26(colorStrengthParameters),
            ColorStrengthMethodEnum.ColorStrengthColorDepth => this.StrengthFati(colorStrengthParameters),
            ColorStrengthMethodEnum.ColorStrengthRalletec => this.StrengthRalletec(colorStrengthParameters),
            ColorStrengthMethodEnum.ColorStrengthLambdaMaxSwl => this.RelativeStrengthSwl(colorStrengthParameters),
            ColorStrengthMethodEnum.ColorStrengthUserSwl => this.StrengthUserWavelength(colorStrengthParameters),
            ColorStrengthMethodEnum.ColorStrengthX => this.StrengthX(colorStrengthParameters),
            ColorStrengthMethodEnum.ColorStrengthY => this.StrengthY(colorStrengthParameters),
            ColorStrengthMethodEnum.ColorStrengthZ => this.StrengthZ(colorStrengthParameters),
            ColorStrengthMethodEnum.ColorStrengthSum => this.RelativeStrengthSum(colorStrengthParameters),
            ColorStrengthMethodEnum.ColorStrengthWsum => this.RelativeStrengthWsum(colorStrengthParameters),
            ColorStrengthMethodEnum.ColorStrengthConcentrationThickness => this.StrengthConcentrationThickness(colorStrengthParameters),
            ColorStrengthMethodEnum.FatiAbsolute => this.StrengthFati(colorStrengthParameters, adjustToAbsoluteDepth: true),
            _ => null,
        };
    }

    /// <summary>
    /// Builds a new parameter object whose spectra and light all have TargetSpectrumFormat's point
    /// count. The scalar settings are copied unchanged, and the input object is not modified.
    /// </summary>
    internal IColorStrengthParameters PreCalculateParameters(IColorStrengthParameters colorStrengthParameters)
    {
        ReadOnlyColibriSpectrum std = this.spectrumHelper.ConvertSpectrumFormat(
            colorStrengthParameters.StdSpectrum,
            ColorStrengthParameters.TargetSpectrumFormat.ValuesCount);

        ReadOnlyColibriSpectrum sample = this.spectrumHelper.ConvertSpectrumFormat(
            colorStrengthParameters.SampleSpectrum,
            ColorStrengthParameters.TargetSpectrumFormat.ValuesCount);

        ReadOnlyColibriSpectrum whiteBase = this.spectrumHelper.ConvertSpectrumFormat(
            colorStrengthParameters.WhiteBaseSpectrum,
            ColorStrengthParameters.TargetSpectrumFormat.ValuesCount);

        ILight light;
        // A light that already has the target count is reused. Otherwise a new one is requested
        // with the same observer, illuminant and bandpass state, so only its wavelength grid
        // changes.
        if (colorStrengthParameters.Light.Format == ColorStrengthParameters.TargetSpectrumFormat.ValuesCount)
        {
            light = colorStrengthParameters.Light;
        }
        else
        {
            light = this.lightFactory.GetInstance(
                ColorStrengthParameters.TargetSpectrumFormat.ValuesCount,
                colorStrengthParameters.Light.StdObserver,
                colorStrengthParameters.Light.StdIlluminant,
                colorStrengthParameters.Light.BandpassCorrected);
        }

        // The counts are checked again after conversion. If the conversion or the light factory
        // did not produce the target count, the calculation stops with an ApplicationException
        // instead of indexing mismatched arrays.
        if (std.Count != ColorStrengthParameters.TargetSpectrumFormat.ValuesCount ||
            sample.Count != ColorStrengthParameters.TargetSpectrumFormat.ValuesCount ||
            whiteBase.Count != ColorStrengthParameters.TargetSpectrumFormat.ValuesCount ||
            light.Format != ColorStrengthParameters.TargetSpectrumFormat.ValuesCount)
        {
            throw new ApplicationException("Spectral Data for Strength Calculation is not valid");
        }

        return new ColorStrengthParameters(
            std,
            sample,
            whiteBase,
            colorStrengthParameters.TargetColorDepthLevel,
            colorStrengthParameters.SampleKind,
            colorStrengthParameters.DoSaundersonCorrection,
            colorStrengthParameters.UserWavelength,
            light,
            colorStrengthParameters.StdConcentration,
            colorStrengthParameters.StdThickness,
            colorStrengthParameters.SampleConcentration,
            colorStrengthParameters.SampleThickness);
    }

    /// <summary>
    /// Compares standard and sample at the single wavelength where the standard reflects least.
    /// Both strength values are taken at that same index, so the ratio compares them at one
    /// wavelength.
    /// </summary>
    private IColorStrengthResult RelativeStrengthSwl(IColorStrengthParameters parameters)
    {
        // The index comes from the standard only. For a standard of [0.50, 0.20, 0.20, 0.70] it is
        // 1, and the sample is read at index 1 as well.
        int indexlambdaMax = GetIndexOfLambdaMax(parameters.StdSpectrum);

        double swlStd = this.StrengthSwl(
            parameters.StdSpectrum,
            parameters.SampleKind,
            parameters.DoSaundersonCorrection,
            indexlambdaMax);

        double swlSample = this.StrengthSwl(
            parameters.SampleSpectrum,
            parameters.SampleKind,
            parameters.DoSaundersonCorrection,
            indexlambdaMax);

        // A ratio above 1 means the sample's strength value at that wavelength is higher than the
        // standard's. If either spectrum is empty, StrengthSwl returns NaN, so the ratio is NaN.
        double swl = swlSample / swlStd;

        // Maps the index back to its wavelength on the target format's grid, so the result reports
        // a wavelength rather than an array position.
        int lambdaMax = SpectrumHelper.GetXAt(ColorStrengthParameters.TargetSpectrumFormat, indexlambdaMax);
        return GetColorStrengthResult(parameters, ColorStrengthMethodEnum.ColorStrengthLambdaMaxSwl, swl, lambdaMax, colorDepthLevel: null);
    }

    /// <summary>
    /// Returns the position of the lowest reflectance. Because the comparison is strict, the first
    /// of several equal minima wins, and an empty input yields 0.
    /// </summary>
    private static int GetIndexOfLambdaMax(IReadOnlyCollection<double> reflectionValues)
    {
        if (reflectionValues.Count == 0)
        {
            return 0;
        }

        int lambdaMaxIndex = 0;
        double minR = double.MaxValue;

        int index = 0;
        foreach (double r in reflectionValues)
        {
            if (r < minR)
            {
                lambdaMaxIndex = index;
                minR = r;
            }

            index++;
        }

        return lambdaMaxIndex;
    }

    /// <summary>
    /// Transforms the whole spectrum and then reads one entry. indexlambdaMax must therefore be a
    /// valid index of the transformed list.
    /// </summary>
    private double StrengthSwl(
        ReadOnlyColibriSpectrum reflectionValues,
        SeSampleKind sampleKind,
        bool doSaundersonCorrection,
        int indexlambdaMax)
    {
        if (reflectionValues.Count == 0)
        {
            return double.NaN;
        }

        IReadOnlyList<double> kdsValues = this.kdsTransform.RtoKdS(reflectionValues, sampleKind, doSaundersonCorrection);
        return kdsValues[indexlambdaMax];
    }

    /// <summary>
    /// Forwards the already normalized spectra and settings to the public overload.
    /// </summary>
    private IColorStrengthResult RelativeStrengthSum(IColorStrengthParameters parameters)
    {
        return RelativeStrengthSum(parameters.StdSpectrum, parameters.SampleSpectrum, parameters.WhiteBaseSpectrum, parameters.SampleKind, parameters.DoSaundersonCorrection);
    }

    /// <inheritdoc />
    public IColorStrengthResult RelativeStrengthSum(
            ReadOnlyColibriSpectrum stdSpectrum,
            ReadOnlyColibriSpectrum sampleSpectrum,
            ReadOnlyColibriSpectrum whitebaseSpectrum,
            SeSampleKind sampleKind,
            bool doSaundersonCorrection)
    {
        // Each value is the mean strength across all wavelengths, so the ratio compares average
        // strength over the spectrum rather than at one point.
        double stdTotalStrength = StrengthSum(stdSpectrum, sampleKind, doSaundersonCorrection);
        double sampleTotalStrength = StrengthSum(sampleSpectrum, sampleKind, doSaundersonCorrection);

        double ratio = sampleTotalStrength / stdTotalStrength;
        // The correction factor is passed explicitly as 1/ratio. For example, means of 0.4
        // (standard) and 0.5 (sample) give ratio 1.25, colorStrength 125 and correction factor
        // 0.8.
        return GetColorStrengthResult(
            ColorStrengthMethodEnum.ColorStrengthLambdaMaxSwl,
             ratio,
             1 / ratio,
             whitebaseSpectrum,
             sampleSpectrum,
             sampleKind,
             doSaundersonCorrection,
             wavelength: null,
             colorDepthLevel: null);
    }

    /// <summary>
    /// Sums the per-wavelength strengths and divides by the input spectrum's point count. An empty
    /// spectrum gives 0/0, which is NaN.
    /// </summary>
    private double StrengthSum(ReadOnlyColibriSpectrum values, SeSampleKind sampleKind, bool doSaundersonCorrection)
    {
        IReadOnlyList<double> valuesStrength = this.kdsTransform.SpectrumToColorStrength(values, sampleKind, doSaundersonCorrection);

        double strengthSum = 0;
        foreach (double valueStrength in valuesStrength)
        {
            strengthSum += valueStrength;
        }

        return strengthSum / values.Count;
    }

    /// <summary>
    /// Weights each wavelength's strength by a light built here for D65 and the 10-degree observer,
    /// whatever illuminant and observer the parameters carry. Only the bandpass state is taken from
    /// the parameters.
    /// </summary>
    private IColorStrengthResult RelativeStrengthWsum(IColorStrengthParameters parameters)
    {
        // Uses the static LightFactory with the standard's point count, so the light's format
        // matches the spectra that StrengthWsum checks against it.
        ILight light = LightFactory.GetInstance(
            parameters.StdSpectrum.Count,
            StdObserver.TenDegree,
            StdIlluminant.D65,
            parameters.Light.BandpassCorrected);

        double stdValue = StrengthWsum(light, parameters.StdSpectrum, parameters.SampleKind, parameters.DoSaundersonCorrection);
        double sampleValue = StrengthWsum(light, parameters.SampleSpectrum, parameters.SampleKind, parameters.DoSaundersonCorrection);
        double ratio = sampleValue / stdValue;

        return GetColorStrengthResult(parameters, ColorStrengthMethodEnum.ColorStrengthLambdaMaxSwl, ratio, wavelength: null, colorDepthLevel: null);
    }

    private double StrengthWsum(ILight light, ReadOnlyColibriSpectrum values, SeSampleKind sampleKind, bool doSaundersonCorrection)
    {
        // Every rejected input returns NaN instead of throwing. If the target format has neither
        // 16 nor 31 points, both values are NaN and so is the ratio.
        if (values.Count == 0)
        {
            return double.NaN;
        }

        // Zur Strengthberechnung werden nur 20nm oder 10nm genutzt.
        if (values.Count != 16 && values.Count != 31)
        {
            return double.NaN;
        }

        // A light with a different point count would misalign the weighting tables, so this case
        // also yields NaN.
        if (light.Format != values.Count)
        {
            return double.NaN;
        }

        double strength = 0.0;
        // Each wavelength's strength is multiplied by the sum of the light's three Xyz weighting
        // rows at that index. The total is then averaged over the point count.
        IReadOnlyList<double> strengthPerWavelength = this.kdsTransform.SpectrumToColorStrength(values, sampleKind, doSaundersonCorrection);
        for (int i = 0; i < values.Count; i++)
        {
            strength += strengthPerWavelength[i] * light.Xyz[0][i];
            strength += strengthPerWavelength[i] * light.Xyz[1][i];
            strength += strengthPerWavelength[i] * light.Xyz[2][i];
        }

        return strength / values.Count;
    }

    /// <summary>
    /// Compares standard and sample after both are referred to a color depth level. A level is
    /// accepted only for sample kinds from R to ST in enum order, and only for code 0 or one of the
    /// five listed levels; any other input returns an empty result.
    /// </summary>
    private IColorStrengthResult StrengthFati(IColorStrengthParameters parameters, bool adjustToAbsoluteDepth = false)
    {
        // The level is a local copy that is passed by reference below. A level chosen
        // automatically inside AdjustToColorDepthLevel therefore reaches the result returned on
        // the next line.
        IColorDepthLevel colorDepth = parameters.TargetColorDepthLevel;

        // Die Farbfeldstärke ist nur für bestimmte Probenarten definiert.
        if (parameters.SampleKind >= SeSampleKind.R && parameters.SampleKind <= SeSampleKind.ST)
        {
            // Farbfeldstärke ist nur folgenden Farbtiefestufen definiert
            if (colorDepth.Code == 0 ||
                colorDepth.Code == ColorDepthLevel._1.Code ||
                colorDepth.Code == ColorDepthLevel._3.Code ||
                colorDepth.Code == ColorDepthLevel._9.Code ||
                colorDepth.Code == ColorDepthLevel._25.Code ||
                colorDepth.Code == ColorDepthLevel._200.Code)
            {
                // adjustToAbsoluteDepth is true only for the FatiAbsolute method; in that case the
                // standard's value does not enter the ratio.
                double strengthFati = this.AdjustToColorDepthLevel(
                    parameters.Light,
                    parameters.WhiteBaseSpectrum,
                    parameters.StdSpectrum,
                    parameters.SampleSpectrum,
                    parameters.SampleKind,
                    ref colorDepth,
                    parameters.DoSaundersonCorrection,
                    adjustToAbsoluteDepth,
                    parameters.Light.BandpassCorrected);

                return GetColorStrengthResult(parameters, ColorStrengthMethodEnum.ColorStrengthColorDepth, strengthFati, null, colorDepth);
            }
        }

        // Sample kinds or levels outside the accepted sets are not an error here; the caller
        // receives an empty result tagged with the color depth method.
        ColorStrengthResult empty = ColorStrengthResult.Empty(ColorStrengthMethodEnum.ColorStrengthColorDepth);
        return empty;
    }

    /// <summary>
    /// Picks a level automatically when colorDepth is not one of the five fixed levels, such as a
    /// level with code 0. It then divides the c_ST values of standard and sample, both computed at
    /// that level, and writes the chosen level back through the ref parameter.
    /// </summary>
    private double AdjustToColorDepthLevel(
        ILight light,
        ReadOnlyColibriSpectrum whiteSpectrum,
        ReadOnlyColibriSpectrum stdSpectrum,
        ReadOnlyColibriSpectrum sampleSpectrum,
        SeSampleKind sampleKind,
        ref IColorDepthLevel colorDepth,
        bool doSaundersonCorrection,
        bool adjustToAbsoluteDepth,
        BandpassCorrectedState bandpassCorrected)
    {
        int wavelengthCount = stdSpectrum.Count;
        double[] xyzStd = new double[3];
        // This copy is used only for the level search below. The c_ST calls further down receive
        // the original standard spectrum.
        double[] stdSpectrumCopy = new double[wavelengthCount];

        if (colorDepth != ColorDepthLevel._1 &&
            colorDepth != ColorDepthLevel._3 &&
            colorDepth != ColorDepthLevel._9 &&
            colorDepth != ColorDepthLevel._25 &&
            colorDepth != ColorDepthLevel._200)
        {
            bool glossIncluded = stdSpectrum.IsGlossIncluded;
            for (int i = 0; i < wavelengthCount; i++)
            {
                // When the standard includes gloss, 0.04 is subtracted from every value before XYZ
                // is computed for the level search. For example, a value of 0.30 becomes 0.26.
                stdSpectrumCopy[i] = stdSpectrum[i] - (glossIncluded ? 0.04 : 0.0);
            }

            // The starting difference is large, so the first level with a smaller absolute Bwert
            // takes over. If no level beats it, for example because every value is NaN, level _1
            // set on the next line remains.
            double minDif = 100000;
            colorDepth = ColorDepthLevel._1;

            Farbe.CIE_XYZ(stdSpectrumCopy, light, xyzStd);
            // The loop visits the five levels in the order 1, 3, 9, 25, 200. The strict comparison
            // keeps the earlier level on a tie, and the default branch is never reached for i from
            // 0 to 4.
            for (int i = 0; i < 5; i++)
            {
                IColorDepthLevel depth;
                switch (i)
                {
                    case 0:
                        depth = ColorDepthLevel._1;
                        break;
                    case 1:
                        depth = ColorDepthLevel._3;
                        break;
                    case 2:
                        depth = ColorDepthLevel._9;
                        break;
                    case 3:
                        depth = ColorDepthLevel._25;
                        break;
                    case 4:
                        depth = ColorDepthLevel._200;
                        break;
                    default:
                        depth = ColorDepthLevel._9;
                        break;
                }

                // The observer enum is passed as its underlying integer value.
                double diff = Math.Abs(Farbe.Bwert(xyzStd, depth, (int)light.StdObserver));
                if (diff < minDif)
                {
                    minDif = diff;
                    colorDepth = depth;
                }
            }
        }

        StdIlluminantObserver stdIlluminantObserver = StdIlluminantObserver.TryFromIllAndObs(light.StdIlluminant, light.StdObserver);
        // The standard and the sample are evaluated with the same illuminant-observer pair, white
        // spectrum, sample kind and level, so the ratio depends only on their spectra.
        double stdFati = this.colorDepthCalculator.c_ST(
            stdIlluminantObserver,
            whiteSpectrum,
            stdSpectrum,
            out _,
            sampleKind,
            colorDepth,
            doSaundersonCorrection,
            bandpassCorrected);

        double sampleFati = this.colorDepthCalculator.c_ST(
            stdIlluminantObserver,
            whiteSpectrum,
            sampleSpectrum,
            out _,
            sampleKind,
            colorDepth,
            doSaundersonCorrection,
            bandpassCorrected);

        if (adjustToAbsoluteDepth)
        {
            // The absolute variant ignores the standard. A sampleFati of 0.8 gives 1.25. In the
            // relative case, a stdFati of 1.0 with the same sample also gives 1.25.
            return 1 / sampleFati;
        }

        return stdFati / sampleFati;
    }

    private IColorStrengthResult StrengthRalletec(IColorStrengthParameters parameters)
    {
        ReadOnlyColibriSpectrum stdSpectrum = parameters.StdSpectrum;
        // RALLETEC always starts from AUTO and uses the level nearest to the std; the target level in
        // the parameters is not used.
        IColorDepthLevel colorDepth = this.GetNearestColorDepthStandard(parameters.Light, stdSpectrum);
        ReadOnlyColibriSpectrum whiteSpectrum = parameters.WhiteBaseSpectrum;
        StdIlluminantObserver stdIlluminantObserver = StdIlluminantObserver.TryFromIllAndObs(parameters.Light.StdIlluminant, parameters.Light.StdObserver);

        double fatiStd = this.colorDepthCalculator.CorrFati(stdIlluminantObserver, whiteSpectrum, stdSpectrum, out _, colorDepth, parameters.SampleKind, parameters.DoSaundersonCorrection, parameters.Light.BandpassCorrected);
        double farbstarke = this.colorDepthCalculator.CorrFati(stdIlluminantObserver, whiteSpectrum, parameters.SampleSpectrum, out ReadOnlyColibriSpectrum uCorr, colorDepth, parameters.SampleKind, parameters.DoSaundersonCorrection, parameters.Light.BandpassCorrected);

        // The standard's CorrFati value is divided by the sample's, so a smaller sample value
        // gives a ratio above 1.
        double ratio = fatiStd / farbstarke;
        // The result is first built the usual way, then copied with its spectrum replaced by
        // uCorr, the spectrum CorrFati returned for the sample. All other fields stay as
        // GetColorStrengthResult produced them, including a null color depth level.
        var defaultResult = this.GetColorStrengthResult(parameters, ColorStrengthMethodEnum.ColorStrengthRalletec, ratio, wavelength: null, colorDepthLevel: null);
        return new ColorStrengthResult(defaultResult.Method, uCorr, defaultResult.ColorStrength, defaultResult.DeltaColorStrength, defaultResult.ColorCorrectionFactor, defaultResult.WhiteBaseStrength, defaultResult.DeltaWhiteBaseStrength, defaultResult.Wavelength, defaultResult.WhiteBaseCorrectionFactor, defaultResult.ColorDepthLevel);
    }

    /// <summary>
    /// Compares how far the standard and the sample rise above the white base in strength, weighted
    /// per wavelength by the light's summed Xyz rows. Only wavelengths where the difference is
    /// positive count.
    /// </summary>
    private IColorStrengthResult StrengthIso787_26(IColorStrengthParameters parameters)
    {
        // The sample-kind check relies on the enum's order, so every kind between R and ST
        // inclusive is accepted.
        if (parameters.SampleKind < SeSampleKind.R || parameters.SampleKind > SeSampleKind.ST)
        {
            throw new InvalidOperationException($"Unsupported sample: {parameters.SampleKind}");
        }

        // The array has room for 40 entries. The loops run to Light.Format, which
        // PreCalculateParameters has set to the target point count.
        double[] weight = new double[40];
        int i;
        double[][] xQuer = parameters.Light.Xyz;
        int format = parameters.Light.Format;
        for (i = 0; i < format; i++)
        {
            weight[i] = xQuer[0][i] + xQuer[1][i] + xQuer[2][i];
        }

        ReadOnlyColibriSpectrum bK = this.kdsTransform.RtoKdS(parameters.WhiteBaseSpectrum, parameters.SampleKind, parameters.DoSaundersonCorrection);

        ReadOnlyColibriSpectrum rStd = this.kdsTransform.RtoKdS(parameters.StdSpectrum, parameters.SampleKind, parameters.DoSaundersonCorrection);

        ReadOnlyColibriSpectrum rProbe = this.kdsTransform.RtoKdS(parameters.SampleSpectrum, parameters.SampleKind, parameters.DoSaundersonCorrection);

        double deltaXqStd = 0.0;
        double deltaXqProbe = 0.0;

        // Works on a copy of the standard's strength values so that subtracting the white base
        // leaves rStd unchanged.
        double[] deltaKsr = [.. new ReadOnlyColibriSpectrum(rStd)];
        for (i = 0; i < format; i++)
        {
            deltaKsr[i] -= bK[i];
            // Wavelengths where the standard is not above the white base add nothing, so regions
            // weaker than the white base cannot pull the sum down.
            if (deltaKsr[i] <= 0)
            {
                continue;
            }

            deltaXqStd += deltaKsr[i] * weight[i];
        }

        // The sample is treated exactly like the standard above, against the same white base and
        // weights.
        double[] deltaKsrProbe = [.. new ReadOnlyColibriSpectrum(rProbe)];
        for (i = 0; i < format; i++)
        {
            deltaKsrProbe[i] -= bK[i];
            if (deltaKsrProbe[i] <= 0)
            {
                continue;
            }

            deltaXqProbe += deltaKsrProbe[i] * weight[i];
        }

        // If either weighted sum is 0 or less, the ratio falls back to 1.0. Otherwise, sums of 3.0
        // (sample) and 2.0 (standard) give 1.5.
        double ratio = (deltaXqProbe > 0 && deltaXqStd > 0) ? (deltaXqProbe / deltaXqStd) : 1.0;

        return this.GetColorStrengthResult(parameters, ColorStrengthMethodEnum.ColorStrengthDin, ratio, wavelength: null, colorDepthLevel: null);
    }

    /// <summary>
    /// Computes the ratio from the dosing data alone. The spectra are used only to build the
    /// corrected white-base spectrum in the result.
    /// </summary>
    private IColorStrengthResult StrengthConcentrationThickness(IColorStrengthParameters parameters)
    {
        double sConc = parameters.StdConcentration;
        double aConc = parameters.SampleConcentration;
        // If either concentration is within 1e-6 of zero, both are replaced by 1, so concentration
        // drops out of the ratio instead of dividing by zero. The thickness check below works the
        // same way.
        if (Math.Abs(sConc) < 1e-06 || Math.Abs(aConc) < 1e-06)
        {
            sConc = 1;
            aConc = 1;
        }

        double sThick = parameters.StdThickness;
        double aThick = parameters.SampleThickness;
        if (Math.Abs(sThick) < 1e-06 || Math.Abs(aThick) < 1e-06)
        {
            sThick = 1;
            aThick = 1;
        }

        // The ratio is (std concentration × std thickness) / (sample concentration × sample
        // thickness). For example, 2 × 1 / (1 × 1) = 2.
        double ratio = sConc * sThick;
        ratio /= aConc * aThick;

        // The strength is NaN, so the percentage fields of the result are NaN. Only the correction
        // factor carries the ratio, and it alone scales the corrected white-base spectrum.
        return this.GetColorStrengthResult(parameters, ColorStrengthMethodEnum.ColorStrengthConcentrationThickness, double.NaN, ratio, wavelength: null, colorDepthLevel: null);
    }

    private IColorStrengthResult StrengthX(IColorStrengthParameters parameters)
    {
        var strenght = this.Strengths(
            parameters.Light,
            parameters.WhiteBaseSpectrum,
            parameters.StdSpectrum,
            parameters.SampleSpectrum,
            parameters.SampleKind,
            parameters.DoSaundersonCorrection,
            parameters.UserWavelength,
            parameters.Light.BandpassCorrected);

        // Index 2 of the Strengths array holds the sample-to-standard ratio derived from the X
        // tristimulus value.
        var s = strenght[2];

        return this.GetColorStrengthResult(parameters, ColorStrengthMethodEnum.ColorStrengthX, s, wavelength: null, colorDepthLevel: null);
    }

    private IColorStrengthResult StrengthY(IColorStrengthParameters parameters)
    {
        var strength = this.Strengths(
            parameters.Light,
            parameters.WhiteBaseSpectrum,
            parameters.StdSpectrum,
            parameters.SampleSpectrum,
            parameters.SampleKind,
            parameters.DoSaundersonCorrection,
            parameters.UserWavelength,
            parameters.Light.BandpassCorrected);

        // Index 3 of the Strengths array holds the ratio derived from the Y tristimulus value.
        var s = strength[3];

        return this.GetColorStrengthResult(parameters, ColorStrengthMethodEnum.ColorStrengthY, s, wavelength: null, colorDepthLevel: null);
    }

    private IColorStrengthResult StrengthZ(IColorStrengthParameters parameters)
    {
        var strength = this.Strengths(
            parameters.Light,
            parameters.WhiteBaseSpectrum,
            parameters.StdSpectrum,
            parameters.SampleSpectrum,
            parameters.SampleKind,
            parameters.DoSaundersonCorrection,
            parameters.UserWavelength,
            parameters.Light.BandpassCorrected);

        // Index 4 of the Strengths array holds the ratio derived from the Z tristimulus value.
        var s = strength[4];

        return this.GetColorStrengthResult(parameters, ColorStrengthMethodEnum.ColorStrengthZ, s, wavelength: null, colorDepthLevel: null);
    }

    private IColorStrengthResult StrengthUserWavelength(IColorStrengthParameters parameters)
    {
        double[] strengths = this.Strengths(
            parameters.Light,
            parameters.WhiteBaseSpectrum,
            parameters.StdSpectrum,
            parameters.SampleSpectrum,
            parameters.SampleKind,
            parameters.DoSaundersonCorrection,
            parameters.UserWavelength,
            parameters.Light.BandpassCorrected);

        // Index 1 holds the ratio at the user's wavelength, or 0.0 when that wavelength falls
        // outside the spectrum's grid.
        double strength = strengths[1];

        return this.GetColorStrengthResult(
            parameters,
            ColorStrengthMethodEnum.ColorStrengthUserSwl,
            strength,
            parameters.UserWavelength,
            colorDepthLevel: null);
    }

    /// <summary>
    /// Returns six values: [0] is the ratio at the standard's strongest wavelength above white, [1]
    /// the ratio at the user wavelength, [2] to [4] the X, Y and Z based ratios, and [5] the
    /// wavelength of [0] in nm. The point count comes from the standard, and the white and sample
    /// spectra are indexed with it.
    /// </summary>
    private double[] Strengths(
        ILight light,
        ReadOnlyColibriSpectrum whiteSpectrum,
        ReadOnlyColibriSpectrum standSpectrum,
        ReadOnlyColibriSpectrum samplSpectrum,
        SeSampleKind sampleKind,
        bool doSaunderson,
        int userWavelength,
        BandpassCorrectedState bandpassCorrected)
    {
        int wavelengthCount = standSpectrum.Count;
        IReadOnlyList<double> whiteStrengths = this.kdsTransform.SpectrumToColorStrength(whiteSpectrum, sampleKind, doSaunderson);
        IReadOnlyList<double> stdStrengths = this.kdsTransform.SpectrumToColorStrength(standSpectrum, sampleKind, doSaunderson);
        IReadOnlyList<double> sampleStrengths = this.kdsTransform.SpectrumToColorStrength(samplSpectrum, sampleKind, doSaunderson);
        var colorCoord = ColorCoordinateCalculator.ColorCoordFromSpectrum(standSpectrum, light, bandpassCorrected);
        var sampleColorCoord = ColorCoordinateCalculator.ColorCoordFromSpectrum(samplSpectrum, light, bandpassCorrected);

        bool gloss0 = true;
        for (int i = 0; i < wavelengthCount; i++)
        {
            // The white base counts as ideal only if every value equals 1 within double.Epsilon. A
            // single value that differs keeps the transformed white strengths.
            if (Math.Abs(whiteSpectrum[i] - 1) > double.Epsilon)
            {
                gloss0 = false;
                break;
            }
        }

        if (gloss0)
        {
            // For an ideal white base, the white strengths become all zeros, so the ratios below
            // use the raw standard and sample strengths.
            whiteStrengths = Constants.CreateDefaultReadOnlyColibriSpectrum(0, whiteStrengths.Count);
        }

        double relMaxStrength = 0.0;
        int maxStrengthIndex = -1;
        for (int i = 0; i < wavelengthCount; i++)
        {
            // Because relMaxStrength starts at 0 and the comparison is strict, only wavelengths
            // where the standard exceeds the white are candidates. If there are none, the index
            // stays -1.
            if (relMaxStrength < stdStrengths[i] - whiteStrengths[i])
            {
                relMaxStrength = stdStrengths[i] - whiteStrengths[i];
                maxStrengthIndex = i;
            }
        }

        double[] strengths = new double[6];
        if (maxStrengthIndex >= 0)
        {
            // The ratio of the sample's and the standard's excess over white. A standard of 0.9, a
            // white of 0.1 and a sample of 1.0 give 0.9 / 0.8 = 1.125.
            strengths[0] = (sampleStrengths[maxStrengthIndex] - whiteStrengths[maxStrengthIndex]) / (stdStrengths[maxStrengthIndex] - whiteStrengths[maxStrengthIndex]);

            // Only 16-, 31- and 36-point grids map an index to nm. For example, index 5 on 16
            // points gives 5 × 20 + 400 = 500, and index 5 on 36 points gives 430. Other counts
            // leave [5] at 0.
            switch (wavelengthCount)
            {
                // @formatter:off
                case 16: strengths[5] = (maxStrengthIndex * 20.0) + 400.0; break;
                case 31: strengths[5] = (maxStrengthIndex * 10.0) + 400.0; break;
                case 36: strengths[5] = (maxStrengthIndex * 10.0) + 380.0; break;
                default: break;
            }
            // @formatter:on
        }
        else
        {
            strengths[0] = 0.0;
            strengths[5] = 0.0;
        }

        int userWavelengthIndex = -1;
        // The reverse mapping from nm to index, truncated toward zero by the int cast. For
        // example, 530 nm on 31 points gives (530 − 400) / 10 = 13. Other point counts keep the
        // index at -1, so [1] becomes 0.0.
        switch (wavelengthCount)
        {
            // @formatter:off
            case 16: userWavelengthIndex = (int)((userWavelength - 400.0) / 20); break;
            case 31: userWavelengthIndex = (int)((userWavelength - 400.0) / 10); break;
            case 36: userWavelengthIndex = (int)((userWavelength - 380.0) / 10); break;
            default: break;
            // @formatter:on
        }

        if (userWavelengthIndex >= 0 && userWavelengthIndex < wavelengthCount)
        {
            strengths[1] = (sampleStrengths[userWavelengthIndex] - whiteStrengths[userWavelengthIndex]) / (stdStrengths[userWavelengthIndex] - whiteStrengths[userWavelengthIndex]);
        }
        else
        {
            strengths[1] = 0.0;
        }

        // The tristimulus values are divided by 100 and fed to the transform as a three-point
        // reflectance spectrum, with kind R and no Saunderson correction. Each X, Y or Z gets its
        // own strength value, independent of the sample kind chosen for the spectra.
        ReadOnlyColibriSpectrum rValueSampleKsr = this.kdsTransform.SpectrumToColorStrength(
            new ReadOnlyColibriSpectrum([sampleColorCoord.X / 100.0, sampleColorCoord.Y / 100.0, sampleColorCoord.Z / 100.0], SpecularType.Wildcard),
            SeSampleKind.R,
            doSaundersonCorrection: false);
        ReadOnlyColibriSpectrum rValueStdKsr = this.kdsTransform.SpectrumToColorStrength(
            new ReadOnlyColibriSpectrum([colorCoord.X / 100.0, colorCoord.Y / 100.0, colorCoord.Z / 100.0], SpecularType.Wildcard),
            SeSampleKind.R,
            doSaundersonCorrection: false);

        // Each tristimulus strength of the sample is divided by the matching one of the standard,
        // all computed under the same light and bandpass state.
        strengths[2] = rValueSampleKsr[0] / rValueStdKsr[0];
        strengths[3] = rValueSampleKsr[1] / rValueStdKsr[1];
        strengths[4] = rValueSampleKsr[2] / rValueStdKsr[2];
        return strengths;
    }

    /// <summary>
    /// Always starts from the AUTO level and returns the level that
    /// ColorimetryEngine.NearestColorDepthStandard reports. The value written back through the ref
    /// argument is not used.
    /// </summary>
    public IColorDepthLevel GetNearestColorDepthStandard(ILight light, ReadOnlyColibriSpectrum stdSpectrum)
    {
        IColorDepthLevel colorDepthLevel = ColorDepthLevel.AUTO;

        var retVal = ColorimetryEngine.NearestColorDepthStandard(
            light,
            stdSpectrum,
            ref colorDepthLevel);

        return retVal;
    }

    /// <summary>
    /// Gibt ein Ergebnisobjekt mit berechneten Werten für die Farbstärke zurück.
    /// </summary>
    /// <param name="parameters">Parameter für Farbstärkeberechnungen.</param>
    /// <param name="colorStrengthMethod">Methode nach der die Farbstärke berechnet wird.</param>
    /// <param name="strength">Farbstärkewert.</param>
    /// <param name="wavelength">Wellenlängenwert.</param>
    /// <param name="colorDepthLevel">Farbtiefestufe.</param>
    /// <returns>Ergebnisobjekt mit berechneten Werten für die Farbstärke.</returns>
    private IColorStrengthResult GetColorStrengthResult(IColorStrengthParameters parameters, ColorStrengthMethodEnum colorStrengthMethod, double strength, int? wavelength, IColorDepthLevel colorDepthLevel)
    {
        // The correction factor defaults to the reciprocal of the strength. For example, 1.25
        // gives 0.8, and a strength of 0 gives positive infinity.
        return this.GetColorStrengthResult(parameters, colorStrengthMethod, strength, 1 / strength, wavelength, colorDepthLevel);
    }

    /// <summary>
    /// Gibt ein Ergebnisobjekt mit berechneten Werten für die Farbstärke zurück.
    /// </summary>
    /// <param name="parameters">Parameter für Farbstärkeberechnungen.</param>
    /// <param name="colorStrengthMethod">Methode nach der die Farbstärke berechnet wird.</param>
    /// <param name="strength">Farbstärkewert.</param>
    /// <param name="correctionFactor">Farbkorrekturfaktor.</param>
    /// <param name="wavelength">Wellenlängenwert.</param>
    /// <param name="colorDepthLevel">Farbtiefestufe.</param>
    /// <returns>Ergebnisobjekt mit berechneten Werten für die Farbstärke.</returns>
    private IColorStrengthResult GetColorStrengthResult(IColorStrengthParameters parameters, ColorStrengthMethodEnum colorStrengthMethod, double strength, double correctionFactor, int? wavelength, IColorDepthLevel colorDepthLevel)
    {
        // Takes the white base, sample, sample kind and Saunderson setting from the parameters, so
        // the corrected spectrum is built from the normalized data.
        return this.GetColorStrengthResult(
             colorStrengthMethod,
             strength,
             correctionFactor,
             parameters.WhiteBaseSpectrum,
             parameters.SampleSpectrum,
             parameters.SampleKind,
             parameters.DoSaundersonCorrection,
             wavelength: wavelength,
             colorDepthLevel);
    }

    /// <summary>
    /// Gibt ein Ergebnisobjekt mit berechneten Werten für die Farbstärke zurück.
    /// </summary>
    /// <param name="colorStrengthMethod">Methode nach der die Farbstärke berechnet wird.</param>
    /// <param name="strength">Farbstärkewert.</param>
    /// <param name="correctionFactor">Farbkorrekturfaktor.</param>
    /// <param name="whitebaseSpectrum">Spektralwerte der Whitebase-Probe.</param>
    /// <param name="sampleSpectrum">Spektralwerte der Probe.</param>
    /// <param name="sampleKind">Art der Probe.</param>
    /// <param name="doSaundersonCorrection">Wahr, wenn die Saunderson-Korrektur angewendet werden soll.</param>
    /// <param name="wavelength">Wellenlängenwert.</param>
    /// <param name="colorDepthLevel">Farbtiefestufe.</param>
    /// <returns>Ergebnisobjekt mit berechneten Werten für die Farbstärke.</returns>
    private IColorStrengthResult GetColorStrengthResult(ColorStrengthMethodEnum colorStrengthMethod, double strength, double correctionFactor, ReadOnlyColibriSpectrum whitebaseSpectrum, ReadOnlyColibriSpectrum sampleSpectrum, SeSampleKind sampleKind, bool doSaundersonCorrection, int? wavelength, IColorDepthLevel colorDepthLevel)
    {
        // @formatter:off
        double colorStrength              = 100.0                                                * strength;
        // With strength 1.25: colorStrength 125, deltaColorStrength 25, whiteBaseStrength 80,
        // deltaWhiteBaseStrength −20, and whiteBaseCorrectionFactor 1.25. A NaN strength makes all
        // of these NaN.
        double colorCorrectionFactor      = correctionFactor;
        double deltaColorStrength         = colorStrength                                         - 100.0;
        double whiteBaseStrength          = 100.0                                                / strength;
        double whiteBaseCorrectionFactor  = strength;
        double deltaWhiteBaseStrength     = whiteBaseStrength                                     - 100.0;

        // Both spectra are transformed with the same sample kind and Saunderson setting, so their
        // strength values can be subtracted index by index.
        ReadOnlyColibriSpectrum whiteBaseKs = this.kdsTransform.SpectrumToColorStrength(whitebaseSpectrum, sampleKind, doSaundersonCorrection);
        ReadOnlyColibriSpectrum sampleKs    = this.kdsTransform.SpectrumToColorStrength(sampleSpectrum, sampleKind, doSaundersonCorrection);

        double[] samps                      = [.. new ReadOnlyColibriSpectrum(sampleKs)];
        double[] ks                         = [.. new ReadOnlyColibriSpectrum(whiteBaseKs)];
        // The loop runs over TargetSpectrumFormat's count, so both transformed spectra are
        // expected to have at least that many points.
        for (int i = 0; i < ColorStrengthParameters.TargetSpectrumFormat.ValuesCount; i++)
        {
            // farbstärke
            samps[i]                        -= whiteBaseKs[i];
            // Where the sample is above the white, its excess is scaled by the correction factor.
            // A white of 0.1, a sample of 0.6 and a factor of 0.8 give 0.1 + 0.8 × 0.5 = 0.5.
            // Elsewhere white plus the negative difference equals the sample's own value.
            if (samps[i] > 0)
            {
                ks[i]                       += colorCorrectionFactor * samps[i];
            }
            else
            {
                ks[i]                       += samps[i];
            }
        }

        // The combined strength values are turned back into a spectrum, keeping the sample's
        // specular type and correction flags.
        ReadOnlyColibriSpectrum whiteBase   = this.kdsTransform.ColorStrengthToSpectrum(new ReadOnlyColibriSpectrum(ks, sampleKs.SpecularType, sampleKs.IsStrengthCorrected, sampleKs.IsInstrumentCorrected), sampleKind, doSaundersonCorrection);
        // A missing wavelength is stored as -1 in the result.
        return new ColorStrengthResult(colorStrengthMethod, whiteBase, colorStrength, deltaColorStrength, colorCorrectionFactor, whiteBaseStrength, deltaWhiteBaseStrength, wavelength.GetValueOrDefault(-1), whiteBaseCorrectionFactor, colorDepthLevel);
        // @formatter:on
    }
}
