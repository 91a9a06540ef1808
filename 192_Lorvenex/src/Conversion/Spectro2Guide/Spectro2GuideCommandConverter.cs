/*
 * Converts between SpectroGuide device structures and the application's MeasureValue, Standard and
 * MeasureSeries models, in both directions. Inbound, ToMeasureValue builds the spectra through
 * ToMeasureValueRaw, then copies the statistics of each of three illuminant/observer slots through
 * AddValues into one MeasureValue per slot and merges these into the result. When the standard is
 * measured, it first converts the standard itself into a reference so that index deltas can be
 * written. ToStandard and AddSettings rebuild a Standard's settings, limits and reference
 * measurement from the device copy, while ToDeviceStandard runs AddSettingsToDevice and then
 * AddSpectrumToDevice to fill a TSpectroGuideStandard. A D8 flag decides throughout whether
 * diffuse spin/spex or directional 45/0 geometry is read or written; it comes from the catalog
 * number inbound and from the Is45To0Standard setting outbound.
 */
using System;
using System.Linq;
using System.Diagnostics;

using Lorvenex.Data;
using Lorvenex.Data.Common;
using Lorvenex.Data.Math.SpectroGuide;
using Lorvenex.Data.Model;
using Lorvenex.Data.Model.MelveNex;
using Lorvenex.Data.Model.SpectroGuide;
using Lorvenex.Data.Operations;

namespace Lorvenex.Conversion.Spectro2Guide
{
    /// <summary>
    /// Konvertiert SpectroGuide Geräteobjekte nach konfigurierter Toleranz oder Standard.
    /// </summary>
    public static class Spectro2GuideCommandConverter
    {
        /// <summary>
        /// Konvertiert die Spectroguideobjekte in MeasureValue. Der Illuminant und Observer für den Standard 
        /// tragen sich im Measurement ein.
        /// </summary>
        public static MeasureValue ToMeasureValue(Standard standard, TSpectroGuideSample onlineMeasure,
            int catalogNumber, string serialNumber, bool isOnlineMeasurement = false)
        {
            // Wraps the plain Standard in a default individual fascade built for
            // DeviceFamily.DefaultFamilies, then hands over to the fascade overload, which
            // converts it to a device standard before evaluating the sample.
            return ToMeasureValue(StandardFascade.GetDefaultIndividualFascade(standard, DeviceFamily.DefaultFamilies), onlineMeasure, catalogNumber,
                serialNumber, isOnlineMeasurement);
        }

        /// <summary>
        /// Turns the application standard into the same device standard that would be sent to the
        /// instrument, so the sample is evaluated against exactly those settings, limits and
        /// reference spectra.
        /// </summary>
        public static MeasureValue ToMeasureValue(StandardFascade standard, TSpectroGuideSample onlineMeasure,
            int catalogNumber, string serialNumber, bool isOnlineMeasurement = false)
        {
            // ToDeviceStandard also sets settings.IsMeasured, and only when the tolerance group's
            // source value carries a zero spin/spex spectrum. The three-argument overload below
            // reads that flag to decide whether a reference value is built.
            var deviceStandard = ToDeviceStandard(standard);

            // Wenn es keinen Standard oder Trafonormal gibt, ist die Differenz Absolut
            // Ansonsten reicht die Information ob Differenz oder Absolut nicht aus.
            if (standard.SpectroGuideSettings.ValueSettings.DefaultToleranceGroup.GetSingleOrTrafoSource() == null)
            {
                // Only the device copy is marked absolute; the fascade and its settings are left
                // as they are.
                deviceStandard.settings.IsAbsolute = true;
            }

            // The remaining flags pass through unchanged, and withoutDifference keeps its default
            // of false, so a measured standard still produces a reference.
            return ToMeasureValue(deviceStandard, onlineMeasure, catalogNumber, serialNumber, isOnlineMeasurement);
        }

        /// <summary>
        /// Main conversion from one device sample to a MeasureValue. The standard supplies the
        /// colour equation, the tolerance upper bounds and, when measured, a reference.
        /// withoutDifference is true only for the inner call that converts the standard itself, and
        /// that stops the recursion after one level.
        /// </summary>
        public static MeasureValue ToMeasureValue(TSpectroGuideStandard standard, TSpectroGuideSample onlineMeasure,
            int catalogNumber, string serialNumber, bool isOnlineMeasurement = false, bool withoutDifference = false)
        {
            // Converting the standard through ToSample with withoutDifference true yields a
            // reference MeasureValue whose index scales hold the standard's absolute values. It
            // stays null when the caller asks for no difference or the standard has no measured
            // spectrum, and AddValues then writes no delta index scales.
            var referenceValue = (withoutDifference || !standard.settings.IsMeasured)
                ? null
                : ToMeasureValue(standard, ToSample(standard), catalogNumber, serialNumber,
                    isOnlineMeasurement: false, withoutDifference: true);

            // The three slots match illumination[0..2] of the device settings. Each slot's dZero
            // and dFl results from the main statistics are moved into the dE field of the zero and
            // fluorescence statistics, so that AddValues, which reads dE for the dE scale, reports
            // them under the zero-angle and Fl-angle scale ids. AddSpectrumToDevice does the
            // reverse copy.
            foreach (int index in new[] { 0, 1, 2 })
            {
                // Spin or 45/0 branch: all six statistic kinds (mean, value, min, max, range,
                // stdev) are copied so that the min/max/stdev columns stay consistent with the
                // main value.
                onlineMeasure.valuesStatZeroSpinOr45To0[index].mean.dE = onlineMeasure.valuesStatSpinOr45To0[index].mean.dZero;
                onlineMeasure.valuesStatZeroSpinOr45To0[index].value.dE = onlineMeasure.valuesStatSpinOr45To0[index].value.dZero;
                onlineMeasure.valuesStatZeroSpinOr45To0[index].min.dE = onlineMeasure.valuesStatSpinOr45To0[index].min.dZero;
                onlineMeasure.valuesStatZeroSpinOr45To0[index].max.dE = onlineMeasure.valuesStatSpinOr45To0[index].max.dZero;
                onlineMeasure.valuesStatZeroSpinOr45To0[index].range.dE = onlineMeasure.valuesStatSpinOr45To0[index].range.dZero;
                onlineMeasure.valuesStatZeroSpinOr45To0[index].stdev.dE = onlineMeasure.valuesStatSpinOr45To0[index].stdev.dZero;

                // Spex branch of the same copy. It runs for every catalog number, although the
                // spex statistics are only read further down for D8 devices.
                onlineMeasure.valuesStatZeroSpex[index].mean.dE = onlineMeasure.valuesStatSpex[index].mean.dZero;
                onlineMeasure.valuesStatZeroSpex[index].value.dE = onlineMeasure.valuesStatSpex[index].value.dZero;
                onlineMeasure.valuesStatZeroSpex[index].min.dE = onlineMeasure.valuesStatSpex[index].min.dZero;
                onlineMeasure.valuesStatZeroSpex[index].max.dE = onlineMeasure.valuesStatSpex[index].max.dZero;
                onlineMeasure.valuesStatZeroSpex[index].range.dE = onlineMeasure.valuesStatSpex[index].range.dZero;
                onlineMeasure.valuesStatZeroSpex[index].stdev.dE = onlineMeasure.valuesStatSpex[index].stdev.dZero;

                // Fluorescence difference for spin or 45/0: dFl of the main statistics becomes dE
                // of the valuesdFl array, which is then reported under the Fl angle.
                onlineMeasure.valuesdFlSpinOr45To0[index].mean.dE = onlineMeasure.valuesStatSpinOr45To0[index].mean.dFl;
                onlineMeasure.valuesdFlSpinOr45To0[index].value.dE = onlineMeasure.valuesStatSpinOr45To0[index].value.dFl;
                onlineMeasure.valuesdFlSpinOr45To0[index].min.dE = onlineMeasure.valuesStatSpinOr45To0[index].min.dFl;
                onlineMeasure.valuesdFlSpinOr45To0[index].max.dE = onlineMeasure.valuesStatSpinOr45To0[index].max.dFl;
                onlineMeasure.valuesdFlSpinOr45To0[index].range.dE = onlineMeasure.valuesStatSpinOr45To0[index].range.dFl;
                onlineMeasure.valuesdFlSpinOr45To0[index].stdev.dE = onlineMeasure.valuesStatSpinOr45To0[index].stdev.dFl;

                // Spex fluorescence copy, mirroring the previous block for the spex statistics.
                onlineMeasure.valuesdFlSpex[index].mean.dE = onlineMeasure.valuesStatSpex[index].mean.dFl;
                onlineMeasure.valuesdFlSpex[index].value.dE = onlineMeasure.valuesStatSpex[index].value.dFl;
                onlineMeasure.valuesdFlSpex[index].min.dE = onlineMeasure.valuesStatSpex[index].min.dFl;
                onlineMeasure.valuesdFlSpex[index].max.dE = onlineMeasure.valuesStatSpex[index].max.dFl;
                onlineMeasure.valuesdFlSpex[index].range.dE = onlineMeasure.valuesStatSpex[index].range.dFl;
                onlineMeasure.valuesdFlSpex[index].stdev.dE = onlineMeasure.valuesStatSpex[index].stdev.dFl;
            }

            // The colour equation decides, together with the tolerance flag, which colour scales
            // Spectro2GuideDeviceScales.GetRelevantColorScales returns for every AddValues call
            // below.
            var colorEquation = standard.settings.ColorEquation;
            // ToMeasureValueRaw creates a MeasureValue with a fresh Guid, the serial and catalog
            // number, all available spectra and the gloss scale. The Guid and timestamp are then
            // replaced with the sample's own.
            var mv = ToMeasureValueRaw(onlineMeasure.measurement, catalogNumber, serialNumber);
            // The sample header's timestamp replaces whatever ToMeasureValueRaw left, so the
            // result carries the time of the measurement and not the time of conversion.
            mv.TimestampWithOffset = onlineMeasure.header.Timestamp;
            // A sample with a null or empty name is stored under the fixed name "Sample".
            mv.Name = string.IsNullOrEmpty(onlineMeasure.Name) ? "Sample" : onlineMeasure.Name;
            // The fresh Guid from ToMeasureValueRaw is overwritten with the sample's Guid, and the
            // per-slot results below are created with this same Guid.
            mv.Guid = onlineMeasure.Guid;

            // Das machen der Geräte wenn Toleranzen gesetzt werden
            var isHasToleranceUB = !float.IsNaN(standard.settings.limitSpinDe.u_fail) || !float.IsNaN(standard.settings.limitSpexDe.u_fail);

            // D8 membership of the catalog number switches the geometry: D8 uses DiffuseD850 as
            // the main angle and also adds the spex statistics, while all other devices use
            // Dir45to0 and skip spex.
            bool isD8 = DeviceGroup.Spectro2GuideD8.CatalogNumbers.Contains(catalogNumber);
            
            // The zero and Fl angles are derived from this main angle through ScaleAngleHelper, so
            // each statistics block lands under its own angle's scale ids.
            var angleType = isD8 ? ScaleAngle.DiffuseD850 : ScaleAngle.Dir45to0;
            // Picks the reference sub-value for slot 1, so each slot's deltas are computed against
            // the standard's values under the same illuminant/observer.
            var referenceValue1 = referenceValue == null
                ? null
                : MultipelIllObsMeasureValueHelper.GetMeasureValueForIllObs(referenceValue, 1);
            // Collects only the slot-1 scales; it shares mv's Guid and is merged into mv under
            // index 1 afterwards.
            var colorResult1a = new MeasureValue(mv.Guid);
            // Main statistics under the main angle. isOnlineMeasurement makes AddValues take the
            // single value instead of the mean.
            AddValues(colorResult1a, onlineMeasure.valuesStatSpinOr45To0[0], colorEquation, angleType,
                isOnlineMeasurement, isHasToleranceUB, referenceValue1);
            // Zero-fluorescence statistics whose dE was filled by the loop above; they are written
            // under the zero variant of the main angle.
            AddValues(colorResult1a, onlineMeasure.valuesStatZeroSpinOr45To0[0], colorEquation, 
                ScaleAngleHelper.GetZeroAngle(angleType), isOnlineMeasurement, isHasToleranceUB, referenceValue1);
            // Fluorescence-difference statistics under the Fl variant of the main angle.
            AddValues(colorResult1a, onlineMeasure.valuesdFlSpinOr45To0[0], colorEquation, 
                ScaleAngleHelper.GetFlAngle(angleType), isOnlineMeasurement, isHasToleranceUB, referenceValue1);
            // D8 only: the same three blocks for spex geometry, under DiffuseSpec and its zero and
            // Fl variants.
            if (isD8)
            {
                // Spex main statistics for slot 1, under DiffuseSpec.
                AddValues(colorResult1a, onlineMeasure.valuesStatSpex[0], colorEquation, ScaleAngle.DiffuseSpec,
                    isOnlineMeasurement, isHasToleranceUB, referenceValue1);
                // Spex zero-fluorescence statistics for slot 1.
                AddValues(colorResult1a, onlineMeasure.valuesStatZeroSpex[0], colorEquation, 
                    ScaleAngleHelper.GetZeroAngle(ScaleAngle.DiffuseSpec), isOnlineMeasurement, isHasToleranceUB, 
                    referenceValue1);
                // Spex fluorescence-difference statistics for slot 1.
                AddValues(colorResult1a, onlineMeasure.valuesdFlSpex[0], colorEquation, 
                    ScaleAngleHelper.GetFlAngle(ScaleAngle.DiffuseSpec), isOnlineMeasurement, isHasToleranceUB, referenceValue1);
            }

            // Merges the slot-1 scales into mv as illuminant/observer 1; the helper takes the slot
            // number as its last argument.
            SolidColorMathMeasureValueHelper.AddMeasureValue(mv, colorResult1a, 1);

            // Reference for slot 2, null when no reference exists.
            var referenceValue2 = referenceValue == null
                ? null
                : MultipelIllObsMeasureValueHelper.GetMeasureValueForIllObs(referenceValue, 2);
            // Slot 2 repeats the slot-1 sequence with array index 1 and its own reference
            // sub-value.
            var colorResult2 = new MeasureValue(mv.Guid);
            AddValues(colorResult2, onlineMeasure.valuesStatSpinOr45To0[1], colorEquation, angleType,
                isOnlineMeasurement, isHasToleranceUB, referenceValue2);
            AddValues(colorResult2, onlineMeasure.valuesStatZeroSpinOr45To0[1], colorEquation, 
                ScaleAngleHelper.GetZeroAngle(angleType), isOnlineMeasurement, isHasToleranceUB, referenceValue2);
            AddValues(colorResult2, onlineMeasure.valuesdFlSpinOr45To0[1], colorEquation, 
                ScaleAngleHelper.GetFlAngle(angleType), isOnlineMeasurement, isHasToleranceUB, referenceValue2);
            // D8 spex blocks for slot 2.
            if (isD8)
            {
                AddValues(colorResult2, onlineMeasure.valuesStatSpex[1], colorEquation, ScaleAngle.DiffuseSpec,
                    isOnlineMeasurement, isHasToleranceUB, referenceValue2);
                AddValues(colorResult2, onlineMeasure.valuesStatZeroSpex[1], colorEquation, 
                    ScaleAngleHelper.GetZeroAngle(ScaleAngle.DiffuseSpec), isOnlineMeasurement, isHasToleranceUB, referenceValue2);
                AddValues(colorResult2, onlineMeasure.valuesdFlSpex[1], colorEquation, 
                    ScaleAngleHelper.GetFlAngle(ScaleAngle.DiffuseSpec), isOnlineMeasurement, isHasToleranceUB, referenceValue2);
            }

            // Merges slot 2 into mv under index 2.
            SolidColorMathMeasureValueHelper.AddMeasureValue(mv, colorResult2, 2);

            // Reference for slot 3.
            var referenceValue3 = referenceValue == null
                ? null
                : MultipelIllObsMeasureValueHelper.GetMeasureValueForIllObs(referenceValue, 3);
            // Slot 3 uses array index 2.
            var colorResult3 = new MeasureValue(mv.Guid);
            AddValues(colorResult3, onlineMeasure.valuesStatSpinOr45To0[2], colorEquation, angleType,
                isOnlineMeasurement, isHasToleranceUB, referenceValue3);
            AddValues(colorResult3, onlineMeasure.valuesStatZeroSpinOr45To0[2], colorEquation,
                ScaleAngleHelper.GetZeroAngle(angleType), isOnlineMeasurement, isHasToleranceUB, referenceValue3);
            AddValues(colorResult3, onlineMeasure.valuesdFlSpinOr45To0[2], colorEquation,
                ScaleAngleHelper.GetFlAngle(angleType), isOnlineMeasurement, isHasToleranceUB, referenceValue3);
            // D8 spex blocks for slot 3.
            if (isD8)
            {
                AddValues(colorResult3, onlineMeasure.valuesStatSpex[2], colorEquation, ScaleAngle.DiffuseSpec,
                    isOnlineMeasurement, isHasToleranceUB, referenceValue3);
                AddValues(colorResult3, onlineMeasure.valuesStatZeroSpex[2], colorEquation,
                    ScaleAngleHelper.GetZeroAngle(ScaleAngle.DiffuseSpec), isOnlineMeasurement, isHasToleranceUB, referenceValue3);
                AddValues(colorResult3, onlineMeasure.valuesdFlSpex[2], colorEquation,
                    ScaleAngleHelper.GetFlAngle(ScaleAngle.DiffuseSpec), isOnlineMeasurement, isHasToleranceUB, referenceValue3);
            }
            
            // Merges slot 3 into mv under index 3. This completes the colour data, and gloss is
            // added after it.
            SolidColorMathMeasureValueHelper.AddMeasureValue(mv, colorResult3, 3);

            // Gloss
            AddGlossValues(mv, onlineMeasure.valuesStatSpinOr45To0[0], isOnlineMeasurement);

            // Gloss online (Mean == Value)
            if (isOnlineMeasurement)
            {
                // For online measurements, AddGlossValues above has already stored the statistics'
                // value field. The raw measurement gloss then replaces Value, while MinValue,
                // MaxValue and StdDev keep the statistics' numbers.
                mv.GetOrCreateScaleValue(NumberRange.Id_SpectroGuideGloss60.Id).Value = onlineMeasure.measurement.gloss;
            }

            // Both conditions must hold: a white-backed sample and a non-empty match Guid. The
            // Guid of the matching panel is then stored under the black-opacity reference id,
            // replacing any value already there.
            if (onlineMeasure.type == ESampleType.eST_SampleWhite && onlineMeasure.GuidPanelMatch1 != Guid.Empty)
            {
                // Set OpacityWhite ID.
                mv.Replace(new DataValueGuid(NumberRange.Id_MeasureValueBlackOpacityReference.Id,
                    onlineMeasure.GuidPanelMatch1));
            }

            // The returned value carries the spectra, the three merged slots, gloss and the
            // optional opacity link.
            return mv;
        }

