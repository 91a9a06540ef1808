/*
 * Declares a colour-coordinate contract backed by a ColorCoordinateDS and its ColorCoordinateRow.
 * Values are read by attribute name as a double or a formatted string, with overloads taking a
 * multi-angle sequence. SetMultiAngleSpectrum supplies an ISpectrumCollection with its sequence
 * numbers, and opacity, transparency and contrast are computed from ISpectrumLegacy measurements
 * over white and over black.
 */
using System;
using System.Collections.Generic;
using Selratia.Biz.Datasets;
using Selratia.Domain.Constants;

namespace Selratia.Biz.Interfaces
{
    public interface IColorCoordinateLegacy
    {
        // Methods
        Double GetAttributeAsDouble(String attribute);
        List<Double> GetAttributeAsDouble(string attribute, int getMultiAngleSequence);
        /// <summary>
        /// The format string is passed with the attribute name; the second overload also takes the
        /// multi-angle sequence.
        /// </summary>
        String GetAttributeAsString(String attribute, String format);
        String GetAttributeAsString(String attribute, String format, int getMultiAngleSequence);

        ColorCoordinateDS ColorCoordinateDS { get; }
        ColorCoordinateDS.ColorCoordinateRow ColorCoordinateRow { get; }
        Double CalculateOpacity(ISpectrumLegacy overWhite, ISpectrumLegacy overBlack);
        /// <summary>
        /// Transparency needs a third spectrum, substrateOverWhite, plus an ICoordCalcCondition,
        /// while CalculateOpacity takes only the over-white and over-black spectra and contrast
        /// adds just the condition.
        /// </summary>
        Double CalculateTransparency(ISpectrumLegacy overWhite, ISpectrumLegacy overBlack
          , ISpectrumLegacy substrateOverWhite, ICoordCalcCondition illuminantObserver);
        Double CalculateContrast(ISpectrumLegacy overWhite, ISpectrumLegacy overBlack
          , ICoordCalcCondition illuminantObserver);
        IIlluminantObserver IIlluminantObserver { get; }
        ColorDepthLevel ActualColorDepthStandard { get; }
        /// <summary>
        /// The sequences array goes with the spectrum collection; the three-argument overload also
        /// names a defaultSequence.
        /// </summary>
        void SetMultiAngleSpectrum(ISpectrumCollection multiAngleSpectrum, int[] sequences);
        void SetMultiAngleSpectrum(ISpectrumCollection multiAngleSpectrum, int[] sequences, int defaultSequence);

        // Properties
        String Light { get; set; }
        Int32 Observer { get; set; }
        Double L { get; set; }
        Double a { get; set; }
        Double b { get; set; }
        Double C { get; set; }
        Double h { get; set; }
        Double X { get; set; }
        Double Y { get; set; }
        Double Z { get; set; }
        Double x { get; set; }
        Double y { get; set; }
        Int32 R { get; set; }
        Int32 G { get; set; }
        Int32 B { get; set; }
        Double L_hunter { get; set; }
        Double a_hunter { get; set; }
        Double b_hunter { get; set; }
        Double YI_ASTM_D1925_75 { get; set; }
        Double YI_ASTM_E313_84 { get; set; }
        Double YI_ASTM_E313_96 { get; set; }
        Double OpacityProp { get; set; }
        Double WhitenessIndex_CIE { get; set; }
        Double ColorDepthCorrectionFactor { get; set; }
        Int32 RGB { get; set; }
        Double DELimitDIN6175_1 { get; set; }
        Double JETNESS_MY { get; set; }
        Double TI_ASTM_E313_05 { get; set; }
        Double MFXIndex { get; set; }
        Double FlopIndex { get; set; }
        Double JETNESS_MC { get; set; }
        Double JETNESS_DM { get; set; }
        /// <summary>
        /// Unlike the numeric values around it, UNDERTONE_ASSESSMENT is a string.
        /// </summary>
        String UNDERTONE_ASSESSMENT { get; set; }
        Double TransparencyProp { get; set; }
        int NumberOfAngles { get; }
        Double Contrast { get; }
    }
}
