/*
 * Turns sampled reflectance values and a light source's weighting tables into CIE XYZ and then
 * CIELAB values, and compares a probe measurement against a reference. CIE_XYZ sums the samples,
 * XYZtoLab scales by the light's Norm values and applies the CIELAB formula, and CIE_LabCh adds
 * chroma and hue. delta_LCHE and delta_ColorCode then derive the colour differences and a
 * direction letter code. OptimaleFarbetiefe picks a depth level through Bwert and Aphi, which
 * evaluate cubic segments from the static CieA table. Every method writes into arrays the caller
 * supplies, and the only shared state is read-only static data.
 */
using System;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Framework;

namespace Selratia.Computation.Colorimetry
{
    public class Farbe
    {
        private static readonly ILightFactory LightFactory = new LightFactory();
        /// <summary>
        /// Each row holds a starting angle in degrees in column 0 and four cubic coefficients in
        /// columns 1 to 4. The 86 rows form ten groups, and each group starts again at angle 0.
        /// Aphi picks a group from the observer and the level code: rows 0 to 37 serve observer 10
        /// and rows 38 to 85 serve observer 2.
        /// </summary>
        private static readonly double[][] CieA = new double[][] {
new double[] {0, 2.25, 1.85034, 8.68115, -11.6328 },new double[] {60, 3.973, 1.51213, -6.23596, 3.89874 },
new double[] {156, 3.127, -1.21851, 5.39038, -8.91809 },new double[] {224, 1.987, -4.00696, -47.8125, 284.023 },
new double[] {240, 1.285, 7.42688, -17.5547, 8.95508 },new double[] {268, 2.185, 0.822426, 0.741241, -2.73209 },
new double[] {340, 2.142, -1.032, 8.05627, -0.828125 },new double[] {0, 2.04, 1.80164, 9.15625, -12.6865 },
new double[] {52, 3.669, 1.4459, -3.59046, 2.00006 },new double[] {140, 3.524, 1.21893, -8.80359, 7.20239 },
new double[] {196, 2.71, -0.562195, -9.45264, 1.99219 },new double[] {236, 1.101, -4.18735, 16.9717, 118.672 },
new double[] {252, 1.351, 7.98462, -9.83203, -14.2773 },new double[] {276, 2.504, 1.54935, -3.91061, 1.62125 },
new double[] {340, 2.319, -2.57889, -4.03809, 50.0312 },new double[] {0, 2.345, -0.634155, 11.2192, -7.88379 },
new double[] {52, 3.94, 2.4057, -4.96634, 2.47712 },new double[] {148, 3.864, -1.28906, 1.00537, -3.8938 },
new double[] {224, 1.756, -4.93951, -20.8896, 188.117 },new double[] {244, 1.438, 5.80115, -1.0498, -12.9629 },
new double[] {280, 2.785, 1.67851, -3.35052, 1.46381 },new double[] {336, 2.932, -1.5271, -15.6045, 49.1836 },
new double[] {0, 2.36, -3.05167, 11.0864, 30.0801 },new double[] {28, 3.035, 8.93835, -15.2949, -9.64844 },
new double[] {56, 4.1268, -0.28082, 5.0835, -1.5742 },new double[] {96, 4.7271, 2.57528, -6.64651, 2.61005 },
new double[] {148, 4.636, -2.0872, 0.12793, -3.27197 },new double[] {224, 1.6873, -5.801, 28.7262, 27.2941 },
new double[] {244, 1.8945, 6.0961, -8.30859, 2.31348 },new double[] {292, 3.1622, 0.66899, -3.24585, 0.796387 },
new double[] {0, 5.68, -9.19458, -19.9785, 95.9844 },new double[] {28, 3.646, -0.990845, 12.063, -1.34961 },
new double[] {80, 6.203, 14.1318, -49.8843, 56.0981 },new double[] {120, 7.464, -1.57855, 1.25879, -4.22656 },
new double[] {208, 4.17, -8.99036, 23.0088, 15.7344 },new double[] {232, 3.555, 4.26904, 215.078, -723.844 },
new double[] {248, 6.779, 10.6932, -40.9404, 58.8066 },new double[] {280, 7.935, -0.109528, 0.637939, -5.00452 },
new double[] {0, 2.162, 2.1146, 5.6685, -7.6914 },new double[] {56, 3.773, 2.2982, -11.75, 17.685 },
new double[] {88, 3.885, -1.4047, 0.86005, -0.54797 },new double[] {200, 2.6205, -0.71265, -7.251, -6.4238 },
new double[] {228, 1.711, -2.5648, -57.746, 316.03 },new double[] {244, 1.117, 3.6796, -4.1844, 1.5426 },
new double[] {328, 2.17, -1.019, 4.7036, -18.645 },new double[] {344, 2.051, -1.4617, 15.468, -12.263 },
new double[] {0, 1.971, 1.8854, 7.2139, -9.8081 },new double[] {52, 3.523, 0.56964, -0.97366, 0.38087 },
new double[] {156, 3.491, -0.36932, -5.5142, 1.4815 },new double[] {188, 2.856, -2.8126, -2.376, 11.254 },
new double[] {216, 2.13, -2.7444, -25.405, 62.615 },new double[] {252, 0.771, -0.42114, 70.062, -182.87 },
new double[] {276, 2.177, 2.7983, -12.018, 17.02 },new double[] {308, 2.4, -0.49271, 3.1561, -8.722 },
new double[] {344, 2.224, -2.9558, -5.1289, 85.152 },new double[] {0, 2.338, -0.89972, 11.961, -10.49 },
new double[] {48, 3.502, 5.2484, -17.432, 19.165 },new double[] {92, 4.069, -0.36496, 0.6471, -1.4174 },
new double[] {188, 3.061, -1.7819, -3.7832, -4.8936 },new double[] {224, 1.701, -5.8311, 14.461, -12.941 },
new double[] {244, 1.01, 4.6563, -0.2124, -5.7842 },new double[] {288, 2.525, 1.5168, -1.5772, -0.63062 },
new double[] {344, 2.769, -0.85358, -31.714, 125.77 },new double[] {0, 2.399, -3.0667, 16.38, -10.999 },
new double[] {24, 2.454, 6.0507, 19.039, -87.763 },new double[] {44, 3.725, 6.8347, -38.741, 69.481 },
new double[] {72, 4.126, -0.30389, 5.6079, 5.6553 },new double[] {104, 4.788, 3.503, -17.579, 20.218 },
new double[] {144, 4.671, -1.6006, -3.7578, 2.9038 },new double[] {196, 3.231, -3.9918, -3.584, -7.4141 },
new double[] {220, 1.964, -8.6798, 27.377, -17.633 },new double[] {236, 1.204, 3.0071, 4.0166, -7.1562 },
new double[] {296, 2.908, 0.41689, -1.0629, -1.2985 },new double[] {0, 5.781, -8.2288, -7.5625, 32.188 },
new double[] {20, 4.09, -6.295, 27.716, -28.732 },new double[] {56, 4.075, 3.9274, 13.59, -14.148 },
new double[] {88, 6.26, 6.7537, -11.422, -22.258 },new double[] {104, 6.957, 2.3532, -12.454, 14.924 },
new double[] {140, 6.887, -2.5572, 4.1401, -9.9624 },new double[] {196, 5.003, -4.135, -31.582, 78.57 },
new double[] {216, 3.542, -4.123, 16.913, 24.602 },new double[] {232, 3.416, 0.28516, 121.2, -299.69 },
new double[] {248, 5.336, 19.078, -110.38, 311.44 },new double[] {264, 6.839, 4.3458, -12.814, 15.352 },
new double[] {304, 7.51, -1.0073, 1.2544, -4.7446 },new double[] {344, 7.004, -5.1011, -17.707, 10.25 }
        };

/// <summary>
/// Degrees per radian (180/π), used to turn Math.Atan2 results into angles in degrees.
/// </summary>
private const double Pito180 = 57.29577951;
        /// <summary>
        /// Same weighted sum as CIE_XYZ but for a concrete Light; r and every row of s.Xyz need at
        /// least s.Format entries, and cieXyz must have 3 slots.
        /// </summary>
        public static void CIE_XYZ1(double[] r, Light s, double[] cieXyz)
        {
            var k = s.Format;
            var b = s.Xyz;
            for (var j = 0; j < 3; j++)
                cieXyz[j] = 0.00000;
            for (var i = 0; i < k; i++)
                for (var j = 0; j < 3; j++)
                    cieXyz[j] += r[i] * b[j][i];
        }

