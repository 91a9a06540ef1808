using System;
using System.Collections.Generic;
using System.Linq;

// The scale model the SpectroGuide conversion is written against. The product's own scale
// catalogue and its number ranges are not part of this tree: the ids below that the callers show
// are taken from them (gloss 102; the online spectra 3004 D8 spin, 3104 D8 spex, 3204 45/0 read by
// the EvleRel drivers, which is the D65 spectrum of each geometry; the software-triggered 45/0 spectrum
// 4500), the others are distinct ids of this part laid out after the same pattern.
namespace Lorvenex.Data.Common
{
    /// <summary>
    /// The measuring geometries; the zero (without fluorescence) and fl (fluorescence) angles of a
    /// geometry are the geometry + 10 and + 20.
    /// </summary>
    public enum ScaleAngle
    {
        DiffuseD850 = 0,
        DiffuseSpec = 1,
        Dir45to0 = 2,
        DiffuseD850Zero = 10,
        DiffuseSpecZero = 11,
        Dir45to0Zero = 12,
        DiffuseD850Fl = 20,
        DiffuseSpecFl = 21,
        Dir45to0Fl = 22,
    }

    public static class ScaleAngleHelper
    {
        private const int ZeroOffset = 10;
        private const int FlOffset = 20;

        private static ScaleAngle GetGeometry(ScaleAngle angle)
        {
            return (ScaleAngle)((int)angle % ZeroOffset);
        }

        public static ScaleAngle GetZeroAngle(ScaleAngle angle)
        {
            return GetGeometry(angle) + ZeroOffset;
        }

        public static ScaleAngle GetFlAngle(ScaleAngle angle)
        {
            return GetGeometry(angle) + FlOffset;
        }

        public static bool IsFlAngle(ScaleAngle angle)
        {
            return (int)angle >= FlOffset;
        }

        /// <summary>
        /// The solid colour geometries with their zero and fl angles.
        /// </summary>
        public static IEnumerable<ScaleAngle> GetAllSolidColorAnglesIncludingFlAndZero()
        {
            return (ScaleAngle[])Enum.GetValues(typeof(ScaleAngle));
        }
    }

    /// <summary>
    /// The colour difference method a solid colour scale is computed with.
    /// </summary>
    public enum SolidColorMeasureMethod
    {
        None,
        Lab,
        cie76,
        cie94,
        cie10,
        cie10Openstat,
        cieDE2000,
        cmc,
        Hunter,
    }

    /// <summary>
    /// What a scale measures. The product's numbers are not in the tree; the relevance rule of
    /// Spectro2GuideDeviceScales keeps the plain colour scales by number (35 to 39, 41 to 45), so the
    /// colour values the device reports are numbered into that window (Gloss, which is read on its
    /// own, is 40).
    /// </summary>
    public enum ScaleMeasureValue
    {
        None = 0,
        PhysicalDeviceIndex = 1,
        KrKgdSkoEq1 = 10,
        KrKgdSkoEq2,
        KrKgdSkoEq3,
        KsKgAbsorption,
        KsKgScattering,
        KsKgSpectralAbsMax,
        W_ASTM_313_E_E313 = 20,
        W_CIE_E313,
        W_Berger,
        Y_ASTM_313_E_E313,
        Ts = 30,
        dL = 35,
        da = 36,
        db = 37,
        dC = 38,
        dH = 39,
        Gloss = 40,
        dE = 41,
        L = 42,
        a = 43,
        b = 44,
        C = 45,
        h = 46,
        X = 50,
        Y,
        Z,
        x,
        y,
        dX = 60,
        dY,
        dZ,
        dx,
        dy,
    }

    /// <summary>
    /// The indices the SpectroGuide computes itself.
    /// </summary>
    public enum SpectroGuideIndex
    {
        WI_E313_73,
        WI_CIE_E313,
        WI_Berger,
        YI_D1925,
        YI_E313_73,
        YI_CIE_E313,
        GS,
        SSR,
        Jetness_My,
        Jetness_Mc,
        Jetness_dM,
        MI,
        Opacity,
        TS,
        APP_TS,
        TSmax,
        dTS,
        dAPP_TS,
    }

    /// <summary>
    /// A scale of the physical device: what it measures, on which angle, with which method.
    /// </summary>
    public class DeviceScaleParameter
    {
        public DeviceScaleParameter(int id, ScaleMeasureValue value, ScaleAngle angle,
            SolidColorMeasureMethod solidColorMethod = SolidColorMeasureMethod.Lab, SpectroGuideIndex? index = null)
        {
            Id = id;
            Value = value;
            Angle = angle;
            SolidColorMethod = solidColorMethod;
            Index = index;
        }

