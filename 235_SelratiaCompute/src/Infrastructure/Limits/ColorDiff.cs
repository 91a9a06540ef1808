using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using Selratia.Compute.Abstractions.Common.Colorimetry;
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Compute.Abstractions.Enums;
using Selratia.Compute.Services.Colorimetry;
using Selratia.Compute.Services.Numerics;
using Selratia.Framework.Collections;

namespace Selratia.Compute.Infrastructure.Limits
{
    /// <summary>
    /// Settings live in fields rather than arguments because FitX and FitXSpherical reach the
    /// solvers as callbacks that receive only the x and f arrays. Every public fitting method
    /// therefore overwrites those fields before it solves.
    /// </summary>
    class ColorDiff
    {
        /// <summary>
        /// Six delta-k weights copied from the caller; FitX uses k[0]..k[2] as the CMC, E94 and
        /// E2000 weights and k[2]..k[5] as the Lch chroma and hue limits.
        /// </summary>
        private readonly double[] k = new double[6];
        /// <summary>
        /// Three generations of stored Getab results, each mapping a key string to a list holding
        /// plotA, plotB and plotSize in that order.
        /// </summary>
        readonly ConcurrentDictionary<string, IList<double[]>>[] abCache = new[]
        {
            new ConcurrentDictionary<string, IList<double[]>>(),
            new ConcurrentDictionary<string, IList<double[]>>(),
            new ConcurrentDictionary<string, IList<double[]>>()
        };

        /// <summary>
        /// Read only by FitXSpherical; GetLab3D fills them from kParams, so they hold whatever the
        /// last GetLab3D call set.
        /// </summary>
        private double CMC_c;
        private double CMC_l;

        private double E_2000_kc;
        private double E_2000_kh;
        private double E_2000_kl;
        private double E_94_kc;
        private double E_94_kh;
        private double E_94_kl;

        /// <summary>
        /// When true, FitX derives the test a and b (x[6], x[7]) from radius x[0] and angle x[1];
        /// when false, as in GetL, x[6] and x[7] keep the sample a and b the caller put there.
        /// </summary>
        private bool fitab;

        /// <summary>
        /// Formula that FitX and FitXSpherical switch on; each public fitting method sets it before
        /// calling a solver.
        /// </summary>
        private DeltaTypeEnum deltatype;
        private const int NR_CACHE_BLOCKS = 3;
        private const int MAX_SIZE_PER_BLOCK = 100;
        /// <summary>
        /// Block that receives new entries. It moves backwards (0, 2, 1, 0), so a forward search
        /// starting from it visits blocks from newest to oldest.
        /// </summary>
        private int freshestBlockIndex;

        #region FitAB routines