        /// <summary>
        /// Each XYZ component is the dot product of the first s.Format reflectance values with one
        /// row of s.Xyz. For example, r = {0.5, 1.0} with X weights {2, 4} gives X = 0.5·2 + 1.0·4
        /// = 5. Entries of r past s.Format are ignored.
        /// </summary>
        public static void CIE_XYZ(double[] r, ILight s, double[] cieXyz)
        {
            var k = s.Format;
            var xyz = s.Xyz;
            cieXyz[0] = 0.00000;
            cieXyz[1] = 0.00000;
            cieXyz[2] = 0.00000;
            for (var i = 0; i < k; i++)
            {
                cieXyz[0] += r[i] * xyz[0][i];
                cieXyz[1] += r[i] * xyz[1][i];
                cieXyz[2] += r[i] * xyz[2][i];
            }
        }

        /// <summary>
        /// Converts XYZ in place to L*, a*, b*. Each component is first divided by the light's Norm
        /// value, so a sample equal to Norm gives a ratio of 1, f = 1 and L* = 100.
        /// </summary>
        public static void XYZtoLab(double[] XYZ, ILight s)
        {
            var werte = new double[3] { 0, 0, 0 };
            for (var i = 0; i < 3; i++)
            {
                XYZ[i] /= s.Norm[i];
                // At or below the CIELAB threshold the cube root is replaced by the linear
                // segment. For example, Y/Yn = 0.008 gives f = 7.787·0.008 + 0.1379 ≈ 0.2002, so
                // L* ≈ 7.23.
                if (XYZ[i] > 0.008856451679035631)
                {
                    XYZ[i] = Math.Pow(XYZ[i], 0.3333333333333333);
                }
                else
                {
                    XYZ[i] = 7.787037037037037 * XYZ[i] + 0.13793103448275862;
                }
            }

            // The results go into werte first, because a* and b* still need the transformed
            // XYZ[0..2] after L* would otherwise have overwritten XYZ[0].
            werte[0] = 116.00000 * XYZ[1] - 16.00000;
            werte[1] = 500.00000 * (XYZ[0] - XYZ[1]);
            werte[2] = 200.00000 * (XYZ[1] - XYZ[2]);
            for (var i = 0; i < 3; i++)
                XYZ[i] = werte[i];
        }

