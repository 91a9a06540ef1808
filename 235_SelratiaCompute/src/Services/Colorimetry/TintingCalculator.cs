/*
 * Computes a whiteness tint value from a colour's chromaticity x, y, choosing the formula by which
 * technical norm the caller targets. One path uses fixed white-point chromaticities per illuminant
 * and observer, and the other takes them from the supplied white point. Both return NaN for
 * illuminant-observer combinations they do not list.
 */
using Selratia.Compute.Abstractions.Common;
using Selratia.Compute.Abstractions.Common.Colorimetry;
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Compute.Abstractions.Constants;
using Selratia.Compute.Abstractions.Enums;
using System;
using System.Linq;

namespace Selratia.Compute.Services.Colorimetry
{
    /// <summary>
    /// ASTM E313 Rev 05
    /// </summary>
    public class TintingCalculator : ITintingCalculator
    {
        public double Calculate(IlluminantObserver illuminantObserver, IHasXYZxy colorCoordXYZxy,
            IHasXYZxy whitePoint, TechnicalNormEnum targetNorm)
        {
            // The ASTM set is checked first, so a norm listed in both sets uses the ASTM path.
            if (TintingConformedTechnicalNorms.NormsConformedByTintingAstmE313Rev05.Contains(targetNorm))
            {
                return TintingAstmE313Rev05(illuminantObserver, colorCoordXYZxy);
            }
            else if (TintingConformedTechnicalNorms.NormsConformedByTintingCie.Contains(targetNorm) )
            {
                return TintingCie(illuminantObserver, colorCoordXYZxy, whitePoint);
            }
            else
            {
                // A norm in neither set throws instead of returning NaN.
                throw new ApplicationException($"Tinting not supported for {targetNorm.ToString()}");
            }
        
            
        }

        /// <summary>
        /// ASTM E313 Rev 05
        /// </summary>
        /// <param name="illuminantObserver"></param>
        /// <param name="colorCoordXYZxy"></param>
        /// <returns></returns>
        private static double TintingAstmE313Rev05(IlluminantObserver illuminantObserver, IHasXYZxy colorCoordXYZxy)
        {
            
            // Fixed white-point chromaticity for each listed illuminant and observer; the caller's
            // whitePoint is not used on this path.
            double x;
            double y;
            switch (illuminantObserver.TypeEnum)
            {
                case IlluminantObserverEnum.D65Two:
                    x = 0.3127d;
                    y = 0.329d;
                    break;
                case IlluminantObserverEnum.D50Two:
                    x = 0.3457d;
                    y = 0.3585d;
                    break;
                case IlluminantObserverEnum.CTwo:
                    x = 0.3101d;
                    y = 0.3161d;
                    break;
                case IlluminantObserverEnum.D65Ten:
                    x = 0.3138d;
                    y = 0.331d;
                    break;
                case IlluminantObserverEnum.D50Ten:
                    x = 0.3477d;
                    y = 0.3595d;
                    break;
                case IlluminantObserverEnum.CTen:
                    x = 0.3104d;
                    y = 0.3191d;
                    break;
                default:
                    return double.NaN;
            }

            // The x weight is 1000 for a two-degree observer and 900 otherwise. For D65/2 and a
            // colour at x 0.3100, y 0.3300: 1000 × 0.0027 − 650 × (−0.001) = 2.7 + 0.65 = 3.35.
            return (illuminantObserver.IsObserverTwoDegree?1000:900) * (x - colorCoordXYZxy.x) - 650 * (y - colorCoordXYZxy.y);

        }

        /// <summary>
        /// Uses the supplied white point's chromaticity. Only D65/2° (x weight 1000) and D65/10° (900)
        /// are handled. All others give NaN.
        /// </summary>
        private static double TintingCie(IlluminantObserver illuminantObserver, IHasXYZxy colorCoordXYZxy, IHasXYZxy whitePoint)
        {
            var x = colorCoordXYZxy.x;
            var y = colorCoordXYZxy.y;
            var xn = whitePoint.x;
            var yn = whitePoint.y;

            switch (illuminantObserver.TypeEnum)
            {
                case IlluminantObserverEnum.D65Two:
                    // Here the weights come from the case label, not from IsObserverTwoDegree.
                    return 1000.0 * (xn-x) - 650.0 * (yn - y);
                    
                case IlluminantObserverEnum.D65Ten:
                    return 900.0 * (xn - x) - 650 * (yn - y);
            
                default:
                    return double.NaN;
            }

        }
    }
}