        /// <summary>
        /// Builds the standard (x[2..4]) and a test colour (x[5..7]) with IlluminantObserver.ATen,
        /// and writes into f[0] the chosen difference between them minus the target x[8]. f[0] is
        /// therefore zero when the test colour lies exactly at the tolerance.
        /// </summary>
        void FitX(double[] x, double[] f)
        {
            // x[0] = tolerance ;
            // x[1] = angle   ;
            // x[2] = L1      ;
            // x[3] = a1      ;
            // x[4] = b1      ;
            // x[5] = L2      ;
            if (fitab)
            {
                // Places the test point on a circle of radius x[0] around the standard's a, b at
                // x[1] degrees. For example, a1=10, b1=5, radius 2 and angle 90 give a2≈10 and
                // b2=7, so changing the radius moves the point along a fixed direction in the a*b*
                // plane.
                x[6] = x[3] + x[0] * Math.Cos(x[1] * Math.PI / 180.0);
                x[7] = x[4] + x[0] * Math.Sin(x[1] * Math.PI / 180.0);
            }

            CieCoordinateCalculator calc = new CieCoordinateCalculator();
            IHasLabCh Lab1 = calc.LabChFromLab(x[2],x[3],x[4],IlluminantObserver.ATen);
            IHasLabCh Lab2 = calc.LabChFromLab(x[5],x[6],x[7],IlluminantObserver.ATen);

            double f_x;

            switch (deltatype)
            {
            case DeltaTypeEnum.CMC:
                // CMC passes k[0] and k[1]; E94 and E2000 pass k[0], k[1] and k[2] in their
                // Calculate argument order.
                f_x = new DeltaECmcCalculator().Calculate(Lab1, Lab2, k[0], k[1]).DeltaE - x[8];
                break;
            case DeltaTypeEnum.E94:
                f_x = new DeltaE94Calculator().Calculate(Lab1, Lab2, k[0], k[1], k[2]).DeltaE94 - x[8];
                break;
            case DeltaTypeEnum.E2000:
                f_x = new DeltaE2000Calculator().Calculate(Lab1, Lab2, k[0], k[1], k[2]).DeltaE2000 - x[8];
                break;
            case DeltaTypeEnum.Lab:
                // Lab has no residual here; the Lab paths in GetAOrBAtLimit, GetabInternal and
                // GetL all return closed-form values before any fit with this formula runs.
                f_x = double.NaN;
                break;
            case DeltaTypeEnum.Lch:
                DeltaELabCHResultDto deltaELabValues = new DeltaECalculator().Calculate(Lab1, Lab2);
                // The chroma band around the standard runs from C1 - k[2]*tol to C1 + k[3]*tol,
                // where tol is x[8]. The hue limit is k[5]*tol for a positive hue difference and
                // k[4]*tol for a negative one.
                double firstSection = Lab1.C - k[2] * x[8];
                double secondSection = Lab1.C + k[3] * x[8];
                double thirdSection = k[5] * x[8];

                double LSection_MaxLim = Math.Abs(deltaELabValues.DeltaH) - thirdSection;
                // LSection_MaxLim ends up as |ΔH| minus the hue limit for that sign: negative
                // inside the limit, zero on it, positive outside.
                if (deltaELabValues.DeltaH > 0)
                {
                    LSection_MaxLim = deltaELabValues.DeltaH - k[5] * x[8];
                }
                else
                {
                    LSection_MaxLim = -deltaELabValues.DeltaH - k[4] * x[8];
                }

                // Negative when the test chroma lies strictly inside the band, zero on either edge
                // and positive outside. For example, C1=20, tol=1 and k[2]=k[3]=2 give bounds 18
                // and 22, and C2=21 gives -(21-18)*(22-21) = -3.
                double crossProduct = -(Lab2.C - firstSection) * (secondSection - Lab2.C);

                // f is positive only when the point is inside both limits, zero where one measure
                // sits exactly on its limit and the other is inside or also on it, and negative
                // when it is outside either. For example, LSection_MaxLim=-1 and crossProduct=-3
                // give 3.
                if ((LSection_MaxLim < 0) && (crossProduct < 0))
                {
                    f_x = LSection_MaxLim * crossProduct;
                }
                else if ((crossProduct < 0) && (LSection_MaxLim == 0))
                {
                    f_x = 0;
                }
                else if ((LSection_MaxLim < 0) && (crossProduct == 0))
                {
                    f_x = 0;
                }
                else if ((LSection_MaxLim > 0) && (crossProduct < 0))
                {
                    f_x = crossProduct * LSection_MaxLim;
                }
                else if ((crossProduct > 0) && (LSection_MaxLim < 0))
                {
                    f_x = LSection_MaxLim * crossProduct;
                }
                else if ((LSection_MaxLim > 0) && (Math.Abs(crossProduct) < 1))
                {
                    // When the other factor is under 1 in size, these two branches return the
                    // outside distance alone so the result does not shrink towards zero:
                    // LSection_MaxLim=2 with crossProduct=0.5 gives -2, not -1.
                    f_x = -(LSection_MaxLim);
                }
                else if ((crossProduct > 0) && (Math.Abs(LSection_MaxLim) < 1))
                {
                    f_x = -(crossProduct);
                }
                else
                {
                    f_x = -(LSection_MaxLim * crossProduct);
                }
                break;
            default:
                // Types without a case use DeltaECalculator with no weights, against the same
                // target x[8].
                f_x = new DeltaECalculator().Calculate(Lab1, Lab2).DeltaE - x[8];
                break;
            }
            f[0] = f_x;
        }