        public int Id { get; }

        public ScaleMeasureValue Value { get; }

        public ScaleAngle Angle { get; }

        public SolidColorMeasureMethod SolidColorMethod { get; }

        /// <summary>
        /// The index of an index scale (Value PhysicalDeviceIndex).
        /// </summary>
        public SpectroGuideIndex? Index { get; }
    }

    /// <summary>
    /// The scales of the physical device: the colour values the device reports per angle, its
    /// indices per angle (with their delta scales) and the gloss scales.
    /// </summary>
    public class PhysicalDeviceDictionary
    {
        private static readonly ScaleMeasureValue[] ColorValues =
        {
            ScaleMeasureValue.dL, ScaleMeasureValue.da, ScaleMeasureValue.db, ScaleMeasureValue.dC,
            ScaleMeasureValue.dH, ScaleMeasureValue.dE, ScaleMeasureValue.L, ScaleMeasureValue.a,
            ScaleMeasureValue.b, ScaleMeasureValue.C, ScaleMeasureValue.h, ScaleMeasureValue.X,
            ScaleMeasureValue.Y, ScaleMeasureValue.Z, ScaleMeasureValue.x, ScaleMeasureValue.y,
            ScaleMeasureValue.dX, ScaleMeasureValue.dY, ScaleMeasureValue.dZ, ScaleMeasureValue.dx,
            ScaleMeasureValue.dy,
        };

        // The index scales whose difference the software tinting computes have no delta scale here.
        private static readonly SpectroGuideIndex[] WithoutDelta =
        {
            SpectroGuideIndex.TS, SpectroGuideIndex.APP_TS, SpectroGuideIndex.TSmax,
            SpectroGuideIndex.dTS, SpectroGuideIndex.dAPP_TS,
        };

        private readonly List<DeviceScaleParameter> scales = new List<DeviceScaleParameter>();
        private readonly Dictionary<Tuple<SpectroGuideIndex, ScaleAngle, bool>, DeviceScaleParameter> indices =
            new Dictionary<Tuple<SpectroGuideIndex, ScaleAngle, bool>, DeviceScaleParameter>();

        public PhysicalDeviceDictionary()
        {
            foreach (var angle in ScaleAngleHelper.GetAllSolidColorAnglesIncludingFlAndZero())
            {
                foreach (var value in ColorValues)
                {
                    scales.Add(new DeviceScaleParameter(NumberRange.GetDeviceScaleId(value, angle), value, angle));
                }

                foreach (SpectroGuideIndex index in Enum.GetValues(typeof(SpectroGuideIndex)))
                {
                    indices[Tuple.Create(index, angle, false)] = new DeviceScaleParameter(
                        NumberRange.GetDeviceIndexId(index, angle, false), ScaleMeasureValue.PhysicalDeviceIndex, angle, index: index);
                    if (!WithoutDelta.Contains(index))
                    {
                        indices[Tuple.Create(index, angle, true)] = new DeviceScaleParameter(
                            NumberRange.GetDeviceIndexId(index, angle, true), ScaleMeasureValue.PhysicalDeviceIndex, angle, index: index);
                    }
                }
            }

            scales.Add(new DeviceScaleParameter(NumberRange.Id_SpectroGuideGloss60.Id, ScaleMeasureValue.Gloss, ScaleAngle.Dir45to0));
            scales.Add(new DeviceScaleParameter(NumberRange.Id_SpectroGuideDGloss60.Id, ScaleMeasureValue.Gloss, ScaleAngle.Dir45to0));
        }

        public IEnumerable<DeviceScaleParameter> GetAllDeviceScales()
        {
            return scales;
        }

        public DeviceScaleParameter GetDeviceScale(int id)
        {
            return scales.FirstOrDefault(s => s.Id == id) ?? indices.Values.FirstOrDefault(s => s.Id == id);
        }

        /// <summary>
        /// The index scale (or its delta scale) of an angle; null for a delta the device has not.
        /// </summary>
        public DeviceScaleParameter GetIndex(SpectroGuideIndex index, ScaleAngle angle, bool delta = false)
        {
            return indices.TryGetValue(Tuple.Create(index, angle, delta), out var parameter) ? parameter : null;
        }

        public SpectroGuideIndex? GetSpectroGuideIndexForParameter(DeviceScaleParameter parameter)
        {
            return parameter.Value == ScaleMeasureValue.PhysicalDeviceIndex ? parameter.Index : null;
        }
    }

    public static class PhysicalDeviceDictionaryRegistration
    {
        public static PhysicalDeviceDictionary PhysicalDeviceDictionary { get; } = new PhysicalDeviceDictionary();
    }
}
