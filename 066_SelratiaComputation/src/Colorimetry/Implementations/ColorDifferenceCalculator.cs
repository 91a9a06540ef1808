/*
 * Compares a standard with a sample in several ways: full difference objects built by the
 * ColorDifference type, a signed Lab/LCh breakdown, XYZ and xy deltas, a ΔE*ab distance, a
 * tristimulus-based ΔGe, and a color code string. The static methods hold all the arithmetic, and
 * the explicit interface members only forward to them, so callers can use either a static call or
 * an injected IColorDifferenceCalculator. DeltaGe takes a DeltaXYZxy result, and the caller must
 * build it from the same standard and sample it passes alongside. No state is kept between calls.
 */
using System;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Framework;
using Selratia.Framework.Architecture;

namespace Selratia.Computation.Colorimetry.Implementations
{
    public class ColorDifferenceCalculator : IColorDifferenceCalculator
    {

        /// <summary>
        /// Fixes every weighting factor at 1 except cmcL, which is 2, and uses an aspecular angle
        /// of 0. Illuminant and observer come from the standard only, so the sample's own
        /// illuminant and observer are not consulted.
        /// </summary>
        public static IColorDifference ColorDifference(IColorCoordinate standard, IColorCoordinate sample) {
            var labChStandard = standard.LabCh;
            var labChSample = sample.LabCh;
            const double e94Kl = 1;
            const double e94Kc = 1;
            const double e94Kh = 1;
            const double cmcL = 2;
            const double cmcC = 1;
            const double e00Kl = 1;
            const double e00Kc = 1;
            const double e00Kh = 1;
            const double aspecularAngle = 0;

            IColorDifference colorDifference = new ColorDifference(labChStandard, labChSample, e94Kl, e94Kc, e94Kh, cmcL, cmcC,
                e00Kl, e00Kc, e00Kh, aspecularAngle, standard.StdIlluminant, standard.StdObserver, standard.XYZxy,
                sample.XYZxy, standard.SelreRelCh, sample.SelreRelCh);

            return colorDifference;
        }

        /// <summary>
        /// Forwards every argument unchanged, so here the caller chooses the weights, the
        /// illuminant and the observer.
        /// </summary>
        public static IColorDifference ColorDifference(
            IColorCoordLabCh standard, 
            IColorCoordLabCh sample, 
            double e94Kl, 
            double e94Kc, 
            double e94Kh, 
            double cmcL, 
            double cmcC, 
            double e00Kl, 
            double e00Kc, 
            double e00Kh, 
            double aspecularAngle, 
            StdIlluminant illuminant, 
            StdObserver observer, 
            IColorCoordXYZxy standardXyz, 
            IColorCoordXYZxy sampleXyz, 
            IColorCoordLabCh standardSelreRelCh, 
            IColorCoordLabCh sampleSelreRelCh
        ) {
            var colorDifference = new ColorDifference(standard, sample, e94Kl, e94Kc, e94Kh, cmcL, cmcC, e00Kl, e00Kc, e00Kh, aspecularAngle, illuminant, observer, standardXyz, sampleXyz, standardSelreRelCh, sampleSelreRelCh);
            return colorDifference;
        }

        /// <summary>
        /// Packs L, a, b, C and h into slots 0 to 4 of one array for each colour, in that order.
        /// The same fDelta array goes to delta_LCHE and then to delta_ColorCode, always with the
        /// sample array first.
        /// </summary>
        public static string ColorCode(IColorCoordLabCh std, IColorCoordLabCh sam)
        {
            var fStd = new double[5];
            var fSam = new double[5];
            var fDelta = new double[4];
            fStd[0] = std.L;
            fSam[0] = sam.L;
            fStd[1] = std.a;
            fSam[1] = sam.a;
            fStd[2] = std.b;
            fSam[2] = sam.b;
            fStd[3] = std.C;
            fSam[3] = sam.C;
            fStd[4] = std.h;
            fSam[4] = sam.h;
            Farbe.delta_LCHE(fSam, fStd, fDelta);
	        
            Farbe.delta_ColorCode(fSam, fStd, fDelta, out var code);
            return code;
        }