        /// <summary>
        /// Spherical counterpart of FitX for GetLab3D. Radius x[0] and angles x[1], x[2] (radians,
        /// not degrees) place the test colour around the standard x[3..5] without checking fitab,
        /// and f[0] is the chosen difference minus target x[9], using the CMC/E94/E2000 weight
        /// fields instead of k.
        /// </summary>
        void FitXSpherical(double[] x, double[] f)
        {
            // x[0] = tolerance;
            // x[1] = theta  -> makes 2*pi angle with the XZ plane projection
            // x[2] = phi    -> makes pi angle with the Y axis
            // x[3] = L1     -> which forms the origin for the spherical coordinate system
            // x[4] = a1     -> this also
            // x[5] = b1     -> and this ! 
            // x[6] = L2           which forms the end of the vector which has a fixed distance 
            // x[7] = a2           from the centre of the sphere formed by the foregoing vars.
            // x[8] = b2     

            //This formula relates the X,Y and Z astronomical coordinates with (r,theta,phi)
            x[6] = x[3] + x[0] * Math.Cos(x[1]);
            // θ=0 puts the whole radius on L (L2=L1+r, a2=a1, b2=b1); θ=π/2 puts it on a when φ=0
            // and on b when φ=π/2.
            x[7] = x[4] + x[0] * Math.Sin(x[1]) * Math.Cos(x[2]);
            x[8] = x[5] + x[0] * Math.Sin(x[1]) * Math.Sin(x[2]);

            CieCoordinateCalculator calc = new CieCoordinateCalculator();
            IHasLabCh Lab1 = calc.LabChFromLab(x[3], x[4], x[5], IlluminantObserver.ATen);
            IHasLabCh Lab2 = calc.LabChFromLab(x[6], x[7], x[8], IlluminantObserver.ATen);

            double f_x;

            switch (deltatype)
            {
            case DeltaTypeEnum.CMC:
                f_x = new DeltaECmcCalculator().Calculate(Lab1, Lab2, CMC_l , CMC_c).DeltaE - x[9];
                break;
            case DeltaTypeEnum.E94:
                f_x = new DeltaE94Calculator().Calculate(Lab1, Lab2, E_94_kl , E_94_kc, E_94_kh ).DeltaE94 - x[9];
                break;
            case DeltaTypeEnum.E2000:
                f_x = new DeltaE2000Calculator().Calculate(Lab1, Lab2, E_2000_kl , E_2000_kc , E_2000_kh) .DeltaE2000 - x[9];
                break;
            default:
                f_x = new DeltaECalculator().Calculate(Lab1, Lab2).DeltaE - x[9];
                break;
            }
            f[0] = f_x;
        }