        /// <summary>
        /// lab is used as the XYZ scratch buffer and ends up holding L*, a*, b* in slots 0 to 2.
        /// </summary>
        public static void CIE_Lab(double[] r, ILight s, double[] lab)
        {
            CIE_XYZ(r, s, lab);
            XYZtoLab(lab, s);
        }

        /// <summary>
        /// Replaces a* and b* in slots 1 and 2 with chroma and hue in degrees, and leaves slot 0
        /// (L*) alone. Zero chroma gives hue 0, and negative Atan2 angles are shifted into 0 to
        /// 360. For example, a* = 0 and b* = -1 gives -90°, stored as 270.
        /// </summary>
        public static void LabtoLCh(double[] labLCh)
        {
            var l = labLCh[1];
            var a = labLCh[2];
            var h1 = l * l + a * a;
            labLCh[1] = h1 > 0.00000 ? Math.Sqrt(h1) : 0.00000;
            var h = FloatingPointExtensions.NotEqual(h1, 0.000000) ? Pito180 * Math.Atan2(a, l) : 0.00000;
            if (h < 0.00000) h += 360.00000;
            labLCh[2] = h;
        }

        /// <summary>
        /// labCh needs 5 slots: L*, a*, b* from CIE_Lab, then chroma in slot 3 and hue in slot 4.
        /// When gl is true, a lowered copy of r is used, so the caller's r is never changed.
        /// </summary>
        public static void CIE_LabCh(double[] r, ILight s, double[] labCh, bool gl)
        {
            if (gl)
            {
                var re = new double[r.Length];
                for (var i = 0; i < r.Length; i++)
                {
                    re[i] = r[i] - 0.04f;
                }
                CIE_Lab(re, s, labCh);
            }
            else
            {
                CIE_Lab(r, s, labCh);
            }
            var l = labCh[1];
            var a = labCh[2];
            var h1 = l * l + a * a;
            labCh[3] = h1 > 0.00000 ? Math.Sqrt(h1) : 0.00000;
            var h = FloatingPointExtensions.NotEqual(labCh[3], 0.000000) ? Pito180 * Math.Atan2(a, l) : 0.00000;
            if (h < 0.00000) h += 360.00000;
            labCh[4] = h;
        }