        /// <summary>
        /// Reads one field of a device colour-value block, selected by the scale's
        /// ScaleMeasureValue kind. It returns null for None and for kinds not listed in the switch,
        /// and callers turn null into NaN. It throws ArgumentOutOfRangeException when a physical
        /// device index or gloss id cannot be resolved.
        /// </summary>
        static float? GetValue(TSpectroGuideColorValues values, DeviceScaleParameter scale)
        {
            // Starts as null, so any kind without a case, as well as None, leaves the result
            // empty.
            float? scaleValue = null;
            // Difference kinds (dL, da, dC, ...) read the d-structures and absolute kinds read
            // Lab, LCh, XYZ or Yxy. dL and L are read from the Lab blocks only.
            switch (scale.Value)
            {
                case ScaleMeasureValue.dL:
                    scaleValue = values.dLab.dL;
                    break;
                case ScaleMeasureValue.da:
                    scaleValue = values.dLab.da;
                    break;
                case ScaleMeasureValue.db:
                    scaleValue = values.dLab.db;
                    break;
                case ScaleMeasureValue.dC:
                    scaleValue = values.dLCH.dC;
                    break;
                case ScaleMeasureValue.dH:
                    scaleValue = values.dLCH.dH;
                    break;
                case ScaleMeasureValue.dE:
                    scaleValue = values.dE;
                    break;
                case ScaleMeasureValue.L:
                    scaleValue = values.Lab.L;
                    break;
                case ScaleMeasureValue.a:
                    scaleValue = values.Lab.a;
                    break;
                case ScaleMeasureValue.b:
                    scaleValue = values.Lab.b;
                    break;
                case ScaleMeasureValue.C:
                    scaleValue = values.LCh.C;
                    break;
                case ScaleMeasureValue.h:
                    scaleValue = values.LCh.h;
                    break;
                // Hardware indices carry no field of their own: the physical device dictionary
                // maps the scale parameter to a SpectroGuideIndex, which then selects a slot of
                // the indices array.
                case ScaleMeasureValue.PhysicalDeviceIndex:
                    // The dictionary lookup returns null for parameters it does not know, and the
                    // else branch below turns that into an exception.
                    var index = PhysicalDeviceDictionaryRegistration.PhysicalDeviceDictionary.GetSpectroGuideIndexForParameter(scale);
                    if (index != null)
                    {
                        // Each SpectroGuideIndex maps to the TSpectroGuideIndices slot of the same
                        // meaning. Their names differ in case for TS, APP_TS and TSmax, and any
                        // other index value throws.
                        switch (index.Value)
                        {
                            case SpectroGuideIndex.WI_E313_73:
                                scaleValue = values.indices[(int)TSpectroGuideIndices.WI_E313_73];
                                break;
                            case SpectroGuideIndex.WI_CIE_E313:
                                scaleValue = values.indices[(int)TSpectroGuideIndices.WI_CIE_E313];
                                break;
                            case SpectroGuideIndex.WI_Berger:
                                scaleValue = values.indices[(int)TSpectroGuideIndices.WI_Berger];
                                break;
                            case SpectroGuideIndex.YI_D1925:
                                scaleValue = values.indices[(int)TSpectroGuideIndices.YI_D1925];
                                break;
                            case SpectroGuideIndex.YI_E313_73:
                                scaleValue = values.indices[(int)TSpectroGuideIndices.YI_E313_73];
                                break;
                            case SpectroGuideIndex.YI_CIE_E313:
                                scaleValue = values.indices[(int)TSpectroGuideIndices.YI_CIE_E313];
                                break;
                            case SpectroGuideIndex.GS:
                                scaleValue = values.indices[(int)TSpectroGuideIndices.GS];
                                break;
                            case SpectroGuideIndex.SSR:
                                scaleValue = values.indices[(int)TSpectroGuideIndices.SSR];
                                break;
                            case SpectroGuideIndex.Jetness_My:
                                scaleValue = values.indices[(int)TSpectroGuideIndices.Jetness_My];
                                break;
                            case SpectroGuideIndex.Jetness_Mc:
                                scaleValue = values.indices[(int)TSpectroGuideIndices.Jetness_Mc];
                                break;
                            case SpectroGuideIndex.Jetness_dM:
                                scaleValue = values.indices[(int)TSpectroGuideIndices.Jetness_dM];
                                break;
                            case SpectroGuideIndex.MI:
                                scaleValue = values.indices[(int)TSpectroGuideIndices.MI];
                                break;
                            case SpectroGuideIndex.Opacity:
                                scaleValue = values.indices[(int)TSpectroGuideIndices.Opacity];
                                break;
                            case SpectroGuideIndex.TS:
                                scaleValue = values.indices[(int)TSpectroGuideIndices.Ts];
                                break;
                            case SpectroGuideIndex.APP_TS:
                                scaleValue = values.indices[(int)TSpectroGuideIndices.AppTs];
                                break;
                            case SpectroGuideIndex.TSmax:
                                scaleValue = values.indices[(int)TSpectroGuideIndices.TsMax];
                                break;
                            default:
                                throw new ArgumentOutOfRangeException(nameof(scale), "Unknown scale");
                        }
                    }
                    else
                    {
                        throw new ArgumentOutOfRangeException(nameof(scale), "Unknown scale");
                    }
                    break;
                case ScaleMeasureValue.X:
                    scaleValue = values.XYZ.X;
                    break;
                case ScaleMeasureValue.Y:
                    scaleValue = values.XYZ.Y;
                    break;
                case ScaleMeasureValue.Z:
                    scaleValue = values.XYZ.Z;
                    break;
                case ScaleMeasureValue.x:
                    scaleValue = values.Yxy.x;
                    break;
                case ScaleMeasureValue.y:
                    scaleValue = values.Yxy.y;
                    break;
                case ScaleMeasureValue.dx:
                    scaleValue = values.dYxy.dx;
                    break;
                case ScaleMeasureValue.dy:
                    scaleValue = values.dYxy.dy;
                    break;
                case ScaleMeasureValue.dX:
                    scaleValue = values.dXYZ.dX;
                    break;
                case ScaleMeasureValue.dY:
                    scaleValue = values.dXYZ.dY;
                    break;
                case ScaleMeasureValue.dZ:
                    scaleValue = values.dXYZ.dZ;
                    break;
                // Both gloss scales share the Gloss kind, so the scale id decides between absolute
                // gloss and gloss difference.
                case ScaleMeasureValue.Gloss:
                    if (scale.Id == NumberRange.Id_SpectroGuideGloss60.Id)
                    {
                        scaleValue = values.gloss;
                    }
                    else if (scale.Id == NumberRange.Id_SpectroGuideDGloss60.Id)
                    {
                        scaleValue = values.dGloss;
                    }
                    else
                    {
                        throw new ArgumentOutOfRangeException(nameof(scale), "Unknown gloss scale");
                    }

                    break;
                // None is a valid kind that yields no value, and the caller stores NaN for it.
                case ScaleMeasureValue.None:
                    break;
            }

            return scaleValue;
        }

        /// <summary>
        /// The writing counterpart of GetValue: it stores one value into the field selected by the
        /// scale kind. values is passed by ref so that the assignment reaches the caller's storage.
        /// Lookups of indices and gloss resolve and throw exactly as in GetValue.
        /// </summary>
        static void SetValue(ref TSpectroGuideColorValues values, float value, DeviceScaleParameter scale)
        {
            switch (scale.Value)
            {
                // dL is written to both dLab and dLCH, so the two difference structures agree on
                // lightness.
                case ScaleMeasureValue.dL:
                    values.dLab.dL = value;
                    values.dLCH.dL = value;
                    break;
                case ScaleMeasureValue.da:
                    values.dLab.da = value;
                    break;
                case ScaleMeasureValue.db:
                    values.dLab.db = value;
                    break;
                case ScaleMeasureValue.dC:
                    values.dLCH.dC = value;
                    break;
                case ScaleMeasureValue.dH:
                    values.dLCH.dH = value;
                    break;
                case ScaleMeasureValue.dE:
                    values.dE = value;
                    break;
                // Absolute L is likewise mirrored into Lab and LCh; the chroma and hue fields stay
                // separate.
                case ScaleMeasureValue.L:
                    values.Lab.L = value;
                    values.LCh.L = value;
                    break;
                case ScaleMeasureValue.a:
                    values.Lab.a = value;
                    break;
                case ScaleMeasureValue.b:
                    values.Lab.b = value;
                    break;
                case ScaleMeasureValue.C:
                    values.LCh.C = value;
                    break;
                case ScaleMeasureValue.h:
                    values.LCh.h = value;
                    break;
                // The same dictionary resolution as in GetValue, so a scale that GetValue can read
                // can also be written here.
                case ScaleMeasureValue.PhysicalDeviceIndex:
                    var index = PhysicalDeviceDictionaryRegistration.PhysicalDeviceDictionary
                        .GetSpectroGuideIndexForParameter(scale);
                    if (index != null)
                    {
                        switch (index.Value)
                        {
                            case SpectroGuideIndex.WI_E313_73:
                                values.indices[(int) TSpectroGuideIndices.WI_E313_73] = value;
                                break;
                            case SpectroGuideIndex.WI_CIE_E313:
                                values.indices[(int) TSpectroGuideIndices.WI_CIE_E313] = value;
                                break;
                            case SpectroGuideIndex.WI_Berger:
                                values.indices[(int) TSpectroGuideIndices.WI_Berger] = value;
                                break;
                            case SpectroGuideIndex.YI_D1925:
                                values.indices[(int) TSpectroGuideIndices.YI_D1925] = value;
                                break;
                            case SpectroGuideIndex.YI_E313_73:
                                values.indices[(int) TSpectroGuideIndices.YI_E313_73] = value;
                                break;
                            case SpectroGuideIndex.YI_CIE_E313:
                                values.indices[(int) TSpectroGuideIndices.YI_CIE_E313] = value;
                                break;
                            case SpectroGuideIndex.GS:
                                values.indices[(int) TSpectroGuideIndices.GS] = value;
                                break;
                            case SpectroGuideIndex.SSR:
                                values.indices[(int) TSpectroGuideIndices.SSR] = value;
                                break;
                            case SpectroGuideIndex.Jetness_My:
                                values.indices[(int) TSpectroGuideIndices.Jetness_My] = value;
                                break;
                            case SpectroGuideIndex.Jetness_Mc:
                                values.indices[(int) TSpectroGuideIndices.Jetness_Mc] = value;
                                break;
                            case SpectroGuideIndex.Jetness_dM:
                                values.indices[(int) TSpectroGuideIndices.Jetness_dM] = value;
                                break;
                            case SpectroGuideIndex.MI:
                                values.indices[(int) TSpectroGuideIndices.MI] = value;
                                break;
                            case SpectroGuideIndex.Opacity:
                                values.indices[(int) TSpectroGuideIndices.Opacity] = value;
                                break;
                            case SpectroGuideIndex.TS:
                                values.indices[(int) TSpectroGuideIndices.Ts] = value;
                                break;
                            case SpectroGuideIndex.APP_TS:
                                values.indices[(int) TSpectroGuideIndices.AppTs] = value;
                                break;
                            case SpectroGuideIndex.TSmax:
                                values.indices[(int) TSpectroGuideIndices.TsMax] = value;
                                break;
                            default:
                                throw new ArgumentOutOfRangeException(nameof(scale), "Unknown scale");
                        }
                    }
                    else
                    {
                        throw new ArgumentOutOfRangeException(nameof(scale), "Unknown scale");
                    }

                    break;
                case ScaleMeasureValue.X:
                    values.XYZ.X = value;
                    break;
                case ScaleMeasureValue.Y:
                    values.XYZ.Y = value;
                    break;
                case ScaleMeasureValue.Z:
                    values.XYZ.Z = value;
                    break;
                case ScaleMeasureValue.x:
                    values.Yxy.x = value;
                    break;
                case ScaleMeasureValue.y:
                    values.Yxy.y = value;
                    break;
                case ScaleMeasureValue.dX:
                    values.dXYZ.dX = value;
                    break;
                case ScaleMeasureValue.dY:
                    values.dXYZ.dY = value;
                    break;
                case ScaleMeasureValue.dZ:
                    values.dXYZ.dZ = value;
                    break;
                case ScaleMeasureValue.dx:
                    values.dYxy.dx = value;
                    break;
                case ScaleMeasureValue.dy:
                    values.dYxy.dy = value;
                    break;
                // Gloss and gloss difference are again told apart by scale id; any other gloss id
                // throws.
                case ScaleMeasureValue.Gloss:
                    if (scale.Id == NumberRange.Id_SpectroGuideGloss60.Id)
                    {
                        values.gloss = value;
                    }
                    else if (scale.Id == NumberRange.Id_SpectroGuideDGloss60.Id)
                    {
                        values.dGloss = value;
                    }
                    else
                    {
                        throw new ArgumentOutOfRangeException(nameof(value), "Unknown gloss scale");
                    }

                    break;
                // None writes nothing, so the statistics keep their previous content.
                case ScaleMeasureValue.None:
                    break;
            }
        }

        /// <summary>
        /// Copies one statistics block of the device into mv's scale values, under the given angle.
        /// The first pass handles the colour scales chosen by equation and tolerance. The second
        /// pass handles every hardware index except dTS and dAPP_TS and, where a reference exists,
        /// writes a delta scale next to it. Missing fields become NaN, and scale values are created
        /// on first use.
        /// </summary>
        static void AddValues(MeasureValue mv, TSpectroGuideColorStatistics colorStatistics,
            TSpectroGuideColorEquation colorEquation, ScaleAngle angle, bool useValueInsteadOfMean, bool hasTolerance,
            MeasureValue reference)
        {
            // The scale list depends on the colour equation and on whether a dE upper fail limit
            // is set, so a change to either changes which scales appear.
            var currentScales = Spectro2GuideDeviceScales.GetRelevantColorScales(colorEquation, hasTolerance);
            // Only the scales of the current angle are taken, so one call never writes scales that
            // belong to another geometry.
            foreach (var scale in currentScales.Where((DeviceScaleParameter s) => s.Angle == angle))
            {
                // Color Values getrennt, evtl. andere Scale setzen
                float value = GetValue(useValueInsteadOfMean ? colorStatistics.value : colorStatistics.mean, scale) ?? float.NaN;
                // Min, max and stdev always come from the statistics; only the central value
                // switches between value and mean.
                float vmin = GetValue(colorStatistics.min, scale) ?? float.NaN;
                float vmax = GetValue(colorStatistics.max, scale) ?? float.NaN;
                float stdev = GetValue(colorStatistics.stdev, scale) ?? float.NaN;

                // GetOrCreateScaleValue creates the entry on its first call for the id, and the
                // following three calls reuse it.
                mv.GetOrCreateScaleValue(scale.Id).Value = value;
                mv.GetOrCreateScaleValue(scale.Id).MaxValue = vmax;
                mv.GetOrCreateScaleValue(scale.Id).MinValue = vmin;
                mv.GetOrCreateScaleValue(scale.Id).StdDev = stdev;
            }

            // Hardware Indizes getrennt
            foreach (SpectroGuideIndex index in Enum.GetValues(typeof(SpectroGuideIndex)))
            {
                if (index == SpectroGuideIndex.dTS || index == SpectroGuideIndex.dAPP_TS)
                {
                    // Berechnen wir im SW-Tinting
                    continue;
                }

                // Resolves the scale parameter of this index at this angle. GetValue then maps it
                // back through the same dictionary to an indices slot.
                var parameter = PhysicalDeviceDictionaryRegistration.PhysicalDeviceDictionary.GetIndex(index, angle);
                // Index values are written even when they are NaN, so every index scale of the
                // angle exists after the call.
                float value = GetValue(useValueInsteadOfMean ? colorStatistics.value : colorStatistics.mean, parameter) ?? float.NaN;
                float min = GetValue(colorStatistics.min, parameter) ?? float.NaN;
                float max = GetValue(colorStatistics.max, parameter) ?? float.NaN;
                float stdDev = GetValue(colorStatistics.stdev, parameter) ?? float.NaN;

                mv.GetOrCreateScaleValue(parameter.Id).Value = value;
                mv.GetOrCreateScaleValue(parameter.Id).MaxValue = max;
                mv.GetOrCreateScaleValue(parameter.Id).MinValue = min;
                mv.GetOrCreateScaleValue(parameter.Id).StdDev = stdDev;

                // When there is no reference, this is null and no delta is written.
                var refDataValue = reference?.GetScaleValue(parameter.Id);

                // A reference that exists but holds NaN also gives no delta.
                if (refDataValue != null && !float.IsNaN(refDataValue.Value))
                {
                    // The extra true argument asks the dictionary for the delta parameter of the
                    // index. It may be null, in which case only the absolute index is stored.
                    var delta = PhysicalDeviceDictionaryRegistration.PhysicalDeviceDictionary.GetIndex(index, angle, true);
                    if (delta != null)
                    {
                        // Delta is reference minus sample, and the bounds are the reference
                        // shifted by the sample's spread. Example: reference 100, value 98, min
                        // 97, max 99 gives Value 2, MaxValue 100 + (99 − 98) = 101 and MinValue
                        // 100 − (98 − 97) = 99.
                        mv.GetOrCreateScaleValue(delta.Id).Value = refDataValue.Value - value;
                        mv.GetOrCreateScaleValue(delta.Id).MaxValue = refDataValue.Value + (max - value);
                        mv.GetOrCreateScaleValue(delta.Id).MinValue = refDataValue.Value - (value - min);
                        // The standard deviation is copied unchanged, since shifting by the
                        // reference does not change the spread.
                        mv.GetOrCreateScaleValue(delta.Id).StdDev = stdDev;
                    }
                }
            }
        }