        /// <summary>
        /// Returns the a or b of one boundary point at the given angle in degrees, tested at the
        /// standard's own lightness. Unlike GetabInternal, which rejects an out-of-range standard,
        /// this method clamps it.
        /// </summary>
        public double GetAOrBAtLimit(double angle, bool isA, DeltaTypeEnum delta_type, double[] delta_k, ColorDiffLabChDto standard,double deltaE)
        {
            // use standard colour L value for test colour
            double standardL = standard.L;
            double standarda = standard.a;
            double standardb = standard.b;

            // limit the range to valid Lab values
            if (standardL > 128) standardL = 128;
            if (standardL < 0) standardL = 0;
            if (standarda > 150) standarda = 150;
            if (standarda < -150) standarda = -150;
            if (standardb > 150) standardb = 150;
            if (standardb < -150) standardb = -150;

            // If chi2 has been selected
            if (delta_type == DeltaTypeEnum.Lab)
            {
                // algebraic chi2 solution
                if (angle < 45)
                {
                    // Angle bands pick one edge of the delta-k box: below 45 gives a+k[3], below
                    // 135 gives b+k[5], below 225 gives a-k[2], and otherwise b-k[4]. isA and
                    // deltaE are not consulted, so the angle alone decides whether an a or a b
                    // comes back; angle 90 with b=10 and k[5]=2 gives 12.
                    return standarda + delta_k[3];
                }
                if (angle < 135)
                {
                    return standardb + delta_k[5];
                }
                if (angle < 225)
                {
                    return standarda - delta_k[2];
                }
                return standardb - delta_k[4];
            }

            // if CielabHeraeus selected
            if (delta_type == DeltaTypeEnum.Lch)
            {
                if (angle < 45)
                {
                    // Same bands as Lab, but both positive edges use k[3] and both negative edges
                    // use k[4]; angle 300 with b=10 and k[4]=1 gives 9.
                    return standarda + delta_k[3];
                }
                if (angle < 135)
                {
                    return standardb + delta_k[3];
                }
                if (angle < 225)
                {
                    return standarda - delta_k[4];
                }
                return standardb - delta_k[4];
            }

            // needed for FitX - kludge!
            double[] d = new double[1];
            // min and fret are passed by reference to Taylor.Calculate; their values afterwards
            // are not read here.
            double min = 0.0;
            double fret = 0.0;

            // setup globals
            deltatype = delta_type;
            // fitab must be true so FitX recomputes x[6] and x[7] from radius and angle, since the
            // returned value is read from there.
            fitab = true;
            // delta_k must hold at least six values.
            Array.Copy(delta_k, k, 6);

            // plotA, unit vector, L1,a1,b1, L2 guess,a2,b2,tol
            double[] x = new double[] { deltaE, 0, standardL, standarda, standardb, standardL, 0, 0, 1.0 * deltaE };
            double[] dx = new double[9];
            // Only x[0], the radius, gets a non-zero step (0.005); every other entry's step is 0.
            dx[0] = 0.005;
            for (int i = 1; i < 9; i++)
            {
                dx[i] = 0.0;
            }

            x[1] = angle;
            // try this -- parameters pass through arrays for reuse
            Taylor.Calculate(FitX, x, dx, d, ref min, 20, 1, 8, ref fret);
            if (isA)
            { return x[6]; }
            else
            { return x[7]; }
        }


        /// <summary>
        /// The four wrappers fix the angle at 0 (a plus), 180 (a minus), 90 (b plus) and 270 (b
        /// minus). In the Lab and Lch shortcuts these fall in the bands that return the matching
        /// edge.
        /// </summary>
        public double GetAPlus(DeltaTypeEnum delta_type, double[] delta_k, ColorDiffLabChDto standard,double deltaE)
        {
            return GetAOrBAtLimit(0, true, delta_type, delta_k, standard,deltaE);
        }

        public double GetAMinus(DeltaTypeEnum delta_type, double[] delta_k, ColorDiffLabChDto standard,double deltaE)
        {

            return GetAOrBAtLimit(180, true, delta_type, delta_k, standard,deltaE);
        }

        public double GetBPlus(DeltaTypeEnum delta_type, double[] delta_k, ColorDiffLabChDto standard,double deltaE)
        {

            return GetAOrBAtLimit(90, false, delta_type, delta_k, standard,deltaE);
        }

        public double GetBMinus(DeltaTypeEnum delta_type, double[] delta_k, ColorDiffLabChDto standard,double deltaE)
        {

            return GetAOrBAtLimit(270, false, delta_type, delta_k, standard,deltaE);
        }

        /// <summary>
        /// Runs the full two-value GetL fit at the standard's a, b without subtracting the standard
        /// and keeps the value started above it. GetLMinus repeats the same fit and keeps the one
        /// started below.
        /// </summary>
        public double GetLPlus(DeltaTypeEnum delta_type, double[] delta_k, ColorDiffLabChDto standard,double deltaE)
        {

            double[] plotL;
            GetL(delta_type, delta_k,standard, out plotL, standard.a, standard.b,deltaE, false);
            return plotL[0];
        }

        public double GetLMinus(DeltaTypeEnum delta_type, double[] delta_k, ColorDiffLabChDto standard , double deltaE)
        {
            double[] plotL;
            GetL(delta_type, delta_k,  standard, out plotL, standard.a, standard.b, deltaE,false);
            return plotL[1];
        }

