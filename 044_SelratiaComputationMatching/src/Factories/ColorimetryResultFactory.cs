/*
 * Turns a MatchingResult into a ColorimetryResult by comparing the measured color spectrum with
 * the fitted one under each configured light. The first light is the reference. LabCh coordinates
 * are computed under every light, and the reference pair feeds the single-value differences such
 * as DeltaELabCh, DeltaE94, DeltaE00, DeltaEFmc2 and DeltaEHunter. The other lights feed the
 * per-light CMC, metamerism and inconstancy arrays. Measured spectra are evaluated with the
 * reference bandpass state and fitted spectra with the predicted one, and offsets from IHasOffset
 * produce a separate offset-corrected delta E.
 */
using BandpassCorrectedState = Selratia.Spectrometer.Abstractions.Constants.BandpassCorrectedState;
using IColorimetryEngine = Selratia.Domain.Interfaces.Computation.IColorimetryEngine;
using IDeltaECmcCalculator = Selratia.Domain.Interfaces.Computation.IDeltaECmcCalculator;
using IDeltaE94Calculator = Selratia.Domain.Interfaces.Computation.IDeltaE94Calculator;
using Selratia.Computation.Matching.Domain;
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Compute.Abstractions.Enums;
using Selratia.Domain.Constants;
using Selratia.Domain.Converters;
using Selratia.Domain.DbEntities.JobAggregate.CalculationParametersBlob;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Framework.Architecture;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Computation.Matching.Factories;

public class ColorimetryResultFactory
{
    private readonly IColorCoordinateCalculator colorCoordinateCalculator;
    private readonly IColorDifferenceCalculator colorDifferenceCalculator;
    private readonly IColorimetryEngine colorimetryEngine;
    private readonly IDeltaECmcCalculator deltaECmcCalculator;
    private readonly IDeltaE94Calculator deltaE94Calculator;
    private readonly IDeltaE2000Calculator deltaE2000Calculator;
    private readonly IDeltaEFmc2Calculator deltaEFmc2Calculator;
    private readonly IStdIlluminantObserverMapper stdIlluminantObserverMapper;
    private readonly ILightFactory lightFactory;

    public ColorimetryResultFactory(IColorCoordinateCalculator colorCoordinateCalculator,
        IColorDifferenceCalculator colorDifferenceCalculator, IColorimetryEngine colorimetryEngine, IDeltaECmcCalculator deltaECmcCalculator,
        IDeltaE94Calculator deltaE94Calculator, IDeltaE2000Calculator deltaE2000Calculator, IDeltaEFmc2Calculator deltaEFmc2Calculator, IStdIlluminantObserverMapper stdIlluminantObserverMapper, ILightFactory lightFactory)
    {
        this.colorCoordinateCalculator = colorCoordinateCalculator;
        this.colorDifferenceCalculator = colorDifferenceCalculator;
        this.colorimetryEngine = colorimetryEngine;
        this.deltaECmcCalculator = deltaECmcCalculator;
        this.deltaE94Calculator = deltaE94Calculator;
        this.deltaE2000Calculator = deltaE2000Calculator;
        this.deltaEFmc2Calculator = deltaEFmc2Calculator;
        this.stdIlluminantObserverMapper = stdIlluminantObserverMapper;
        this.lightFactory = lightFactory;
    }