        /// <summary>
        /// Reverse of AddValues for sending a standard: it reads mv's scale values at the given
        /// angle and writes them into the device statistics through SetValue. The single Value goes
        /// into both value and mean, and missing min/max/stdev become NaN. The statistics are
        /// passed by ref so the writes land in the standard's array element.
        /// </summary>
        static void AddValuesToDevice(MeasureValue mv, ref TSpectroGuideColorStatistics colorStatistics,
            TSpectroGuideColorEquation colorEquation, ScaleAngle angle, bool hasTolerance)
        {
            var currentScales = Spectro2GuideDeviceScales.GetRelevantColorScales(colorEquation, hasTolerance);
            foreach (var scale in currentScales.Where((DeviceScaleParameter s) => s.Angle == angle))
            {
                // Color Values getrennt
                var valueScale = mv.GetScaleValue(scale.Id);
                // A colour scale that is absent leaves that field as TSpectroGuideStandard.Create
                // initialised it. A present scale is written even when its Value is NaN.
                if (valueScale != null)
                {
                    SetValue(ref colorStatistics.value, valueScale.Value, scale);
                    SetValue(ref colorStatistics.mean, valueScale.Value, scale);
                    SetValue(ref colorStatistics.min, valueScale.MinValue ?? float.NaN, scale);
                    SetValue(ref colorStatistics.max, valueScale.MaxValue ?? float.NaN, scale);
                    SetValue(ref colorStatistics.stdev, valueScale.StdDev ?? float.NaN, scale);
                }
            }

            // Hardware Indizes getrennt
            foreach (SpectroGuideIndex index in Enum.GetValues(typeof(SpectroGuideIndex)))
            {
                // Unlike AddValues, this loop does not skip dTS or dAPP_TS, so those indices are
                // also sent when mv holds them.
                var parameter = PhysicalDeviceDictionaryRegistration.PhysicalDeviceDictionary.GetIndex(index, angle);
                var valueScale = mv.GetScaleValue(parameter.Id);

                // Indices are written only when present and numeric, so a NaN index never
                // overwrites the device default.
                if (valueScale != null && !float.IsNaN(valueScale.Value))
                {
                    SetValue(ref colorStatistics.value, valueScale.Value, parameter);
                    SetValue(ref colorStatistics.mean, valueScale.Value, parameter);
                    SetValue(ref colorStatistics.min, valueScale.MinValue ?? float.NaN, parameter);
                    SetValue(ref colorStatistics.max, valueScale.MaxValue ?? float.NaN, parameter);
                    SetValue(ref colorStatistics.stdev, valueScale.StdDev ?? float.NaN, parameter);
                }
            }
        }

        /// <summary>
        /// Writes absolute gloss and gloss difference from mv into one device statistics block.
        /// Each is written only when its scale exists and is not NaN. The dictionary turns the two
        /// ids into parameters, so SetValue's gloss branch can tell them apart by id.
        /// </summary>
        static void AddGlossValuesToDevice(MeasureValue mv, ref TSpectroGuideColorStatistics colorStatistics)
        {
            var gloss = PhysicalDeviceDictionaryRegistration.PhysicalDeviceDictionary.GetDeviceScale(NumberRange.Id_SpectroGuideGloss60.Id);
            var glossScale = mv.GetScaleValue(gloss.Id);
            if (glossScale != null && !float.IsNaN(glossScale.Value))
            {
                SetValue(ref colorStatistics.value, glossScale.Value, gloss);
                SetValue(ref colorStatistics.mean, glossScale.Value, gloss);
                SetValue(ref colorStatistics.min, glossScale.MinValue ?? float.NaN, gloss);
                SetValue(ref colorStatistics.max, glossScale.MaxValue ?? float.NaN, gloss);
                SetValue(ref colorStatistics.stdev, glossScale.StdDev ?? float.NaN, gloss);
            }

            // The gloss difference is handled separately from absolute gloss, so either one can be
            // present without the other.
            var glossDelta = PhysicalDeviceDictionaryRegistration.PhysicalDeviceDictionary.GetDeviceScale(NumberRange.Id_SpectroGuideDGloss60.Id);
            var glossDeltaScale = mv.GetScaleValue(glossDelta.Id);
            if (glossDeltaScale != null && !float.IsNaN(glossDeltaScale.Value))
            {
                SetValue(ref colorStatistics.value, glossDeltaScale.Value, glossDelta);
                SetValue(ref colorStatistics.mean, glossDeltaScale.Value, glossDelta);
                SetValue(ref colorStatistics.min, glossDeltaScale.MinValue ?? float.NaN, glossDelta);
                SetValue(ref colorStatistics.max, glossDeltaScale.MaxValue ?? float.NaN, glossDelta);
                SetValue(ref colorStatistics.stdev, glossDeltaScale.StdDev ?? float.NaN, glossDelta);
            }
        }

        /// <summary>
        /// Stores gloss and gloss difference of a statistics block under the two fixed gloss ids.
        /// Unlike AddValues, no scale list or angle is consulted, and both ids are always created,
        /// even when the device fields are NaN.
        /// </summary>
        static void AddGlossValues(MeasureValue mv, TSpectroGuideColorStatistics colorStatistics, bool useValueInsteadOfMean)
        {

            // Only the central value follows the online switch; min, max and stdev come from the
            // statistics as they are.
            var gloss = useValueInsteadOfMean ? colorStatistics.value.gloss : colorStatistics.mean.gloss;
            var glossMin = colorStatistics.min.gloss;
            var glossMax = colorStatistics.max.gloss;
            var glossStdDev = colorStatistics.stdev.gloss;

            mv.GetOrCreateScaleValue(NumberRange.Id_SpectroGuideGloss60.Id).Value = gloss;
            mv.GetOrCreateScaleValue(NumberRange.Id_SpectroGuideGloss60.Id).MaxValue = glossMax;
            mv.GetOrCreateScaleValue(NumberRange.Id_SpectroGuideGloss60.Id).MinValue = glossMin;
            mv.GetOrCreateScaleValue(NumberRange.Id_SpectroGuideGloss60.Id).StdDev = glossStdDev;

            // The gloss difference follows the same pattern, with the same value/mean choice.
            var glossD = useValueInsteadOfMean ? colorStatistics.value.dGloss : colorStatistics.mean.dGloss;
            var glossDMin = colorStatistics.min.dGloss;
            var glossDMax = colorStatistics.max.dGloss;
            var glossDStdDev = colorStatistics.stdev.dGloss;

            mv.GetOrCreateScaleValue(NumberRange.Id_SpectroGuideDGloss60.Id).Value = glossD;
            mv.GetOrCreateScaleValue(NumberRange.Id_SpectroGuideDGloss60.Id).MaxValue = glossDMax;
            mv.GetOrCreateScaleValue(NumberRange.Id_SpectroGuideDGloss60.Id).MinValue = glossDMin;
            mv.GetOrCreateScaleValue(NumberRange.Id_SpectroGuideDGloss60.Id).StdDev = glossDStdDev;
        }

        /// <summary>
        /// Builds a Spectrum starting at 400 nm in 10 nm steps. A null array becomes an empty
        /// spectrum instead of failing, and with 31 values the last point lies at 400 + 30·10 = 700
        /// nm.
        /// </summary>
        static Spectrum ToSpectrum(int id, TSpectroGuideSpectrumOptions31 spectrum31)
        {
            return new Spectrum(id, 400, 10, spectrum31.spectrum ?? Enumerable.Empty<float>());
        }

        /// <summary>
        /// Same for the 43-value form starting at 340 nm; with 43 values the last point is at 340 +
        /// 42·10 = 760 nm.
        /// </summary>
        static Spectrum ToSpectrum(int id, TSpectroGuideSpectrumOptions43 spectrum43)
        {
            return new Spectrum(id, 340, 10, spectrum43.spectrum ?? Enumerable.Empty<float>());
        }

        /// <summary>
        /// Creates a MeasureValue with a new Guid and the given serial and catalog number. It adds
        /// the zero spectra, one spectrum per illuminant, up to twelve LED spectra and the 60°
        /// gloss. It returns null when no spectrum was added, and the gloss scale alone does not
        /// count.
        /// </summary>
        public static MeasureValue ToMeasureValueRaw(TSpectroGuideMeasurement31 measurement, int catalogNumber,
            string serialNumber)
        {
            var measure = new MeasureValue(Guid.NewGuid()) { SerialNumber = serialNumber, CatalogNumber = catalogNumber };
            
            // D8 devices store their data under spin and spex ids; other devices store theirs
            // under Dir45To0 ids.
            var isD8 = DeviceGroup.Spectro2GuideD8.CatalogNumbers.Contains(catalogNumber);

            // The zero spectrum is only added when the device delivered an array. Its id depends
            // on the geometry, because the device keeps spin and 45/0 in the same field.
            if (measurement.spectrumZeroSpin.spectrum != null)
            {
                var spinZeroSpectrum = ToSpectrum(
                    isD8 ? NumberRange.Id_SpectroGuideSpectrumSpinZero.Id : NumberRange.Id_SpectroGuideSpectrumDir45To0Zero.Id,
                    measurement.spectrumZeroSpin);

                AddSpectrum(measure, spinZeroSpectrum);
            }

            // A zero spex spectrum exists only on D8 devices, so it is ignored for every other
            // catalog number.
            if (isD8 && measurement.spectrumZeroSpex.spectrum != null)
            {
                var spexZeroSpectrum = ToSpectrum(NumberRange.Id_SpectroGuideSpectrumSpexZero.Id, measurement.spectrumZeroSpex);

                AddSpectrum(measure, spexZeroSpectrum);
            }

            if (isD8)
            {
                // Only SolidColorValues entries whose Value ends with "2" are used.
                // ConvertToIllumination maps each to the device illumination, and
                // measurement.GetSpectrum fetches the matching spectrum for it.
                foreach (var illumValue in IllObsEnum.Instance.SolidColorValues.Where(v => v.Value.EndsWith("2")))
                {
                    // The true flag requests the spin side, stored under DiffuseD850; the next
                    // line requests spex with false and stores it under DiffuseSpec.
                    AddSpectrum(measure, NumberRange.GetSpectroGuideSpectrumId(illumValue, ScaleAngle.DiffuseD850), measurement.GetSpectrum(ConvertToIllumination(illumValue), true));
                    AddSpectrum(measure, NumberRange.GetSpectroGuideSpectrumId(illumValue, ScaleAngle.DiffuseSpec), measurement.GetSpectrum(ConvertToIllumination(illumValue), false));
                }
            }
            else
            {
                foreach (var illumValue in IllObsEnum.Instance.SolidColorValues.Where(v => v.Value.EndsWith("2")))
                {
                    // Non-D8 devices have a single geometry, so only the true side is requested,
                    // and it is stored under Dir45to0.
                    AddSpectrum(measure, NumberRange.GetSpectroGuideSpectrumId(illumValue, ScaleAngle.Dir45to0), measurement.GetSpectrum(ConvertToIllumination(illumValue), true));
                }
            }

            // LED spectra are numbered 1 to 12, while the id tables are zero-based, hence the i −
            // 1. Absent LED arrays are skipped.
            for (var i = 1; i <= 12; i++)
            {
                var ledSpectrum = measurement.GetLedSpectrum(i);
                if (ledSpectrum.spectrum != null)
                {
                    var spectrum = ToSpectrum(isD8 ? NumberRange.Id_SpectroGuideSpectrumsLedSpinSpex[i-1].Id :
                        NumberRange.Id_SpectroGuideSpectrumsLedDir45To0[i - 1].Id, ledSpectrum);
                    // LED spectra use the 43-value overload of ToSpectrum and are added straight
                    // to measure.
                    measure.AddSpectrum(spectrum);
                }
            }

            // Gloss is written before the emptiness check, so a measurement with gloss but no
            // spectrum still ends in null.
            measure.GetOrCreateScaleValue(NumberRange.Id_SpectroGuideGloss60.Id).Value = measurement.gloss;

            // A measurement without any spectrum is treated as nothing measured and returns null
            // instead of a half-filled value.
            if (!measure.GetSpectrums().Any())
            {
                return null;
            }

            return measure;
        }

        /// <summary>
        /// Builds the spectrum under the given number-range id and adds it; used for the
        /// per-illuminant spectra.
        /// </summary>
        static void AddSpectrum(MeasureValue mv, NumberRange.NumberRangeId numberRangeId,
            TSpectroGuideSpectrumOptions31 spectrum)
        {
            AddSpectrum(mv, ToSpectrum(numberRangeId.Id, spectrum));
        }

        /// <summary>
        /// Single place where finished spectra are attached to a MeasureValue.
        /// </summary>
        static void AddSpectrum(MeasureValue mv, Spectrum spectrum)
        {
            mv.AddSpectrum(spectrum);
        }

        /// <summary>
        /// Konvertier den Standard für Standardbuffer
        /// </summary>
        public static TSpectroGuideStandard ToDeviceStandard(StandardFascade standard)
        {
            // Create supplies the defaults, so every field that the methods below do not set keeps
            // its initial device value.
            var spectroGuideStandard = TSpectroGuideStandard.Create();

            // Name Guid ChangeGuid Evaluation etc. übertragen
            spectroGuideStandard.settings.header.Guid = standard.Cursor.CurrentStandard.Guid;
            // ChangeGuid and OriginalChangeGuid both receive the standard's current ChangeGuid, so
            // the device copy starts unchanged relative to its source.
            spectroGuideStandard.settings.header.ChangeGuid = standard.Cursor.CurrentStandard.ChangeGuid;
            spectroGuideStandard.settings.header.OriginalChangeGuid = standard.Cursor.CurrentStandard.ChangeGuid;
            spectroGuideStandard.settings.header.Timestamp = standard.Cursor.CurrentStandard.Timestamp;
            // The header name is what ToStandard later uses to name a standard rebuilt from the
            // device.
            spectroGuideStandard.settings.header.Name = standard.Cursor.CurrentStandard.Name;

            // Settings
            AddSettingsToDevice(ref spectroGuideStandard.settings, standard.SpectroGuideSettings);

            // Add Spectrum
            var hasValues = AddSpectrumToDevice(
                standard.SpectroGuideSettings.ValueSettings.DefaultToleranceGroup.GetSingleOrTrafoSource(),
                ref spectroGuideStandard,
                !standard.SpectroGuideSettings.Is45To0Standard.Value);
            // IsMeasured becomes true only when a zero spin/spex spectrum was transferred.
            // ToMeasureValue relies on this flag to decide whether a reference is built, and
            // ToStandard relies on it to restore the measurement.
            spectroGuideStandard.settings.IsMeasured = hasValues;

            // Settings must be filled before the spectrum, because AddSpectrumToDevice reads the
            // colour equation and the dE limit from deviceStandard.settings.
            return spectroGuideStandard;
        }