        /// <summary>
        /// Cache-key fragment: each value gets a leading comma, so {1.5, 2} becomes "{,1.5,2}" and
        /// an empty sequence "{}". Values are formatted with double.ToString in the current
        /// culture.
        /// </summary>
        public string WriteDoubleArray(IEnumerable<double> d)
        {
            string ret = "{";
            foreach (double elem in d)
            { ret += "," + elem.ToString(); }
            return ret + "}";
        }

        public string WriteCoordinates(ColorDiffLabChDto standard)
        {
            // Same format for the standard, using only its L, a and b, e.g. "{,50,10,-5}".
            return "{" + "," + standard.L.ToString() + "," + standard.a.ToString() + "," + standard.b.ToString() + "}";
        }

        /// <summary>
        /// Because of how PutInCache moves the index, the search runs from newest to oldest. A hit
        /// in an older block is re-added to the freshest one and removed from the old one, so
        /// entries still being used outlast the next clear; a miss returns null.
        /// </summary>
        private IList<double[]> FindInCache(string key)
        {
            int i = freshestBlockIndex;
            do
            {
                IList<double[]> value;
                if (abCache[i].TryGetValue(key, out value))
                {

                    if (i != freshestBlockIndex)
                    {
                        //Move the item to the current block if it's found in an old one  
                        abCache[freshestBlockIndex].TryAdd(key, value);
                        IList<double[]> _;
                        abCache[i].TryRemove(key, out _);
                    }

                    return value;
                }
                i = (i + 1) % NR_CACHE_BLOCKS;
            }
            while (i != freshestBlockIndex);

            return null;
        }

        private void PutInCache(string key, IList<double[]> value)
        {
            // Once the freshest block holds 100 entries, the index steps back one, landing on the
            // oldest block. That block is emptied and reused, so up to 100 of the least recently
            // used entries are dropped at once.
            if (abCache[freshestBlockIndex].Count >= MAX_SIZE_PER_BLOCK)
            {
                //If the block is full move to the next one and reset it 
                freshestBlockIndex = (freshestBlockIndex + NR_CACHE_BLOCKS - 1) % NR_CACHE_BLOCKS;
                abCache[freshestBlockIndex].Clear();
            }

            abCache[freshestBlockIndex].TryAdd(key, value);
        }

        public void Getab(DeltaTypeEnum delta_type, double[] delta_k, int steps, ColorDiffLabChDto standard, double sample_L, double E,
            out double[] plotA, out double[] plotB, out double[] plotSize, bool subtractStandard)
        {
            // The key joins every input, so a repeat call with the same type, weights, steps,
            // standard L/a/b, sample lightness, difference and offset flag is answered from the
            // cache without fitting.
            var key = delta_type + "," + WriteDoubleArray(delta_k) + "," + steps + "," +
                      WriteCoordinates(standard) + "," +
                      sample_L + "," + E + "," + subtractStandard;

            var result = FindInCache(key);
            if (result != null)
            {
                plotA = ArrayHelper.CloneArray(result[0]);
                plotB = ArrayHelper.CloneArray(result[1]);
                plotSize = ArrayHelper.CloneArray(result[2]);
                return;
            }

            // A FormatException for an out-of-range standard propagates from here before anything
            // is cached.
            GetabInternal(delta_type, delta_k, steps, standard, sample_L, E, out plotA, out plotB, out plotSize,
                subtractStandard);

            var toCache = new List<double[]>(3);
            toCache.Add(ArrayHelper.CloneArray(plotA));
            toCache.Add(ArrayHelper.CloneArray(plotB));
            toCache.Add(ArrayHelper.CloneArray(plotSize));

            PutInCache(key, toCache);
        }

