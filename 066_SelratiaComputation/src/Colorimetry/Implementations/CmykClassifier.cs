/*
 * Classifies a full-tone spectrum in one pass. It converts the spectrum to XYZ, optionally rebases
 * it onto the reference paper, converts to Lab against CmykEstimateCalculator's white point, and
 * then compares straight-line distances to the stored solids. The reference Lab values and the
 * white point all come from CmykEstimateCalculator, so any change there changes the classification
 * here. The result carries the four ink distances beside the chosen class.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Computation.Colorimetry.Implementations;

/// <summary>
/// Guesses the process colour of a full tone from its colour (D50, 2°) relative to its substrate:
/// the sample's XYZ is scaled by reference paper / measured substrate (media-relative), then its
/// CIE 1976 distance to the PC1 solids of CmykEstimateCalculator decides. A sample nearer to the
/// paper than to every solid is no full tone and stays Undefined.
/// </summary>
public class CmykClassifier : ICmykClassifier
{
    public ICmykClassifierResult Guess(double[] fullToneSampleSpectrumToGuess, double[] substrateSpectrum, BandpassCorrectedState bandpassCorrected)
    {
        // A missing sample spectrum gives Undefined with all four distances NaN instead of
        // throwing; a missing substrate is handled further down.
        if (fullToneSampleSpectrumToGuess == null)
        {
            return new CmykClassifierResult(CmykClassifierEnum.Undefined, double.NaN, double.NaN, double.NaN, double.NaN);
        }

        IColorCoordXYZxy sample = ColorCoordinateCalculator.XYZxyFromSpectrum(fullToneSampleSpectrumToGuess, StdIlluminant.D50, StdObserver.TwoDegree, bandpassCorrected);
        // The reference paper Lab is turned back into XYZ against the same white point, which
        // gives the target white for the rescale below.
        IColorCoordXYZxy white = ColorCoordinateCalculator.XYZxyFromLabCh(
            ColorCoordinateCalculator.LabChFromLab(CmykEstimateCalculator.PaperLab[0], CmykEstimateCalculator.PaperLab[1], CmykEstimateCalculator.PaperLab[2]),
            CmykEstimateCalculator.WhitePoint);
        // Without a substrate spectrum the sample keeps its absolute colour and is not rebased
        // onto the paper.
        if (substrateSpectrum != null)
        {
            IColorCoordXYZxy substrate = ColorCoordinateCalculator.XYZxyFromSpectrum(substrateSpectrum, StdIlluminant.D50, StdObserver.TwoDegree, bandpassCorrected);
            // Each component is scaled by reference over measured paper; for example, sample X 40
            // with substrate X 80 and reference X 96 becomes 40 × 96 / 80 = 48.
            sample = ColorCoordinateCalculator.XYZxyFromXYZ(
                sample.X * white.X / substrate.X,
                sample.Y * white.Y / substrate.Y,
                sample.Z * white.Z / substrate.Z);
        }

        IColorCoordLabCh lab = ColorCoordinateCalculator.LabChFromXYZxy(sample, CmykEstimateCalculator.WhitePoint);
        double cyan = Distance(lab, CmykEstimateCalculator.CyanLab);
        double magenta = Distance(lab, CmykEstimateCalculator.MagentaLab);
        double yellow = Distance(lab, CmykEstimateCalculator.YellowLab);
        double black = Distance(lab, CmykEstimateCalculator.BlackLab);
        double paper = Distance(lab, CmykEstimateCalculator.PaperLab);

        // Math.Min passes NaN through, so a NaN distance to any ink makes nearest NaN and the
        // result Undefined.
        double nearest = Math.Min(Math.Min(cyan, magenta), Math.Min(yellow, black));
        CmykClassifierEnum classification;
        // Paper is tested first: a sample 5 from the paper but 12 from the nearest ink is
        // Undefined. The test is strict, so on a tie between paper and ink the ink wins.
        if (double.IsNaN(nearest) || paper < nearest)
        {
            classification = CmykClassifierEnum.Undefined;
        }
        else if (nearest == cyan)
        {
            // Ties between inks resolve in the order cyan, magenta, yellow, black, because the
            // exact equality tests run in that order.
            classification = CmykClassifierEnum.Cyan;
        }
        else if (nearest == magenta)
        {
            classification = CmykClassifierEnum.Magenta;
        }
        else if (nearest == yellow)
        {
            classification = CmykClassifierEnum.Yellow;
        }
        else
        {
            classification = CmykClassifierEnum.Black;
        }

        // The paper distance serves only the decision and is not part of the result.
        return new CmykClassifierResult(classification, cyan, magenta, yellow, black);
    }

    /// <summary>
    /// Straight-line distance in Lab; reference needs at least three entries in L, a, b order.
    /// Example: ΔL 3, Δa 4, Δb 0 gives 5.
    /// </summary>
    private static double Distance(IColorCoordLabCh lab, double[] reference)
    {
        double dL = lab.L - reference[0];
        double da = lab.a - reference[1];
        double db = lab.b - reference[2];
        return Math.Sqrt(dL * dL + da * da + db * db);
    }

    /// <summary>
    /// An immutable result type; being private, it reaches callers only through
    /// ICmykClassifierResult.
    /// </summary>
    private sealed class CmykClassifierResult : ICmykClassifierResult
    {
        public CmykClassifierResult(CmykClassifierEnum cmykClassification, double cyanDistance, double magentaDistance,
            double yellowDistance, double blackDistance)
        {
            CmykClassification = cmykClassification;
            CyanDistance = cyanDistance;
            MagentaDistance = magentaDistance;
            YellowDistance = yellowDistance;
            BlackDistance = blackDistance;
        }

        public CmykClassifierEnum CmykClassification { get; }
        public double CyanDistance { get; }
        public double MagentaDistance { get; }
        public double YellowDistance { get; }
        public double BlackDistance { get; }
    }
}
