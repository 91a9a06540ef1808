#pragma warning disable 1591

namespace Selratia.Localization.Abstractions {
    /// <summary>
    ///   Literals of the S range (and OpenColorantSetManager) that the domain uses; their values are in
    ///   LiteralsResx.resx.
    /// </summary>
    public partial class LiteralsResx {
        
        /// <summary>
        ///   Looks up a localized string similar to Open colorant set manager.
        /// </summary>
        public static string OpenColorantSetManager {
            get {
                return ResourceManager.GetString("OpenColorantSetManager", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Solids.
        /// </summary>
        public static string SOLIDS {
            get {
                return ResourceManager.GetString("SOLIDS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Balanced.
        /// </summary>
        public static string SORT_WEIGHT_MOD_BALANCED {
            get {
                return ResourceManager.GetString("SORT_WEIGHT_MOD_BALANCED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cost based.
        /// </summary>
        public static string SORT_WEIGHT_MOD_COST_BASED {
            get {
                return ResourceManager.GetString("SORT_WEIGHT_MOD_COST_BASED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Manual.
        /// </summary>
        public static string SORT_WEIGHT_MOD_MANUAL {
            get {
                return ResourceManager.GetString("SORT_WEIGHT_MOD_MANUAL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Quality based.
        /// </summary>
        public static string SORT_WEIGHT_MOD_QUALITY_BASED {
            get {
                return ResourceManager.GetString("SORT_WEIGHT_MOD_QUALITY_BASED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Spectral data.
        /// </summary>
        public static string SPECTRAL_DATA {
            get {
                return ResourceManager.GetString("SPECTRAL_DATA", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to SPEX.
        /// </summary>
        public static string SPEX {
            get {
                return ResourceManager.GetString("SPEX", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to SPIN.
        /// </summary>
        public static string SPIN {
            get {
                return ResourceManager.GetString("SPIN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Standard.
        /// </summary>
        public static string STANDARD {
            get {
                return ResourceManager.GetString("STANDARD", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to SpectraMagic NX importer.
        /// </summary>
        public static string SmnxImporter {
            get {
                return ResourceManager.GetString("SmnxImporter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to SpectraMagic NX import.
        /// </summary>
        public static string SpectraMagicNXImport {
            get {
                return ResourceManager.GetString("SpectraMagicNXImport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No spectrum adjustment.
        /// </summary>
        public static string SpectrumAdjustmentMode_NO_SPECTRUM_ADJUSTMENT {
            get {
                return ResourceManager.GetString("SpectrumAdjustmentMode_NO_SPECTRUM_ADJUSTMENT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The spectrum is used as measured..
        /// </summary>
        public static string SpectrumAdjustmentMode_NO_SPECTRUM_ADJUSTMENT_description {
            get {
                return ResourceManager.GetString("SpectrumAdjustmentMode_NO_SPECTRUM_ADJUSTMENT_description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Adjust concentration/thickness.
        /// </summary>
        public static string SpectrumAdjustmentMode_ADJUST_CONCENTRATION_THICKNESS {
            get {
                return ResourceManager.GetString("SpectrumAdjustmentMode_ADJUST_CONCENTRATION_THICKNESS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The spectrum is adjusted by changing the concentration or the film thickness..
        /// </summary>
        public static string SpectrumAdjustmentMode_ADJUST_CONCENTRATION_THICKNESS_description {
            get {
                return ResourceManager.GetString("SpectrumAdjustmentMode_ADJUST_CONCENTRATION_THICKNESS_description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Color strength (Gall).
        /// </summary>
        public static string SpectrumAdjustmentMode_ADJUST_COLOR_STRENGTH_GALL {
            get {
                return ResourceManager.GetString("SpectrumAdjustmentMode_ADJUST_COLOR_STRENGTH_GALL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The spectrum is adjusted to the color strength calculated by the Gall method..
        /// </summary>
        public static string SpectrumAdjustmentMode_ADJUST_COLOR_STRENGTH_GALL_description {
            get {
                return ResourceManager.GetString("SpectrumAdjustmentMode_ADJUST_COLOR_STRENGTH_GALL_description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Color strength (DIN 55986).
        /// </summary>
        public static string SpectrumAdjustmentMode_ADJUST_COLOR_STRENGTH_DIN {
            get {
                return ResourceManager.GetString("SpectrumAdjustmentMode_ADJUST_COLOR_STRENGTH_DIN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The spectrum is adjusted to the color strength calculated according to DIN 55986..
        /// </summary>
        public static string SpectrumAdjustmentMode_ADJUST_COLOR_STRENGTH_DIN_description {
            get {
                return ResourceManager.GetString("SpectrumAdjustmentMode_ADJUST_COLOR_STRENGTH_DIN_description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Color strength (Ralletec).
        /// </summary>
        public static string SpectrumAdjustmentMode_ADJUST_COLOR_STRENGTH_RALLETEC {
            get {
                return ResourceManager.GetString("SpectrumAdjustmentMode_ADJUST_COLOR_STRENGTH_RALLETEC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The spectrum is adjusted to the color strength calculated by the Ralletec method..
        /// </summary>
        public static string SpectrumAdjustmentMode_ADJUST_COLOR_STRENGTH_RALLETEC_description {
            get {
                return ResourceManager.GetString("SpectrumAdjustmentMode_ADJUST_COLOR_STRENGTH_RALLETEC_description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Strength (sum).
        /// </summary>
        public static string SpectrumAdjustmentMode_ADJUST_STRENGTH_SUM {
            get {
                return ResourceManager.GetString("SpectrumAdjustmentMode_ADJUST_STRENGTH_SUM", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The spectrum is adjusted to the strength from the sum of K/S values..
        /// </summary>
        public static string SpectrumAdjustmentMode_ADJUST_STRENGTH_SUM_description {
            get {
                return ResourceManager.GetString("SpectrumAdjustmentMode_ADJUST_STRENGTH_SUM_description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Strength (weighted sum).
        /// </summary>
        public static string SpectrumAdjustmentMode_ADJUST_STRENGTH_WSUM {
            get {
                return ResourceManager.GetString("SpectrumAdjustmentMode_ADJUST_STRENGTH_WSUM", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The spectrum is adjusted to the strength from the weighted sum of K/S values..
        /// </summary>
        public static string SpectrumAdjustmentMode_ADJUST_STRENGTH_WSUM_description {
            get {
                return ResourceManager.GetString("SpectrumAdjustmentMode_ADJUST_STRENGTH_WSUM_description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Strength (X).
        /// </summary>
        public static string SpectrumAdjustmentMode_ADJUST_STRENGTH_X {
            get {
                return ResourceManager.GetString("SpectrumAdjustmentMode_ADJUST_STRENGTH_X", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The spectrum is adjusted to the strength from the tristimulus value X..
        /// </summary>
        public static string SpectrumAdjustmentMode_ADJUST_STRENGTH_X_description {
            get {
                return ResourceManager.GetString("SpectrumAdjustmentMode_ADJUST_STRENGTH_X_description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Strength (Y).
        /// </summary>
        public static string SpectrumAdjustmentMode_ADJUST_STRENGTH_Y {
            get {
                return ResourceManager.GetString("SpectrumAdjustmentMode_ADJUST_STRENGTH_Y", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The spectrum is adjusted to the strength from the tristimulus value Y..
        /// </summary>
        public static string SpectrumAdjustmentMode_ADJUST_STRENGTH_Y_description {
            get {
                return ResourceManager.GetString("SpectrumAdjustmentMode_ADJUST_STRENGTH_Y_description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Strength (Z).
        /// </summary>
        public static string SpectrumAdjustmentMode_ADJUST_STRENGTH_Z {
            get {
                return ResourceManager.GetString("SpectrumAdjustmentMode_ADJUST_STRENGTH_Z", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The spectrum is adjusted to the strength from the tristimulus value Z..
        /// </summary>
        public static string SpectrumAdjustmentMode_ADJUST_STRENGTH_Z_description {
            get {
                return ResourceManager.GetString("SpectrumAdjustmentMode_ADJUST_STRENGTH_Z_description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Strength (λmax).
        /// </summary>
        public static string SpectrumAdjustmentMode_ADJUST_STRENGTH_LAMBDAMAX {
            get {
                return ResourceManager.GetString("SpectrumAdjustmentMode_ADJUST_STRENGTH_LAMBDAMAX", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The spectrum is adjusted to the strength at the wavelength of maximum absorption..
        /// </summary>
        public static string SpectrumAdjustmentMode_ADJUST_STRENGTH_LAMBDAMAX_description {
            get {
                return ResourceManager.GetString("SpectrumAdjustmentMode_ADJUST_STRENGTH_LAMBDAMAX_description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Color depth (automatic).
        /// </summary>
        public static string SpectrumAdjustmentMode_ADJUST_COLORDEPTH_AUTO {
            get {
                return ResourceManager.GetString("SpectrumAdjustmentMode_ADJUST_COLORDEPTH_AUTO", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The spectrum is adjusted to the nearest standard color depth..
        /// </summary>
        public static string SpectrumAdjustmentMode_ADJUST_COLORDEPTH_AUTO_description {
            get {
                return ResourceManager.GetString("SpectrumAdjustmentMode_ADJUST_COLORDEPTH_AUTO_description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Color depth 1/1.
        /// </summary>
        public static string SpectrumAdjustmentMode_ADJUST_COLORDEPTH_1 {
            get {
                return ResourceManager.GetString("SpectrumAdjustmentMode_ADJUST_COLORDEPTH_1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The spectrum is adjusted to the standard color depth 1/1..
        /// </summary>
        public static string SpectrumAdjustmentMode_ADJUST_COLORDEPTH_1_description {
            get {
                return ResourceManager.GetString("SpectrumAdjustmentMode_ADJUST_COLORDEPTH_1_description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Color depth 1/3.
        /// </summary>
        public static string SpectrumAdjustmentMode_ADJUST_COLORDEPTH_3 {
            get {
                return ResourceManager.GetString("SpectrumAdjustmentMode_ADJUST_COLORDEPTH_3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The spectrum is adjusted to the standard color depth 1/3..
        /// </summary>
        public static string SpectrumAdjustmentMode_ADJUST_COLORDEPTH_3_description {
            get {
                return ResourceManager.GetString("SpectrumAdjustmentMode_ADJUST_COLORDEPTH_3_description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Color depth 1/9.
        /// </summary>
        public static string SpectrumAdjustmentMode_ADJUST_COLORDEPTH_9 {
            get {
                return ResourceManager.GetString("SpectrumAdjustmentMode_ADJUST_COLORDEPTH_9", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The spectrum is adjusted to the standard color depth 1/9..
        /// </summary>
        public static string SpectrumAdjustmentMode_ADJUST_COLORDEPTH_9_description {
            get {
                return ResourceManager.GetString("SpectrumAdjustmentMode_ADJUST_COLORDEPTH_9_description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Color depth 1/25.
        /// </summary>
        public static string SpectrumAdjustmentMode_ADJUST_COLORDEPTH_25 {
            get {
                return ResourceManager.GetString("SpectrumAdjustmentMode_ADJUST_COLORDEPTH_25", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The spectrum is adjusted to the standard color depth 1/25..
        /// </summary>
        public static string SpectrumAdjustmentMode_ADJUST_COLORDEPTH_25_description {
            get {
                return ResourceManager.GetString("SpectrumAdjustmentMode_ADJUST_COLORDEPTH_25_description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Color depth 1/200.
        /// </summary>
        public static string SpectrumAdjustmentMode_ADJUST_COLORDEPTH_200 {
            get {
                return ResourceManager.GetString("SpectrumAdjustmentMode_ADJUST_COLORDEPTH_200", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The spectrum is adjusted to the standard color depth 1/200..
        /// </summary>
        public static string SpectrumAdjustmentMode_ADJUST_COLORDEPTH_200_description {
            get {
                return ResourceManager.GetString("SpectrumAdjustmentMode_ADJUST_COLORDEPTH_200_description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Spectrum chart.
        /// </summary>
        public static string SpectrumChart {
            get {
                return ResourceManager.GetString("SpectrumChart", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Spectrum conditions.
        /// </summary>
        public static string SpectrumConditions {
            get {
                return ResourceManager.GetString("SpectrumConditions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Spot.
        /// </summary>
        public static string Spot {
            get {
                return ResourceManager.GetString("Spot", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Spot color.
        /// </summary>
        public static string SpotColor {
            get {
                return ResourceManager.GetString("SpotColor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Spot colors.
        /// </summary>
        public static string SpotColors {
            get {
                return ResourceManager.GetString("SpotColors", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Spot color tone value.
        /// </summary>
        public static string SpotColorToneValue {
            get {
                return ResourceManager.GetString("SpotColorToneValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Spot color tone value.
        /// </summary>
        public static string SpotColorToneValueLabel {
            get {
                return ResourceManager.GetString("SpotColorToneValueLabel", resourceCulture);
            }
        }
    }
}