        /// <summary>
        /// Used in the sphere form of the tolerance display
        /// </summary>
        public void GetLab3D(DeltaTypeEnum deltaType, double[] kParams, int steps, ColorDiffLabChDto standard, double tolerance,
            out IList<double> plotL, out IList<double> plotA, out IList<double> plotB, bool subtractStandard)
        {
            //We always use ATen for 3D data.
            double[] x = new double[10];
            // x holds radius, θ, φ, standard L/a/b, test L/a/b and the target tolerance; only
            // dx[0] is non-zero.
            double[] dx = new double[10];
            double[] d = new double[1];
            double min = 0.0;
            double fret = 0.0;
            // With subtractStandard, the standard's L, a and b are subtracted from every point so
            // the shell is centred on the origin; otherwise points are absolute Lab values.
            double offsetLightness = subtractStandard ? standard.L : 0.0;
            double offsetA = subtractStandard ? standard.a : 0.0;
            double offsetB = subtractStandard ? standard.b : 0.0;

            // CMC - k_l and _c can be set via Delta K parameters
            CMC_l = kParams[0];
            // kParams must hold at least eight values; they go into fields because FitXSpherical
            // cannot receive them as arguments.
            CMC_c = kParams[1];
            // 94 - k_l, _c and _h can be set via Delta K parameters
            E_94_kl = kParams[2];
            E_94_kc = kParams[3];
            E_94_kh = kParams[4];
            // 00 - k_l, _c and _h can be set via Delta K parameters
            E_2000_kl = kParams[5];
            E_2000_kc = kParams[6];
            E_2000_kh = kParams[7];
            deltatype = deltaType;
            fitab = true;

            plotL = new List<double>();
            plotA = new List<double>();
            plotB = new List<double>();

            // plotA, 
            // angles, 
            // L1,a1,b1, 
            // L2guess,a2guess,b2guess, 
            // a2,b2,L2, 
            // tol
            dx[0] = 0.005;
            for (int i = 1; i < 10; i++)
            {
                dx[i] = 0.0;
            }
            x[6] = 0;
            x[7] = 0;
            x[8] = 0;
            x[9] = tolerance;

            // Both angles step by 2π/steps radians; θ makes a full turn in steps values and φ
            // takes steps/2 values (integer division) from 0 to below π. For example, steps=8
            // gives 4 rows of 8 points at 45° spacing, 32 points in all, and steps=7 gives 3 rows.
            var anglesStep = 2 * Math.PI / steps;
            var angleB = 0.0;
            for (var iC = 0; iC < steps / 2; iC++)
            {
                var angleA = 0.0;
                for (var iH = 0; iH < steps; iH++)
                {
                    // x[0]..x[5] are reset for every point so each fit starts from radius
                    // tolerance at its own angles rather than from what the previous call left in
                    // x.
                    x[0] = tolerance;
                    x[1] = angleA;
                    x[2] = angleB;
                    x[3] = standard.L;
                    x[4] = standard.a;
                    x[5] = standard.b;

                    Taylor.Calculate(FitXSpherical, x, dx, d, ref min, 20, 1, 9, ref fret);
                    // x[6]..x[8] are the test L, a and b that FitXSpherical last computed from the
                    // radius and the two angles.
                    plotL.Add(x[6] - offsetLightness);
                    plotA.Add(x[7] - offsetA);
                    plotB.Add(x[8] - offsetB);
                    angleA += anglesStep;
                }
                angleB+=anglesStep;
            }
        }