        /// <summary>
        /// Writes a source MeasureValue into the device standard: identity and timestamps, zero
        /// spectra, per-illuminant and LED spectra, gloss, the three slots of statistics and the
        /// copy back into dZero/dFl. Only the zero spectra count towards the returned flag, and a
        /// null source returns false and changes nothing.
        /// </summary>
        static bool AddSpectrumToDevice(MeasureValue measureValue, ref TSpectroGuideStandard deviceStandard, bool isD8Standard)
        {
            // A ref local aliasing deviceStandard.measurement, so the SetSpectrum calls and field
            // writes below land in the standard itself.
            ref var measure = ref deviceStandard.measurement;

            // With no source value the header timestamps and serial stay at their defaults, and
            // the caller stores IsMeasured false.
            if (measureValue == null)
            {
                return false;
            }

            // The source Guid and timestamp are kept, so ToStandard's AddSpectrum can restore the
            // original identity of the reference measurement.
            deviceStandard.MeasurementGuid = measureValue.Guid;
            deviceStandard.MeasurementTimestamp = measureValue.TimestampWithOffset;
            deviceStandard.settings.header.ValuesTimestamp = measureValue.TimestampWithOffset;
            deviceStandard.settings.header.ValuesSerialNumber = measureValue.SerialNumber;

            // Set only by the zero-spectrum branches. Per-illuminant and LED spectra are
            // transferred, but they do not make the standard count as measured.
            var hasAnySpectrum = false;
            Spectrum spectrum;
            // The geometry flag from the caller decides which ids are read. ToDeviceStandard
            // passes the inverse of Is45To0Standard.
            if (isD8Standard)
            {
                // The D8 spin zero spectrum is read from the same id that ToMeasureValueRaw uses
                // when writing it.
                spectrum = measureValue.GetSpectrum(NumberRange.Id_SpectroGuideSpectrumSpinZero.Id);
                if (spectrum != null)
                {
                    measure.spectrumZeroSpin = ToDeviceSpectrum(spectrum);
                    hasAnySpectrum = true;
                }

                spectrum = measureValue.GetSpectrum(NumberRange.Id_SpectroGuideSpectrumSpexZero.Id);
                if (spectrum != null)
                {
                    measure.spectrumZeroSpex = ToDeviceSpectrum(spectrum);
                    hasAnySpectrum = true;
                }

                // Every solid-colour entry except Off is tried, not only one observer variant.
                // Since both observer variants map to the same illumination, a later entry with a
                // spectrum replaces an earlier one.
                foreach (var illuminant in IllObsEnum.Instance.SolidColorValues.Where(i => i != IllObsEnum.Off))
                {
                    spectrum = measureValue.GetSpectrum(NumberRange.GetSpectroGuideSpectrumId(illuminant, ScaleAngle.DiffuseD850).Id);
                    if (spectrum != null)
                    {
                        measure.SetSpectrum(ToDeviceSpectrum(spectrum), ConvertToIllumination(illuminant), true);
                    }

                    spectrum = measureValue.GetSpectrum(NumberRange.GetSpectroGuideSpectrumId(illuminant, ScaleAngle.DiffuseSpec).Id);
                    if (spectrum != null)
                    {
                        measure.SetSpectrum(ToDeviceSpectrum(spectrum), ConvertToIllumination(illuminant), false);
                    }
                }
            }
            else
            {
                // For 45/0 the zero spectrum is read from the id shown and stored in
                // spectrumZeroSpin, the same device field that D8 uses for spin.
                spectrum = measureValue.GetSpectrum(NumberRange.Id_ColorParameterSets45To0.Id);
                if (spectrum != null)
                {
                    measure.spectrumZeroSpin = ToDeviceSpectrum(spectrum);
                    hasAnySpectrum = true;
                }

                // As in the D8 branch, all entries except Off are tried and stored with the true
                // flag.
                foreach (var illuminant in IllObsEnum.Instance.SolidColorValues.Where(i => i != IllObsEnum.Off))
                {
                    spectrum = measureValue.GetSpectrum(NumberRange.GetSpectroGuideSpectrumId(illuminant, ScaleAngle.Dir45to0).Id);
                    if (spectrum != null)
                    {
                        measure.SetSpectrum(ToDeviceSpectrum(spectrum), ConvertToIllumination(illuminant), true);
                    }
                }
            }

            for (var i = 1; i <= 12; i++)
            {
                // LED spectra are looked up by number and angle and converted to the 43-value
                // device form.
                spectrum = measureValue.GetSpectrum(NumberRange.GetLedSpectrum(i, isD8Standard ? ScaleAngle.DiffuseD850 : ScaleAngle.Dir45to0).Id);
                if (spectrum != null)
                {
                    measure.SetLedSpectrum(i, ToDeviceSpectrum43(spectrum));
                }
            }

            // When the source has no gloss scale, NaN is stored.
            measure.gloss = measureValue.GetScaleValue(NumberRange.Id_SpectroGuideGloss60.Id)?.Value ?? float.NaN;


            // Only the spin/45-0 dE upper fail limit is checked here. It must already have been
            // set by AddSettingsToDevice, since it decides which colour scales AddValuesToDevice
            // transfers.
            var isHasToleranceUB = !float.IsNaN(deviceStandard.settings.limitSpinDe.u_fail);
            var colorEquation = deviceStandard.settings.ColorEquation;
            
            var angle = isD8Standard ? ScaleAngle.DiffuseD850 : ScaleAngle.Dir45to0;
            // Slots 1 to 3 of the source map to array index 0 to 2 of each statistics array.
            foreach (var i in new[] { 1, 2, 3 })
            {
                // The helper returns the sub-value for one illuminant/observer, or null. A null
                // slot keeps the default statistics, but the copy block below still runs for it.
                var mv = MultipelIllObsMeasureValueHelper.GetMeasureValueForIllObs(measureValue, i);
                if (mv != null)
                {
                    // Main, zero and Fl statistics of the main angle are filled in the same order
                    // that ToMeasureValue reads them.
                    AddValuesToDevice(mv, ref deviceStandard.valuesStatSpinOr45To0[i - 1], colorEquation, angle, isHasToleranceUB);
                    AddValuesToDevice(mv, ref deviceStandard.valuesStatZeroSpinOr45To0[i - 1], colorEquation,
                        ScaleAngleHelper.GetZeroAngle(angle), isHasToleranceUB);
                    AddValuesToDevice(mv, ref deviceStandard.valuesStatDFlSpinOr45To0[i - 1], colorEquation,
                        ScaleAngleHelper.GetFlAngle(angle), isHasToleranceUB);
                    // Spex statistics are filled only for D8 standards. For 45/0 they keep their
                    // defaults.
                    if (isD8Standard)
                    {
                        // The spex main statistics for this slot, under DiffuseSpec.
                        AddValuesToDevice(mv, ref deviceStandard.valuesStatSpex[i - 1], colorEquation, ScaleAngle.DiffuseSpec,
                            isHasToleranceUB);
                        // The spex zero and Fl statistics use the fixed DiffuseSpecZero and
                        // DiffuseSpecFl angles directly, instead of going through ScaleAngleHelper
                        // as the spin branch does.
                        AddValuesToDevice(mv, ref deviceStandard.valuesStatZeroSpex[i - 1], colorEquation,
                            ScaleAngle.DiffuseSpecZero, isHasToleranceUB);
                        AddValuesToDevice(mv, ref deviceStandard.valuesStatDFlSpex[i - 1], colorEquation,
                            ScaleAngle.DiffuseSpecFl, isHasToleranceUB);
                    }
                }

                // Spin/Spex Colorscales sind Kopien der Dir45/0 obwohl diese eigentlich im Gerät redundant sind.
                // Sie stehen mit Vorgaben bei SpectroGuide_UG_20871 auf Seite 72 im Stadnard dann im Recall zu Verfügung.
                {
                    // no deviation
                    deviceStandard.valuesStatSpinOr45To0[i - 1].mean.dZero = deviceStandard.valuesStatZeroSpinOr45To0[i - 1].mean.dE;
                    // Reverse of the loop in ToMeasureValue: the dE of the zero statistics is
                    // copied into dZero of the main statistics, for every statistic kind, so the
                    // device finds the value without fluorescence in the main block.
                    deviceStandard.valuesStatSpinOr45To0[i - 1].value.dZero = deviceStandard.valuesStatZeroSpinOr45To0[i - 1].value.dE;
                    deviceStandard.valuesStatSpinOr45To0[i - 1].min.dZero = deviceStandard.valuesStatZeroSpinOr45To0[i - 1].min.dE;
                    deviceStandard.valuesStatSpinOr45To0[i - 1].max.dZero = deviceStandard.valuesStatZeroSpinOr45To0[i - 1].max.dE;
                    deviceStandard.valuesStatSpinOr45To0[i - 1].range.dZero = deviceStandard.valuesStatZeroSpinOr45To0[i - 1].range.dE;
                    deviceStandard.valuesStatSpinOr45To0[i - 1].stdev.dZero = deviceStandard.valuesStatZeroSpinOr45To0[i - 1].stdev.dE;

                    // The spex half of the copy runs for 45/0 standards too, moving whatever the
                    // spex statistics hold.
                    deviceStandard.valuesStatSpex[i - 1].mean.dZero = deviceStandard.valuesStatZeroSpex[i - 1].mean.dE;
                    deviceStandard.valuesStatSpex[i - 1].value.dZero = deviceStandard.valuesStatZeroSpex[i - 1].value.dE;
                    deviceStandard.valuesStatSpex[i - 1].min.dZero = deviceStandard.valuesStatZeroSpex[i - 1].min.dE;
                    deviceStandard.valuesStatSpex[i - 1].max.dZero = deviceStandard.valuesStatZeroSpex[i - 1].max.dE;
                    deviceStandard.valuesStatSpex[i - 1].range.dZero = deviceStandard.valuesStatZeroSpex[i - 1].range.dE;
                    deviceStandard.valuesStatSpex[i - 1].stdev.dZero = deviceStandard.valuesStatZeroSpex[i - 1].stdev.dE;

                    // fluoro
                    deviceStandard.valuesStatSpinOr45To0[i - 1].mean.dFl = deviceStandard.valuesStatDFlSpinOr45To0[i - 1].mean.dE;
                    // The fluorescence difference is copied from dE of the Fl statistics into dFl
                    // of the main statistics.
                    deviceStandard.valuesStatSpinOr45To0[i - 1].value.dFl = deviceStandard.valuesStatDFlSpinOr45To0[i - 1].value.dE;
                    deviceStandard.valuesStatSpinOr45To0[i - 1].min.dFl = deviceStandard.valuesStatDFlSpinOr45To0[i - 1].min.dE;
                    deviceStandard.valuesStatSpinOr45To0[i - 1].max.dFl = deviceStandard.valuesStatDFlSpinOr45To0[i - 1].max.dE;
                    deviceStandard.valuesStatSpinOr45To0[i - 1].range.dFl = deviceStandard.valuesStatDFlSpinOr45To0[i - 1].range.dE;
                    deviceStandard.valuesStatSpinOr45To0[i - 1].stdev.dFl = deviceStandard.valuesStatDFlSpinOr45To0[i - 1].stdev.dE;

                    // The same fluorescence copy for spex.
                    deviceStandard.valuesStatSpex[i - 1].mean.dFl = deviceStandard.valuesStatDFlSpex[i - 1].mean.dE;
                    deviceStandard.valuesStatSpex[i - 1].value.dFl = deviceStandard.valuesStatDFlSpex[i - 1].value.dE;
                    deviceStandard.valuesStatSpex[i - 1].min.dFl = deviceStandard.valuesStatDFlSpex[i - 1].min.dE;
                    deviceStandard.valuesStatSpex[i - 1].max.dFl = deviceStandard.valuesStatDFlSpex[i - 1].max.dE;
                    deviceStandard.valuesStatSpex[i - 1].range.dFl = deviceStandard.valuesStatDFlSpex[i - 1].range.dE;
                    deviceStandard.valuesStatSpex[i - 1].stdev.dFl = deviceStandard.valuesStatDFlSpex[i - 1].stdev.dE;
                }
            }

            // Gloss is written into slot 0 of both the spex and the spin statistics, so it does
            // not depend on the illuminant/observer slot.
            AddGlossValuesToDevice(measureValue, ref deviceStandard.valuesStatSpex[0]);
            AddGlossValuesToDevice(measureValue, ref deviceStandard.valuesStatSpinOr45To0[0]);

            // Returns only whether a zero spectrum was found, regardless of how much else was
            // written.
            return hasAnySpectrum;
        }

        /// <summary>
        /// Converts a Spectrum to the 31-value device form. Start, step and count are cast to
        /// ushort, and the id is always set to the spin-zero spectrum id whatever spectrum is
        /// passed. The values are copied in order into the array from Create, so a spectrum with
        /// more items than that array throws IndexOutOfRangeException.
        /// </summary>
        static TSpectroGuideSpectrumOptions31 ToDeviceSpectrum(Spectrum spectrum)
        {
            var spectroGuideSpectrum = TSpectroGuideSpectrumOptions31.Create();

            spectroGuideSpectrum.nmStart = (ushort) spectrum.StartValue;
            spectroGuideSpectrum.nmStep = (ushort) spectrum.Resolution;
            spectroGuideSpectrum.id = (uint) NumberRange.Id_SpectroGuideSpectrumSpinZero.Id;
            spectroGuideSpectrum.stepCount = (ushort) spectrum.Items.Count;

            var index = 0;
            // Items are read in their stored order, so the device array follows the wavelength
            // order of the spectrum.
            foreach (var value in spectrum.Items.Select((DataValueFloat i) => i.Value))
            {
                spectroGuideSpectrum.spectrum[index++] = value;
            }

            return spectroGuideSpectrum;
        }

        /// <summary>
        /// The 43-value counterpart used for LED spectra; it has the same casts, the same fixed id
        /// and the same length requirement.
        /// </summary>
        static TSpectroGuideSpectrumOptions43 ToDeviceSpectrum43(Spectrum spectrum)
        {
            var spectroGuideSpectrum = TSpectroGuideSpectrumOptions43.Create();

            spectroGuideSpectrum.nmStart = (ushort)spectrum.StartValue;
            spectroGuideSpectrum.nmStep = (ushort)spectrum.Resolution;
            spectroGuideSpectrum.id = (uint)NumberRange.Id_SpectroGuideSpectrumSpinZero.Id;
            spectroGuideSpectrum.stepCount = (ushort)spectrum.Items.Count;

            var index = 0;
            foreach (var value in spectrum.Items.Select((DataValueFloat i) => i.Value))
            {
                spectroGuideSpectrum.spectrum[index++] = value;
            }

            return spectroGuideSpectrum;
        }

        /// <summary>
        /// Extension that rebuilds an application Standard from a device standard. It creates a
        /// default individual standard named after the header and copies Guid, ChangeGuid and
        /// timestamp. It then fills the settings and, when measured, the reference measurement
        /// through a fascade built on that standard.
        /// </summary>
        public static Standard ToStandard(this TSpectroGuideStandard standard, int catalogNumber, string serialNumber)
        {
            var result = StandardOperations.CreateDefaultIndividualStandard(standard.settings.header.Name,
                DeviceFamily.DefaultFamilies);
            result.Guid = standard.settings.header.Guid;
            result.ChangeGuid = standard.settings.header.ChangeGuid;
            result.Timestamp = standard.settings.header.Timestamp;

            // Settings and the reference measurement are written through this fascade, while
            // result is what the method returns.
            var fascade = StandardFascade.GetDefaultIndividualFascade(result, DeviceFamily.DefaultFamilies);
            // The geometry comes from the catalog number of the connected device, not from
            // anything stored in the device standard.
            var isD8D = DeviceGroup.Spectro2GuideD8.CatalogNumbers.Contains(catalogNumber);
            // Is45To0Standard must be set before AddSettings, which reads it to enable the
            // tolerance groups and decide the scale visibility.
            fascade.SpectroGuideSettings.Is45To0Standard.Value = !isD8D;

            // Settings
            AddSettings(standard.settings, fascade.SpectroGuideSettings, catalogNumber);

            // Only a standard marked as measured gets its spectra and statistics turned back into
            // a reference measurement.
            if (standard.settings.IsMeasured)
            {
                AddSpectrum(standard, fascade.SpectroGuideSettings, catalogNumber, serialNumber);
            }

            return result;
        }

        /// <summary>
        /// Wraps a device standard as a sample, so the standard can go through the same
        /// ToMeasureValue path as a real measurement. The sample's name, Guid and type stay as
        /// Create sets them, and only the timestamp comes from the standard's header.
        /// </summary>
        static TSpectroGuideSample ToSample(TSpectroGuideStandard standard)
        {
            var measurement = TSpectroGuideSample.Create();
            measurement.measurement = standard.measurement;
            measurement.valuesStatSpex = standard.valuesStatSpex;
            measurement.valuesStatSpinOr45To0 = standard.valuesStatSpinOr45To0;
            measurement.valuesStatZeroSpex = standard.valuesStatZeroSpex;
            measurement.valuesStatZeroSpinOr45To0 = standard.valuesStatZeroSpinOr45To0;
            // The field names differ between the two types (valuesdFl versus valuesStatDFl) but
            // hold the same fluorescence statistics.
            measurement.valuesdFlSpex = standard.valuesStatDFlSpex;
            measurement.valuesdFlSpinOr45To0 = standard.valuesStatDFlSpinOr45To0;
            measurement.header.Timestamp = standard.settings.header.Timestamp;
            return measurement;
        }

        /// <summary>
        /// Rebuilds the reference measurement of a device standard and adds it to the default
        /// tolerance group as the master value. S-factors are then recalculated when the settings
        /// ask for it.
        /// </summary>
        static void AddSpectrum(TSpectroGuideStandard standard, SpectroGuideSettings settings, int catalogNumber, string serialNumber)
        {
            // withoutDifference true: the standard is converted absolutely, without building a
            // reference from itself.
            var measurement = ToMeasureValue(standard, ToSample(standard), catalogNumber, serialNumber,
                isOnlineMeasurement:false, withoutDifference:true);
            // ToMeasureValue yields null when no spectrum was present, and then nothing is added.
            if (measurement == null)
            {
                return;
            }

            // Any exception while copying identity, timestamp or serial is only written to the
            // debug output, and the measurement is still added with whatever was set before the
            // failure.
            try
            {
                // Set Timestamp of Standard and not the current time!
                measurement.TimestampWithOffset = standard.settings.header.ValuesTimestamp;
                // Set FactoryGuid
                measurement.Guid = standard.MeasurementGuid;

                // The serial number stored with the standard's values replaces the one of the
                // connected device, unless it is null or empty.
                measurement.SerialNumber = standard.settings.header.ValuesSerialNumber;

                // if no serial number is set in the standard file we still write the current measure value
                if (string.IsNullOrEmpty(measurement.SerialNumber))
                {
                    measurement.SerialNumber = serialNumber;
                }
            }
            catch (Exception e)
            {
                Debug.WriteLine(e);
            }

            // The reference measurement is marked as master before being added to the tolerance
            // group.
            measurement.IsMaster = true;

            // Force add this as new ValueSet
            settings.ValueSettings.DefaultToleranceGroup.AddMeasureValue(measurement);

            // Calx SFactors if needed
            if (settings.ToleranceSettings is { SFactorsSettings: { AutoCalcSFactors: { Value: true } } } &&
                settings.ToleranceSettings.SFactorsSettings.CanCalcSFactors)
            {
                // Runs after the value was added, and only when auto-calculation is switched on
                // and the settings report that they can calculate S-factors.
                settings.ToleranceSettings.SFactorsSettings.CalcSFactors(measurement);
            }
        }