        /// <summary>
        /// The input arrays use the CIE_LabCh layout. delta receives ΔL, ΔC, a signed ΔH and ΔE.
        /// The total ΔE² comes from ΔL, Δa* and Δb*, and ΔH is derived as √(ΔE² − ΔL² − ΔC²). A
        /// negative remainder from rounding is clamped to 0.
        /// </summary>
        public static void delta_LCHE(double[] labChProbe, double[] labChBezug, double[] delta)
        {
            double delL;
            delta[0] = delL = labChProbe[0] - labChBezug[0];
            double delC;
            delta[1] = delC = labChProbe[3] - labChBezug[3];
            var delLStern = labChProbe[1] - labChBezug[1];
            var delAStern = labChProbe[2] - labChBezug[2];
            var quadDelLStern = delL * delL;
            var quadDeH = quadDelLStern + delLStern * delLStern + delAStern * delAStern;
            var quadDeltah = quadDeH - quadDelLStern - delC * delC;
            var deltah = quadDeltah > 0.00000 ? Math.Sqrt(quadDeltah) : 0.00000;
            // The sign comes from the cross product of the two (a*, b*) vectors. ΔH is negative
            // when the probe's hue angle lies clockwise of the reference's hue angle.
            delta[2] = labChProbe[1] * labChBezug[2] > labChBezug[1] * labChProbe[2] ? -deltah : deltah;
            delta[3] = Math.Sqrt(quadDeH);
        }

        /// <summary>
        /// Returns 0.0 for an observer other than 2 or 10 or for an unknown level code. Otherwise
        /// it evaluates the cubic of the CieA row whose angle range contains phi, in powers of (phi
        /// − start)/100.
        /// </summary>
        public static double Aphi(double phi, IColorDepthLevel st, int observer)
        {
            int i1, endi;
            switch (observer)
            {
                case 2:
                    switch (st.Code)
                    {
                        case 1:
                            i1 = 38;
                            endi = 45;
                            break;
                        case 3:
                            i1 = 46;
                            endi = 54;
                            break;
                        case 9:
                            i1 = 55;
                            endi = 62;
                            break;
                        case 25:
                            i1 = 63;
                            endi = 72;
                            break;
                        case 200:
                            i1 = 73;
                            endi = 85;
                            break;
                        default: return 0.0;
                    }
                    break;

                case 10:
                    switch (st.Code)
                    {
                        case 1:
                            i1 = 0;
                            endi = 6;
                            break;
                        case 3:
                            i1 = 7;
                            endi = 14;
                            break;
                        case 9:
                            i1 = 15;
                            endi = 21;
                            break;
                        case 25:
                            i1 = 22;
                            endi = 29;
                            break;
                        case 200:
                            i1 = 30;
                            endi = 37;
                            break;
                        default:
                            return 0.0;
                    }
                    break;

                default:
                    return 0.0;
            }

            int i;
            // If no row matches before endi, the loop leaves i at endi. The last row of the group
            // then covers everything from its start angle up to 360. The row i+1 that is read
            // always stays inside the group.
            for (i = i1; i < endi; i++)
                if (CieA[i][0] <= phi && phi < CieA[i + 1][0]) break;
            // Worked example with observer 10 and code 1: phi = 100 falls in row 1 (start 60). dif
            // = 0.4, giving 3.973 + 1.512·0.4 − 6.236·0.16 + 3.899·0.064 ≈ 3.83.
            var dif = (phi - CieA[i][0]) / 100.0;
            var qdif = dif * dif;
            return CieA[i][1] + CieA[i][2] * dif + CieA[i][3] * qdif + CieA[i][4] * dif * qdif;
        }