        /// <summary>
        /// Computes the a*b* locus at sample lightness sample_L for difference E. Lab gives a
        /// closed five-corner rectangle; every other type gives steps fitted points around the
        /// standard. plotSize holds min a, max a, min b and max b of the plotting area, and a
        /// standard outside L 0..128 or a, b ±150 is rejected.
        /// </summary>
        public void GetabInternal(DeltaTypeEnum delta_type, double[] delta_k, int steps, ColorDiffLabChDto standard, double sample_L, double E, 
            out double[] plotA,out double[] plotB,out double[] plotSize, bool subtractStandard)
        {
            // data structures used for TaylorFit routine
            double[] x = new double[9];
            double[] d = new double[1];
            double[] dx = new double[9];
            double min = 0.0;
            double fret = 0.0;
            double offsetA = subtractStandard ? standard.a : 0.0;
            double offsetB = subtractStandard ? standard.b : 0.0;

            // setup globals
            deltatype = delta_type;
            fitab = true;

            // check valid standard colour
            if (standard.L > 128 || standard.L < 0)
            {
                throw new FormatException("Standard L* (must be between 0 and 128)");
            }
            if (standard.a > 150 || standard.a < -150)
            {
                throw new FormatException("Standard a* (must be between -150 and 150)");
            }
            if (standard.b > 150 || standard.b < -150)
            {
                throw new FormatException("Standard b* (must be between -150 and 150)");
            }

            // save fit params
            k[0] = delta_k[0];
            k[1] = delta_k[1];
            k[2] = delta_k[2];
            k[3] = delta_k[3];
            k[4] = delta_k[4];
            k[5] = delta_k[5];

            // If chi2 has been selected
            if (deltatype == DeltaTypeEnum.Lab)
            {
                // The midpoints shrink the box symmetrically to a width of (k[2]+k[3])*E on a and
                // (k[4]+k[5])*E on b. For example, k[2]=k[3]=2 with E=0.5 gives midpoint_a=1 and a
                // from a-1 to a+1, while E=1 gives the full a-2 to a+2.
                double midpoint_a = ((k[3] + k[2])) * (1 - E) / 2.0;
                double midpoint_b = ((k[5] + k[4])) * (1 - E) / 2.0;
               // algebraic chi2 solution
               plotA = new double[5];
                plotB = new double[5];
                plotA[0] = standard.a - k[2] + midpoint_a - offsetA;
                plotB[0] = standard.b - k[4] + midpoint_b - offsetB;
                plotA[1] = standard.a + k[3] - midpoint_a - offsetA;
                plotB[1] = standard.b - k[4] + midpoint_b - offsetB;
                plotA[2] = standard.a + k[3] - midpoint_a - offsetA;
                plotB[2] = standard.b + k[5] - midpoint_b - offsetB;
                plotA[3] = standard.a - k[2] + midpoint_a - offsetA;
                plotB[3] = standard.b + k[5] - midpoint_b - offsetB;
                // The fifth point repeats the first so the outline closes.
                plotA[4] = plotA[0];
                plotB[4] = plotB[0];

                plotSize = new double[4];
                // The plot area uses the unscaled delta-k extents with a 10% margin, so a=10 and
                // k[2]=2 give a lower bound of 7.8; it is neither scaled by E nor shifted by the
                // offset.
                plotSize[0] = standard.a - k[2] * 1.1;
                plotSize[1] = standard.a + k[3] * 1.1;
                plotSize[2] = standard.b - k[4] * 1.1;
                plotSize[3] = standard.b + k[5] * 1.1;
                return;
            }

            // locus is steps long
            plotA = new double[steps];
            plotB = new double[steps];

            // plotSize is the size of the plotting area
            plotSize = new double[4];
            // Starts as the single point of the standard's a, b and is widened in the loop to
            // cover each locus point after its offset is applied.
            plotSize[0] = standard.a;
            plotSize[1] = standard.a;
            plotSize[2] = standard.b;
            plotSize[3] = standard.b;

            // plotA, angle, 
            // L1,a1,b1, 
            // L2guess,a2guess,b2guess, 
            // L2 
            // tol
            dx[0] = 0.005;
            for (int i = 1; i < 9; i++)
            {
                dx[i] = 0.0;
            }
            // x[6] and x[7] start at 0 and FitX overwrites them because fitab is true; x[8] is the
            // target difference E.
            x[6] = 0;
            x[7] = 0;
            x[8] = E;

            for (int i = 0; i < steps; i++)
            {
                // angle based on 360/(steps -1)
                double angle = i * 360.0 / (steps - 1);
               
                // Angles run from 0 to exactly 360 in steps-1 intervals, so the last point repeats
                // the first and closes the locus; steps=5 gives 0, 90, 180, 270, 360. x[0]..x[5]
                // are reset each pass so every angle starts from radius E at sample_L.
                x[0] = E;
                x[1] = angle;
                x[2] = standard.L;
                x[3] = standard.a;
                x[4] = standard.b;
                x[5] = sample_L;

                // Lch goes to Bubi.Calculate with the k weights instead of Taylor.Calculate; both
                // receive FitX and the same x, and the point is read from x[6] and x[7]
                // afterwards.
                if (delta_type != DeltaTypeEnum.Lch)
                {
                    Taylor.Calculate(FitX, x, dx, d, ref min, 20, 1, 8, ref fret);
                }
                else
                {
                    Bubi.Calculate(FitX, x, k, 20);
                }
                plotA[i] = x[6] - offsetA;
                plotB[i] = x[7] - offsetB;
                if (plotA[i] > plotSize[1])
                { plotSize[1] = plotA[i]; }
                if (plotA[i] < plotSize[0])
                { plotSize[0] = plotA[i]; }
                if (plotB[i] > plotSize[3])
                { plotSize[3] = plotB[i]; }
                if (plotB[i] < plotSize[2])
                { plotSize[2] = plotB[i]; }
            }
        }
        #endregion


