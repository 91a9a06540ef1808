#pragma warning disable 1591

namespace Selratia.Localization.Abstractions {
    
    
    /// <summary>
    ///   Eine stark typisierte Ressourcenklasse zum Suchen von lokalisierten Zeichenfolgen usw.
    /// </summary>
    // Diese Klasse wurde von der StronglyTypedResourceBuilder automatisch generiert
    // -Klasse über ein Tool wie ResGen oder Visual Studio automatisch generiert.
    // Um einen Member hinzuzufügen oder zu entfernen, bearbeiten Sie die .ResX-Datei und führen Sie dann ResGen
    // mit der /str-Option erneut aus, oder Sie erstellen Ihr VS-Projekt neu.
    public partial class LiteralsResx {
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ThicknessMustBeFilled ähnelt.
        /// </summary>
        public static string ThicknessMustBeFilled {
            get {
                // The key string must match the resource name exactly, because ResourceManager
                // looks it up by that name. If a property or key is renamed in only one place, the
                // lookup no longer finds its entry.
                return ResourceManager.GetString("ThicknessMustBeFilled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ThicknessUnit ähnelt.
        /// </summary>
        public static string ThicknessUnit {
            get {
                // Each access does a new lookup in the culture held in resourceCulture, so a
                // culture change affects the next read. Callers that cache the returned text keep
                // the old language.
                return ResourceManager.GetString("ThicknessUnit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ThirdPartyLicenses ähnelt.
        /// </summary>
        public static string ThirdPartyLicenses {
            get {
                // ResourceManager.GetString returns null when no resource set in the fallback
                // chain has this key. Callers that concatenate or format the result must handle a
                // null value.
                return ResourceManager.GetString("ThirdPartyLicenses", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die 3D Gamut Viewer ähnelt.
        /// </summary>
        public static string ThreeDGamutViewer {
            get {
                return ResourceManager.GetString("ThreeDGamutViewer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die 3D Object Viewer ähnelt.
        /// </summary>
        public static string ThreeDObjectViewer {
            get {
                return ResourceManager.GetString("ThreeDObjectViewer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Time ähnelt.
        /// </summary>
        public static string Time {
            get {
                return ResourceManager.GetString("Time", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Time estimate ähnelt.
        /// </summary>
        public static string TimeEstimate {
            get {
                return ResourceManager.GetString("TimeEstimate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Timeout ähnelt.
        /// </summary>
        public static string Timeout {
            get {
                return ResourceManager.GetString("Timeout", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die TIMEOUT_REACHED_WHILE_SENDING_QC_DATA ähnelt.
        /// </summary>
        public static string TIMEOUT_REACHED_WHILE_SENDING_QC_DATA {
            get {
                // The key is in upper case with underscores while its neighbours use PascalCase.
                // Both styles live side by side, so a new key must copy the exact spelling of its
                // resource entry.
                return ResourceManager.GetString("TIMEOUT_REACHED_WHILE_SENDING_QC_DATA", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Day ähnelt.
        /// </summary>
        public static string TimePeriodDay {
            get {
                // The property name TimePeriodDay differs from the neutral text "Day". The
                // property name and the key must stay equal to each other, not to the displayed
                // text.
                return ResourceManager.GetString("TimePeriodDay", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Month ähnelt.
        /// </summary>
        public static string TimePeriodMonth {
            get {
                return ResourceManager.GetString("TimePeriodMonth", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Week ähnelt.
        /// </summary>
        public static string TimePeriodWeek {
            get {
                return ResourceManager.GetString("TimePeriodWeek", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Year ähnelt.
        /// </summary>
        public static string TimePeriodYear {
            get {
                return ResourceManager.GetString("TimePeriodYear", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Tint ähnelt.
        /// </summary>
        public static string Tint {
            get {
                return ResourceManager.GetString("Tint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die TINT_STRENGTH ähnelt.
        /// </summary>
        public static string TINT_STRENGTH {
            get {
                return ResourceManager.GetString("TINT_STRENGTH", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die TINT_STRENGTHS_EDITOR ähnelt.
        /// </summary>
        public static string TINT_STRENGTHS_EDITOR {
            get {
                return ResourceManager.GetString("TINT_STRENGTHS_EDITOR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Tinting ähnelt.
        /// </summary>
        public static string Tinting {
            get {
                return ResourceManager.GetString("Tinting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die TINTING_ALLOWED ähnelt.
        /// </summary>
        public static string TINTING_ALLOWED {
            get {
                return ResourceManager.GetString("TINTING_ALLOWED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die TINTING_CHANGE_CANS_MATCHING_OPTIONS_ALLOWED ähnelt.
        /// </summary>
        public static string TINTING_CHANGE_CANS_MATCHING_OPTIONS_ALLOWED {
            get {
                return ResourceManager.GetString("TINTING_CHANGE_CANS_MATCHING_OPTIONS_ALLOWED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die TINTING_DEVELOPMENT_ALLOWED ähnelt.
        /// </summary>
        public static string TINTING_DEVELOPMENT_ALLOWED {
            get {
                return ResourceManager.GetString("TINTING_DEVELOPMENT_ALLOWED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die TINTING_MANUAL_DISPENSE_ALLOWED ähnelt.
        /// </summary>
        public static string TINTING_MANUAL_DISPENSE_ALLOWED {
            get {
                return ResourceManager.GetString("TINTING_MANUAL_DISPENSE_ALLOWED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die TITLE_BATCH_CORRECTION ähnelt.
        /// </summary>
        public static string TITLE_BATCH_CORRECTION {
            get {
                return ResourceManager.GetString("TITLE_BATCH_CORRECTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die TO_DELETE_BINDER_SET_OTHER_AS_DEFAULT ähnelt.
        /// </summary>
        public static string TO_DELETE_BINDER_SET_OTHER_AS_DEFAULT {
            get {
                // The neutral text of this entry is its own key name. That text is what users see
                // in any culture that has no better translation.
                return ResourceManager.GetString("TO_DELETE_BINDER_SET_OTHER_AS_DEFAULT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Today ähnelt.
        /// </summary>
        public static string TODAY {
            get {
                return ResourceManager.GetString("TODAY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Toggle active ähnelt.
        /// </summary>
        public static string TOGGLE_ACTIVE {
            get {
                return ResourceManager.GetString("TOGGLE_ACTIVE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Tolerances ähnelt.
        /// </summary>
        public static string Tolerances {
            get {
                return ResourceManager.GetString("Tolerances", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Tone Spread ähnelt.
        /// </summary>
        public static string ToneSpread {
            get {
                return ResourceManager.GetString("ToneSpread", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Tone Value ähnelt.
        /// </summary>
        public static string ToneValue {
            get {
                return ResourceManager.GetString("ToneValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ToneValueMustBeGroupedWithAFulltone ähnelt.
        /// </summary>
        public static string ToneValueMustBeGroupedWithAFulltone {
            get {
                // The key is case-sensitive under the default ResourceManager settings, so
                // "ToneValue..." and "TONE_VALUE..." would be separate entries.
                return ResourceManager.GetString("ToneValueMustBeGroupedWithAFulltone", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ToneValueProcessColors ähnelt.
        /// </summary>
        public static string ToneValueProcessColors {
            get {
                return ResourceManager.GetString("ToneValueProcessColors", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Tone Values ähnelt.
        /// </summary>
        public static string ToneValues {
            get {
                return ResourceManager.GetString("ToneValues", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Tone Value Selection ähnelt.
        /// </summary>
        public static string ToneValueSelection {
            get {
                return ResourceManager.GetString("ToneValueSelection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Tone Value Spot Colors ähnelt.
        /// </summary>
        public static string ToneValueSpotColors {
            get {
                return ResourceManager.GetString("ToneValueSpotColors", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die TOO_LARGE ähnelt.
        /// </summary>
        public static string TOO_LARGE {
            get {
                return ResourceManager.GetString("TOO_LARGE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die TOO_MANY_SAMPLES_EXPECT ähnelt.
        /// </summary>
        public static string TOO_MANY_SAMPLES_EXPECT {
            get {
                return ResourceManager.GetString("TOO_MANY_SAMPLES_EXPECT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die TOO_MANY_SAMPLES_SELECTED ähnelt.
        /// </summary>
        public static string TOO_MANY_SAMPLES_SELECTED {
            get {
                return ResourceManager.GetString("TOO_MANY_SAMPLES_SELECTED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die TOO_MANY_SEARCH_RESULTS ähnelt.
        /// </summary>
        public static string TOO_MANY_SEARCH_RESULTS {
            get {
                return ResourceManager.GetString("TOO_MANY_SEARCH_RESULTS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die TOO_SIMILAR_INGREDIENTS ähnelt.
        /// </summary>
        public static string TOO_SIMILAR_INGREDIENTS {
            get {
                return ResourceManager.GetString("TOO_SIMILAR_INGREDIENTS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die TOO_SMALL ähnelt.
        /// </summary>
        public static string TOO_SMALL {
            get {
                return ResourceManager.GetString("TOO_SMALL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Tools ähnelt.
        /// </summary>
        public static string Tools {
            get {
                return ResourceManager.GetString("Tools", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die TooManyTableNamesSelected ähnelt.
        /// </summary>
        public static string TooManyTableNamesSelected {
            get {
                return ResourceManager.GetString("TooManyTableNamesSelected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die TooMuchPatchesLoaded ähnelt.
        /// </summary>
        public static string TooMuchPatchesLoaded {
            get {
                return ResourceManager.GetString("TooMuchPatchesLoaded", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die TOP5_BATCH_NUMBER ähnelt.
        /// </summary>
        public static string TOP5_BATCH_NUMBER {
            get {
                return ResourceManager.GetString("TOP5_BATCH_NUMBER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die TOTAL ähnelt.
        /// </summary>
        public static string TOTAL {
            get {
                return ResourceManager.GetString("TOTAL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die TOTAL_AMOUNT ähnelt.
        /// </summary>
        public static string TOTAL_AMOUNT {
            get {
                return ResourceManager.GetString("TOTAL_AMOUNT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die TOTAL_MUST_BE_GT_MINIMUM ähnelt.
        /// </summary>
        public static string TOTAL_MUST_BE_GT_MINIMUM {
            get {
                return ResourceManager.GetString("TOTAL_MUST_BE_GT_MINIMUM", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die TOTAL_MUST_BE_GT_PREFILLED ähnelt.
        /// </summary>
        public static string TOTAL_MUST_BE_GT_PREFILLED {
            get {
                return ResourceManager.GetString("TOTAL_MUST_BE_GT_PREFILLED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Total Transmission ähnelt.
        /// </summary>
        public static string TotalTransmission {
            get {
                return ResourceManager.GetString("TotalTransmission", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die TRACE ähnelt.
        /// </summary>
        public static string TRACE {
            get {
                return ResourceManager.GetString("TRACE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Traffic light ähnelt.
        /// </summary>
        public static string TrafficLight {
            get {
                return ResourceManager.GetString("TrafficLight", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Transforming 01 ähnelt.
        /// </summary>
        public static string Transforming01 {
            get {
                // The trailing "01" is part of the key name and must be kept when the key is
                // referenced elsewhere.
                return ResourceManager.GetString("Transforming01", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die TransformingBaseCan ähnelt.
        /// </summary>
        public static string Transforming0ForRecipe {
            get {
                // The key here is "Transforming0ForRecipe", although the summary above quotes the
                // text of another entry. The value returned is whatever the resource file holds
                // under this key.
                return ResourceManager.GetString("Transforming0ForRecipe", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die TransformingBaseCan ähnelt.
        /// </summary>
        public static string TransformingBaseCan {
            get {
                return ResourceManager.GetString("TransformingBaseCan", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die TransformingBaseCanFor0 ähnelt.
        /// </summary>
        public static string TransformingBaseCanFor0 {
            get {
                // The "For0" suffix matches the naming of other keys whose text takes one format
                // argument at index 0. A caller passing it to string.Format must supply that
                // argument.
                return ResourceManager.GetString("TransformingBaseCanFor0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die TransformingBaseOther ähnelt.
        /// </summary>
        public static string TransformingBaseOther {
            get {
                return ResourceManager.GetString("TransformingBaseOther", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die TransformingBaseOtherFor0 ähnelt.
        /// </summary>
        public static string TransformingBaseOtherFor0 {
            get {
                return ResourceManager.GetString("TransformingBaseOtherFor0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die TransformingBrands ähnelt.
        /// </summary>
        public static string TransformingBrands {
            get {
                return ResourceManager.GetString("TransformingBrands", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die TransformingColorantSets ähnelt.
        /// </summary>
        public static string TransformingColorantSets {
            get {
                return ResourceManager.GetString("TransformingColorantSets", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die TransformingColorCharts ähnelt.
        /// </summary>
        public static string TransformingColorCharts {
            get {
                return ResourceManager.GetString("TransformingColorCharts", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die TransformingIngredient ähnelt.
        /// </summary>
        public static string TransformingIngredient {
            get {
                return ResourceManager.GetString("TransformingIngredient", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die TransformingIngredientData ähnelt.
        /// </summary>
        public static string TransformingIngredientData {
            get {
                return ResourceManager.GetString("TransformingIngredientData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die TransformingIngredientDataFor0 ähnelt.
        /// </summary>
        public static string TransformingIngredientDataFor0 {
            get {
                // Paired with TransformingIngredientData. Use this variant when an item name is
                // inserted at placeholder {0}.
                return ResourceManager.GetString("TransformingIngredientDataFor0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die TransformingIngredientExtra ähnelt.
        /// </summary>
        public static string TransformingIngredientExtra {
            get {
                return ResourceManager.GetString("TransformingIngredientExtra", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die TransformingIngredientExtraFor0 ähnelt.
        /// </summary>
        public static string TransformingIngredientExtraFor0 {
            get {
                return ResourceManager.GetString("TransformingIngredientExtraFor0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die TransformingIngredientKandS ähnelt.
        /// </summary>
        public static string TransformingIngredientKandS {
            get {
                // Read by its own key, separate from the "For0" variant that follows. The two
                // texts are translated independently.
                return ResourceManager.GetString("TransformingIngredientKandS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die TransformingIngredientKandSFor0 ähnelt.
        /// </summary>
        public static string TransformingIngredientKandSFor0 {
            get {
                return ResourceManager.GetString("TransformingIngredientKandSFor0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die TransformingProducts ähnelt.
        /// </summary>
        public static string TransformingProducts {
            get {
                return ResourceManager.GetString("TransformingProducts", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die TransformingRecipe ähnelt.
        /// </summary>
        public static string TransformingRecipe {
            get {
                return ResourceManager.GetString("TransformingRecipe", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die TransformingStandard ähnelt.
        /// </summary>
        public static string TransformingStandard {
            get {
                return ResourceManager.GetString("TransformingStandard", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die TransformingStandards ähnelt.
        /// </summary>
        public static string TransformingStandards {
            get {
                return ResourceManager.GetString("TransformingStandards", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die TransformingStrength ähnelt.
        /// </summary>
        public static string TransformingStrength {
            get {
                return ResourceManager.GetString("TransformingStrength", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die TransformingSubstrate ähnelt.
        /// </summary>
        public static string TransformingSubstrate {
            get {
                return ResourceManager.GetString("TransformingSubstrate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die TransformingSubstrates ähnelt.
        /// </summary>
        public static string TransformingSubstrates {
            get {
                return ResourceManager.GetString("TransformingSubstrates", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die TRANSMISSION ähnelt.
        /// </summary>
        public static string TRANSMISSION {
            get {
                return ResourceManager.GetString("TRANSMISSION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Transmittance ähnelt.
        /// </summary>
        public static string Transmittance {
            get {
                return ResourceManager.GetString("Transmittance", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Transparency ähnelt.
        /// </summary>
        public static string Transparency {
            get {
                return ResourceManager.GetString("Transparency", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die TransparencyContrastOpacity ähnelt.
        /// </summary>
        public static string TransparencyContrastOpacity {
            get {
                return ResourceManager.GetString("TransparencyContrastOpacity", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die TRANSPARENT ähnelt.
        /// </summary>
        public static string TRANSPARENT {
            get {
                return ResourceManager.GetString("TRANSPARENT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Trend ähnelt.
        /// </summary>
        public static string Trend {
            get {
                return ResourceManager.GetString("Trend", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die TrendChart ähnelt.
        /// </summary>
        public static string TrendChart {
            get {
                return ResourceManager.GetString("TrendChart", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die TrendChartAllColors ähnelt.
        /// </summary>
        public static string TrendChartAllColors {
            get {
                return ResourceManager.GetString("TrendChartAllColors", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die TrendCharts ähnelt.
        /// </summary>
        public static string TrendCharts {
            get {
                return ResourceManager.GetString("TrendCharts", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Tungsten ähnelt.
        /// </summary>
        public static string Tungsten {
            get {
                return ResourceManager.GetString("Tungsten", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die TV ähnelt.
        /// </summary>
        public static string TV {
            get {
                return ResourceManager.GetString("TV", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die TVI ähnelt.
        /// </summary>
        public static string TVI {
            get {
                return ResourceManager.GetString("TVI", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Type ähnelt.
        /// </summary>
        public static string Type {
            get {
                return ResourceManager.GetString("Type", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die UdcpDriverBusy ähnelt.
        /// </summary>
        public static string UdcpDriverBusy {
            get {
                return ResourceManager.GetString("UdcpDriverBusy", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die UI_HAS_BEEN_RESET ähnelt.
        /// </summary>
        public static string UI_HAS_BEEN_RESET {
            get {
                return ResourceManager.GetString("UI_HAS_BEEN_RESET", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die User interface settings ähnelt.
        /// </summary>
        public static string UiSettings {
            get {
                return ResourceManager.GetString("UiSettings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die UNABLE_TO_CREATE_CUSTOM_PROPERTY_TOO_LONG ähnelt.
        /// </summary>
        public static string UNABLE_TO_CREATE_CUSTOM_PROPERTY_TOO_LONG {
            get {
                return ResourceManager.GetString("UNABLE_TO_CREATE_CUSTOM_PROPERTY_TOO_LONG", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Unauthorized ähnelt.
        /// </summary>
        public static string Unauthorized {
            get {
                return ResourceManager.GetString("Unauthorized", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die UNCHANGED ähnelt.
        /// </summary>
        public static string UNCHANGED {
            get {
                return ResourceManager.GetString("UNCHANGED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die UNCHECK_ALL ähnelt.
        /// </summary>
        public static string UNCHECK_ALL {
            get {
                return ResourceManager.GetString("UNCHECK_ALL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die UNCOATED_PAPER ähnelt.
        /// </summary>
        public static string UNCOATED_PAPER {
            get {
                return ResourceManager.GetString("UNCOATED_PAPER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die UNDEFINED ähnelt.
        /// </summary>
        public static string UNDEFINED {
            get {
                return ResourceManager.GetString("UNDEFINED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die UNDEFINED_COUNT ähnelt.
        /// </summary>
        public static string UNDEFINED_COUNT {
            get {
                return ResourceManager.GetString("UNDEFINED_COUNT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die UNDEFINED_PERCENTAGE ähnelt.
        /// </summary>
        public static string UNDEFINED_PERCENTAGE {
            get {
                return ResourceManager.GetString("UNDEFINED_PERCENTAGE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Undefined job type ähnelt.
        /// </summary>
        public static string UndefinedJobType {
            get {
                return ResourceManager.GetString("UndefinedJobType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Undertone ähnelt.
        /// </summary>
        public static string Undertone {
            get {
                return ResourceManager.GetString("Undertone", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Unequal number of breakdown levels {0} and target TVI values {1} ähnelt.
        /// </summary>
        public static string UnequalNumberOfBreakdownLevels0AndTargetTviValues1 {
            get {
                // The text has placeholders {0} and {1}. string.Format with fewer than two
                // arguments throws a FormatException. For example, format(text, 5, 4) gives
                // "Unequal number of breakdown levels 5 and target TVI values 4".
                return ResourceManager.GetString("UnequalNumberOfBreakdownLevels0AndTargetTviValues1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die °C ähnelt.
        /// </summary>
        public static string UnitCelsiusShort {
            get {
                // A unit symbol goes through the same localization lookup, so a translation can
                // replace the "°C" shown in the neutral text.
                return ResourceManager.GetString("UnitCelsiusShort", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die °F ähnelt.
        /// </summary>
        public static string UnitFahrenheitShort {
            get {
                return ResourceManager.GetString("UnitFahrenheitShort", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die K ähnelt.
        /// </summary>
        public static string UnitKelvinShort {
            get {
                // The neutral text is the single letter "K". Keep the key separate from
                // UnitKelvinShort-like names elsewhere so the symbol stays translatable.
                return ResourceManager.GetString("UnitKelvinShort", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Unit temperature ähnelt.
        /// </summary>
        public static string UnitTemp {
            get {
                return ResourceManager.GetString("UnitTemp", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die UNKNOWN ähnelt.
        /// </summary>
        public static string UNKNOWN {
            get {
                return ResourceManager.GetString("UNKNOWN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die UNKNOWN_BATCHMODE_WRONGDOSAGE_OR_NORECIPE ähnelt.
        /// </summary>
        public static string UNKNOWN_BATCHMODE_WRONGDOSAGE_OR_NORECIPE {
            get {
                return ResourceManager.GetString("UNKNOWN_BATCHMODE_WRONGDOSAGE_OR_NORECIPE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die The geometry has been taken from the ifrx file ähnelt.
        /// </summary>
        public static string UnknownGeometryFromIfrxFile {
            get {
                return ResourceManager.GetString("UnknownGeometryFromIfrxFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die The geometry was taken from the system setting value for this recipe ähnelt.
        /// </summary>
        public static string UnknownGeometryFromInk {
            get {
                return ResourceManager.GetString("UnknownGeometryFromInk", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die UNLOCK_NOT_POSSIBLE ähnelt.
        /// </summary>
        public static string UNLOCK_NOT_POSSIBLE {
            get {
                return ResourceManager.GetString("UNLOCK_NOT_POSSIBLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die UNLOCK_NOT_POSSIBLE_SINGLE ähnelt.
        /// </summary>
        public static string UNLOCK_NOT_POSSIBLE_SINGLE {
            get {
                return ResourceManager.GetString("UNLOCK_NOT_POSSIBLE_SINGLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die UNREADABLE_RECIPES ähnelt.
        /// </summary>
        public static string UNREADABLE_RECIPES {
            get {
                return ResourceManager.GetString("UNREADABLE_RECIPES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die There are some unsaved changes. Do you want to save them before exiting? ähnelt.
        /// </summary>
        public static string UnsavedChanges {
            get {
                return ResourceManager.GetString("UnsavedChanges", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Unsupported ähnelt.
        /// </summary>
        public static string Unsupported {
            get {
                return ResourceManager.GetString("Unsupported", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die An unsupported standard cord illuminant value was set for polarized data. Polarization data was marked as unavailable. Please contact the support team ähnelt.
        /// </summary>
        public static string UNSUPPORTED_STD_CORD_ILLUM_VALUE {
            get {
                // A long message that contains sentence punctuation. Callers show the whole
                // returned text, so any line breaks come from the resource entry itself.
                return ResourceManager.GetString("UNSUPPORTED_STD_CORD_ILLUM_VALUE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Unsupported connection type! ähnelt.
        /// </summary>
        public static string UnsupportedConnectionType {
            get {
                return ResourceManager.GetString("UnsupportedConnectionType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Unsupported JB5 version! ähnelt.
        /// </summary>
        public static string UnsupportedJb5V7Version {
            get {
                // This key and UnsupportedJb5Version currently share the same neutral text but are
                // separate entries. Editing one text does not change the other.
                return ResourceManager.GetString("UnsupportedJb5V7Version", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Unsupported JB5 version! ähnelt.
        /// </summary>
        public static string UnsupportedJb5Version {
            get {
                return ResourceManager.GetString("UnsupportedJb5Version", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Update ähnelt.
        /// </summary>
        public static string Update {
            get {
                return ResourceManager.GetString("Update", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die UPDATE_AVAILABLE ähnelt.
        /// </summary>
        public static string UPDATE_AVAILABLE {
            get {
                return ResourceManager.GetString("UPDATE_AVAILABLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Built-in roles can not be updated. ähnelt.
        /// </summary>
        public static string UPDATE_BUILT_IN_ROLES_NOT_ALLOWED {
            get {
                return ResourceManager.GetString("UPDATE_BUILT_IN_ROLES_NOT_ALLOWED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die UPDATE_CHECK_FAILED ähnelt.
        /// </summary>
        public static string UPDATE_CHECK_FAILED {
            get {
                return ResourceManager.GetString("UPDATE_CHECK_FAILED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die UPDATE_EXISTING_RECIPES ähnelt.
        /// </summary>
        public static string UPDATE_EXISTING_RECIPES {
            get {
                return ResourceManager.GetString("UPDATE_EXISTING_RECIPES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die UPDATE_FAILED ähnelt.
        /// </summary>
        public static string UPDATE_FAILED {
            get {
                return ResourceManager.GetString("UPDATE_FAILED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die UPDATE_RECIPES ähnelt.
        /// </summary>
        public static string UPDATE_RECIPES {
            get {
                return ResourceManager.GetString("UPDATE_RECIPES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die UPDATE_SQL_FILENAME ähnelt.
        /// </summary>
        public static string UPDATE_SQL_FILENAME {
            get {
                return ResourceManager.GetString("UPDATE_SQL_FILENAME", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die UPDATE_SQL_SUCCESSFULLY ähnelt.
        /// </summary>
        public static string UPDATE_SQL_SUCCESSFULLY {
            get {
                return ResourceManager.GetString("UPDATE_SQL_SUCCESSFULLY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die UPDATED ähnelt.
        /// </summary>
        public static string UPDATED {
            get {
                return ResourceManager.GetString("UPDATED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die UPDATED_OR_INSERTED_CUSTOM_PROPERTIES ähnelt.
        /// </summary>
        public static string UPDATED_OR_INSERTED_CUSTOM_PROPERTIES {
            get {
                return ResourceManager.GetString("UPDATED_OR_INSERTED_CUSTOM_PROPERTIES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Updated ProductCode ähnelt.
        /// </summary>
        public static string UpdatedProductCode {
            get {
                return ResourceManager.GetString("UpdatedProductCode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die UpdateModeNotAllowedForPhase1 ähnelt.
        /// </summary>
        public static string UpdateModeNotAllowedForPhase1 {
            get {
                return ResourceManager.GetString("UpdateModeNotAllowedForPhase1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Update requires ASP.NET Core Runtime 3.1 or higher. ähnelt.
        /// </summary>
        public static string UpdateRequiresASPNetCoreRuntime {
            get {
                return ResourceManager.GetString("UpdateRequiresASPNetCoreRuntime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Update requires Microsoft SQL Server Express Localdb 2019 or higher. ähnelt.
        /// </summary>
        public static string UpdateRequiresDotNetFrameWork {
            get {
                // The property name and its displayed text refer to different products. The
                // property returns what the resource holds under "UpdateRequiresDotNetFrameWork",
                // not what its name suggests.
                return ResourceManager.GetString("UpdateRequiresDotNetFrameWork", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Update requires .NET Core Runtime 3.1 or higher. ähnelt.
        /// </summary>
        public static string UpdateRequiresNetCoreRuntime {
            get {
                return ResourceManager.GetString("UpdateRequiresNetCoreRuntime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Update requires .NET Desktop Runtime 3.1 or higher. ähnelt.
        /// </summary>
        public static string UpdateRequiresNetDesktopRuntime {
            get {
                return ResourceManager.GetString("UpdateRequiresNetDesktopRuntime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die UPLOAD_SAMPLE ähnelt.
        /// </summary>
        public static string UPLOAD_SAMPLE {
            get {
                return ResourceManager.GetString("UPLOAD_SAMPLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die UPLOAD_SAMPLE_TO_SPECTRO ähnelt.
        /// </summary>
        public static string UPLOAD_SAMPLE_TO_SPECTRO {
            get {
                return ResourceManager.GetString("UPLOAD_SAMPLE_TO_SPECTRO", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die UPLOADED_STANDARDS ähnelt.
        /// </summary>
        public static string UPLOADED_STANDARDS {
            get {
                return ResourceManager.GetString("UPLOADED_STANDARDS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Upper ähnelt.
        /// </summary>
        public static string UPPER {
            get {
                return ResourceManager.GetString("UPPER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Url ähnelt.
        /// </summary>
        public static string Url {
            get {
                return ResourceManager.GetString("Url", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die USE_BALANCES ähnelt.
        /// </summary>
        public static string USE_BALANCES {
            get {
                return ResourceManager.GetString("USE_BALANCES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die USE_DEFAULT ähnelt.
        /// </summary>
        public static string USE_DEFAULT {
            get {
                return ResourceManager.GetString("USE_DEFAULT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die USE_FIRST_SHOT_RECIPE ähnelt.
        /// </summary>
        public static string USE_FIRST_SHOT_RECIPE {
            get {
                return ResourceManager.GetString("USE_FIRST_SHOT_RECIPE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die {0} Adjusted ähnelt.
        /// </summary>
        public static string USE_N_ADJUSTED {
            get {
                // The text has one placeholder {0}, filled by the caller through string.Format.
                // For example, format(text, "Recipe") gives "Recipe Adjusted".
                return ResourceManager.GetString("USE_N_ADJUSTED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die USE_SETTINGS_FROM_RECIPE ähnelt.
        /// </summary>
        public static string USE_SETTINGS_FROM_RECIPE {
            get {
                return ResourceManager.GetString("USE_SETTINGS_FROM_RECIPE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die USE_THIS_FOR_EMPTY_CANS ähnelt.
        /// </summary>
        public static string USE_THIS_FOR_EMPTY_CANS {
            get {
                return ResourceManager.GetString("USE_THIS_FOR_EMPTY_CANS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die USE_THIS_NEXT_TIME ähnelt.
        /// </summary>
        public static string USE_THIS_NEXT_TIME {
            get {
                return ResourceManager.GetString("USE_THIS_NEXT_TIME", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die UseCopy ähnelt.
        /// </summary>
        public static string UseCopy {
            get {
                return ResourceManager.GetString("UseCopy", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Use the internal dispensing engine ähnelt.
        /// </summary>
        public static string UseCSharpEngine {
            get {
                // The key name and the displayed text differ. Only the key ties this property to
                // its resource entry.
                return ResourceManager.GetString("UseCSharpEngine", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die USE_EXPORT_TO_CLIPBOARD ähnelt.
        /// </summary>
        public static string UseExportToClipboard {
            get {
                // The summary quotes "USE_EXPORT_TO_CLIPBOARD", but the key looked up is
                // "UseExportToClipboard". Only the latter spelling matters for the lookup.
                return ResourceManager.GetString("UseExportToClipboard", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Use the formulation amount as batch size ähnelt.
        /// </summary>
        public static string UseFormulationAmount {
            get {
                return ResourceManager.GetString("UseFormulationAmount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die USE_OF_LEFTOVER_WITH_0_AMOUNT_NOT_POSSIBLE ähnelt.
        /// </summary>
        public static string UseOfLeftoverWith0AmountNotPossible {
            get {
                // The summary shows the upper-case form, while the lookup uses the PascalCase key
                // "UseOfLeftoverWith0AmountNotPossible".
                return ResourceManager.GetString("UseOfLeftoverWith0AmountNotPossible", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Use physical sample as %1: ähnelt.
        /// </summary>
        public static string UsePhysicalSampleAs0 {
            get {
                // The neutral text contains "%1" rather than a brace placeholder. string.Format
                // leaves "%1" untouched, so any substitution depends on how the caller handles
                // that marker.
                return ResourceManager.GetString("UsePhysicalSampleAs0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die User ähnelt.
        /// </summary>
        public static string USER {
            get {
                return ResourceManager.GetString("USER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die USER_ADDED ähnelt.
        /// </summary>
        public static string USER_ADDED {
            get {
                return ResourceManager.GetString("USER_ADDED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die USER_ADMINISTRATION ähnelt.
        /// </summary>
        public static string USER_ADMINISTRATION {
            get {
                return ResourceManager.GetString("USER_ADMINISTRATION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die USER_CHANGE_SUCCESSFUL ähnelt.
        /// </summary>
        public static string USER_CHANGE_SUCCESSFUL {
            get {
                return ResourceManager.GetString("USER_CHANGE_SUCCESSFUL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die USER_DECISION ähnelt.
        /// </summary>
        public static string USER_DECISION {
            get {
                return ResourceManager.GetString("USER_DECISION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die USER_DEFINED_LIGHT_1 ähnelt.
        /// </summary>
        public static string USER_DEFINED_LIGHT_1 {
            get {
                return ResourceManager.GetString("USER_DEFINED_LIGHT_1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die USER_DEFINED_LIGHT_2 ähnelt.
        /// </summary>
        public static string USER_DEFINED_LIGHT_2 {
            get {
                return ResourceManager.GetString("USER_DEFINED_LIGHT_2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die USER_EXIST ähnelt.
        /// </summary>
        public static string USER_EXIST {
            get {
                return ResourceManager.GetString("USER_EXIST", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die USER_GROUP ähnelt.
        /// </summary>
        public static string USER_GROUP {
            get {
                return ResourceManager.GetString("USER_GROUP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die USER_GROUP_PRICE_CALCULATION_ALLOWED ähnelt.
        /// </summary>
        public static string USER_GROUP_PRICE_CALCULATION_ALLOWED {
            get {
                return ResourceManager.GetString("USER_GROUP_PRICE_CALCULATION_ALLOWED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die USER_HAS_NO_DELETE_PERMISSION ähnelt.
        /// </summary>
        public static string USER_HAS_NO_DELETE_PERMISSION {
            get {
                return ResourceManager.GetString("USER_HAS_NO_DELETE_PERMISSION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die USER_HAS_NO_PERMISSIONS ähnelt.
        /// </summary>
        public static string USER_HAS_NO_PERMISSIONS {
            get {
                return ResourceManager.GetString("USER_HAS_NO_PERMISSIONS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die USER_HAS_NO_PERMISSIONS_OR_GROUPS ähnelt.
        /// </summary>
        public static string USER_HAS_NO_PERMISSIONS_OR_GROUPS {
            get {
                return ResourceManager.GetString("USER_HAS_NO_PERMISSIONS_OR_GROUPS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die USER_HAS_NO_ROLE ähnelt.
        /// </summary>
        public static string USER_HAS_NO_ROLE {
            get {
                return ResourceManager.GetString("USER_HAS_NO_ROLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die USER_NAME ähnelt.
        /// </summary>
        public static string USER_NAME {
            get {
                return ResourceManager.GetString("USER_NAME", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die USER_PRIVATEPROPERTIES_R ähnelt.
        /// </summary>
        public static string USER_PRIVATEPROPERTIES_R {
            get {
                return ResourceManager.GetString("USER_PRIVATEPROPERTIES_R", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die USER_PRIVATEPROPERTIES_W ähnelt.
        /// </summary>
        public static string USER_PRIVATEPROPERTIES_W {
            get {
                return ResourceManager.GetString("USER_PRIVATEPROPERTIES_W", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die USER_PUBLICPROPERTIES_R ähnelt.
        /// </summary>
        public static string USER_PUBLICPROPERTIES_R {
            get {
                return ResourceManager.GetString("USER_PUBLICPROPERTIES_R", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die USER_PUBLICPROPERTIES_W ähnelt.
        /// </summary>
        public static string USER_PUBLICPROPERTIES_W {
            get {
                return ResourceManager.GetString("USER_PUBLICPROPERTIES_W", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die User can not execute stored procedure! ähnelt.
        /// </summary>
        public static string UserCanNotExecuteStoredProcedure {
            get {
                return ResourceManager.GetString("UserCanNotExecuteStoredProcedure", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die User group ähnelt.
        /// </summary>
        public static string UserGroup {
            get {
                return ResourceManager.GetString("UserGroup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die USERGROUP_ALREADY_ASSIGNED ähnelt.
        /// </summary>
        public static string USERGROUP_ALREADY_ASSIGNED {
            get {
                return ResourceManager.GetString("USERGROUP_ALREADY_ASSIGNED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die User group for price calculation ähnelt.
        /// </summary>
        public static string UserGroupForPriceCalculation {
            get {
                return ResourceManager.GetString("UserGroupForPriceCalculation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die User Groups ähnelt.
        /// </summary>
        public static string UserGroups {
            get {
                return ResourceManager.GetString("UserGroups", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die User has not read access to database! ähnelt.
        /// </summary>
        public static string UserHasNotReadAccessToDatabase {
            get {
                return ResourceManager.GetString("UserHasNotReadAccessToDatabase", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die User has not write access to database! ähnelt.
        /// </summary>
        public static string UserHasNotWriteAccessToDatabase {
            get {
                return ResourceManager.GetString("UserHasNotWriteAccessToDatabase", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die USERID ähnelt.
        /// </summary>
        public static string USERID {
            get {
                return ResourceManager.GetString("USERID", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die USERID_NOT_EXIST ähnelt.
        /// </summary>
        public static string USERID_NOT_EXIST {
            get {
                return ResourceManager.GetString("USERID_NOT_EXIST", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die User illumination ähnelt.
        /// </summary>
        public static string UserIllumination {
            get {
                return ResourceManager.GetString("UserIllumination", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die UserIsNotAuthenticated ähnelt.
        /// </summary>
        public static string UserIsNotAuthenticated {
            get {
                return ResourceManager.GetString("UserIsNotAuthenticated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die User management and permissions ähnelt.
        /// </summary>
        public static string UserManagementAndPermissions {
            get {
                return ResourceManager.GetString("UserManagementAndPermissions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Users ähnelt.
        /// </summary>
        public static string Users {
            get {
                return ResourceManager.GetString("Users", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die User settings ähnelt.
        /// </summary>
        public static string UserSettings {
            get {
                return ResourceManager.GetString("UserSettings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die User Shortcuts and Settings ähnelt.
        /// </summary>
        public static string UserShortcutsSettings {
            get {
                return ResourceManager.GetString("UserShortcutsSettings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die UseVisibilityEditor ähnelt.
        /// </summary>
        public static string UseVisibilityEditor {
            get {
                return ResourceManager.GetString("UseVisibilityEditor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die US Imperial ähnelt.
        /// </summary>
        public static string USImperialUnitSystem {
            get {
                return ResourceManager.GetString("USImperialUnitSystem", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die UV-Cured ähnelt.
        /// </summary>
        public static string UV_CURED {
            get {
                return ResourceManager.GetString("UV_CURED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die UV-Flexo ähnelt.
        /// </summary>
        public static string UV_FLEXO {
            get {
                return ResourceManager.GetString("UV_FLEXO", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die UV_LETTERPRESS ähnelt.
        /// </summary>
        public static string UV_LETTERPRESS {
            get {
                return ResourceManager.GetString("UV_LETTERPRESS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die UV_OFFSET ähnelt.
        /// </summary>
        public static string UV_OFFSET {
            get {
                return ResourceManager.GetString("UV_OFFSET", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die UV_SCREEN ähnelt.
        /// </summary>
        public static string UV_SCREEN {
            get {
                return ResourceManager.GetString("UV_SCREEN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die UV-Filter ähnelt.
        /// </summary>
        public static string UVFilter {
            get {
                return ResourceManager.GetString("UVFilter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ValeTechRexson ähnelt.
        /// </summary>
        public static string ValeTechRexson {
            get {
                return ResourceManager.GetString("ValeTechRexson", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die VALFORMEX_PASSWORD ähnelt.
        /// </summary>
        public static string VALFORMEX_PASSWORD {
            get {
                return ResourceManager.GetString("VALFORMEX_PASSWORD", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die VALFORMEX_SOURCE ähnelt.
        /// </summary>
        public static string VALFORMEX_SOURCE {
            get {
                return ResourceManager.GetString("VALFORMEX_SOURCE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die VALFORMEX_USER_NAME ähnelt.
        /// </summary>
        public static string VALFORMEX_USER_NAME {
            get {
                return ResourceManager.GetString("VALFORMEX_USER_NAME", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die VALID_EMAIL_REQUIRED ähnelt.
        /// </summary>
        public static string VALID_EMAIL_REQUIRED {
            get {
                return ResourceManager.GetString("VALID_EMAIL_REQUIRED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Validate data ähnelt.
        /// </summary>
        public static string ValidateData {
            get {
                return ResourceManager.GetString("ValidateData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Validating recipes ähnelt.
        /// </summary>
        public static string ValidatingRecipes {
            get {
                return ResourceManager.GetString("ValidatingRecipes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Validation ähnelt.
        /// </summary>
        public static string Validation {
            get {
                return ResourceManager.GetString("Validation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die VALIDATION_FAILED ähnelt.
        /// </summary>
        public static string VALIDATION_FAILED {
            get {
                return ResourceManager.GetString("VALIDATION_FAILED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die The value is out of range. Please give β values between {0} and {1}. ähnelt.
        /// </summary>
        public static string VALUE_OUT_OF_RANGE_PLEASE_GIVE_VALUES_ABOVE {
            get {
                // The text expects two arguments, {0} and {1}, that form the lower and upper bound
                // of the range. For example, format(text, 0, 1) gives "...β values between 0 and
                // 1.".
                return ResourceManager.GetString("VALUE_OUT_OF_RANGE_PLEASE_GIVE_VALUES_ABOVE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Value too high ähnelt.
        /// </summary>
        public static string VALUE_TOO_HIGH {
            get {
                return ResourceManager.GetString("VALUE_TOO_HIGH", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Value too low ähnelt.
        /// </summary>
        public static string VALUE_TOO_LOW {
            get {
                return ResourceManager.GetString("VALUE_TOO_LOW", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Value not available ähnelt.
        /// </summary>
        public static string ValueNotAvailable {
            get {
                return ResourceManager.GetString("ValueNotAvailable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Not between 0 and {0} ist. ähnelt.
        /// </summary>
        public static string ValueNotBetweenZeroAndUpper {
            get {
                // The text uses one placeholder {0} for the upper bound, and the lower bound 0 is
                // fixed in the text. For example, format(text, 100) gives "Not between 0 and 100
                // ist.".
                return ResourceManager.GetString("ValueNotBetweenZeroAndUpper", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Values ähnelt.
        /// </summary>
        public static string VALUES {
            get {
                return ResourceManager.GetString("VALUES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Verbal ähnelt.
        /// </summary>
        public static string Verbal {
            get {
                return ResourceManager.GetString("Verbal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die VERSION_ALPHA ähnelt.
        /// </summary>
        public static string VERSION_ALPHA {
            get {
                return ResourceManager.GetString("VERSION_ALPHA", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die VERSION_BETA ähnelt.
        /// </summary>
        public static string VERSION_BETA {
            get {
                return ResourceManager.GetString("VERSION_BETA", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Beta-version (bug-fix release) ähnelt.
        /// </summary>
        public static string VERSION_BUGFIX_RELEASE {
            get {
                // The key VERSION_BUGFIX_RELEASE maps to text that begins with "Beta-version",
                // which is separate from the text under VERSION_BETA. Each key is read
                // independently.
                return ResourceManager.GetString("VERSION_BUGFIX_RELEASE", resourceCulture);
            }
        }
    }
}

#pragma warning restore 1591