        /// <summary>
        /// Combines a base value m chosen by the level code with the chromaticity distance from a
        /// fixed point, scaled by Aphi at that point's angle and by √Y. An unknown code returns
        /// 0.0.
        /// </summary>
        public static double Bwert(double[] xyz, IColorDepthLevel st, int observer)
        {
            double m;
            switch (st.Code)
            {
                case 1:
                    m = 20.0;
                    break;
                case 3:
                    m = 29.0;
                    break;
                case 9:
                    m = 41.0;
                    break;
                case 25:
                    m = 56.0;
                    break;
                case 200:
                    m = 73.0;
                    break;
                default:
                    return 0.0;
            }

            var xyd = xyz[0] + xyz[1] + xyz[2];
            // An XYZ sum of zero makes these ratios NaN, and the NaN carries through to the
            // result.
            var px = xyz[0] / xyd - 0.3138;
            var qy = xyz[1] / xyd - 0.331;
            var y = xyz[1];
            xyd = Math.Sqrt(px * px + qy * qy);
            var phi = Math.Atan2(qy, px) * Pito180;
            if (phi < 0.00000) phi += 360.00000;
            return m + 10.0 * Math.Sqrt(y) * (xyd * Aphi(phi, st, observer) - 1.0);
        }

        /// <summary>
        /// Returns st unchanged when it is already one of the five standard levels. For any other
        /// st, it computes XYZ from r once (lowered when gl is true) and returns the level whose
        /// |Bwert| is smallest.
        /// </summary>
        public static IColorDepthLevel OptimaleFarbetiefe(ILight s, double[] r, bool gl, IColorDepthLevel st)
        {
            var k = r.Length;
            var cx = new double[3];
            var re = new double[k];
            // == on an interface type compares references, so only these exact constant instances
            // count as already chosen.
            if (st == Domain.Constants.ColorDepthLevel._1 || st == Domain.Constants.ColorDepthLevel._3 ||
                st == Domain.Constants.ColorDepthLevel._9 || st == Domain.Constants.ColorDepthLevel._25 ||
                st == Domain.Constants.ColorDepthLevel._200)
            {
                return st;
            }

            for (var i = 0; i < k; i++)
            {
                re[i] = r[i] - (gl ? 0.04f : 0.00f);
            }

            // Starting value above any expected |Bwert|. If every Bwert is NaN, no comparison
            // succeeds and level _1 is returned.
            var mega = 100000.0;
            st = Domain.Constants.ColorDepthLevel._1;
            CIE_XYZ(re, s, cx);
            for (var i = 0; i < 5; i++)
            {
                IColorDepthLevel d0;
                switch (i)
                {
                    case 0:
                        d0 = Domain.Constants.ColorDepthLevel._1;
                        break;
                    case 1:
                        d0 = Domain.Constants.ColorDepthLevel._3;
                        break;
                    case 2:
                        d0 = Domain.Constants.ColorDepthLevel._9;
                        break;
                    case 3:
                        d0 = Domain.Constants.ColorDepthLevel._25;
                        break;
                    case 4:
                        d0 = Domain.Constants.ColorDepthLevel._200;
                        break;
                    default:
                        d0 = Domain.Constants.ColorDepthLevel._9;
                        break;
                }

                var m = Math.Abs(Bwert(cx, d0, (int)s.StdObserver));
                // The comparison is strict, so on a tie the earlier, lower level is kept.
                if (m < mega)
                {
                    mega = m;
                    st = d0;
                }
            }

            return st;
        }

        /// <summary>
        /// Expects the CIE_LabCh layout and the delta output of delta_LCHE. It returns " " for a
        /// negligible hue difference, or one or two of the letters R, G, B and Y for the direction.
        /// Afterwards delta[2] is 0 for " " and never negative otherwise.
        /// </summary>
        public static void delta_ColorCode(double[] labChPr, double[] labChBe, double[] delta, out string code)
        {
            var offs = labChBe[4];
            var deLH = delta[2];
            var deLS = labChPr[1] - labChBe[1];
            var deAS = labChPr[2] - labChBe[2];
            code = " ";
            if (Math.Abs(deLH) < 0.05)
            {
                code = " ";
            }
            else if (labChBe[3] > Math.Abs(delta[1]) && labChBe[3] > Math.Abs(deLH))
            {
                if (offs > 327.6 || offs <= 41.4)
                    code = deLH > 0.00000 ? "Y" : "B";
                else if (offs > 41.4 && offs <= 68.4)
                    code = deLH > 0.00000 ? "Y" : "R";
                else if (offs > 68.4 && offs <= 119.0)
                    code = deLH > 0.00000 ? "G" : "R";
                else if (offs > 119.0 && offs <= 216.0)
                    code = deLH > 0.00000 ? "B" : "Y";
                else if (offs > 216.0 && offs <= 309.6)
                    code = deLH > 0.00000 ? "R" : "G";
                else if (offs > 309.6 && offs <= 327.6)
                    code = deLH > 0.00000 ? "R" : "B";
            }
            else
            {
                offs = Math.Abs(deAS / deLS);
                if (offs < 0.4)
                    code = deLS < 0.00000 ? "G" : "R";
                else if (offs > 2.5)
                    code = deAS < 0.00000 ? "B" : "Y";
                else if (deAS < 0.00000)
                    code = deLS < 0.00000 ? "BG" : "BR";
                else
                    code = deLS < 0.00000 ? "YG" : "YR";
            }

            // ΔH is zeroed when no code is assigned and turned into its magnitude when a code is
            // assigned.
            if (code[0] == ' ')
            {
                delta[2] = 0;
            }
            else if (deLH < 0.00000)
            {
                delta[2] = -delta[2];
            }
        }