        IColorDifference IColorDifferenceCalculator.ColorDifference(IColorCoordinate standard, 
            IColorCoordinate sample) {
            return ColorDifference(standard, sample);
        }

        
        /// <summary>
        /// Both arguments are null-checked. ΔE is the Euclidean Lab distance, and ΔH is derived as
        /// sqrt(ΔE² − ΔL² − ΔC²) with a sign from the hue direction. Example: standard L=50, a=10,
        /// b=0, C=10 and sample L=50, a=0, b=10, C=10 give ΔE=ΔH=√200≈14.14 with a positive sign.
        /// </summary>
        public static IDeltaELabCHResult DeltaLabCH(IColorCoordLabCh standard, IColorCoordLabCh sample) {

            Check.ArgumentNullCheck(standard, nameof(standard), nameof(DeltaLabCH));
            Check.ArgumentNullCheck(sample, nameof(sample), nameof(DeltaLabCH));
            double aSample = sample.a;
            double bSample = sample.b;
            double aStandard = standard.a;
            double bStandard = standard.b;
            double at = aSample - aStandard;
            double bt = bSample - bStandard;
            double lt = sample.L - standard.L;
            double ct = sample.C - standard.C;

            // dh2 holds ΔL², and abt2 holds ΔE² once Δa² and Δb² are added.
            double dh2 = lt * lt;
            double abt2 = dh2 + at * at + bt * bt;
            double dho2 = abt2 - dh2 - ct * ct;
            // A NaN skips the clamp and reaches the result as NaN.
            if (!double.IsNaN(dho2)) {
                // Values not greater than 0 become 0, which keeps Math.Sqrt from turning a small
                // negative rounding residue into NaN.
                dho2 = dho2.GreaterThan(0) ? Math.Sqrt(dho2) : 0;
            }

            // The sign test compares the two sides of the a,b cross product. ΔH turns negative
            // when the sample lies clockwise of the standard in the a,b plane.
            if ((aSample * bStandard).GreaterThan(aStandard * bSample)) {
                dho2 = -dho2;
            }

            IDeltaELabCHResult result = new DeltaELabCHResult(Math.Sqrt(abt2), lt, at, bt, ct, dho2);
            return result;
        }

        /// <summary>
        /// I compute the delta X, Y, Z, x and y values given the standard and sample values in
        /// the standard and sample containers respectively.
        /// </summary>