        /// <summary>
        /// Translates the application settings of a standard into the device settings struct:
        /// geometry, colour equation, illuminants, gloss display, statistics columns, fluorescence
        /// options, Lab/LCh flags, index display, all tolerance limits and the view columns.
        /// Unmapped enum values throw ArgumentOutOfRangeException, and the struct is written
        /// through ref.
        /// </summary>
        static void AddSettingsToDevice(ref TSpectroGuideStandardSettings deviceSettings, SpectroGuideSettings settings)
        {
            // Sichtbare Einstellungen
            if (settings.SpinSpexSelection.Value == SpinSpexEnum.Spin)
            {
                // If none of the three selections match, the geometry keeps the value it had
                // before.
                deviceSettings.SpinSpexGeometry = TSpectroGuideGeometry.Spin;
            }

            if (settings.SpinSpexSelection.Value == SpinSpexEnum.Spex)
            {
                deviceSettings.SpinSpexGeometry = TSpectroGuideGeometry.Spex;
            }

            if (settings.SpinSpexSelection.Value == SpinSpexEnum.SpinSpex)
            {
                deviceSettings.SpinSpexGeometry = TSpectroGuideGeometry.SpinSpex;
            }

            // Every supported tolerance method maps to one device colour equation, with Xyz
            // mapping to None. ConvertToleranceMethod performs the reverse mapping.
            if (settings.ToleranceMethode.Value == SpectroGuideToleranceMethodeEnum.dEStar)
            {
                deviceSettings.ColorEquation = TSpectroGuideColorEquation.dE;
            }
            else if (settings.ToleranceMethode.Value == SpectroGuideToleranceMethodeEnum.dEStar94)
            {
                deviceSettings.ColorEquation = TSpectroGuideColorEquation.dE94;
            }
            else if (settings.ToleranceMethode.Value == SpectroGuideToleranceMethodeEnum.dE99)
            {
                deviceSettings.ColorEquation = TSpectroGuideColorEquation.dE99;
            }
            else if (settings.ToleranceMethode.Value == SpectroGuideToleranceMethodeEnum.dE2000)
            {
                deviceSettings.ColorEquation = TSpectroGuideColorEquation.dE00;
            }
            else if (settings.ToleranceMethode.Value == SpectroGuideToleranceMethodeEnum.dEcmc)
            {
                deviceSettings.ColorEquation = TSpectroGuideColorEquation.dEcmc;
            }
            else if (settings.ToleranceMethode.Value == SpectroGuideToleranceMethodeEnum.dEh)
            {
                deviceSettings.ColorEquation = TSpectroGuideColorEquation.dEh;
            }
            else if (settings.ToleranceMethode.Value == SpectroGuideToleranceMethodeEnum.Xyz)
            {
                deviceSettings.ColorEquation = TSpectroGuideColorEquation.None;
            } else if (settings.ToleranceMethode.Value == SpectroGuideToleranceMethodeEnum.dE99o)
            {
                deviceSettings.ColorEquation = TSpectroGuideColorEquation.dE99o;
            }
            else
            {
                throw new ArgumentOutOfRangeException();
            }

            // The device has one observer for all three illuminants, so it is taken from IllObs1
            // only. ConvertToObserver throws when IllObs1 is Off.
            deviceSettings.Observer = ConvertToObserver(settings.IllObs1.Value);
            // Each of the three illuminants is reduced to the device illumination; Off becomes
            // Off.
            deviceSettings.illumination[0] = ConvertToIllumination(settings.IllObs1.Value);
            deviceSettings.illumination[1] = ConvertToIllumination(settings.IllObs2.Value);
            deviceSettings.illumination[2] = ConvertToIllumination(settings.IllObs3.Value);

            // When the newer Gloss setting is active it wins over the legacy delta setting. If
            // neither is active, the gloss display keeps its previous value.
            if (settings.GlossDeltaLegacy.IsActive || settings.Gloss.IsActive)
            {
                if (settings.Gloss.IsActive)
                {
                    // ShowAbsolute false gives Difference whatever ShowDelta says; both true gives
                    // AbsoluteDifference.
                    if (settings.Gloss.ShowAbsolute.Value)
                    {
                        if (settings.Gloss.ShowDelta.Value)
                        {
                            deviceSettings.Gloss = ESpectroGuideGlossDisplay.AbsoluteDifference;
                        }
                        else
                        {
                            deviceSettings.Gloss = ESpectroGuideGlossDisplay.Absolute;
                        }
                    }
                    else
                    {
                        deviceSettings.Gloss = ESpectroGuideGlossDisplay.Difference;
                    }
                }
                else if (settings.GlossDeltaLegacy.IsActive)
                {
                    deviceSettings.Gloss = ESpectroGuideGlossDisplay.Difference;
                }
            }
            
            deviceSettings.ViewWeighted = settings.ViewWeighted.Value;
            // Each of the three statistics columns is converted separately; an unknown statistic
            // throws.
            deviceSettings.statColumns[0] = ConvertStatisticDisplay(settings.StatisticDisplay1.Value);
            deviceSettings.statColumns[1] = ConvertStatisticDisplay(settings.StatisticDisplay2.Value);
            deviceSettings.statColumns[2] = ConvertStatisticDisplay(settings.StatisticDisplay3.Value);
            deviceSettings.illuminationPassFail[0] = settings.IllObs1PassFail.Value;
            deviceSettings.illuminationPassFail[1] = settings.IllObs2PassFail.Value;
            deviceSettings.illuminationPassFail[2] = settings.IllObs3PassFail.Value;
            // These four flags default to false when the corresponding setting is missing.
            deviceSettings.elmeRotem[0] = settings.ToleranceSettings.Lab?.Value ?? false;
            deviceSettings.elmeRotem[1] = settings.ToleranceSettings.Lch?.Value ?? false;
            deviceSettings.elmeRotem[2] = settings.ToleranceSettings.XYZ?.Value ?? false;
            deviceSettings.elmeRotem[3] = settings.ToleranceSettings.xyY?.Value ?? false;
            // The byte cast keeps the low 8 bits in an unchecked context, so for example 300
            // measurements would be sent as 44.
            deviceSettings.nSample = (byte) settings.CountMeasure.Value;
            deviceSettings.nStandard = (byte) settings.CountMeasureStandard.Value;
            // The standard error comes from the first angle child. Without one, the device keeps
            // its default stdErr.
            var stdError = settings.ToleranceSettings.AngleChildren.FirstOrDefault()?.StdError;
            if (stdError != null)
            {
                deviceSettings.stdErr = stdError.Value;
            }
            deviceSettings.bSMC = settings.SMC.Value;
            deviceSettings.isdFl = settings.FluoroLimitControl.Value;
            deviceSettings.limitSpinFluorescence.Enabled = settings.FluoroLimitPassFail.Value;
            // The percentage setting is divided by 100 to give a factor, and the same factor is
            // used for spin and spex. AddSettings multiplies by 100 on the way back.
            deviceSettings.limitSpinFluorescence.factor = settings.FluoroLimit.Value / 100;
            deviceSettings.limitSpexFluorescence.Enabled = settings.FluoroLimitPassFail.Value;
            deviceSettings.limitSpexFluorescence.factor = settings.FluoroLimit.Value / 100;
            deviceSettings.isdEZero = settings.DeWithoutFluoroLimitEnabled.Value;
            deviceSettings.isOverMeasureAllowed = settings.IsOvermeasureAllowed.Value;
            // The limit without fluorescence is enabled and scaled the same way, from its own
            // percentage setting.
            deviceSettings.limitSpinDeZero.Enabled = settings.DeWithoutFluoroLimitPassFail.Value;
            deviceSettings.limitSpinDeZero.factor = settings.DeWithoutFluoroLimit.Value / 100;
            deviceSettings.limitSpexDeZero.Enabled = settings.DeWithoutFluoroLimitPassFail.Value;
            deviceSettings.limitSpexDeZero.factor = settings.DeWithoutFluoroLimit.Value / 100;

            // isLab is true when the sigma setting equals NumberRange.SigmaLab within
            // float.Epsilon. D8 standards set separate flags for spin [0] and spex [1], while 45/0
            // standards set only [0].
            if (!settings.Is45To0Standard.Value)
            {
                deviceSettings.isLab[0] =
                    Math.Abs(settings.ToleranceSettings.SFactorsSettings.ColorSettings.D8Spin.Sigma.Value - NumberRange
                        .SigmaLab) < float.Epsilon;
                    deviceSettings.isLab[1] =
                    Math.Abs(settings.ToleranceSettings.SFactorsSettings.ColorSettings.D8Spex.Sigma.Value - NumberRange
                        .SigmaLab) < float.Epsilon;
            }
            else
            {
                deviceSettings.isLab[0] =
                    Math.Abs(settings.ToleranceSettings.SFactorsSettings.ColorSettings.Dir45To0.Sigma.Value -
                             NumberRange.SigmaLab) < float.Epsilon;
            }

            // Every index slot of the device is written, either with a display mode or Hidden, so
            // no slot keeps stale content. The slot number goes through GetScaleIdForColorIndex,
            // and unmapped slots get -1, which matches no setting and therefore Hidden.
            // SingleOrDefault throws if two scale settings share the id.
            for (var i = 0; i < deviceSettings.indices.Length; i++)
            {
                // Geometrien
                // Diese auch immer setzen, so wussten wir dass die Felder reset sind
                // und das macht das Setting Screen auch
                var setting =
                    settings.ScaleSettings.OfType<SpectroGuideScaleSettings>()
                        .SingleOrDefault((SpectroGuideScaleSettings s) => s.PropertyCollection.Identifier.Id == GetScaleIdForColorIndex(i));

                // Same rule as for gloss: Difference when ShowAbsolute is false, otherwise
                // Absolute or AbsoluteDifference depending on ShowDelta.
                if (setting != null)
                {
                    if (setting.ShowAbsolute.Value)
                    {
                        if (setting.ShowDelta.Value)
                        {
                            deviceSettings.indices[i] = ESpectroGuideResultDisplay.AbsoluteDifference;
                        }
                        else
                        {
                            deviceSettings.indices[i] = ESpectroGuideResultDisplay.Absolute;
                        }
                    }
                    else
                    {
                        deviceSettings.indices[i] = ESpectroGuideResultDisplay.Difference;
                    }
                }
                else
                {
                    deviceSettings.indices[i] = ESpectroGuideResultDisplay.Hidden;
                }
            }

            // The colour pass/fail flag is true when either the Lab/LCh flag or, for XYZ tolerance
            // settings, the xy/XYZ flag is set. It is then applied to all five colour limits
            // below.
            var passFailColor = (settings.ToleranceSettings.PassFaildLabCh?.Value ?? false) ||
                                (settings.ToleranceSettings is SpectroGuideDeltaEXyzSettings xyz && xyz.PassFaildxyXYZ.Value);
            // This flag may be null, and the dE call below compares it with true, so null counts
            // as no pass/fail.
            var passFailDe = settings.ToleranceSettings.PassFaildE?.Value;

            // Limits

            // Color L/X
            var setting45To0 = settings.ToleranceSettings.Dir45To0.DeltaL;
            // For each colour scale, the 45/0, spin and spex tolerances are fetched, and the
            // overload picks which of them to use from Is45To0Standard.
            var settingSpin = settings.ToleranceSettings.D8Spin.DeltaL;
            var settingSpex = settings.ToleranceSettings.D8Spex.DeltaL;
            // Colour limits are always enabled; only their pass/fail flag comes from the settings.
            SetLimitsDevice(
                setting45To0,
                settingSpin,
                settingSpex,
                ref deviceSettings.limitSpinLOrX,
                ref deviceSettings.limitSpexLOrX,
                is45To0Std: settings.Is45To0Standard.Value,
                enabled: true,
                passFail: passFailColor);

            // Color a/Y
            setting45To0 = settings.ToleranceSettings.Dir45To0.DeltaA;
            // a/Y uses the same pattern with the DeltaA tolerances.
            settingSpin = settings.ToleranceSettings.D8Spin.DeltaA;
            settingSpex = settings.ToleranceSettings.D8Spex.DeltaA;
            SetLimitsDevice(
                setting45To0,
                settingSpin,
                settingSpex,
                ref deviceSettings.limitSpinaOrY,
                ref deviceSettings.limitSpexaOrY,
                is45To0Std: settings.Is45To0Standard.Value,
                enabled: true,
                passFail: passFailColor);

            // Color b/Z
            setting45To0 = settings.ToleranceSettings.Dir45To0.DeltaB;
            // b/Z uses the DeltaB tolerances.
            settingSpin = settings.ToleranceSettings.D8Spin.DeltaB;
            settingSpex = settings.ToleranceSettings.D8Spex.DeltaB;
            SetLimitsDevice(
                setting45To0,
                settingSpin,
                settingSpex,
                ref deviceSettings.limitSpinbOrZ,
                ref deviceSettings.limitSpexbOrZ,
                is45To0Std: settings.Is45To0Standard.Value,
                enabled: true,
                passFail: passFailColor);

            // Color C/x
            setting45To0 = settings.ToleranceSettings.Dir45To0.DeltaC;
            // C/x uses the DeltaC tolerances.
            settingSpin = settings.ToleranceSettings.D8Spin.DeltaC;
            settingSpex = settings.ToleranceSettings.D8Spex.DeltaC;
            SetLimitsDevice(
                setting45To0,
                settingSpin,
                settingSpex,
                ref deviceSettings.limitSpinCOrx,
                ref deviceSettings.limitSpexCOrx,
                is45To0Std: settings.Is45To0Standard.Value,
                enabled: true,
                passFail: passFailColor);

            // Color h/z
            setting45To0 = settings.ToleranceSettings.Dir45To0.DeltaH;
            // h/z uses the DeltaH tolerances.
            settingSpin = settings.ToleranceSettings.D8Spin.DeltaH;
            settingSpex = settings.ToleranceSettings.D8Spex.DeltaH;
            SetLimitsDevice(
                setting45To0,
                settingSpin,
                settingSpex,
                ref deviceSettings.limitSpinHOrz,
                ref deviceSettings.limitSpexHOrz,
                is45To0Std: settings.Is45To0Standard.Value,
                enabled: true,
                passFail: passFailColor);

            // deltaE
            setting45To0 = settings.ToleranceSettings.Dir45To0.DeltaE;
            // dE has its own pass/fail flag instead of the colour flag.
            settingSpin = settings.ToleranceSettings.D8Spin.DeltaE;
            settingSpex = settings.ToleranceSettings.D8Spex.DeltaE;
            SetLimitsDevice(
                setting45To0,
                settingSpin,
                settingSpex,
                ref deviceSettings.limitSpinDe,
                ref deviceSettings.limitSpexDe,
                is45To0Std: settings.Is45To0Standard.Value,
                enabled: true,
                passFail: passFailDe == true);

            // Fluoreszenz und dE ohne Fluoreszenz relativ zu dE
            deviceSettings.limitSpinFluorescence.u_fail = deviceSettings.limitSpinDe.u_fail * deviceSettings.limitSpinDe.factor;
            // The fluorescence limits are the dE limits multiplied by the dE limit's factor. For
            // example, a dE u_fail of 2.0 with a factor of 0.5 gives 1.0. A NaN factor makes every
            // scaled limit NaN, and the mode is forced to relative.
            deviceSettings.limitSpinFluorescence.u_warning = deviceSettings.limitSpinDe.u_warning * deviceSettings.limitSpinDe.factor;
            deviceSettings.limitSpinFluorescence.l_fail = deviceSettings.limitSpinDe.l_fail * deviceSettings.limitSpinDe.factor;
            deviceSettings.limitSpinFluorescence.l_warning = deviceSettings.limitSpinDe.l_warning * deviceSettings.limitSpinDe.factor;
            deviceSettings.limitSpinFluorescence.value = deviceSettings.limitSpinDe.value;
            deviceSettings.limitSpinFluorescence.mode = ESpectroGuideLimitMode.eLim_Relative;

            // The spex fluorescence limits scale from the spex dE limit.
            deviceSettings.limitSpexFluorescence.u_fail = deviceSettings.limitSpexDe.u_fail * deviceSettings.limitSpexDe.factor;
            deviceSettings.limitSpexFluorescence.u_warning = deviceSettings.limitSpexDe.u_warning * deviceSettings.limitSpexDe.factor;
            deviceSettings.limitSpexFluorescence.l_fail = deviceSettings.limitSpexDe.l_fail * deviceSettings.limitSpexDe.factor;
            deviceSettings.limitSpexFluorescence.l_warning = deviceSettings.limitSpexDe.l_warning * deviceSettings.limitSpexDe.factor;
            deviceSettings.limitSpexFluorescence.value = deviceSettings.limitSpexDe.value;
            deviceSettings.limitSpexFluorescence.mode = ESpectroGuideLimitMode.eLim_Relative;

            // The limits without fluorescence are derived the same way from the spin dE limit.
            deviceSettings.limitSpinDeZero.u_fail = deviceSettings.limitSpinDe.u_fail * deviceSettings.limitSpinDe.factor;
            deviceSettings.limitSpinDeZero.u_warning = deviceSettings.limitSpinDe.u_warning * deviceSettings.limitSpinDe.factor;
            deviceSettings.limitSpinDeZero.l_fail = deviceSettings.limitSpinDe.l_fail * deviceSettings.limitSpinDe.factor;
            deviceSettings.limitSpinDeZero.l_warning = deviceSettings.limitSpinDe.l_warning * deviceSettings.limitSpinDe.factor;
            deviceSettings.limitSpinDeZero.value = deviceSettings.limitSpinDe.value;
            deviceSettings.limitSpinDeZero.mode = ESpectroGuideLimitMode.eLim_Relative;

            // And for spex from the spex dE limit.
            deviceSettings.limitSpexDeZero.u_fail = deviceSettings.limitSpexDe.u_fail * deviceSettings.limitSpexDe.factor;
            deviceSettings.limitSpexDeZero.u_warning = deviceSettings.limitSpexDe.u_warning * deviceSettings.limitSpexDe.factor;
            deviceSettings.limitSpexDeZero.l_fail = deviceSettings.limitSpexDe.l_fail * deviceSettings.limitSpexDe.factor;
            deviceSettings.limitSpexDeZero.l_warning = deviceSettings.limitSpexDe.l_warning * deviceSettings.limitSpexDe.factor;
            deviceSettings.limitSpexDeZero.value = deviceSettings.limitSpexDe.value;
            deviceSettings.limitSpexDeZero.mode = ESpectroGuideLimitMode.eLim_Relative;

            // delta Gloss
            if (settings.GlossDeltaLegacy != null)
            {
                // Legacy gloss difference gets the same limits for spin and spex.
                SetGlossLimitsDevice(settings.GlossDeltaLegacy, ref deviceSettings.limitSpindGloss);
                SetGlossLimitsDevice(settings.GlossDeltaLegacy, ref deviceSettings.limitSpexdGloss);
            }

            // Gloss
            if (settings.Gloss != null)
            {
                // The current gloss setting likewise feeds both geometries.
                SetGlossLimitsDevice(settings.Gloss, ref deviceSettings.limitSpinGloss);
                SetGlossLimitsDevice(settings.Gloss, ref deviceSettings.limitSpexGloss);
            }

            // Here D8 is derived from the setting, not from a catalog number.
            var isD8D = !settings.Is45To0Standard.Value;
            // Walks the index limit slots. Each slot's scale setting is found by the id from
            // GetScaleIdForColorIndex and cast to SpectroGuideScaleSettings, which throws
            // InvalidCastException for a setting of another type.
            for (var i = 0; i < deviceSettings.limitsSpinIndices.Length; i++)
            {
                var setting =
                    (SpectroGuideScaleSettings)settings.ScaleSettings.FirstOrDefault((ToleranceScaleSettingsFascade s) =>
                        s.PropertyCollection.Identifier.Id == GetScaleIdForColorIndex(i));
                switch ((TSpectroGuideIndices)i)
                {
                    // Apparent tint strength: the adjust percentage is sent as a signed factor,
                    // positive when Adjust is set and negative otherwise, so 5 % with Adjust off
                    // becomes −5. FixTsSettings reverses this.
                    case TSpectroGuideIndices.AppTs:
                        // An explicit cast of null gives null, so a missing setting leaves both
                        // limits untouched.
                        var aTsSettings = (SpectroGuideScaleAPPTSSettings)setting;
                        if (aTsSettings != null)
                        {
                            var aTsFactor = aTsSettings.Adjust.Value
                                ? aTsSettings.AdjustToPercent.Value
                                : -aTsSettings.AdjustToPercent.Value;
                            SetLimitsDevice(
                                true,
                                isD8D,
                                aTsSettings,
                                ref deviceSettings.limitsSpinIndices[i],
                                overrideFactor: aTsFactor);

                            SetLimitsDevice(
                                false,
                                isD8D,
                                aTsSettings,
                                ref deviceSettings.limitsSpexIndices[i],
                                overrideFactor: aTsFactor);
                        }

                        break;
                    // Tint strength additionally sends the configured wavelength as the limit
                    // value, and FixTsSettings later reads it back as an int.
                    case TSpectroGuideIndices.Ts:
                        var tsSettings = (SpectroGuideScaleTSSettings)setting;
                        if (tsSettings != null)
                        {
                            var tsFactor = tsSettings.Adjust.Value
                                ? tsSettings.AdjustToPercent.Value
                                : -tsSettings.AdjustToPercent.Value;
                            SetLimitsDevice(
                                true,
                                isD8D,
                                tsSettings,
                                ref deviceSettings.limitsSpinIndices[i],
                                overrideFactor: tsFactor,
                                overrideValue: tsSettings.Wavelength.Value);

                            SetLimitsDevice(
                                false,
                                isD8D,
                                tsSettings,
                                ref deviceSettings.limitsSpexIndices[i],
                                overrideFactor: tsFactor,
                                overrideValue: tsSettings.Wavelength.Value);
                        }

                        break;
                    // The maximum tint strength uses the same signed factor and no value override.
                    case TSpectroGuideIndices.TsMax:
                        var tsMaxSettings = (SpectroGuideScaleTSMaxSettings)setting;
                        if (tsMaxSettings != null)
                        {
                            var tsMaxFactor = tsMaxSettings.Adjust.Value
                                ? tsMaxSettings.AdjustToPercent.Value
                                : -tsMaxSettings.AdjustToPercent.Value;
                            SetLimitsDevice(
                                true,
                                isD8D,
                                tsMaxSettings,
                                ref deviceSettings.limitsSpinIndices[i],
                                overrideFactor: tsMaxFactor);

                            SetLimitsDevice(
                                false,
                                isD8D,
                                tsMaxSettings,
                                ref deviceSettings.limitsSpexIndices[i],
                                overrideFactor: tsMaxFactor);
                        }

                        break;
                    // Every other index transfers its tolerance unchanged, for spin and for spex.
                    // For 45/0 standards the spex call returns without writing.
                    default:
                        if (setting != null)
                        {
                            SetLimitsDevice(
                                true,
                                isD8D,
                                setting,
                                ref deviceSettings.limitsSpinIndices[i]);

                            SetLimitsDevice(
                                false,
                                isD8D,
                                setting,
                                ref deviceSettings.limitsSpexIndices[i]);
                        }

                        break;
                }
            }

            // The statistics display choice becomes the three device view columns.
            deviceSettings.viewColumns = ConvertViewColumns(settings.DeviceStatisticsDisplay.Value);
        }