        /// <summary>
        /// Computes L*, a*, b* and chroma into labCh slots 0 to 3 and leaves the hue slot
        /// unwritten. It also fills bxna and cxna with partial derivatives of L*, a* and b* with
        /// respect to the XYZ components.
        /// </summary>
        public static void Falba(double[] r, ILight s, double[] labCh, bool gl, double[] bxna, double[] cxna)
        {
            var dfaktor = new[] { 116.0, 500.0, 200.0 };
            var redu = new double[r.Length];
            if (gl)
            {
                for (var i = 0; i < r.Length; i++)
                {
                    redu[i] = r[i] - 0.04f;
                }
            }

            var xyz = new[] { 0.000000, 0.000000, 0.000000 };
            CIE_XYZ(gl ? redu : r, s, xyz);
            double dx;
            for (var j = 0; j < 3; j++)
            {
                dx = xyz[j] / s.Norm[j];
                if (dx > 0.00885645)
                {
                    xyz[j] = Math.Pow(dx, 0.3333333333333333);
                    // Derivative of f with respect to the unnormalised component: d/dX (X/N)^(1/3)
                    // = 1/(3·f²·N). On the linear segment it is 7.787/N.
                    cxna[j] = 1.0 / (3.0 * xyz[j] * xyz[j] * s.Norm[j]);
                }
                else
                {
                    xyz[j] = 7.78704 * dx + 0.137931;
                    cxna[j] = 7.78704 / s.Norm[j];
                }
            }

            dx = cxna[1];
            cxna[1] = dfaktor[1] * cxna[0];
            cxna[2] = -dfaktor[2] * cxna[2];
            bxna[0] = dfaktor[0] * dx;
            bxna[1] = -dfaktor[1] * dx;
            bxna[2] = dfaktor[2] * dx;
            cxna[0] = 0.000000;
            labCh[0] = dfaktor[0] * xyz[1] - 16.000000;
            var a = labCh[1] = dfaktor[1] * (xyz[0] - xyz[1]);
            var b = labCh[2] = dfaktor[2] * (xyz[1] - xyz[2]);
            // The square is held first and its root taken only when positive, so zero chroma stays
            // 0.
            labCh[3] = a * a + b * b;
            labCh[3] = labCh[3] > 0.00000 ? Math.Sqrt(labCh[3]) : 0.000000;
        }
    }

    /// <summary>
    /// Holds a copy of a light's normalisation values and up to 36 columns of its three weighting
    /// rows. N records how many columns are filled.
    /// </summary>
    public class LIGHT
    {
        public int N;
        public double[][] Xyz;
        public double[] Norm;
        public int Li;

        public LIGHT()
        {
            N = 0;
            Xyz = new[] { new double[36], new double[36], new double[36] };
            Norm = new double[3];
            Li = 0;
        }

        /// <summary>
        /// Copies Norm and the first n columns of each Xyz row, and leaves Li untouched. n above 36
        /// exceeds the preallocated rows and throws IndexOutOfRangeException. light.Xyz rows need
        /// at least n entries.
        /// </summary>
        public static void Copylight(LIGHT li, ILight light, int n)
        {
            li.N = n;
            for (var i = 0; i < 3; i++)
            {
                li.Norm[i] = light.Norm[i];
                for (var j = 0; j < n; j++)
                {
                    li.Xyz[i][j] = light.Xyz[i][j];
                }
            }
        }
    }
}