        public static IDeltaXYZxyResult DeltaXYZxy(IColorCoordXYZxy standard, IColorCoordXYZxy sample) {
            // Plain sample-minus-standard values with no scaling. Unlike DeltaLabCH, this method
            // makes no null checks.
            double dX = (((sample.X - standard.X)));
            double dY = (((sample.Y - standard.Y)));
            double dZ = (((sample.Z - standard.Z)));
            double dx = (((sample.x - standard.x)));
            double dy = (((sample.y - standard.y)));
            IDeltaXYZxyResult result = new DeltaXYZxyResult(dX, dY, dZ, dx, dy);
            return result;

        }

        
        /// <summary>
        /// Works only for illuminants A, C and F2 and returns all four values as NaN for any other
        /// illuminant. It builds weighted linear combinations of X, Y and Z for both colours, forms
        /// a quadratic form in their differences, and takes its square root as ΔGe.
        /// </summary>
        public static IDeltaGeResult DeltaGe(IDeltaXYZxyResult deltaXyZxy, IColorCoordXYZxy standard, IColorCoordXYZxy sample,  StdIlluminant stdIlluminant) {

            //Note, dgDelta is either percent of the standard tristimulus or percent of the luminance factor of the standard
            //Gives quantitative result for intercept A (USp. 3,690,771) 
            IDeltaGeResult deltaGeResult;

            if (stdIlluminant == StdIlluminant.A || stdIlluminant == StdIlluminant.C ||
                stdIlluminant == StdIlluminant.F2) {
                // mi is a per-illuminant multiplier applied to every combination below.
                double mi;
                if (stdIlluminant == StdIlluminant.A)
                    mi = 1.14;
                else if (stdIlluminant == StdIlluminant.C)
                    mi = 1.0;
                else
                    mi = 1.09;
                var at = mi * 2.2 * standard.Z;
                var bt = mi * 2.2 * sample.Z - at;
                var ct = mi * (0.7 * standard.X + 0.27 * standard.Y - 0.1 * standard.Z);
                var dt = mi * (0.7 * sample.X + 0.27 * sample.Y - 0.1 * sample.Z) - ct; 
                var et = mi * (-0.36 * standard.X + 1.23 * standard.Y + 0.1 * standard.Z);
                var ft = mi * (-0.36 * sample.X + 1.23 * sample.Y + 0.1 * sample.Z);
                var gt = ft - et;
                // ct and et are divisors in D91, h11, h12, h22, AQ and AR. A standard with either
                // one at zero therefore gives infinities or NaN, not an exception.
                var D91 = (Math.Pow(Math.Pow(ct, 2.0) + Math.Pow(et, 2.0),4)) / (Math.Pow(Math.Pow(ct,4.0) + Math.Pow(et, 4.0), 2.0));
                var H91 = 0.22 / (Math.Pow(at, 2.0) + Math.Pow(ft, 2.0) + 20.0);
                var h11 = 7000 * (0.16 + D91 + H91 * Math.Pow(at,2.0))/(Math.Pow(ct, 2.0));
                var h12 = 7000 * (0.16 - D91 + H91 * Math.Pow(at,2.0))/(ct*et);
                var h22 = h11 * Math.Pow(ct,2.0)/Math.Pow(et,2.0);
                var AP = 17700.0 * H91;
                var AQ = (-0.63) * AP * at/et;
                var AR = AQ*et/ct;
                var AS = (h11*Math.Pow(dt, 2.0) + 2.0*h12 * dt * gt + h22*Math.Pow(gt,2.0));
                var AT = bt *(2.0 * AQ * gt + AP * bt + 2.0*AR*dt);
                // If AS + AT is negative, Math.Sqrt returns NaN for ΔGe.
                var deltaGe = Math.Sqrt(AS + AT);
                // ΔY is given as a percentage of the standard's Y, so ΔY=2 with Y=40 gives 5. The
                // x and y deltas are scaled by 10000, so Δx=0.0012 gives 12.
                var deltaDeltaY = 100.0*deltaXyZxy.DeltaY/standard.Y;
                var deltaDeltaX = 10000.0*deltaXyZxy.xDelta;
                var deltaDeltaXY = 10000.0 * deltaXyZxy.yDelta;
                deltaGeResult = new DeltaGeResult(deltaGe, deltaDeltaY, deltaDeltaX, deltaDeltaXY);
            }
            else {
                deltaGeResult = new DeltaGeResult(Double.NaN, Double.NaN, Double.NaN, Double.NaN);
            }
            return deltaGeResult;
        }

        /// <summary>
        /// Euclidean ΔE*ab, the same value DeltaLabCH returns first. Example: ΔL=3, Δa=4 and Δb=0
        /// give 5.
        /// </summary>
        public static double DeltaCieLab(IColorCoordLabCh standard, IColorCoordLabCh sample) {
            var xlab = Math.Pow(sample.L - standard.L, 2) + Math.Pow(sample.a - standard.a, 2) + Math.Pow(sample.b - standard.b, 2);
            return Math.Sqrt(xlab);

        }

        /// <summary>
        /// The explicit interface members below only forward to the static methods above.
        /// </summary>
        IDeltaELabCHResult IColorDifferenceCalculator.DeltaLabCH(IColorCoordLabCh standard, IColorCoordLabCh sample) {
            return DeltaLabCH(standard, sample);
        }

        IDeltaXYZxyResult IColorDifferenceCalculator.DeltaXYZxy(IColorCoordXYZxy standard, 
            IColorCoordXYZxy sample) {
            return DeltaXYZxy(standard, sample);
        }

        double IColorDifferenceCalculator.DeltaCieLab(IColorCoordLabCh standard, 
            IColorCoordLabCh sample) {
            return DeltaCieLab(standard, sample);
        }
    }
}