        #region FitL routines
        /// <summary>
        /// Finds the lightness limits above and below the standard for a sample held at sample_a,
        /// sample_b. With fitab false, FitX compares the standard with (x[5], x[6], x[7]), so only
        /// the test lightness moves between values.
        /// </summary>
        public void GetL(DeltaTypeEnum delta_type, double[] delta_k, ColorDiffLabChDto standard, out double[] plotL, double sample_a, double sample_b, double E, bool subtractStandard)
        {
            double[] x = new double[9];
            double[] d = new double[1];
            double[] dx = new double[9];
            double min = 0.0;
            double fret = 0.0;
            double offset = subtractStandard ? standard.L : 0.0;
            // each branch of L has two values
            plotL = new double[2];

            // setup globals
            deltatype = delta_type;
            fitab = false;

            // check valid standard colour
            if (standard.L > 128 || standard.L < 0)
            {
                throw new FormatException("Standard L* (must be between 0 and 128), is " + standard.L.ToString());
            }
            if (standard.a > 150 || standard.a < -150)
            {
                throw new FormatException("Standard a* (must be between -150 and 150), is " + standard.a.ToString());
            }
            if (standard.b > 150 || standard.b < -150)
            {
                throw new FormatException("Standard b* (must be between -150 and 150), is " + standard.b.ToString());
            }

            // save fit params
            k[0] = delta_k[0];
            k[1] = delta_k[1];
            k[2] = delta_k[2];
            k[3] = delta_k[3];
            k[4] = delta_k[4];
            k[5] = delta_k[5];

            // transverse vertically
            if (deltatype == DeltaTypeEnum.Lab || deltatype == DeltaTypeEnum.Lch)
            {
                // Lab and Lch skip fitting: the upper limit is L+k[1] and the lower is L-k[0], so
                // L=50, k[0]=1 and k[1]=2 give 52 and 49.
                plotL[0] = standard.L + k[1] - offset;
                plotL[1] = standard.L - k[0] - offset;
                return;
            }

            // plotA, angle, 
            // L1,a1,b1, 
            // L2guess,a2guess,b2guess, 
            // L2 
            // tol
            dx[5] = 0.05;
            for (int i = 0; i < 5; i++)
            {
                dx[i] = 0;
            }
            for (int i = 6; i < 9; i++)
            {
                dx[i] = 0;
            }
            // Radius and angle in x[0] and x[1] play no part because fitab is false.
            x[0] = 0;
            x[1] = 0;
            x[2] = standard.L;
            x[3] = standard.a;
            x[4] = standard.b;
            x[5] = 0;
            x[6] = sample_a;
            x[7] = sample_b;
            x[8] = E;

            for (int i = 0; i < 2; i++)
            {
                // fit a sample colour delta E above and below the standard 
                // minL and maxL
                x[5] = standard.L + Math.Pow(-1, i) * E;
                // The start is L+E for i=0 and L-E for i=1, so the two fits begin on opposite
                // sides; L=50 and E=1 start at 51 and 49.
                Taylor.Calculate(FitX, x, dx, d, ref min, 20, 1, 8, ref fret);
                // plotL[0] holds the value started above the standard and plotL[1] the one started
                // below, each less the offset when subtractStandard is set.
                plotL[i] = x[5] - offset;
            }
        }
        #endregion
    }
}