        /// <summary>
        /// Writes a gloss setting's first tolerance into a device limit. First throws when
        /// ToleranceGroups is empty. A null tolerance gives absolute mode with NaN limits, target
        /// and factor.
        /// </summary>
        static void SetGlossLimitsDevice(SpectroGuideGlossScaleSettings glossSetting, ref TSpectroGuideLimit spectroGuideLimit)
        {
            // Sets globale Limittoleranzen

            var tolerance = glossSetting.ToleranceGroups.First().Tolerance;

            // enabled follows whether the gloss setting is active.
            spectroGuideLimit.Enabled = glossSetting.IsActive;
                
            if (glossSetting is SpectroGuideScaleGloss60Settings gloss60Settings)
            {
                // Only the 60° gloss settings carry a pass/fail flag; for other gloss settings the
                // flag stays as it was.
                spectroGuideLimit.passFail = gloss60Settings.PassFail.Value;
            }

            // Both relative modes become device relative, and Absolute and Factor both become
            // device absolute.
            var settingMode = tolerance?.Mode ?? ScaleToleranceMode.Absolute;
            switch (settingMode)
            {
                case ScaleToleranceMode.Relative:
                case ScaleToleranceMode.RelativeInPercent:
                    spectroGuideLimit.mode = ESpectroGuideLimitMode.eLim_Relative;
                    break;
                case ScaleToleranceMode.Absolute:
                case ScaleToleranceMode.Factor:
                    spectroGuideLimit.mode = ESpectroGuideLimitMode.eLim_Absolute;
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            spectroGuideLimit.u_fail = tolerance?.MaxFailed ?? float.NaN;
            spectroGuideLimit.u_warning = tolerance?.MaxWarning ?? float.NaN;
            // Symmetric tolerances send the negated upper limits as the lower ones: MaxWarning 1.2
            // gives l_warning −1.2.
            spectroGuideLimit.l_warning = tolerance?.IsSymmetric == true ? -(tolerance?.MaxWarning ?? float.NaN) : tolerance?.MinWarning ?? float.NaN;
            spectroGuideLimit.l_fail = tolerance?.IsSymmetric == true ? -(tolerance?.MaxFailed ?? float.NaN) : tolerance?.MinFailed ?? float.NaN;

            spectroGuideLimit.value = tolerance?.Target ?? float.NaN;
            spectroGuideLimit.factor = tolerance?.Factor ?? float.NaN;
        }

        /// <summary>
        /// Routes one colour tolerance to the device. A 45/0 standard writes only limitSpin, from
        /// the 45/0 tolerance, and leaves limitSpex untouched. A D8 standard writes spin and spex
        /// from their own tolerances.
        /// </summary>
        static void SetLimitsDevice(
            InheritancePropertyScaleTolerance tolerance45To0,
            InheritancePropertyScaleTolerance toleranceSpin,
            InheritancePropertyScaleTolerance toleranceSpex,
            ref TSpectroGuideLimit limitSpin,
            ref TSpectroGuideLimit limitSpex,
            bool is45To0Std,
            bool enabled,
            bool passFail,
            float? overrideFactor = null,
            float? overrideValue = null)
        {
            if (is45To0Std)
            {
                SetLimitsDevice(tolerance45To0, ref limitSpin, enabled, overrideFactor, overrideValue, passFail);
                return;
            }

            SetLimitsDevice(toleranceSpin, ref limitSpin, enabled, overrideFactor, overrideValue, passFail);
            SetLimitsDevice(toleranceSpex, ref limitSpex, enabled, overrideFactor, overrideValue, passFail);
        }

        /// <summary>
        /// Maps the application statistic choice to the device column option, with Average mapping
        /// to Mean. Any other value throws.
        /// </summary>
        static TSpectroGuideStatOptions ConvertStatisticDisplay(UserTypeValue statistic)
        {
            if (statistic == StatisticEnum.Off)
            {
                return TSpectroGuideStatOptions.Off;
            }

            if (statistic == StatisticEnum.Min)
            {
                return TSpectroGuideStatOptions.Min;
            }

            if (statistic == StatisticEnum.Max)
            {
                return TSpectroGuideStatOptions.Max;
            }

            if (statistic == StatisticEnum.StdDev)
            {
                return TSpectroGuideStatOptions.Stdev;
            }

            if (statistic == StatisticEnum.Range)
            {
                return TSpectroGuideStatOptions.Range;
            }

            if (statistic == StatisticEnum.Value)
            {
                return TSpectroGuideStatOptions.Value;
            }

            if (statistic == StatisticEnum.Average)
            {
                return TSpectroGuideStatOptions.Mean;
            }

            throw new ArgumentOutOfRangeException(nameof(statistic));
        }

        /// <summary>
        /// Reduces an illuminant/observer value to the device illumination, ignoring the observer,
        /// so D65_2 and D65_10 both give D65. Off and null give Off, and any value not listed
        /// throws.
        /// </summary>
        static TSpectroGuideIllumination ConvertToIllumination(UserTypeValue illObsValue)
        {
            if (illObsValue == IllObsEnum.Off || illObsValue == null)
            {
                return TSpectroGuideIllumination.Off;
            }

            if (illObsValue == IllObsEnum.A_2 || illObsValue == IllObsEnum.A_10)
            {
                return TSpectroGuideIllumination.A;
            }

            if (illObsValue == IllObsEnum.C_2 || illObsValue == IllObsEnum.C_10)
            {
                return TSpectroGuideIllumination.C;
            }

            if (illObsValue == IllObsEnum.D50_2 || illObsValue == IllObsEnum.D50_10)
            {
                return TSpectroGuideIllumination.D50;
            }

            if (illObsValue == IllObsEnum.D55_2 || illObsValue == IllObsEnum.D55_10)
            {
                return TSpectroGuideIllumination.D55;
            }

            if (illObsValue == IllObsEnum.D65_2 || illObsValue == IllObsEnum.D65_10)
            {
                return TSpectroGuideIllumination.D65;
            }

            if (illObsValue == IllObsEnum.D75_2 || illObsValue == IllObsEnum.D75_10)
            {
                return TSpectroGuideIllumination.D75;
            }

            if (illObsValue == IllObsEnum.F2_2 || illObsValue == IllObsEnum.F2_10)
            {
                return TSpectroGuideIllumination.F2;
            }

            if (illObsValue == IllObsEnum.F6_2 || illObsValue == IllObsEnum.F6_10)
            {
                return TSpectroGuideIllumination.F6;
            }

            if (illObsValue == IllObsEnum.F7_2 || illObsValue == IllObsEnum.F7_10)
            {
                return TSpectroGuideIllumination.F7;
            }

            if (illObsValue == IllObsEnum.F8_2 || illObsValue == IllObsEnum.F8_10)
            {
                return TSpectroGuideIllumination.F8;
            }

            if (illObsValue == IllObsEnum.F10_2 || illObsValue == IllObsEnum.F10_10)
            {
                return TSpectroGuideIllumination.F10;
            }

            if (illObsValue == IllObsEnum.F11_2 || illObsValue == IllObsEnum.F11_10)
            {
                return TSpectroGuideIllumination.F11;
            }

            if (illObsValue == IllObsEnum.U30_2 || illObsValue == IllObsEnum.U30_10)
            {
                return TSpectroGuideIllumination.U30;
            }

            if (illObsValue == IllObsEnum.UserDefined1_2 || illObsValue == IllObsEnum.UserDefined1_10)
            {
                return TSpectroGuideIllumination.UserDefined1;
            }

            if (illObsValue == IllObsEnum.UserDefined2_2 || illObsValue == IllObsEnum.UserDefined2_10)
            {
                return TSpectroGuideIllumination.UserDefined2;
            }

            if (illObsValue == IllObsEnum.UserDefined3_2 || illObsValue == IllObsEnum.UserDefined3_10)
            {
                return TSpectroGuideIllumination.UserDefined3;
            }

            throw new ArgumentOutOfRangeException(nameof(illObsValue));
        }

        /// <summary>
        /// Returns the observer part of an illuminant/observer value. Off and any value not listed
        /// throw, so a standard whose first illuminant is Off cannot be converted.
        /// </summary>
        static TSpectroGuideObserver ConvertToObserver(UserTypeValue illObsValue)
        {
            if (illObsValue == IllObsEnum.A_2 ||
                illObsValue == IllObsEnum.C_2 ||
                illObsValue == IllObsEnum.D50_2 ||
                illObsValue == IllObsEnum.D55_2 ||
                illObsValue == IllObsEnum.D65_2 ||
                illObsValue == IllObsEnum.D75_2 ||
                illObsValue == IllObsEnum.F10_2 ||
                illObsValue == IllObsEnum.F11_2 ||
                illObsValue == IllObsEnum.F12_2 ||
                illObsValue == IllObsEnum.F2_2 ||
                illObsValue == IllObsEnum.F6_2 ||
                illObsValue == IllObsEnum.F7_2 ||
                illObsValue == IllObsEnum.F8_2 ||
                illObsValue == IllObsEnum.U30_2 ||
                illObsValue == IllObsEnum.UserDefined1_2 ||
                illObsValue == IllObsEnum.UserDefined2_2 ||
                illObsValue == IllObsEnum.UserDefined3_2)
            {
                return TSpectroGuideObserver.Observer2;
            }

            if (illObsValue == IllObsEnum.A_10 ||
                illObsValue == IllObsEnum.C_10 ||
                illObsValue == IllObsEnum.D50_10 ||
                illObsValue == IllObsEnum.D55_10 ||
                illObsValue == IllObsEnum.D65_10 ||
                illObsValue == IllObsEnum.D75_10 ||
                illObsValue == IllObsEnum.F10_10 ||
                illObsValue == IllObsEnum.F11_10 ||
                illObsValue == IllObsEnum.F12_10 ||
                illObsValue == IllObsEnum.F2_10 ||
                illObsValue == IllObsEnum.F6_10 ||
                illObsValue == IllObsEnum.F7_10 ||
                illObsValue == IllObsEnum.F8_10 ||
                illObsValue == IllObsEnum.U30_10 ||
                illObsValue == IllObsEnum.UserDefined1_10 ||
                illObsValue == IllObsEnum.UserDefined2_10 ||
                illObsValue == IllObsEnum.UserDefined3_10)
            {
                return TSpectroGuideObserver.Observer10;
            }

            throw new ArgumentOutOfRangeException(nameof(illObsValue));
        }

        /// <summary>
        /// Reverse of AddSettingsToDevice: it fills the application settings from the device
        /// settings of a standard read back from the device. Geometry, colour equation,
        /// illuminants, gloss, statistics, fluorescence, sigma, index display and limits are
        /// restored. Unknown device enum values throw.
        /// </summary>
        static void AddSettings(TSpectroGuideStandardSettings deviceSettings, SpectroGuideSettings settings, int catalogNumber)
        {
            // D8 is taken from the catalog number for the sigma and limit routing, while tolerance
            // enabling uses Is45To0Standard, which ToStandard set from the same check.
            var isD8D = DeviceGroup.Spectro2GuideD8.CatalogNumbers.Contains(catalogNumber);

            // Every geometry the device can report maps to one selection; anything else throws.
            switch (deviceSettings.SpinSpexGeometry)
            {
                case TSpectroGuideGeometry.Spin:
                    settings.SpinSpexSelection.Value = SpinSpexEnum.Spin;
                    break;
                case TSpectroGuideGeometry.Spex:
                    settings.SpinSpexSelection.Value = SpinSpexEnum.Spex;
                    break;
                case TSpectroGuideGeometry.SpinSpex:
                    settings.SpinSpexSelection.Value = SpinSpexEnum.SpinSpex;
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            // The same colour equation table as AddSettingsToDevice, run in reverse.
            settings.ToleranceMethode.Value = ConvertToleranceMethod(deviceSettings.ColorEquation);

            // For 45/0 only the 45/0 tolerances are enabled. For D8 the spin and spex tolerances
            // are enabled by the geometry selection.
            if (settings.Is45To0Standard.Value)
            {
                settings.ToleranceSettings.D8Spex.IsEnabled = false;
                settings.ToleranceSettings.D8Spin.IsEnabled = false;
                settings.ToleranceSettings.Dir45To0.IsEnabled = true;
            }
            else
            {
                // Spin is enabled for Spin or SpinSpex, and spex (next statement) for Spex or
                // SpinSpex.
                settings.ToleranceSettings.D8Spin.IsEnabled =
                    settings.SpinSpexSelection.Value == SpinSpexEnum.SpinSpex ||
                    settings.SpinSpexSelection.Value == SpinSpexEnum.Spin;

                settings.ToleranceSettings.D8Spex.IsEnabled =
                    settings.SpinSpexSelection.Value == SpinSpexEnum.SpinSpex ||
                    settings.SpinSpexSelection.Value == SpinSpexEnum.Spex;

                settings.ToleranceSettings.Dir45To0.IsEnabled = false;
            }

            // The single device observer is combined with each of the three illuminations.
            settings.IllObs1.Value = ConvertIllObs(deviceSettings.Observer, deviceSettings.illumination[0]);
            settings.IllObs2.Value = ConvertIllObs(deviceSettings.Observer, deviceSettings.illumination[1]);
            settings.IllObs3.Value = ConvertIllObs(deviceSettings.Observer, deviceSettings.illumination[2]);

            // Hidden leaves the gloss setting as it is; every other display activates it and sets
            // both show flags.
            switch (deviceSettings.Gloss)
            {
                case ESpectroGuideGlossDisplay.Hidden:
                    break;
                case ESpectroGuideGlossDisplay.Difference:
                    settings.Gloss.Activate();
                    settings.Gloss.ShowDelta.Value = true;
                    settings.Gloss.ShowAbsolute.Value = false;
                    break;
                case ESpectroGuideGlossDisplay.Absolute:
                    settings.Gloss.Activate();
                    settings.Gloss.ShowDelta.Value = false;
                    settings.Gloss.ShowAbsolute.Value = true;
                    break;
                case ESpectroGuideGlossDisplay.AbsoluteDifference:
                    settings.Gloss.Activate();
                    settings.Gloss.ShowDelta.Value = true;
                    settings.Gloss.ShowAbsolute.Value = true;
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            // The display and pass/fail flags are copied one to one.
            settings.ViewWeighted.Value = deviceSettings.ViewWeighted;
            settings.StatisticDisplay1.Value = ConvertStatisticDisplay(deviceSettings.statColumns[0]);
            settings.StatisticDisplay2.Value = ConvertStatisticDisplay(deviceSettings.statColumns[1]);
            settings.StatisticDisplay3.Value = ConvertStatisticDisplay(deviceSettings.statColumns[2]);
            settings.IllObs1PassFail.Value = deviceSettings.illuminationPassFail[0];
            settings.IllObs2PassFail.Value = deviceSettings.illuminationPassFail[1];
            settings.IllObs3PassFail.Value = deviceSettings.illuminationPassFail[2];
            settings.IsOvermeasureAllowed.Value = deviceSettings.isOverMeasureAllowed;

            // Each of the four flags is restored only when the setting exists.
            if (settings.ToleranceSettings.Lab != null)
            {
                settings.ToleranceSettings.Lab.Value = deviceSettings.elmeRotem[0];
            }

            if (settings.ToleranceSettings.Lch != null)
            {
                settings.ToleranceSettings.Lch.Value = deviceSettings.elmeRotem[1];
            }

            if (settings.ToleranceSettings.XYZ != null)
            {
                settings.ToleranceSettings.XYZ.Value = deviceSettings.elmeRotem[2];
            }

            if (settings.ToleranceSettings.xyY != null)
            {
                settings.ToleranceSettings.xyY.Value = deviceSettings.elmeRotem[3];
            }

            // A count of 0 from the device is raised to 1.
            settings.CountMeasure.Value = Math.Max(1, deviceSettings.nSample);
            settings.CountMeasureStandard.Value = Math.Max(1, deviceSettings.nStandard);
            // The standard error goes back into the first angle child, if there is one.
            var stdError = settings.ToleranceSettings.AngleChildren.FirstOrDefault()?.StdError;
            if (stdError != null)
            {
                stdError.Value = deviceSettings.stdErr;
            }
            settings.SMC.Value = deviceSettings.bSMC;
            settings.FluoroLimitPassFail.Value = deviceSettings.limitSpinFluorescence.Enabled;
            // The factor is turned back into a percentage, so 0.5 becomes 50.
            settings.FluoroLimit.Value = deviceSettings.limitSpinFluorescence.factor * 100;
            settings.FluoroLimitControl.Value = deviceSettings.isdFl;
            settings.DeWithoutFluoroLimitPassFail.Value = deviceSettings.limitSpinDeZero.Enabled;
            settings.DeWithoutFluoroLimit.Value = deviceSettings.limitSpinDeZero.factor * 100;
            settings.DeWithoutFluoroLimitEnabled.Value = deviceSettings.isdEZero;


            // isLab true restores SigmaLab, false restores SigmaLCH; D8 has two flags and 45/0
            // one.
            if (isD8D)
            {
                settings.ToleranceSettings.SFactorsSettings.ColorSettings.D8Spin.Sigma.Value =
                    deviceSettings.isLab[0] ? NumberRange.SigmaLab : NumberRange.SigmaLCH;
                settings.ToleranceSettings.SFactorsSettings.ColorSettings.D8Spex.Sigma.Value =
                    deviceSettings.isLab[1] ? NumberRange.SigmaLab : NumberRange.SigmaLCH;
            }
            else
            {
                settings.ToleranceSettings.SFactorsSettings.ColorSettings.Dir45To0.Sigma.Value =
                    deviceSettings.isLab[0] ? NumberRange.SigmaLab : NumberRange.SigmaLCH;
            }

            // Only visible device indices update settings; hidden ones leave their scale settings
            // untouched. The lookup searches AvailableScaleSettings, not only the active
            // ScaleSettings.
            for (var i = 0; i < deviceSettings.indices.Length; i++)
            {
                if (deviceSettings.indices[i] != ESpectroGuideResultDisplay.Hidden)
                {
                    var setting =
                        settings.AvailableScaleSettings.OfType<SpectroGuideScaleSettings>()
                            .FirstOrDefault((SpectroGuideScaleSettings s) => s.PropertyCollection.Identifier.Id == GetScaleIdForColorIndex(i));

                    // Spin data is visible for D8 unless spex only, spex data for D8 unless spin
                    // only, and 45/0 data only for 45/0 standards.
                    var isSpinAndDataVisible =
                        !settings.Is45To0Standard.Value && (settings.SpinSpexSelection.Value != SpinSpexEnum.Spex);
                    var isSpexAndDataVisible =
                        !settings.Is45To0Standard.Value && (settings.SpinSpexSelection.Value != SpinSpexEnum.Spin);
                    var is45To0AndDataVisible = settings.Is45To0Standard.Value;

                    // Die sichtbarkeit immer updaten,
                    // zugalange update nur bei geänderter daten
                    setting?.Activate(isSpinAndDataVisible, isSpexAndDataVisible, is45To0AndDataVisible);
                    // The show flags mirror the device display, the reverse of the mapping in
                    // AddSettingsToDevice.
                    switch (deviceSettings.indices[i])
                    {
                        case ESpectroGuideResultDisplay.Hidden:

                            break;
                        case ESpectroGuideResultDisplay.AbsoluteDifference:
                            setting.ShowAbsolute.Value = true;
                            setting.ShowDelta.Value = true;
                            break;
                        case ESpectroGuideResultDisplay.Absolute:
                            setting.ShowAbsolute.Value = true;
                            setting.ShowDelta.Value = false;
                            break;
                        case ESpectroGuideResultDisplay.Difference:
                            setting.ShowAbsolute.Value = false;
                            setting.ShowDelta.Value = true;
                            break;
                        default:
                            throw new ArgumentOutOfRangeException();
                    }
                }
            }

            // Limits

            // Color L/X
            var setting45To0 = settings.ToleranceSettings.Dir45To0.DeltaL;
            // Each colour limit is read back into the tolerance chosen by isD8D: spin and spex for
            // D8, 45/0 from the spin limit otherwise.
            var settingSpin = settings.ToleranceSettings.D8Spin.DeltaL;
            var settingSpex = settings.ToleranceSettings.D8Spex.DeltaL;
            // The device limits are passed by value and only read.
            SetLimits(
                setting45To0,
                settingSpin,
                settingSpex,
                deviceSettings.limitSpinLOrX,
                deviceSettings.limitSpexLOrX,
                isD8D);

            // Color a/Y
            setting45To0 = settings.ToleranceSettings.Dir45To0.DeltaA;
            // a/Y comes back from the aOrY limits.
            settingSpin = settings.ToleranceSettings.D8Spin.DeltaA;
            settingSpex = settings.ToleranceSettings.D8Spex.DeltaA;
            SetLimits(
                setting45To0,
                settingSpin,
                settingSpex,
                deviceSettings.limitSpinaOrY,
                deviceSettings.limitSpexaOrY,
                isD8D);

            // Color b/Z
            setting45To0 = settings.ToleranceSettings.Dir45To0.DeltaB;
            // b/Z comes back from the bOrZ limits.
            settingSpin = settings.ToleranceSettings.D8Spin.DeltaB;
            settingSpex = settings.ToleranceSettings.D8Spex.DeltaB;
            SetLimits(
                setting45To0,
                settingSpin,
                settingSpex,
                deviceSettings.limitSpinbOrZ,
                deviceSettings.limitSpexbOrZ,
                isD8D);

            // Color C/x
            setting45To0 = settings.ToleranceSettings.Dir45To0.DeltaC;
            // C/x comes back from the COrx limits.
            settingSpin = settings.ToleranceSettings.D8Spin.DeltaC;
            settingSpex = settings.ToleranceSettings.D8Spex.DeltaC;
            SetLimits(
                setting45To0,
                settingSpin,
                settingSpex,
                deviceSettings.limitSpinCOrx,
                deviceSettings.limitSpexCOrx,
                isD8D);

            // Color h/z
            setting45To0 = settings.ToleranceSettings.Dir45To0.DeltaH;
            // h/z comes back from the HOrz limits.
            settingSpin = settings.ToleranceSettings.D8Spin.DeltaH;
            settingSpex = settings.ToleranceSettings.D8Spex.DeltaH;
            SetLimits(
                setting45To0,
                settingSpin,
                settingSpex,
                deviceSettings.limitSpinHOrz,
                deviceSettings.limitSpexHOrz,
                isD8D);

            // deltaE
            setting45To0 = settings.ToleranceSettings.Dir45To0.DeltaE;
            // dE comes back from the dE limits.
            settingSpin = settings.ToleranceSettings.D8Spin.DeltaE;
            settingSpex = settings.ToleranceSettings.D8Spex.DeltaE;
            SetLimits(
                setting45To0,
                settingSpin,
                settingSpex,
                deviceSettings.limitSpinDe,
                deviceSettings.limitSpexDe,
                isD8D);

            // The shared colour pass/fail flag is recovered from the spin L/X limit, since
            // AddSettingsToDevice gave all colour limits the same flag.
            if (settings.ToleranceSettings is SpectroGuideDeltaEXyzSettings xyz)
            {
                xyz.PassFaildxyXYZ.Value = deviceSettings.limitSpinLOrX.passFail;
            }
            else if (settings.ToleranceSettings.PassFaildLabCh != null)
            {
                settings.ToleranceSettings.PassFaildLabCh.Value = deviceSettings.limitSpinLOrX.passFail;
            }

            if (settings.ToleranceSettings.PassFaildE != null)
            {
                // The dE pass/fail flag comes from the spin dE limit.
                settings.ToleranceSettings.PassFaildE.Value = deviceSettings.limitSpinDe.passFail;
            }

            // delta Gloss
            if (deviceSettings.limitSpindGloss.Enabled)
            {
                // The legacy gloss difference is activated only when the device limit is enabled,
                // and its limits go into the first tolerance group.
                settings.GlossDeltaLegacy.Activate();
                SetLimits(
                    deviceSettings.limitSpindGloss,
                    ((SpectroGuideGlossScaleSettings) settings.GlossDeltaLegacy).ToleranceGroups?.FirstOrDefault()?.Tolerance);
            }

            // Gloss limits are restored only when gloss is active, which the display switch above
            // sets for any display other than Hidden.
            if (settings.Gloss.IsActive)
            {
                settings.Gloss.PassFail.Value = deviceSettings.limitSpinGloss.passFail;
                SetLimits(
                    deviceSettings.limitSpinGloss,
                    ((SpectroGuideGlossScaleSettings) settings.Gloss).ToleranceGroups?.FirstOrDefault()?.Tolerance);
            }

            // Index limits are read back per slot, using the same id mapping and cast as in
            // AddSettingsToDevice.
            for (var i = 0; i < deviceSettings.limitsSpinIndices.Length; i++)
            {
                var setting =
                    (SpectroGuideScaleSettings)settings.ScaleSettings.FirstOrDefault((ToleranceScaleSettingsFascade s) =>
                        s.PropertyCollection.Identifier.Id == GetScaleIdForColorIndex(i));

                switch ((TSpectroGuideIndices)i)
                {
                    // For tint strength scales, isTsLimit keeps target and factor out of the
                    // tolerance. FixTsSettings instead moves the spin limit's factor and value
                    // into the adjust and wavelength settings.
                    case TSpectroGuideIndices.TsMax:
                        var tsSettings = (SpectroGuideTintingStrengthScaleSettings)setting;
                        if (tsSettings != null)
                        {
                            SetLimits(
                                spin: true,
                                isD8Device: isD8D,
                                tsSettings,
                                deviceSettings.limitsSpinIndices[i],
                                isTsLimit: true);
                            FixTsSettings(deviceSettings.limitsSpinIndices[i], tsSettings);

                            SetLimits(
                                spin: false,
                                isD8Device: isD8D,
                                tsSettings,
                                deviceSettings.limitsSpexIndices[i],
                                isTsLimit: true);
                        }

                        break;
                    // Tint strength uses the same handling; its value also restores the
                    // wavelength.
                    case TSpectroGuideIndices.Ts:
                        var dTsSettings = (SpectroGuideTintingStrengthScaleSettings)setting;
                        if (dTsSettings != null)
                        {
                            SetLimits(
                                spin: true,
                                isD8Device: isD8D,
                                dTsSettings,
                                deviceSettings.limitsSpinIndices[i],
                                isTsLimit: true);
                            FixTsSettings(deviceSettings.limitsSpinIndices[i], dTsSettings);

                            SetLimits(
                                spin: false,
                                isD8Device: isD8D,
                                dTsSettings,
                                deviceSettings.limitsSpexIndices[i],
                                isTsLimit: true);
                        }

                        break;
                    // Apparent tint strength uses the same handling.
                    case TSpectroGuideIndices.AppTs:
                        var aTsSettings = (SpectroGuideTintingStrengthScaleSettings)setting;
                        if (aTsSettings != null)
                        {
                            SetLimits(
                                spin: true,
                                isD8Device: isD8D,
                                aTsSettings,
                                deviceSettings.limitsSpinIndices[i],
                                isTsLimit: true);
                            FixTsSettings(deviceSettings.limitsSpinIndices[i], aTsSettings);

                            SetLimits(
                                spin: false,
                                isD8Device: isD8D,
                                aTsSettings,
                                deviceSettings.limitsSpexIndices[i],
                                isTsLimit: true);
                        }

                        break;
                    // Other indices restore their full tolerance, including target and factor.
                    default:
                        if (setting != null)
                        {
                            SetLimits(
                                spin: true,
                                isD8Device: isD8D,
                                setting,
                                deviceSettings.limitsSpinIndices[i]);

                            SetLimits(
                                spin: false,
                                isD8Device: isD8D,
                                setting,
                                deviceSettings.limitsSpexIndices[i]);
                        }

                        break;
                }
            }

            // The three view columns are turned back into one display choice.
            settings.DeviceStatisticsDisplay.Value = ConvertViewColumns(deviceSettings.viewColumns);
        }

        /// <summary>
        /// Reduces the device view columns to one display choice; only which entries are present
        /// matters, not their order. For example, StandardAbsolute with SampleDifference gives
        /// StandardAndDelta, all three give StandardAndSampleAbsoluteAndDelta, and SampleAbsolute
        /// alone gives Delta.
        /// </summary>
        static UserTypeValue ConvertViewColumns(ESpectroGuideViewColumns[] columns)
        {
            var hasStandard = columns.Any((ESpectroGuideViewColumns c) => c == ESpectroGuideViewColumns.StandardAbsolute);
            var hasSampleAbs = columns.Any((ESpectroGuideViewColumns c) => c == ESpectroGuideViewColumns.SampleAbsolute);
            var hasSampleDiff = columns.Any((ESpectroGuideViewColumns c) => c == ESpectroGuideViewColumns.SampleDifference);

            if (hasStandard)
            {
                if (hasSampleDiff)
                {
                    return hasSampleAbs
                        ? DeviceStatisticDisplayEnum.StandardAndSampleAbsoluteAndDelta
                        : DeviceStatisticDisplayEnum.StandardAndDelta;
                }

                // With a standard column but no difference column, the result is
                // StandardAndSampleAbsolute if a sample absolute column exists and
                // StandardAndDelta otherwise.
                return hasSampleAbs
                    ? DeviceStatisticDisplayEnum.StandardAndSampleAbsolute
                    : DeviceStatisticDisplayEnum.StandardAndDelta;
            }


            // Without a standard column, both sample columns give SampleAbsoluteAndDelta, and any
            // other mix gives Delta.
            return hasSampleAbs && hasSampleDiff
                ? DeviceStatisticDisplayEnum.SampleAbsoluteAndDelta
                : DeviceStatisticDisplayEnum.Delta;
        }

        /// <summary>
        /// Expands a display choice into three device columns, with unused positions set to None.
        /// An unknown choice gives three None columns. StandardAndDelta gives StandardAbsolute,
        /// SampleDifference, None, which converts back to StandardAndDelta.
        /// </summary>
        static ESpectroGuideViewColumns[] ConvertViewColumns(UserTypeValue value)
        {
            var standardOrAbs = ESpectroGuideViewColumns.None;
            var absOrDiff = ESpectroGuideViewColumns.None;
            var diff = ESpectroGuideViewColumns.None;

            if (value == DeviceStatisticDisplayEnum.Delta)
            {
                standardOrAbs = ESpectroGuideViewColumns.SampleDifference;
            }
            else if (value == DeviceStatisticDisplayEnum.SampleAbsoluteAndDelta)
            {
                standardOrAbs = ESpectroGuideViewColumns.SampleAbsolute;
                absOrDiff = ESpectroGuideViewColumns.SampleDifference;
            }
            else if (value == DeviceStatisticDisplayEnum.StandardAndDelta)
            {
                standardOrAbs = ESpectroGuideViewColumns.StandardAbsolute;
                absOrDiff = ESpectroGuideViewColumns.SampleDifference;
            }
            else if (value == DeviceStatisticDisplayEnum.StandardAndSampleAbsolute)
            {
                standardOrAbs = ESpectroGuideViewColumns.StandardAbsolute;
                absOrDiff = ESpectroGuideViewColumns.SampleAbsolute;
            }
            else if (value == DeviceStatisticDisplayEnum.StandardAndSampleAbsoluteAndDelta)
            {
                standardOrAbs = ESpectroGuideViewColumns.StandardAbsolute;
                absOrDiff = ESpectroGuideViewColumns.SampleAbsolute;
                diff = ESpectroGuideViewColumns.SampleDifference;
            }

            return new[]{standardOrAbs, absOrDiff, diff};
        }

        /// <summary>
        /// Restores the tint strength adjust settings from a device limit. A factor of −5 gives
        /// AdjustToPercent 5 with Adjust false, and a factor of 0 also gives Adjust false. NaN
        /// factors and values leave the settings as they are.
        /// </summary>
        static void FixTsSettings(TSpectroGuideLimit tol, SpectroGuideTintingStrengthScaleSettings tsSettings)
        {
            if (!float.IsNaN(tol.factor))
            {
                tsSettings.AdjustToPercent.Value = Math.Abs(tol.factor);
                tsSettings.Adjust.Value = tol.factor > 0;
            }

            // Only the tint strength settings carry a wavelength; the cast to int drops the
            // fraction, so 550.7 becomes 550.
            if (tsSettings is SpectroGuideScaleTSSettings && !float.IsNaN(tol.value))
            {
                ((SpectroGuideScaleTSSettings) tsSettings).Wavelength.Value = (int) tol.value;
            }
        }

        /// <summary>
        /// Reads one colour limit pair back into the tolerances. D8 fills spin and spex from their
        /// own limits; 45/0 fills only the 45/0 tolerance, from the spin limit.
        /// </summary>
        static void SetLimits(
            InheritancePropertyScaleTolerance tolerance45To0,
            InheritancePropertyScaleTolerance toleranceSpin,
            InheritancePropertyScaleTolerance toleranceSpex,
            TSpectroGuideLimit limitSpin,
            TSpectroGuideLimit limitSpex,
            bool isD8Device)
        {
            if (isD8Device)
            {
                SetLimits(limitSpin, toleranceSpin);
                SetLimits(limitSpex, toleranceSpex);
            }
            else
            {
                SetLimits(limitSpin, tolerance45To0);
            }
        }

        /// <summary>
        /// Reverse of the colour equation mapping in AddSettingsToDevice; any other equation
        /// throws.
        /// </summary>
        static UserTypeValue ConvertToleranceMethod(TSpectroGuideColorEquation colorEquation)
        {
            switch (colorEquation)
            {
                case TSpectroGuideColorEquation.dE:
                    return SpectroGuideToleranceMethodeEnum.dEStar;
                case TSpectroGuideColorEquation.dE94:
                    return SpectroGuideToleranceMethodeEnum.dEStar94;
                case TSpectroGuideColorEquation.dE99:
                    return SpectroGuideToleranceMethodeEnum.dE99;
                case TSpectroGuideColorEquation.dE99o:
                    return SpectroGuideToleranceMethodeEnum.dE99o;
                case TSpectroGuideColorEquation.dE00:
                    return SpectroGuideToleranceMethodeEnum.dE2000;
                case TSpectroGuideColorEquation.dEcmc:
                    return SpectroGuideToleranceMethodeEnum.dEcmc;
                case TSpectroGuideColorEquation.dEh:
                    return SpectroGuideToleranceMethodeEnum.dEh;
                case TSpectroGuideColorEquation.None:
                    return SpectroGuideToleranceMethodeEnum.Xyz;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Reads one index limit into the matching tolerance of the first tolerance group and sets
        /// the setting's pass/fail flag. It returns null without changes when a 45/0 standard asks
        /// for spex. First throws when the setting has no tolerance group.
        /// </summary>
        static InheritancePropertyScaleTolerance SetLimits(bool spin, bool isD8Device, SpectroGuideScaleSettings setting,
            TSpectroGuideLimit spectroGuideLimit, bool isTsLimit = false)
        {
            if (!isD8Device && !spin)
            {
                return null;
            }

            var tolerance = isD8Device
                ? (spin ? setting.ToleranceGroups.First().D8Spin : setting.ToleranceGroups.First().D8Spex)
                : setting.ToleranceGroups.First().Dir45To0;
            setting.PassFail.Value = spectroGuideLimit.passFail;
            SetLimits(spectroGuideLimit, tolerance, isTsLimit);
            return tolerance;
        }

        /// <summary>
        /// Sends one index setting's tolerance to the device, with enabled taken from IsActive and
        /// pass/fail from the setting. A 45/0 standard's spex request writes nothing.
        /// </summary>
        static void SetLimitsDevice(bool spin, bool isD8Device, SpectroGuideScaleSettings setting,
            ref TSpectroGuideLimit spectroGuideLimit, float? overrideFactor = null, float? overrideValue = null)
        {
            if (!isD8Device && !spin)
            {
                return;
            }

            var tolerance = !isD8Device ? setting.ToleranceGroups.First().Dir45To0 :
                spin ? setting.ToleranceGroups.First().D8Spin : setting.ToleranceGroups.First().D8Spex;

            SetLimitsDevice(tolerance, ref spectroGuideLimit, setting.IsActive, overrideFactor, overrideValue, setting.PassFail.Value);
        }

        /// <summary>
        /// Copies a device limit into a tolerance. The upper limits are always written. A symmetric
        /// tolerance is switched to asymmetric when a lower limit is not the negated upper one:
        /// u_fail 2 with l_fail −2 stays symmetric, while l_fail −1.5 gives 0.5 &gt; ε and
        /// switches. Because a NaN comparison is false, NaN limits keep a tolerance symmetric.
        /// </summary>
        static void SetLimits(TSpectroGuideLimit deviceLimit, InheritancePropertyScaleTolerance tolerance, bool isTsSetting = false)
        {
            if (tolerance == null)
            {
                return;
            }

            tolerance.MaxFailed = deviceLimit.u_fail;
            tolerance.MaxWarning = deviceLimit.u_warning;

            if (tolerance.IsSymmetric == true && 
                (Math.Abs(deviceLimit.u_fail + deviceLimit.l_fail) > float.Epsilon ||
                Math.Abs(deviceLimit.u_warning + deviceLimit.l_warning) > float.Epsilon))
            {
                tolerance.IsSymmetric = false;
            }

            // Symmetric tolerances and Factor mode keep their lower limits untouched, so only
            // asymmetric, non-factor tolerances get MinWarning and MinFailed.
            if (tolerance.IsSymmetric != true && tolerance.Mode != ScaleToleranceMode.Factor)
            {
                tolerance.MinWarning = deviceLimit.l_warning;
            }

            if (tolerance.IsSymmetric != true && tolerance.Mode != ScaleToleranceMode.Factor)
            {
                tolerance.MinFailed = deviceLimit.l_fail;
            }

            // Tint strength limits carry the adjust factor and wavelength instead of a target and
            // factor, so these two fields are skipped for them.
            if (!isTsSetting)
            {
                tolerance.Target = deviceLimit.value;
            }

            // A NaN factor from the device leaves the tolerance's factor unchanged.
            if (!isTsSetting && !float.IsNaN(deviceLimit.factor))
            {
                tolerance.Factor = deviceLimit.factor;
            }
        }

        /// <summary>
        /// The single place that fills a device limit from a tolerance. A null tolerance gives
        /// absolute mode with NaN limits. Symmetric tolerances mirror their upper limits to the
        /// lower ones, and the override arguments replace the target and factor when given.
        /// </summary>
        static void SetLimitsDevice(InheritancePropertyScaleTolerance tolerance, ref TSpectroGuideLimit spectroGuideLimit,
            bool enabled, float? overrideFactor, float? overrideValue, bool passFail)
        {
            spectroGuideLimit.Enabled = enabled;
            spectroGuideLimit.passFail = passFail;

            // Both relative modes map to device relative, and Factor and Absolute map to device
            // absolute; any other mode throws.
            var settingMode = tolerance?.Mode ?? ScaleToleranceMode.Absolute;
            switch (settingMode)
            {
                case ScaleToleranceMode.RelativeInPercent:
                case ScaleToleranceMode.Relative:
                    spectroGuideLimit.mode = ESpectroGuideLimitMode.eLim_Relative;
                    break;
                case ScaleToleranceMode.Factor:
                case ScaleToleranceMode.Absolute:
                    spectroGuideLimit.mode = ESpectroGuideLimitMode.eLim_Absolute;
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            spectroGuideLimit.u_fail = tolerance?.MaxFailed ?? float.NaN;
            spectroGuideLimit.u_warning = tolerance?.MaxWarning ?? float.NaN;
            // For a symmetric tolerance, MaxWarning 1.2 becomes l_warning −1.2, and the fail limit
            // follows on the next line.
            spectroGuideLimit.l_warning = tolerance?.IsSymmetric == true ? -(tolerance?.MaxWarning ?? float.NaN) : tolerance?.MinWarning ?? float.NaN;
            spectroGuideLimit.l_fail = tolerance?.IsSymmetric == true ? -(tolerance?.MaxFailed ?? float.NaN) : tolerance?.MinFailed ?? float.NaN;

            // An override wins over the tolerance, so tint strength sends the wavelength as value
            // and the signed adjust percentage as factor.
            spectroGuideLimit.value = overrideValue ?? (tolerance?.Target ?? float.NaN);
            spectroGuideLimit.factor = overrideFactor ?? (tolerance?.Factor ?? float.NaN);
        }

        /// <summary>
        /// Maps a device index slot to the application scale id used to find its settings. Unmapped
        /// slots return -1, which matches no scale setting, so their lookups give null.
        /// </summary>
        static int GetScaleIdForColorIndex(int i)
        {
            switch ((TSpectroGuideIndices)i)
            {
                case TSpectroGuideIndices.WI_E313_73:
                    return NumberRange.Id_SpectroGuideScaleWIE313_73.Id;

                case TSpectroGuideIndices.WI_CIE_E313:
                    return NumberRange.Id_SpectroGuideScaleWICIE_E313.Id;

                case TSpectroGuideIndices.WI_Berger:
                    return NumberRange.Id_SpectroGuideScaleWIBerger.Id;

                case TSpectroGuideIndices.YI_E313_73:
                    return NumberRange.Id_SpectroGuideScaleYIE313_73.Id;

                case TSpectroGuideIndices.YI_CIE_E313:
                    return NumberRange.Id_SpectroGuideScaleYICIEE313.Id;

                case TSpectroGuideIndices.YI_D1925:
                    return NumberRange.Id_SpectroGuideScaleYID1925.Id;

                case TSpectroGuideIndices.GS:
                    return NumberRange.Id_SpectroGuideScaleGS.Id;

                case TSpectroGuideIndices.SSR:
                    return NumberRange.Id_SpectroGuideScaleSSR.Id;

                case TSpectroGuideIndices.Jetness_My:
                    return NumberRange.Id_SpectroGuideScaleMy.Id;

                case TSpectroGuideIndices.Jetness_Mc:
                    return NumberRange.Id_SpectroGuideScaleMc.Id;

                case TSpectroGuideIndices.Jetness_dM:
                    return NumberRange.Id_SpectroGuideScaleDM.Id;

                case TSpectroGuideIndices.MI:
                    return NumberRange.Id_SpectroGuideScaleMIIllObs.Id;

                case TSpectroGuideIndices.Opacity:
                    return NumberRange.Id_SpectroGuideScaleOpacity.Id;

                // The three reserved slots share the apparent tint strength id with AppTs, so they
                // pick up the same scale setting.
                case TSpectroGuideIndices.Reserved3:
                case TSpectroGuideIndices.Reserved4:
                case TSpectroGuideIndices.Reserved5:
                case TSpectroGuideIndices.AppTs:
                    return NumberRange.Id_SpectroGuideScaleAPPTS.Id;

                case TSpectroGuideIndices.Ts:
                    return NumberRange.Id_SpectroGuideScaleTS.Id;

                case TSpectroGuideIndices.TsMax:
                    return NumberRange.Id_SpectroGuideScaleTSMax.Id;
                default:
                    return -1;
            }
        }

        /// <summary>
        /// Reverse of the statistics column mapping, with Mean mapping to Average; any other option
        /// throws.
        /// </summary>
        static UserTypeValue ConvertStatisticDisplay(TSpectroGuideStatOptions standardSettingsStatColumn)
        {
            switch (standardSettingsStatColumn)
            {
                case TSpectroGuideStatOptions.Off:
                    return StatisticEnum.Off;
                case TSpectroGuideStatOptions.Min:
                    return StatisticEnum.Min;
                case TSpectroGuideStatOptions.Max:
                    return StatisticEnum.Max;
                case TSpectroGuideStatOptions.Stdev:
                    return StatisticEnum.StdDev;
                case TSpectroGuideStatOptions.Range:
                    return StatisticEnum.Range;
                case TSpectroGuideStatOptions.Value:
                    return StatisticEnum.Value;
                case TSpectroGuideStatOptions.Mean:
                    return StatisticEnum.Average;
                default:
                    throw new ArgumentOutOfRangeException(nameof(standardSettingsStatColumn), standardSettingsStatColumn, null);
            }
        }

        /// <summary>
        /// The Lorvenex illuminants can come from the device but have no mapping in
        /// ConvertToIllumination, so a standard using them cannot be sent back.
        /// </summary>
        static UserTypeValue ConvertIllObs(TSpectroGuideObserver observer, TSpectroGuideIllumination illumination)
        {
            // Observer2 selects the 2° variant, and any other observer selects the 10° one. Off
            // ignores the observer, and unlisted illuminations throw.
            switch (illumination)
            {
                case TSpectroGuideIllumination.A:
                    return observer == TSpectroGuideObserver.Observer2 ? IllObsEnum.A_2 : IllObsEnum.A_10;
                case TSpectroGuideIllumination.C:
                    return observer == TSpectroGuideObserver.Observer2 ? IllObsEnum.C_2 : IllObsEnum.C_10;
                case TSpectroGuideIllumination.D50:
                    return observer == TSpectroGuideObserver.Observer2 ? IllObsEnum.D50_2 : IllObsEnum.D50_10;
                case TSpectroGuideIllumination.D55:
                    return observer == TSpectroGuideObserver.Observer2 ? IllObsEnum.D55_2 : IllObsEnum.D55_10;
                case TSpectroGuideIllumination.D65:
                    return observer == TSpectroGuideObserver.Observer2 ? IllObsEnum.D65_2 : IllObsEnum.D65_10;
                case TSpectroGuideIllumination.D75:
                    return observer == TSpectroGuideObserver.Observer2 ? IllObsEnum.D75_2 : IllObsEnum.D75_10;
                case TSpectroGuideIllumination.F2:
                    return observer == TSpectroGuideObserver.Observer2 ? IllObsEnum.F2_2 : IllObsEnum.F2_10;
                case TSpectroGuideIllumination.F6:
                    return observer == TSpectroGuideObserver.Observer2 ? IllObsEnum.F6_2 : IllObsEnum.F6_10;
                case TSpectroGuideIllumination.F7:
                    return observer == TSpectroGuideObserver.Observer2 ? IllObsEnum.F7_2 : IllObsEnum.F7_10;
                case TSpectroGuideIllumination.F8:
                    return observer == TSpectroGuideObserver.Observer2 ? IllObsEnum.F8_2 : IllObsEnum.F8_10;
                case TSpectroGuideIllumination.F10:
                    return observer == TSpectroGuideObserver.Observer2 ? IllObsEnum.F10_2 : IllObsEnum.F10_10;
                case TSpectroGuideIllumination.F11:
                    return observer == TSpectroGuideObserver.Observer2 ? IllObsEnum.F11_2 : IllObsEnum.F11_10;
                case TSpectroGuideIllumination.U30:
                    return observer == TSpectroGuideObserver.Observer2 ? IllObsEnum.U30_2 : IllObsEnum.U30_10;
                case TSpectroGuideIllumination.UserDefined1:
                    return observer == TSpectroGuideObserver.Observer2 ? IllObsEnum.UserDefined1_2 : IllObsEnum.UserDefined1_10;
                case TSpectroGuideIllumination.UserDefined2:
                    return observer == TSpectroGuideObserver.Observer2 ? IllObsEnum.UserDefined2_2 : IllObsEnum.UserDefined2_10;
                case TSpectroGuideIllumination.UserDefined3:
                    return observer == TSpectroGuideObserver.Observer2 ? IllObsEnum.UserDefined3_2 : IllObsEnum.UserDefined3_10;
                case TSpectroGuideIllumination.LORVENEX1:
                    return observer == TSpectroGuideObserver.Observer2 ? IllObsEnum.Lorvenex1_2 : IllObsEnum.Lorvenex1_10;
                case TSpectroGuideIllumination.LORVENEX2:
                    return observer == TSpectroGuideObserver.Observer2 ? IllObsEnum.Lorvenex2_2 : IllObsEnum.Lorvenex2_10;
                case TSpectroGuideIllumination.LORVENEX3:
                    return observer == TSpectroGuideObserver.Observer2 ? IllObsEnum.Lorvenex3_2 : IllObsEnum.Lorvenex3_10;
                case TSpectroGuideIllumination.Off:
                    return IllObsEnum.Off;
                default:
                    throw new ArgumentOutOfRangeException(nameof(illumination), illumination, null);
            }
        }

        /// <summary>
        /// Konvertiert TSpectroGuideTestSeries in MeasureSeries
        /// </summary>
        public static MeasureSeries ToMeasureSeries(TSpectroGuideStandard standard,
            Tuple<TSpectroGuideTestSeries, System.Collections.Generic.IList<TSpectroGuideSample>> testSeries,
            int catalogNumber, string serialNumber)
        {
            // The series takes the test series Guid from its header.
            var series = new MeasureSeries(testSeries.Item1.header.Guid);
            var header = testSeries.Item1.header;
            // Opacity test series are flagged on the series, so they can be told apart from
            // ordinary ones.
            if (testSeries.Item1.header.type == TTestSeriesType.Opacity)
            {
                series.SetValueBool(NumberRange.Id_MeasureSeriesIsOpacitySeries.Id, true);
            }
            series.Name = header.Name;

            // The serial number of the connected device is attached to the series.
            series.SetDeviceSerialNumber(serialNumber);

            // Parameters 1 and 3 to 5 come from the header. Parameter 2 holds the standard's name,
            // but only when the series is not absolute.
            series.SetParameterValue(1, header.Parameter1);
            // 2: Standard
            if (!header.HasAbsolutStandard())
            {
                series.SetParameterValue(2, standard.settings.header.Name);
            }
            series.SetParameterValue(3, header.Parameter3);
            series.SetParameterValue(4, header.Parameter4);
            series.SetParameterValue(5, header.Parameter5);

            series.Timestamp = header.Timestamp;
            // The header's modification time becomes LastModified, separate from the creation
            // timestamp.
            series.LastModified = header.TimestampModified;

            // An empty first parameter is replaced by "Absolute" or "Difference", depending on the
            // header.
            if (string.IsNullOrEmpty(header.Parameter1))
            {
                if(header.HasAbsolutStandard())
                {
                    series.SetParameterValue(1, "Absolute");
                }
                else
                {
                    series.SetParameterValue(1, "Difference");
                }
            }

            // The Select is lazy, so each sample is converted while the loop below adds it, always
            // with the mean instead of the single value. A measured standard is converted again as
            // the reference for every sample.
            var measures = testSeries.Item2.Select(sample =>
            {
                return ToMeasureValue(standard, sample, catalogNumber, serialNumber, isOnlineMeasurement: false);
            });
            foreach (var measureValue in measures)
            {
                // The items are added in the order of the sample list, so the series keeps the
                // device's order.
                series.Items.Add(measureValue);
            }

            return series;
        }
    }
}
