/*
 * Finds points on the tolerance boundary around a standard Lab color for several color-difference
 * formulas, for drawing a/b contours, L limits and 3D hulls. Each public entry point stores its
 * formula type and k factors in static fields while holding fitLock. It then passes FitX or
 * FitXSpherical to a fitter; their single residual is the color difference minus the target
 * tolerance, so a zero lies on the boundary. Lab-box and LCH requests are mostly answered in
 * closed form without fitting. Getab memoizes contours in a three-block generational cache keyed
 * by a string of all inputs, and hands out copies.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;

using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Compute.Abstractions.Enums;
using Selratia.Compute.Services.Colorimetry;
using Selratia.Compute.Services.Limits;
using Selratia.Framework.Collections;
using Selratia.Computation.Colorimetry.Implementations;
using Selratia.Computation.Numerics.Optimization;
using Selratia.Specify.Infrastructure.Persistence.Entities.Enums;
using Selratia.Domain.Interfaces.Computation;
using DeltaECmcCalculator = Selratia.Computation.Colorimetry.Implementations.DeltaECmcCalculator;
using DeltaE94Calculator = Selratia.Computation.Colorimetry.Implementations.DeltaE94Calculator;

namespace Selratia.Controls
{
    /// <summary>
    /// Computes tolerance contours around a standard color. The fit parameters live in static
    /// fields, so each fit holds a shared lock while it sets and uses them.
    /// </summary>
    public static class Colordiff
    {
        /// <summary>
        /// These weights are read only by FitXSpherical. GetLab3D sets them from kParams entries 0
        /// to 7, which cover CMC, E94 and E2000.
        /// </summary>
        static double CMC_c;
        static double CMC_l;
        static double E_2000_kc;
        static double E_2000_kh;
        static double E_2000_kl;
        static double E_94_kc;
        static double E_94_kh;

        static double E_94_kl;
        /// <summary>
        /// When true, FitX recomputes sample a and b (x[6], x[7]) from radius x[0] and angle x[1]
        /// in degrees. GetL sets it false, so those slots stay at the given sample a and b and only
        /// lightness varies.
        /// </summary>
        static bool fitab;
        /// <summary>
        /// Selects the formula branch in FitX and FitXSpherical; each entry point sets it inside
        /// the lock before fitting.
        /// </summary>
        static DELTA_TYPE deltatype;
        /// <summary>
        /// Held for the whole setup-and-fit sequence, because FitX reads deltatype, fitab and k
        /// from static fields instead of receiving them as arguments.
        /// </summary>
        static readonly object fitLock = new object();
        /// <summary>
        /// Shared k factors read by FitX. They are set by GetAOrBAtLimit, GetabInternal and GetL before fitting and
        /// hold whatever the previous call left.
        /// </summary>
        static readonly double[] k = new double[6];

        /// <summary>
        /// One calculator instance, shared by both residual functions for the E2000 branch.
        /// </summary>
        static readonly IDeltaE2000Calculator deltaE2000Calculator = new DeltaE2000Calculator();

        //Fit E via ab
        private static void FitX(double[] x, double[] f)
        {
            // Layout: x[0] radius, x[1] angle in degrees, x[2..4] standard L, a, b, x[5..7] sample
            // L, a, b, x[8] target difference. f[0] gets the difference minus x[8]. Example: a
            // standard at a=10, b=0 with radius 2 and angle 90 gives a sample at about a=10, b=2.
            if (fitab)
            {
                x[6] = x[3] + x[0] * Math.Cos(x[1] * Math.PI / 180);
                x[7] = x[4] + x[0] * Math.Sin(x[1] * Math.PI / 180);
            }

            double result;
            
            // Transform the standard color coordinates 
            var standardCoordinate = ColorCoordinateCalculator.LabChFromLab(x[2], x[3], x[4]);

            // Transform the sample color coordinates
            var sampleCoordinate = ColorCoordinateCalculator.LabChFromLab(x[5], x[6], x[7]);

            switch (deltatype)
            {
                case DELTA_TYPE.CMC:
                    // CMC uses k[0] and k[1] as its two weights; E94 and E2000 below use k[0] to
                    // k[2].
                    result = DeltaECmcCalculator.CalcCmc(standardCoordinate, sampleCoordinate, k[0], k[1]).DeltaCMC;
                    result -= x[8];
                    break;
                case DELTA_TYPE.E94:
                    result = DeltaE94Calculator.CalcE94(standardCoordinate, sampleCoordinate, k[0], k[1], k[2]).DeltaE94;
                    result -= x[8];
                    break;
                case DELTA_TYPE.E2000:
                    // Both colors are tagged with IlluminantObserver.D65Ten before the E2000
                    // calculation, whatever the caller's setup.
                    IlluminantObserver illuminantObserver = IlluminantObserver.D65Ten;
                    result = deltaE2000Calculator.Calculate(
                        standardCoordinate.ToLabChDto(illuminantObserver),
                        sampleCoordinate.ToLabChDto(illuminantObserver),
                        k[0], k[1], k[2]).DeltaE2000;

                    result -= x[8];
                    break;
                case DELTA_TYPE.XYZ:
                    // XYZ has no formula here, so the residual is NaN.
                    result = Double.NaN;
                    break;
                case DELTA_TYPE.LCH:
                    // This branch is reached only from GetabInternal's Mat.Bubi path, since
                    // GetAOrBAtLimit and GetL answer LCH without fitting. The result is positive
                    // inside the chroma/hue band, zero on its edge and negative outside it.
                    IDeltaELabCHResult DeltaLabCH = ColorDifferenceCalculator.DeltaLabCH(standardCoordinate, sampleCoordinate);

                    // determine the tolerance limits
                    double a1 = standardCoordinate.C - k[2] * x[8];
                    // The chroma band runs from C_std - k[2]*x[8] to C_std + k[3]*x[8]. For
                    // example, C_std 30, k[2]=k[3]=1 and x[8]=2 give 28 to 32.
                    double a2 = standardCoordinate.C + k[3] * x[8];
                    double H1 = k[5] * x[8];
                    double DeltaH = Math.Abs(DeltaLabCH.DeltaH) - H1;

                    // The hue excess uses k[5] on the positive side and k[4] on the negative side;
                    // a negative value means the sample is within the hue limit.
                    if (DeltaLabCH.DeltaH > 0d)
                    {
                        DeltaH = DeltaLabCH.DeltaH - k[5] * x[8];
                    }
                    else
                    {
                        DeltaH = -DeltaLabCH.DeltaH - k[4] * x[8];
                    }

                    // This is negative when sample chroma lies strictly between a1 and a2. With
                    // the band 28 to 32, chroma 31 gives -(3)(1) = -3 and chroma 33 gives -(5)(-1)
                    // = 5.
                    double C = -(sampleCoordinate.C - a1) * (a2 - sampleCoordinate.C);

                    // determine the distance in relation to the tolerance circle
                    if (DeltaH < 0d && C < 0d)
                    {
                        result = DeltaH * C;
                    }
                    else if (C < 0d && DeltaH == 0d)
                    {
                        result = 0d;
                    }
                    else if (DeltaH < 0d && C == 0d)
                    {
                        result = 0d;
                    }
                    else if (DeltaH > 0d && C < 0d)
                    {
                        result = C * DeltaH;
                    }
                    else if (C > 0d && DeltaH < 0d)
                    {
                        result = DeltaH * C;
                    }
                    else if (DeltaH > 0d && Math.Abs(C) < 1d)
                    {
                        result = -DeltaH;
                    }
                    else if (C > 0d && Math.Abs(DeltaH) < 1d)
                    {
                        result = -C;
                    }
                    else
                    {
                        // The remaining cases, mostly both measures outside, return a negated
                        // product; if both are zero the result is 0.
                        result = - (DeltaH * C);
                    }
                    break;
                default:
                    // DELTA_TYPE::CIE_NORMAL
                    result = ColorDifferenceCalculator.DeltaCieLab(standardCoordinate, sampleCoordinate) - x[8];
                    break;
            }

            f[0] = result;
        }
        private static void FitXSpherical(double[] x, double[] f)
        {
            // Sample position is a spherical offset from the standard: x[0] radius, x[1] polar
            // angle from the L axis and x[2] azimuth in the a/b plane, both in radians. x[3..5]
            // hold the standard, x[6..8] the derived sample and x[9] the target. It reads the
            // CMC_*, E_94_* and E_2000_* fields rather than k, and has no LCH case, so LCH and XYZ
            // use CIELAB.
            x[6] = x[3] + x[0] * Math.Cos(x[1]);
            x[7] = x[4] + x[0] * Math.Sin(x[1]) * Math.Cos(x[2]);
            x[8] = x[5] + x[0] * Math.Sin(x[1]) * Math.Sin(x[2]);
            
            double result;
            // Transform the standard color coordinates 
            var standardCoordinate = ColorCoordinateCalculator.LabChFromLab(x[3], x[4], x[5]);

            // Transform the sample color coordinates
            var sampleCoordinate = ColorCoordinateCalculator.LabChFromLab(x[6], x[7], x[8]);

            switch (deltatype)
            {
                case DELTA_TYPE.CMC:
                    result = DeltaECmcCalculator.CalcCmc(standardCoordinate, sampleCoordinate, CMC_l, CMC_c).DeltaCMC;
                    result -= x[9];
                    break;
                case DELTA_TYPE.E94:
                    result = DeltaE94Calculator.CalcE94(standardCoordinate, sampleCoordinate, E_94_kl, E_94_kc, E_94_kh).DeltaE94;
                    result -= x[9];
                    break;
                case DELTA_TYPE.E2000:
                    IlluminantObserver illuminantObserver = IlluminantObserver.D65Ten;
                    result = deltaE2000Calculator.Calculate(
                        standardCoordinate.ToLabChDto(illuminantObserver),
                        sampleCoordinate.ToLabChDto(illuminantObserver),
                        E_2000_kl, E_2000_kc, E_2000_kh).DeltaE2000;

                    result -= x[9];
                    break;
                default:
                    // DELTA_TYPE::CIE_NORMAL
                    result = ColorDifferenceCalculator.DeltaCieLab(standardCoordinate, sampleCoordinate) - x[9];
                    break;
            }

            f[0] = result;
        }


        //Get the A-Value at the corresponding Limit-Point
        public static double GetAOrBAtLimit(double angle, bool isA, DELTA_TYPE delta_type, double[] delta_k, Coordinates standard, double deltaE)
        {
            // Out-of-range standards are clamped here, whereas GetabInternal and GetL throw
            // FormatException.
            if (standard.L > 128) standard.L = 128;
            if (standard.L < 0) standard.L = 0;
            if (standard.a > 150) standard.a = 150;
            if (standard.a < -150) standard.a = -150;
            if (standard.b > 150) standard.b = 150;
            if (standard.b < -150) standard.b = -150;

            // Lab answers from the box edges without fitting, choosing by angle range and ignoring
            // isA: below 45 gives a+k[3], below 135 b+k[5], below 225 a-k[2], otherwise b-k[4].
            // For example, angle 90, b=20 and k[5]=3 give 23.
            if (delta_type == DELTA_TYPE.Lab)
            {
			    if (angle < 45)
					return standard.a + delta_k[3];
				else if (angle < 135)
					return standard.b + delta_k[5];
				else if (angle < 225)
					return standard.a - delta_k[2];
				else
					return standard.b - delta_k[4];
            }
            else if (delta_type == DELTA_TYPE.LCH)
            {
				// LCH uses the same angle ranges, but k[3] on both plus sides and k[4] on both
				// minus sides.
				if (angle < 45)
					return standard.a + delta_k[3];
				else if (angle < 135)
					return standard.b + delta_k[3];
				else if (angle < 225)
					return standard.a - delta_k[4];
				else
					return standard.b - delta_k[4];
            }

            var iter = new double[1];
            double fret = 0, epsilon = 0;
            lock (fitLock)
            {
            deltatype = delta_type;
            fitab = true;
            // At most six factors are copied, so entries of a longer delta_k beyond the sixth are
            // ignored.
            Array.Copy(delta_k, k, Math.Min(delta_k.Length, k.Length));

            // x[0] = E/Radius
            // x[1] = angle
            // x[2] = standard.L
            // x[3] = standard.a
            // x[4] = standard.b
            // x[5] = standard.L
            // x[6] = there the A-Value is being calculated
            // x[7] = there the B-Value is being calculated
            // x[8] = deltaE

            // inital guess for the parameters
            var x = new[] { deltaE, 0, standard.L, standard.a, standard.b, standard.L, 0, 0, deltaE };

            // Sample L equals standard L (x[5]), so the limit lies in the a/b plane at the
            // standard's lightness, starting from radius deltaE. Only the radius slot has a
            // nonzero margin.
            var margin = new double[] {
               //	   E   angle 
               //     |    |
					0.005, 0, 0, 0, 0, 0, 0, 0, 0 };
            // The angle is in degrees and FitX converts it; 0 points along +a and 90 along +b.
            x[1] = angle;


            Mat.Taylor(FitX, x, margin, null, null, iter, ref fret, itmax: 20, m: 1, n: 8, ref epsilon);

            // After the fit, x[6] and x[7] hold the boundary point in the direction of the angle.
            if (isA)
                return x[6];
            return x[7];
            }
        }

        public static double GetAPlus(DELTA_TYPE delta_type, double[] delta_k, Coordinates standard, double deltaE)
        {
            // Angle 0 gives the +a crossing; GetAMinus, GetBPlus and GetBMinus use 180, 90 and
            // 270.
            return GetAOrBAtLimit(0, true, delta_type, delta_k, standard, deltaE);
        }

        public static double GetAMinus(DELTA_TYPE delta_type, double[] delta_k, Coordinates standard, double deltaE)
        {
            return GetAOrBAtLimit(180, true, delta_type, delta_k, standard, deltaE);
        }

        public static double GetBPlus(DELTA_TYPE delta_type, double[] delta_k, Coordinates standard, double deltaE)
        {
            return GetAOrBAtLimit(90, false, delta_type, delta_k, standard, deltaE);
        }

        public static double GetBMinus(DELTA_TYPE delta_type, double[] delta_k, Coordinates standard, double deltaE)
        {
            return GetAOrBAtLimit(270, false, delta_type, delta_k, standard, deltaE);
        }

        //Get the L-Value at the A-Value/B-Value of the Standard
        public static double GetLPlus(DELTA_TYPE delta_type, double[] delta_k, Coordinates standard, double deltaE)
        {
            double[] plotL;
            // GetL always computes both limits, using the standard's own a and b as the sample
            // point; GetLPlus keeps index 0 and GetLMinus index 1.
            GetL(delta_type, delta_k, standard, out plotL, standard.a, standard.b, deltaE);
            return plotL[0];
        }

        public static double GetLMinus(DELTA_TYPE delta_type, double[] delta_k, Coordinates standard, double deltaE)
        {
            double[] plotL;
            GetL(delta_type, delta_k, standard, out plotL, standard.a, standard.b, deltaE);
            return plotL[1];
        }

        public static string WriteDoubleArray(IEnumerable<double> d)
        {
            // Builds a brace-wrapped list with a comma before every value, formatted in the
            // current culture; for example {1.5, 2} gives "{,1.5,2}" and an empty sequence gives
            // "{}". Getab uses it to build cache keys.
            var s = "{";
            foreach (double val in d)
                s += "," + val;
            s += "}";
            return s;
        }

        public static string WriteCoordinates(Coordinates standard)
        {
            // Uses the same format for L, a and b, for example "{,50,10,-5}".
            return "{" + "," + standard.L + "," + standard.a + "," + standard.b + "}";
        }

        /// <summary>
        /// Three generations of cached Getab results (the a, b and plot-size arrays), keyed by the
        /// input string.
        /// </summary>
        private static readonly ConcurrentDictionary<string, IList<double[]>>[] abCache =
        {new ConcurrentDictionary<string, IList<double[]>>(),
        new ConcurrentDictionary<string, IList<double[]>>(),
        new ConcurrentDictionary<string, IList<double[]>>()};
        private const int NR_CACHE_BLOCKS = 3;
        private const int MAX_SIZE_PER_BLOCK = 100;
        /// <summary>
        /// Index of the block that receives new entries; PutInCache moves it backwards to rotate
        /// the generations.
        /// </summary>
        private static int freshestBlockIndex;

        private static IList<double[]> FindInCache(string key)
        {
            // The search starts at the freshest block and then checks the other two in index order
            // modulo 3. A hit in an older block is moved into the freshest one, so it survives the
            // next rotation. A miss returns null.
            int curBlock = freshestBlockIndex;
            do
            {
                IList<double[]> val;
                if (abCache[curBlock].TryGetValue(key, out val))
                {
                    if (curBlock != freshestBlockIndex)
                    {
                        abCache[freshestBlockIndex].TryAdd(key, val);
                        abCache[curBlock].TryRemove(key, out _);
                    }
                    return val;
                }
                curBlock = (curBlock + 1) % NR_CACHE_BLOCKS;
            } while (curBlock != freshestBlockIndex);
            return null;
        }
        private static void PutInCache(string key, IList<double[]> value)
        {
            // The check uses >=, so a block pushed past 100 entries by promotions or concurrent
            // adds still triggers a rotation.
            if (abCache[freshestBlockIndex].Count >= MAX_SIZE_PER_BLOCK)
            {
                // Steps back one block (0 to 2, 2 to 1, 1 to 0), which reaches the oldest
                // generation, and empties it for reuse. About three blocks of 100 keys are kept.
                freshestBlockIndex = (freshestBlockIndex + NR_CACHE_BLOCKS - 1) % NR_CACHE_BLOCKS;
                abCache[freshestBlockIndex].Clear(); // The block has to be big enough such that this is no problem
            }

            abCache[freshestBlockIndex].TryAdd(key, value);
        }

        public static void Getab(
            DELTA_TYPE delta_type, double[] delta_k,
            int steps,
            Coordinates standard, double sample_L, double E,
            out double[] plotA, out double[] plotB, out double[] plotSize)
        {
            // The key covers every input, so any change in type, factors, steps, standard, sample
            // L or E makes a separate entry.
            var key = delta_type + "," + WriteDoubleArray(delta_k) + "," + steps + "," + WriteCoordinates(standard) + "," + sample_L + "," + E;
            var cached = FindInCache(key);
            if (cached != null)
            {
                // Copies are returned so callers can modify their arrays without altering the
                // cached ones.
                plotA = ArrayHelper.CloneArray(cached[0]);
                plotB = ArrayHelper.CloneArray(cached[1]);
                plotSize = ArrayHelper.CloneArray(cached[2]);
            }
            else
            {
                GetabInternal(delta_type, delta_k, steps, standard, sample_L, E, out plotA, out plotB, out plotSize);
                IList<double[]> abSize = new List<double[]>(3);
                // The cache stores its own copies, kept apart from the arrays handed back to the
                // caller.
                abSize.Add(ArrayHelper.CloneArray(plotA));
                abSize.Add(ArrayHelper.CloneArray(plotB));
                abSize.Add(ArrayHelper.CloneArray(plotSize));
                PutInCache(key, abSize);
            }
        }
        /// <summary>
        /// Computes an a/b tolerance contour at lightness sample_L. Lab gives a closed five-point
        /// rectangle; other types give steps points, fitted at evenly spaced angles. plotSize holds
        /// [a min, a max, b min, b max].
        /// </summary>
        public static void GetabInternal(
            DELTA_TYPE delta_type, double[] delta_k,
            int steps,
            Coordinates standard, double sample_L, double E,
            out double[] plotA, out double[] plotB, out double[] plotSize)
        {

            // x[0] = E/Radius
            // x[1] = angle
            // x[2] = standard.L
            // x[3] = standard.a
            // x[4] = standard.b
            // x[5] = standard.L
            // x[6] = there the A-Value is being calculated
            // x[7] = there the B-Value is being calculated
            // x[8] = deltaE

            var x = new double[9];
            var iter = new double[1];
            double fret = 0, epsilon = 0;

            lock (fitLock)
            {
            deltatype = delta_type;
            fitab = true;


            // Out-of-range standards raise FormatException here, and delta_k needs at least six
            // entries.
            if (standard.L > 128 || standard.L < 0)
                throw new FormatException("Standard L* (must be between 0 and 128)");
            if (standard.a > 150 || standard.a < -150)
                throw new FormatException("Standard a* (must be between -150 and 150)");
            if (standard.b > 150 || standard.b < -150)
                throw new FormatException("Standard b* (must be between -150 and 150)");

            // set DELTA_E_TYPE parameters
            k[0] = delta_k[0];
            k[1] = delta_k[1];
            k[2] = delta_k[2];
            k[3] = delta_k[3];
            k[4] = delta_k[4];
            k[5] = delta_k[5];

            if (deltatype == DELTA_TYPE.Lab)
            {
                // E acts as a fraction of the full box. E=1 gives edges from a-k[2] to a+k[3], and
                // E=0 collapses both to the middle. For example, a=10, k[2]=k[3]=2 and E=0.5 give
                // DeltaH=1 and a from 9 to 11.
                double DeltaH = (k[3] + k[2]) * (1 - E) / 2;
				double DeltaC = (k[5] + k[4]) * (1 - E) / 2;

                plotA = new double[5];
                plotB = new double[5];
                plotA[0] = standard.a - k[2] + DeltaH;
                plotB[0] = standard.b - k[4] + DeltaC;
                plotA[1] = standard.a + k[3] - DeltaH;
                plotB[1] = standard.b - k[4] + DeltaC;
                plotA[2] = standard.a + k[3] - DeltaH;
                plotB[2] = standard.b + k[5] - DeltaC;
                plotA[3] = standard.a - k[2] + DeltaH;
                plotB[3] = standard.b + k[5] - DeltaC;
                // The fifth point repeats the first to close the rectangle.
                plotA[4] = plotA[0];
                plotB[4] = plotB[0];
                plotSize = new double[4];
                // The plot extent is the full box widened by 10%, independent of E.
                plotSize[0] = standard.a - k[2] * 1.1;
                plotSize[1] = standard.a + k[3] * 1.1;
                plotSize[2] = standard.b - k[4] * 1.1;
                plotSize[3] = standard.b + k[5] * 1.1;
                return;
            }

            plotA = new double[steps];
            plotB = new double[steps];
            plotSize = new double[4];
            // plotSize starts as a zero-size box at the standard and grows to the contour's
            // minimum and maximum.
            plotSize[0] = standard.a;
            plotSize[1] = standard.a;
            plotSize[2] = standard.b;
            plotSize[3] = standard.b;

            var margin = new double[]{
               //	   E	angle 
               //     |    |
					0.005,  0, 0, 0, 0, 0, 0, 0, 0};

            // initial guess for the parameters
            x[6] = 0;
            x[7] = 0;
            x[8] = E;
            for (var i = 0; i < steps; i++)
            {
                // Dividing by steps-1 makes the first and last angles 0 and 360, closing the
                // curve; for example, 5 steps give 0, 90, 180, 270 and 360. With a single step
                // this is 0/0, so at least two steps are needed for finite angles.
                var angle = i * 360.0 / (steps - 1);
                // The radius restarts at E for every angle, so each fit begins from the same
                // guess.
                x[0] = E;
                x[1] = angle;
                x[2] = standard.L;
                x[3] = standard.a;
                x[4] = standard.b;
                x[5] = sample_L;

                // LCH relies on the sign-based FitX branch and is solved by Mat.Bubi with k; all
                // other types use Mat.Taylor.
                if (delta_type != DELTA_TYPE.LCH)
                    Mat.Taylor(FitX, x, margin, null, null, iter, ref fret, itmax: 20, m: 1, n: 8, ref epsilon);
                else
                    Mat.Bubi(FitX, x, k, itmax: 20);

                plotA[i] = x[6];
                plotB[i] = x[7];

                if (plotA[i] > plotSize[1]) plotSize[1] = plotA[i];
                if (plotA[i] < plotSize[0]) plotSize[0] = plotA[i];

                if (plotB[i] > plotSize[3]) plotSize[3] = plotB[i];
                if (plotB[i] < plotSize[2]) plotSize[2] = plotB[i];
            }
            }
        }

        /// <summary>
        /// Samples a 3D tolerance surface around the standard: steps/2 azimuth rings times steps
        /// polar angles, all spaced 2π/steps. For example, steps 8 gives azimuths 0 to 3π/4 and 32
        /// points. Polar angles cover a full turn, so half a turn of azimuth reaches every
        /// direction.
        /// </summary>
        public static void GetLab3D(
            DELTA_TYPE deltaType,
            double[] kParams,
            int steps,
            Coordinates standard, double tolerance,
            out IList<double> plotL, out IList<double> plotA, out IList<double> plotB)
        {
            double[] param = new double[10]; // Parameters needed by Taylor()
            double[] gammas = new double[10]; // Parameters needed by Taylor()
            var iter = new double[1];
            double fret = 0, epsilon = 0;

            lock (fitLock)
            {
            // kParams needs at least eight entries: 0-1 for CMC, 2-4 for E94 and 5-7 for E2000. No
            // range check is made on the standard.
            CMC_l = kParams[0];
            CMC_c = kParams[1];

            E_94_kl = kParams[2];
            E_94_kc = kParams[3];
            E_94_kh = kParams[4];

            E_2000_kl = kParams[5];
            E_2000_kc = kParams[6];
            E_2000_kh = kParams[7];

            deltatype = deltaType;
            fitab = true;

            // Create the vectors that will be used to save the results
            plotL = new List<double>();
            plotA = new List<double>();
            plotB = new List<double>();

            // x[0] = E/Radius
            // x[1] = angle
            // x[2] = richtung
            // x[3] = standard.L
            // x[4] = standard.a
            // x[5] = standard.b
            // x[6] = there the L-Value is being calculated
            // x[7] = there the A-Value is being calculated
            // x[8] = there the B-Value is being calculated

            gammas[0] = 0.005;
            // Only the radius slot gets a nonzero margin.
            for (int i = 1; i < 10; i++)
                gammas[i] = 0;

            // inital guess for the parameters
            param[6] = 0;
            param[7] = 0;
            param[8] = 0;
            // param[9] is the target difference and stays the same for every point.
            param[9] = tolerance;

            var step_size = 2 * Math.PI / steps;

            double rich = 0;
            for (int steps2 = 0; steps2 < steps / 2; steps2++)
            {
                double angle = 0;
                for (int i = 0; i < steps; i++)
                {
                    param[0] = tolerance;
                    param[1] = angle;
                    param[2] = rich;
                    param[3] = standard.L;
                    param[4] = standard.a;
                    param[5] = standard.b;

                    Mat.Taylor(FitXSpherical, param, gammas, null, null, iter, ref fret, itmax: 20, m: 1, n: 9, ref epsilon);

                    plotL.Add(param[6]);
                    plotA.Add(param[7]);
                    plotB.Add(param[8]);

                    angle += step_size;
                }
                rich += step_size;
            }
            }
        }

        /// <summary>
        /// Finds the L values above and below the standard where the difference to a sample with
        /// fixed a and b equals E. plotL[0] holds the upper limit and plotL[1] the lower.
        /// </summary>
        public static void GetL(DELTA_TYPE delta_type, double[] delta_k,
            Coordinates standard, out double[] plotL,
            double sample_a, double sample_b, double E)
        {
            // x[0] = E/Radius
            // x[1] = angle
            // x[2] = standard.L
            // x[3] = standard.a
            // x[4] = standard.b
            // x[5] = L*	sample
            // x[6] = sample-a
            // x[7] = sample-b
            // x[8] = E

            double[] x = new double[9];
            var iter = new double[1];
            double fret = 0, epsilon = 0;

            plotL = new double[2];

            lock (fitLock)
            {
            deltatype = delta_type;
            // With fitab false, x[6] and x[7] stay at sample_a and sample_b throughout the fit.
            fitab = false;


            if (standard.L > 128 || standard.L < 0)
                throw new FormatException("Standard L* (must be between 0 and 128), is " + standard.L);

            if (standard.a > 150 || standard.a < -150)
                throw new FormatException("Standard a* (must be between -150 and 150), is " + standard.a);

            if (standard.b > 150 || standard.b < -150)
                throw new FormatException("Standard b* (must be between -150 and 150), is " + standard.b);

            k[0] = delta_k[0];	// k_l
            k[1] = delta_k[1];  // k_c
            k[2] = delta_k[2];	// k_s
            k[3] = delta_k[3];	// k_T+
            k[4] = delta_k[4];	// k_T-
            k[5] = delta_k[5];

            // Lab and LCH take the limits directly from the factors: upper L+k[1], lower L-k[0].
            // For example, L=50, k[0]=2 and k[1]=3 give 53 and 48.
            if (deltatype == DELTA_TYPE.Lab || deltatype == DELTA_TYPE.LCH)
            {
                plotL[0] = standard.L + k[1];
                plotL[1] = standard.L - k[0];
                return;
            }

            // x[0] = E/Radius
            // x[1] = angle
            // x[2] = standard.L
            // x[3] = standard.a
            // x[4] = standard.b
            // x[5] = L*	sample
            // x[6] = sample-a
            // x[7] = sample-b
            // x[8] = E

            var margin = new double[]{
               //	   E	angle 
               //     |    |
					0.005,  0, 0, 0, 0, 0, 0, 0, 0};

            // The loops below zero every other slot, including the 0.005 at index 0, leaving 0.05
            // at x[5] (sample L) as the only nonzero margin.
            margin[5] = 0.05;

            // inital guess for the parameters
            for (var i = 0; i < 5; i++)
                margin[i] = 0;
            for (var i = 6; i < 9; i++)
                margin[i] = 0;

            x[0] = 0;
            x[1] = 0;
            x[2] = standard.L;
            x[3] = standard.a;
            x[4] = standard.b;

            x[5] = 0;
            x[6] = sample_a;
            x[7] = sample_b;
            x[8] = E;

            for (var i = 0; i < 2; i++)
            {
                // The start is L+E for i=0 and L-E for i=1, so each fit begins on its own side of
                // the standard.
                x[5] = standard.L + Math.Pow(-1, i) * E;
                Mat.Taylor(FitX, x, margin, null, null, iter, ref fret, itmax: 20, m: 1, n: 8, ref epsilon);
                plotL[i] = x[5];
            }
            }
        }
    }
}