    /// <summary>
    /// At least one light is required, because lights.First() throws on an empty list. kL, kC and
    /// kH come from K1, K2 and K3; CMC receives only kL and kC, while CIE94 and CIEDE2000 receive
    /// all three.
    /// </summary>
    public ColorimetryResult Create(MatchingResult matchingResult, IReadOnlyCalculationParameters calculationParameters, IHasOffset offset, BandpassCorrectedState bandpassCorrectedStateReference, BandpassCorrectedState bandpassCorrectedStatePredicted)
    {
        var lights = calculationParameters.GetLights();
        var kL = calculationParameters.GetK1();
        var kC = calculationParameters.GetK2();
        var kH = calculationParameters.GetK3();
        var stdIlluminantObserver0 = lights.First().GetStdIlluminantObserver();
        var illuminantObserver = stdIlluminantObserverMapper.ToCompute(stdIlluminantObserver0);
        var stdIlluminantObservers = lights.Select(i => i.GetStdIlluminantObserver()).ToArray();
        var labChCoordinatesOverWhite = stdIlluminantObservers
            .Select(l => colorCoordinateCalculator.LabChFromSpectrum(matchingResult.ColorSpectrum, l.Illuminant, l.Observer, bandpassCorrectedStateReference)).ToArray();
        var labChCoordinatesOverWhiteFit = stdIlluminantObservers
            .Select(l => colorCoordinateCalculator.LabChFromSpectrum(matchingResult.ColorSpectrumFit, l.Illuminant, l.Observer, bandpassCorrectedStatePredicted)).ToArray();
        // Contrast is computed only when the match has an over-black fit, and only under the
        // reference light; otherwise ContrastFit below becomes 0.
        var labChContrastFit = matchingResult.HasOverBlackFit
            ? colorCoordinateCalculator.LabChFromSpectrum(matchingResult.ContrastSpectrumFit!, stdIlluminantObserver0.Illuminant, stdIlluminantObserver0.Observer, bandpassCorrectedStatePredicted)
            : null;
        var deltaELabCh = colorDifferenceCalculator.DeltaLabCH(labChCoordinatesOverWhite.First(), labChCoordinatesOverWhiteFit.First());
        // This gives one CMC value per light, pairing measured and fitted coordinates by index.
        // Both arrays were built from stdIlluminantObservers and have lights.Count entries, so
        // ElementAtOrDefault does not fall back to a default here.
        var deltaECmc = Enumerable.Range(0, lights.Count).Select(index =>
            deltaECmcCalculator.CalcCmc(labChCoordinatesOverWhite.ElementAtOrDefault(index), labChCoordinatesOverWhiteFit.ElementAtOrDefault(index), kL, kC).DeltaCMC).ToArray();
        // Separate light instances for the reference and predicted bandpass states let each
        // spectrum be integrated to XYZ with its own correction, under the reference illuminant
        // and observer.
        var light = lightFactory.GetInstance(matchingResult.ColorSpectrum.Length, stdIlluminantObserver0.Observer, stdIlluminantObserver0.Illuminant, bandpassCorrectedStateReference);
        var xyYxy = colorCoordinateCalculator.XYZxyFromSpectrum(matchingResult.ColorSpectrum, light);
        var lightPredicted = lightFactory.GetInstance(matchingResult.ColorSpectrum.Length, stdIlluminantObserver0.Observer, stdIlluminantObserver0.Illuminant, bandpassCorrectedStatePredicted);
        var xyYxyFit = colorCoordinateCalculator.XYZxyFromSpectrum(matchingResult.ColorSpectrumFit, lightPredicted);
        // The white point of the reference illuminant and observer is used to derive the relative
        // coordinates whose difference becomes DeltaEHunter.
        var whitePoint = colorCoordinateCalculator.GetWhitePoint(illuminantObserver);
        // These predicted-state lights, one per configured light, are used only by the color
        // inconstancy calculation.
        var allLightsPredicted = stdIlluminantObservers.Select(i =>
            lightFactory.GetInstance(matchingResult.ColorSpectrumFit.Length, i.Observer, i.Illuminant, bandpassCorrectedStatePredicted)).ToArray();

        // MetamericIndices skips the reference light, so three lights yield two entries, each
        // comparing the reference pair with one other light's measured and fitted coordinates.
        // ColorInconsistencies has one entry per light, including the reference itself.
        // DeltaEWithOffset reuses the reference LabCh difference.
        return new ColorimetryResult
        {
            CoordinateOverWhite = labChCoordinatesOverWhite.First(),
            CoordinateOverWhiteFit = labChCoordinatesOverWhiteFit.First(),
            ContrastFit = labChContrastFit == null ? 0 : colorDifferenceCalculator.DeltaCieLab(labChCoordinatesOverWhiteFit.First(), labChContrastFit!),
            MetamericIndices = labChCoordinatesOverWhite.Zip(labChCoordinatesOverWhiteFit).Skip(1)
                .Select(lab => colorimetryEngine.IndexOfMetamerism(labChCoordinatesOverWhite.First(), lab.Item1, labChCoordinatesOverWhiteFit.First(), lab.Item2)).ToArray(),
            ColorInconsistencies = allLightsPredicted.Select((light, index) => colorimetryEngine.ColorInconstancy(labChCoordinatesOverWhiteFit.First(), labChCoordinatesOverWhiteFit.ElementAtOrDefault(index), allLightsPredicted.First(), light).DeltaE).ToArray(),
            DeltaECmc = deltaECmc,
            DeltaE94 = deltaE94Calculator.CalcE94(labChCoordinatesOverWhite.First(), labChCoordinatesOverWhiteFit.First(), kL, kC, kH).DeltaE94,
            DeltaE00 = deltaE2000Calculator.Calculate(labChCoordinatesOverWhite.First().ToLabChDto(illuminantObserver), labChCoordinatesOverWhiteFit.First().ToLabChDto(illuminantObserver), kL, kC, kH).DeltaE2000,
            DeltaEFmc2 = deltaEFmc2Calculator.CalcFmc2(xyYxy, xyYxyFit),
            DeltaEHunter = colorDifferenceCalculator.DeltaLabCH(colorCoordinateCalculator.SelreRelChFromXYZxy(xyYxy, whitePoint), colorCoordinateCalculator.SelreRelChFromXYZxy(xyYxyFit, whitePoint)).DeltaE,
            DeltaEWithOffset = GetDeltaEWithOffset(offset, labChCoordinatesOverWhiteFit.First(), deltaELabCh),
            DeltaELabCh = deltaELabCh
        };
    }

