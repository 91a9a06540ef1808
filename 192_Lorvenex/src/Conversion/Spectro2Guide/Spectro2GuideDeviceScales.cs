/*
 * Picks the device scales from the registered physical device dictionary that fit a solid-color
 * tolerance method. The overload taking a color equation maps it to a measure method and passes it
 * to the other overload. That overload keeps a scale only when its angle is among the solid color
 * angles (FL and zero included) and the per-value relevance check passes. The angle list is built
 * once per call, but the filter over the device scales runs only when the result is enumerated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lorvenex.Data.Common;
using Lorvenex.Data;

namespace Lorvenex.Conversion.Spectro2Guide
{
    public static class Spectro2GuideDeviceScales
    {       
        public static IEnumerable<DeviceScaleParameter> GetRelevantColorScales(SolidColorMeasureMethod toleranceMethod, bool hasTolerance)
        {
            var ds = PhysicalDeviceDictionaryRegistration.PhysicalDeviceDictionary;
            var allSolidColorAngles = ScaleAngleHelper.GetAllSolidColorAnglesIncludingFlAndZero().ToList();
            return ds.GetAllDeviceScales().Where(s => allSolidColorAngles.Contains(s.Angle) && IsRelevantColorScale(s, toleranceMethod, hasTolerance));
        }

        /// <summary>
        /// The Kr/Ks, whiteness/yellowness and Ts groups match on the scale's method, and every
        /// other value is judged by its numeric range alone.
        /// </summary>
        private static bool IsRelevantColorScale(DeviceScaleParameter deviceScaleParameter, SolidColorMeasureMethod toleranceMethod, bool hasTolerance)
        {
            switch(deviceScaleParameter.Value)
            {
                case ScaleMeasureValue.KrKgdSkoEq1:
                case ScaleMeasureValue.KrKgdSkoEq2:
                case ScaleMeasureValue.KrKgdSkoEq3:
                case ScaleMeasureValue.KsKgAbsorption:
                case ScaleMeasureValue.KsKgScattering:
                case ScaleMeasureValue.KsKgSpectralAbsMax:
                    // cie10, cie10Openstat and Hunter keep only scales of the same method, and any
                    // other method, None included, keeps only Lab scales; for example, cie94 keeps
                    // a Lab scale and drops a cie94 one.
                    return (toleranceMethod == SolidColorMeasureMethod.cie10 || toleranceMethod == SolidColorMeasureMethod.cie10Openstat || toleranceMethod == SolidColorMeasureMethod.Hunter) ? deviceScaleParameter.SolidColorMethod == toleranceMethod : deviceScaleParameter.SolidColorMethod == SolidColorMeasureMethod.Lab;
                case ScaleMeasureValue.W_ASTM_313_E_E313:
                case ScaleMeasureValue.W_CIE_E313:
                case ScaleMeasureValue.W_Berger:
                case ScaleMeasureValue.Y_ASTM_313_E_E313:
                    // Unlike the group above, Hunter is not matched here and so falls through to
                    // Lab.
                    if (toleranceMethod == SolidColorMeasureMethod.cie10 || toleranceMethod == SolidColorMeasureMethod.cie10Openstat)
                        return deviceScaleParameter.SolidColorMethod == toleranceMethod;
                    return deviceScaleParameter.SolidColorMethod == SolidColorMeasureMethod.Lab;
                case ScaleMeasureValue.Ts:
                    // The || binds before ?:, so the condition is (hasTolerance || not FL). Only
                    // an FL angle without tolerance switches to cie94 scales, and every other case
                    // needs the tolerance method itself.
                    return hasTolerance || !ScaleAngleHelper.IsFlAngle(deviceScaleParameter.Angle) ? deviceScaleParameter.SolidColorMethod == toleranceMethod : deviceScaleParameter.SolidColorMethod == SolidColorMeasureMethod.cie94;
                default:
                    // Values 35–39 and 41–45 are accepted whatever their method, while 40, 34 and
                    // 46 are rejected.
                    var value = (int)deviceScaleParameter.Value;
                    if ((value < 35 || value > 39) && (value < 41 || value > 45))
                        return false;
                    break;
            }
            // Reached only by the default branch's break.
            return true;                
        }

        public static IEnumerable<DeviceScaleParameter> GetRelevantColorScales(TSpectroGuideColorEquation colorStatisticsEquation, bool hasTolerance)
        {
            var toleranceMethod = ConvertStatisticEquationToMeasureMethod(colorStatisticsEquation);
            return GetRelevantColorScales(toleranceMethod, hasTolerance);
        }

        /// <summary>
        /// dE99 maps to cie10 and dE99o to cie10Openstat, which are the two methods the whiteness
        /// group matches on.
        /// </summary>
        private static SolidColorMeasureMethod ConvertStatisticEquationToMeasureMethod(TSpectroGuideColorEquation colorStatisticsEquation)
        {
            switch (colorStatisticsEquation)
            {                
                case TSpectroGuideColorEquation.dE:
                    return SolidColorMeasureMethod.cie76;
                case TSpectroGuideColorEquation.dE94:
                    return SolidColorMeasureMethod.cie94;
                case TSpectroGuideColorEquation.dE99:
                    return SolidColorMeasureMethod.cie10;
                case TSpectroGuideColorEquation.dE00:
                    return SolidColorMeasureMethod.cieDE2000;
                case TSpectroGuideColorEquation.dEcmc:
                    return SolidColorMeasureMethod.cmc;
                case TSpectroGuideColorEquation.dEh:
                    return SolidColorMeasureMethod.Hunter;
                case TSpectroGuideColorEquation.None:
                    return SolidColorMeasureMethod.None;
                case TSpectroGuideColorEquation.dE99o:
                    return SolidColorMeasureMethod.cie10Openstat;
                default:
                    // Any value outside the enum's listed members ends here instead of mapping
                    // silently.
                    throw new ArgumentOutOfRangeException("colorStatisticsEquation", colorStatisticsEquation, null);
            }    
        }
    }
}
