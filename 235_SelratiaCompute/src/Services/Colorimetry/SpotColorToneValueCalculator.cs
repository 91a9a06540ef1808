/*
 * Computes a spot colour tone value from three spectra: the solid ink, the bare substrate and the
 * tint. Each is converted to XYZ under the given illuminant and observer. Each tristimulus value
 * is normalised by the white point and companded with the 116·f − 16 lightness function. The
 * tint's distance from the substrate is then expressed as a percentage of the solid's distance
 * from the substrate.
 */
using Selratia.Compute.Abstractions.Common;
using Selratia.Compute.Abstractions.Common.Colorimetry;
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Compute.Abstractions.Enums;
using System;

namespace Selratia.Compute.Services.Colorimetry
{
    public class SpotColorToneValueCalculator : ISpotColorToneValueCalculator
    {
        private readonly ICieCoordinateCalculator cieCoordinateCalculator;

        public SpotColorToneValueCalculator(ICieCoordinateCalculator cieCoordinateCalculator)
        {
            this.cieCoordinateCalculator = cieCoordinateCalculator;
        }

        public double Sctv(SpectrumDto spotInkSolidSpectrum, SpectrumDto substrateSpectrum, SpectrumDto spotInkToneSpectrum, IlluminantObserver illuminantObserver)
        {
            var solidXYZ = cieCoordinateCalculator.XYZxyFromSpectrum(spotInkSolidSpectrum, illuminantObserver);
            var sustrateXYZ = cieCoordinateCalculator.XYZxyFromSpectrum(substrateSpectrum, illuminantObserver);
            var toneXYZ = cieCoordinateCalculator.XYZxyFromSpectrum(spotInkToneSpectrum, illuminantObserver);
            var whitePoint = cieCoordinateCalculator.GetWhitePoint(illuminantObserver);
            return Sctv(solidXYZ, sustrateXYZ, toneXYZ, whitePoint);
        }

        /// <summary>
        /// s is the solid, p the substrate and t the tint. X, Y and Z are each companded
        /// separately, giving three lightness-like coordinates per colour rather than L*a*b*.
        /// </summary>
        private static double Sctv(IHasXYZxy s, IHasXYZxy p, IHasXYZxy t, IHasXYZxy whitePoint)
        {
            var xyz1 = Formula2(s.X, whitePoint.X);
            var y1 = Formula2(s.Y, whitePoint.Y);
            var z1 = Formula2(s.Z, whitePoint.Z);
            var xyz2 = Formula2(p.X, whitePoint.X);
            var y2 = Formula2(p.Y, whitePoint.Y);
            var z2 = Formula2(p.Z, whitePoint.Z);
            var xyz3 = Formula2(t.X, whitePoint.X);
            var y3 = Formula2(t.Y, whitePoint.Y);
            var z3 = Formula2(t.Z, whitePoint.Z);
            var res = Formula1(xyz1, y1, z1, xyz2, y2, z2, xyz3, y3, z3);
            return res;
        }

        /// <summary>
        /// (6/29)^3, about 0.008856, switches between the cube-root and the linear branch.
        /// </summary>
        private static readonly double Threshold = Math.Pow( 6d/29, 3);

        private static double Formula1(double vxs, double vys, double vzs, double vxp, double vyp, double vzp, double vxt, double vyt,
            double vzt)
        {
            // A tint equal to the substrate gives 0 and one equal to the solid gives 100; if solid
            // and substrate map to the same values the denominator is zero and the result is NaN
            // or infinity.
            return 100.0 * Math.Sqrt((Math.Pow(vxt - vxp, 2.0) + Math.Pow(vyt - vyp, 2.0) + Math.Pow(vzt - vzp, 2.0)) /
                            (Math.Pow(vxs - vxp, 2.0) + Math.Pow(vys - vyp, 2.0) + Math.Pow(vzs - vzp, 2.0)));
        }

        private static double Formula2(double tristimulusValue, double whitePoint)
        {
            // A value equal to the white point gives u = 1 and a result of 100; a value of 0 takes
            // the linear branch, 16/116, and gives 0.
            return Formula5And6(tristimulusValue / whitePoint) * 116.0 - 16.0;
        }

        private static double Formula5And6(double u)
        {
            return u > Threshold ? Formula5(u) : Formula6(u);
        }

        private static double Formula5(double u)
        {
            return Math.Pow(u, 0.3333333333333333);
        }

        private static double Formula6(double u)
        {
            // The offset is 16/116 and the slope (29/6)^2 / 3, so this line meets the cube-root
            // branch at the threshold.
            return 7.787037037037037 * u + 0.13793103448275862;
        }
    }
}