    /// <summary>
    /// Removes the configured offset from the LabCh difference and returns the Euclidean distance
    /// of what remains. Check throws when offset or deltaE is null.
    /// </summary>
    private double GetDeltaEWithOffset(IHasOffset offset, IColorCoordLabCh coordinateOverWhiteFit, IDeltaELabCHResult deltaE)
    {
        Check.ArgumentNullCheck(offset, nameof(offset), nameof(GetDeltaEWithOffset));
        Check.ArgumentNullCheck(deltaE, nameof(deltaE), nameof(GetDeltaEWithOffset));

        var deltaL = deltaE.DeltaL - offset.GetOffsetLOrDefault();

        double deltaA, deltaB;
        // A C or H offset larger than 1e-7 in magnitude switches to the polar path, and only then
        // are the a and b offsets ignored.
        if (Math.Abs(offset.GetOffsetCOrDefault()) > 0.0000001 || Math.Abs(offset.GetOffsetHOrDefault()) > 0.0000001)
        {
            // Chroma and hue angle are rebuilt by removing the difference from the fitted
            // coordinate and adding the offset, then converted from degrees to a and b. Example: c
            // = 20 and h = 90 give a ≈ 0 and b = 20, so deltaA = -fit.a and deltaB = 20 - fit.b.
            var c = (coordinateOverWhiteFit.C - deltaE.DeltaC + offset.GetOffsetCOrDefault());
            var h = (coordinateOverWhiteFit.h - deltaE.DeltaH + offset.GetOffsetHOrDefault());

            var a = c * Math.Cos(h * Math.PI / 180);
            var b = c * Math.Sin(h * Math.PI / 180);
            deltaA = a - coordinateOverWhiteFit.a;
            deltaB = b - coordinateOverWhiteFit.b;
        }
        else
        {
            // In the Cartesian case the a and b offsets are subtracted directly from the
            // differences, the same way the L offset is handled above.
            deltaA = deltaE.DeltaA - offset.GetOffsetAOrDefault();
            deltaB = deltaE.DeltaB - offset.GetOffsetBOrDefault();
        }

        // Example: deltaL 1, deltaA 2 and deltaB 2 give sqrt(1 + 4 + 4) = 3.
        var deltaEWithOffset = Math.Sqrt(deltaL * deltaL + deltaA * deltaA + deltaB * deltaB);
        return deltaEWithOffset;

    }
}
