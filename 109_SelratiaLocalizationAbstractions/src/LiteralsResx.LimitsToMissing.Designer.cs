namespace Selratia.Localization.Abstractions {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    public partial class LiteralsResx {
        
        /// <summary>
        ///   Looks up a localized string similar to Brilliance (Δsb).
        /// </summary>
        public static string Limits_DeltaBrillianceIndex {
            get {
                return ResourceManager.GetString("Limits DeltaBrillianceIndex", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Density (DeltaDensityIsoE).
        /// </summary>
        public static string Limits_DeltaDensityIsoE {
            get {
                return ResourceManager.GetString("Limits DeltaDensityIsoE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Dot Gain (TV(measured)-TV(expected)) [%].
        /// </summary>
        public static string Limits_DeltaDotGain {
            get {
                return ResourceManager.GetString("Limits DeltaDotGain", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Spot Color Tone Value (TV(measured)-TV(expected)) [%].
        /// </summary>
        public static string Limits_DeltaSpotColorToneValue {
            get {
                return ResourceManager.GetString("Limits DeltaSpotColorToneValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tone Value (TV(measured)-TV(expected)) [%].
        /// </summary>
        public static string Limits_DeltaTvi {
            get {
                return ResourceManager.GetString("Limits DeltaTvi", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Density (E) Tolerance.
        /// </summary>
        public static string Limits_DensityIsoE {
            get {
                return ResourceManager.GetString("Limits DensityIsoE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to DIN6175-2 2°.
        /// </summary>
        public static string Limits_DIN6175_2 {
            get {
                return ResourceManager.GetString("Limits DIN6175_2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Dot Gain [%].
        /// </summary>
        public static string Limits_DotGain {
            get {
                return ResourceManager.GetString("Limits DotGain", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to DeltaE2000.
        /// </summary>
        public static string Limits_E2000 {
            get {
                return ResourceManager.GetString("Limits E2000", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to DeltaE94.
        /// </summary>
        public static string Limits_E94 {
            get {
                return ResourceManager.GetString("Limits E94", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to FMC2.
        /// </summary>
        public static string Limits_FMC2 {
            get {
                return ResourceManager.GetString("Limits FMC2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Master standard.
        /// </summary>
        public static string LIMITS_FROM_MASTER_STANDARD {
            get {
                return ResourceManager.GetString("LIMITS_FROM_MASTER_STANDARD", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Gloss Tolerance.
        /// </summary>
        public static string Limits_Gloss {
            get {
                return ResourceManager.GetString("Limits Gloss", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to CIE Hunter.
        /// </summary>
        public static string Limits_Hunter {
            get {
                return ResourceManager.GetString("Limits Hunter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to CIE L*a*b*.
        /// </summary>
        public static string Limits_Lab {
            get {
                return ResourceManager.GetString("Limits Lab", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to CIE L*c*h.
        /// </summary>
        public static string Limits_LCH {
            get {
                return ResourceManager.GetString("Limits LCH", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Mi [%].
        /// </summary>
        public static string Limits_MidToneSpread {
            get {
                return ResourceManager.GetString("Limits MidToneSpread", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Others.
        /// </summary>
        public static string Limits_Others {
            get {
                return ResourceManager.GetString("Limits_Others", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Special.
        /// </summary>
        public static string Limits_Special {
            get {
                return ResourceManager.GetString("Limits_Special", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Spot Color Tone Value Increase (TV(measured)-TV(expected)) [%].
        /// </summary>
        public static string Limits_SpotColorToneValueIncrease {
            get {
                return ResourceManager.GetString("Limits SpotColorToneValueIncrease", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tone Value Spread [%].
        /// </summary>
        public static string Limits_ToneSpread {
            get {
                return ResourceManager.GetString("Limits ToneSpread", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tone Value.
        /// </summary>
        public static string Limits_Tvi {
            get {
                return ResourceManager.GetString("Limits Tvi", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to CIE XYZ.
        /// </summary>
        public static string Limits_XYZ {
            get {
                return ResourceManager.GetString("Limits XYZ", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to A/B/C/D.
        /// </summary>
        public static string LimitStrategyABCD {
            get {
                return ResourceManager.GetString("LimitStrategyABCD", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Lines.
        /// </summary>
        public static string LINE {
            get {
                return ResourceManager.GetString("LINE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Lines with Dots.
        /// </summary>
        public static string LINE_WITH_DOTS {
            get {
                return ResourceManager.GetString("LINE_WITH_DOTS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Lines.
        /// </summary>
        public static string Lines {
            get {
                return ResourceManager.GetString("Lines", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Number of Lines.
        /// </summary>
        public static string LINES_COUNT {
            get {
                return ResourceManager.GetString("LINES_COUNT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Line(s).
        /// </summary>
        public static string LinesUnit {
            get {
                return ResourceManager.GetString("LinesUnit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Points.
        /// </summary>
        public static string LinesWithSymbols {
            get {
                return ResourceManager.GetString("LinesWithSymbols", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to List of recipes.
        /// </summary>
        public static string LIST_OF_CALCULATED_RECIPES {
            get {
                return ResourceManager.GetString("LIST_OF_CALCULATED_RECIPES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Live Edit Mode allowed.
        /// </summary>
        public static string LiveEditModeAllowed {
            get {
                return ResourceManager.GetString("LiveEditModeAllowed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Inline measurement options.
        /// </summary>
        public static string LiveView {
            get {
                return ResourceManager.GetString("LiveView", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to LM Standard import from LabMaster.
        /// </summary>
        public static string LM_IMPORT_ALLOWED {
            get {
                return ResourceManager.GetString("LM_IMPORT_ALLOWED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Mav.
        /// </summary>
        public static string LMav {
            get {
                return ResourceManager.GetString("LMav", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to LM Recipe Import.
        /// </summary>
        public static string LMRecipeImport {
            get {
                return ResourceManager.GetString("LMRecipeImport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to LM Standard Import.
        /// </summary>
        public static string LMStandardImport {
            get {
                return ResourceManager.GetString("LMStandardImport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Load CIELAB chart.
        /// </summary>
        public static string LOAD_CIELAB_CHART {
            get {
                return ResourceManager.GetString("LOAD_CIELAB_CHART", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Standard 3D Imagery Files|*.obj;*.3ds;*.wrl|All files|*.*.
        /// </summary>
        public static string LOAD_IMAGE_FILEMASK {
            get {
                return ResourceManager.GetString("LOAD_IMAGE_FILEMASK", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Hues-XT Formulation Files|*.fxt|Standard Formulation Files|*.cfx|ASCII Formulation Files|*.fox|Tint 2000 Recipes|*.frg|Hues-XT Color Database (*.fdb; *.mdb)|*.fdb;*.mdb|LabMaster Color Database (labfdbfileformat.mdb; labunvfileformat.mdb)|labfdbfileformat.mdb;labunvfileformat.mdb|SQL Server databases (SqlClient) (*.ConnectionString=&apos;Server ...&apos;, *.udl)|*.ConnectionString;*.udl|SQL Server databases (&quot;Pr [rest of string was truncated]&quot;;.
        /// </summary>
        public static string LOAD_RECIPE_FILEMASK {
            get {
                return ResourceManager.GetString("LOAD_RECIPE_FILEMASK", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select a recipe or a database containing recipes.
        /// </summary>
        public static string LOAD_RECIPE_SEARCH {
            get {
                return ResourceManager.GetString("LOAD_RECIPE_SEARCH", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to File &apos;{0}&apos; successfully loaded.
        /// </summary>
        public static string LoadedFile0 {
            get {
                return ResourceManager.GetString("LoadedFile0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Folder &apos;{0}&apos; successfully loaded.
        /// </summary>
        public static string LoadedFolder0 {
            get {
                return ResourceManager.GetString("LoadedFolder0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Result is loaded, please wait.
        /// </summary>
        public static string LOADING {
            get {
                return ResourceManager.GetString("LOADING", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Loading 3D data, please wait.
        /// </summary>
        public static string LOADING_3D {
            get {
                return ResourceManager.GetString("LOADING_3D", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Loading data, please wait.
        /// </summary>
        public static string LOADING_DATA {
            get {
                return ResourceManager.GetString("LOADING_DATA", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Loading colorantsets, please wait.
        /// </summary>
        public static string LoadingColorantsets {
            get {
                return ResourceManager.GetString("LoadingColorantsets", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Local.
        /// </summary>
        public static string Local {
            get {
                return ResourceManager.GetString("Local", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Automatic local defaults.
        /// </summary>
        public static string LocalDefaultSettings {
            get {
                return ResourceManager.GetString("LocalDefaultSettings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to A valid log file path must be provided!.
        /// </summary>
        public static string LogFilePathEmpty {
            get {
                return ResourceManager.GetString("LogFilePathEmpty", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Login.
        /// </summary>
        public static string Login {
            get {
                return ResourceManager.GetString("Login", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error logging into {0} as {1}.
        /// </summary>
        public static string LoginFailedUserNamePlatform {
            get {
                return ResourceManager.GetString("LoginFailedUserNamePlatform", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error iQCLogOn failed!.
        /// </summary>
        public static string LOGON_FAILED {
            get {
                return ResourceManager.GetString("LOGON_FAILED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Logout.
        /// </summary>
        public static string Logout {
            get {
                return ResourceManager.GetString("Logout", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Do you want to logout now?.
        /// </summary>
        public static string LogOutNow {
            get {
                return ResourceManager.GetString("LogOutNow", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You need to be logged out before doing this operation!.
        /// </summary>
        public static string LogoutUser {
            get {
                return ResourceManager.GetString("LogoutUser", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Database lookup.
        /// </summary>
        public static string LookupEnum {
            get {
                return ResourceManager.GetString("LookupEnum", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Lookup Price group algorithm.
        /// </summary>
        public static string LookupPriceGroupAlgorithmDisplayName {
            get {
                return ResourceManager.GetString("LookupPriceGroupAlgorithmDisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Loose Data.
        /// </summary>
        public static string LOOSE_DATA {
            get {
                return ResourceManager.GetString("LOOSE_DATA", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Connection lost.
        /// </summary>
        public static string LOST_CONNECTION {
            get {
                return ResourceManager.GetString("LOST_CONNECTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Lot Number.
        /// </summary>
        public static string LOT_NUMBER {
            get {
                return ResourceManager.GetString("LOT_NUMBER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to LOver Black (Lb) Maximum.
        /// </summary>
        public static string LOverBlackDescription {
            get {
                return ResourceManager.GetString("LOverBlackDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to LOver Black.
        /// </summary>
        public static string LOverBlackLabel {
            get {
                return ResourceManager.GetString("LOverBlackLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Lower.
        /// </summary>
        public static string LOWER {
            get {
                return ResourceManager.GetString("LOWER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Shadematching Files|*.srf|Universal Shadematching Files|*.usf|All Files *.*|*.*.
        /// </summary>
        public static string LRF_SHADE_FILE_FILEMASK {
            get {
                return ResourceManager.GetString("LRF_SHADE_FILE_FILEMASK", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to LSP Standard import.
        /// </summary>
        public static string LSP_IMPORT_ALLOWED {
            get {
                return ResourceManager.GetString("LSP_IMPORT_ALLOWED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to LSP Material.
        /// </summary>
        public static string LspImport {
            get {
                return ResourceManager.GetString("LspImport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Machine Name.
        /// </summary>
        public static string MACHINE_NAME {
            get {
                return ResourceManager.GetString("MACHINE_NAME", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Machine Type.
        /// </summary>
        public static string MACHINE_TYPE {
            get {
                return ResourceManager.GetString("MACHINE_TYPE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Magenta (Prozent).
        /// </summary>
        public static string Magenta {
            get {
                return ResourceManager.GetString("Magenta", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This instrument is not maintained yet it will be not available since {0} {1}. Please contact the manufacturer.
        /// </summary>
        public static string MaintenanceMessage {
            get {
                return ResourceManager.GetString("MaintenanceMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Mandatory.
        /// </summary>
        public static string Mandatory {
            get {
                return ResourceManager.GetString("Mandatory", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The mandatory property &apos;{0}&apos; must be filled!.
        /// </summary>
        public static string MandatoryProperty0MustBeFilled {
            get {
                return ResourceManager.GetString("MandatoryProperty0MustBeFilled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Manual.
        /// </summary>
        public static string MANUAL {
            get {
                return ResourceManager.GetString("MANUAL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Manual dispenser is not configured for this class.
        /// </summary>
        public static string MANUAL_DISPENSER_NO_CONFIG {
            get {
                return ResourceManager.GetString("MANUAL_DISPENSER_NO_CONFIG", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Manual Dispensing not supported on this job.
        /// </summary>
        public static string MANUAL_DISPENSING_NOT_SUPPORTED {
            get {
                return ResourceManager.GetString("MANUAL_DISPENSING_NOT_SUPPORTED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Manual Input.
        /// </summary>
        public static string MANUAL_INPUT {
            get {
                return ResourceManager.GetString("MANUAL_INPUT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Manual correction failed.
        /// </summary>
        public static string ManualCorrectionFailed {
            get {
                return ResourceManager.GetString("ManualCorrectionFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Manual Dispense.
        /// </summary>
        public static string ManualDispense {
            get {
                return ResourceManager.GetString("ManualDispense", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Manually.
        /// </summary>
        public static string MANUALLY {
            get {
                return ResourceManager.GetString("MANUALLY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Manually Changed.
        /// </summary>
        public static string ManuallyChanged {
            get {
                return ResourceManager.GetString("ManuallyChanged", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Manual Nominal.
        /// </summary>
        public static string ManualNominal {
            get {
                return ResourceManager.GetString("ManualNominal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Manual Recipes allowed.
        /// </summary>
        public static string ManualRecipeAllowed {
            get {
                return ResourceManager.GetString("ManualRecipeAllowed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Manual Refresh.
        /// </summary>
        public static string ManualRefresh {
            get {
                return ResourceManager.GetString("ManualRefresh", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Manual Sync.
        /// </summary>
        public static string ManualSync {
            get {
                return ResourceManager.GetString("ManualSync", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Mapping Table.
        /// </summary>
        public static string MAPPING_TABLE {
            get {
                return ResourceManager.GetString("MAPPING_TABLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Mapping Table (optional).
        /// </summary>
        public static string MAPPING_TABLE_OPTIONAL {
            get {
                return ResourceManager.GetString("MAPPING_TABLE_OPTIONAL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Mapping Error.
        /// </summary>
        public static string MAPPINGERROR {
            get {
                return ResourceManager.GetString("MAPPINGERROR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Mapping ingredient cannot have calibration samples.
        /// </summary>
        public static string MappingIngredientWithCalibrationSamples {
            get {
                return ResourceManager.GetString("MappingIngredientWithCalibrationSamples", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Mapping table not specified.
        /// </summary>
        public static string MAPPINGTABLE_NOT_SPECIFIED {
            get {
                return ResourceManager.GetString("MAPPINGTABLE_NOT_SPECIFIED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Margins.
        /// </summary>
        public static string MARGINS {
            get {
                return ResourceManager.GetString("MARGINS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Successfully exported the master standard and its dependent standards to the file &apos;{0}&apos;.
        /// </summary>
        public static string MASTER_AND_DEPENDENT_STANDARDS_EXPORT_SUCCESSFUL {
            get {
                return ResourceManager.GetString("MASTER_AND_DEPENDENT_STANDARDS_EXPORT_SUCCESSFUL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Master standard.
        /// </summary>
        public static string MASTER_STANDARD_OF_BRAND {
            get {
                return ResourceManager.GetString("MASTER_STANDARD_OF_BRAND", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Successfully exported the standard&apos;s master standard(s) to the file &apos;{0}&apos;.
        /// </summary>
        public static string MASTER_STANDARDS_EXPORT_SUCCESSFUL {
            get {
                return ResourceManager.GetString("MASTER_STANDARDS_EXPORT_SUCCESSFUL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Masterbatch.
        /// </summary>
        public static string MASTERBATCH {
            get {
                return ResourceManager.GetString("MASTERBATCH", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to MB.
        /// </summary>
        public static string MASTERBATCH_ABBREV {
            get {
                return ResourceManager.GetString("MASTERBATCH_ABBREV", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No measurement of the Master Instrument.
        /// </summary>
        public static string MASTERINSTRUMENT_MEASUREMENT_NOT_FOUND {
            get {
                return ResourceManager.GetString("MASTERINSTRUMENT_MEASUREMENT_NOT_FOUND", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Match.
        /// </summary>
        public static string MATCH {
            get {
                return ResourceManager.GetString("MATCH", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to palettesXT.
        /// </summary>
        public static string Cyvavo {
            get {
                return ResourceManager.GetString("Cyvavo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to MaterialNr. is not unique.
        /// </summary>
        public static string MATERIAL_NO_NOT_UNIQUE {
            get {
                return ResourceManager.GetString("MATERIAL_NO_NOT_UNIQUE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Mathematical algorithm.
        /// </summary>
        public static string MathematicalAlgorithmDisplayName {
            get {
                return ResourceManager.GetString("MathematicalAlgorithmDisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Matte.
        /// </summary>
        public static string MATTE {
            get {
                return ResourceManager.GetString("MATTE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Matte-Glossy.
        /// </summary>
        public static string MATTE_GLOSSY {
            get {
                return ResourceManager.GetString("MATTE_GLOSSY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Mav.
        /// </summary>
        public static string Mav {
            get {
                return ResourceManager.GetString("Mav", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Maximum.
        /// </summary>
        public static string MAX {
            get {
                return ResourceManager.GetString("MAX", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Maximum number of iterations reached.
        /// </summary>
        public static string MAX_ITERATION_REACHED {
            get {
                return ResourceManager.GetString("MAX_ITERATION_REACHED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The maximum pigment load is reached with no solution.
        /// </summary>
        public static string MAX_PIGMENTLOAD_REACHED {
            get {
                return ResourceManager.GetString("MAX_PIGMENTLOAD_REACHED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Max. Capacity.
        /// </summary>
        public static string MaxCapacity {
            get {
                return ResourceManager.GetString("MaxCapacity", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Max Chars.
        /// </summary>
        public static string MaxChars {
            get {
                return ResourceManager.GetString("MaxChars", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Max color difference (dE).
        /// </summary>
        public static string MaxDeltaEOfMeasurement {
            get {
                return ResourceManager.GetString("MaxDeltaEOfMeasurement", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Max color difference.
        /// </summary>
        public static string MaxDeltaEOfSequence {
            get {
                return ResourceManager.GetString("MaxDeltaEOfSequence", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Maximum Amount.
        /// </summary>
        public static string MAXIMUM_AMOUNT {
            get {
                return ResourceManager.GetString("MAXIMUM_AMOUNT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Maximum Thickness.
        /// </summary>
        public static string MAXIMUM_THICKNESS {
            get {
                return ResourceManager.GetString("MAXIMUM_THICKNESS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The maximum number of patches {0} is exceeded.
        /// </summary>
        public static string MaximumNumberOfPatches0Exceeded {
            get {
                return ResourceManager.GetString("MaximumNumberOfPatches0Exceeded", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Max. Value.
        /// </summary>
        public static string MaxValue {
            get {
                return ResourceManager.GetString("MaxValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Max. Wt Delta Ch.
        /// </summary>
        public static string MaxWeightedDeltaCh {
            get {
                return ResourceManager.GetString("MaxWeightedDeltaCh", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Max. Wt Delta L.
        /// </summary>
        public static string MaxWeightedDeltaL {
            get {
                return ResourceManager.GetString("MaxWeightedDeltaL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to MB Pigment Load.
        /// </summary>
        public static string MB_PIGMENT_LOAD {
            get {
                return ResourceManager.GetString("MB_PIGMENT_LOAD", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to MD5 checksum for this file is wrong!.
        /// </summary>
        public static string MD5_SUM_IS_WRONG {
            get {
                return ResourceManager.GetString("MD5_SUM_IS_WRONG", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Color library successfully exported!.
        /// </summary>
        public static string MdbfdtFinished {
            get {
                return ResourceManager.GetString("MdbfdtFinished", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Writing data of table {0}.
        /// </summary>
        public static string MdbfdtWriting0 {
            get {
                return ResourceManager.GetString("MdbfdtWriting0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Writing data of table BaseInfo (Can).
        /// </summary>
        public static string MdbfdtWritingBaseCan {
            get {
                return ResourceManager.GetString("MdbfdtWritingBaseCan", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Writing data of table BaseInfo (Other than Can).
        /// </summary>
        public static string MdbfdtWritingBaseOther {
            get {
                return ResourceManager.GetString("MdbfdtWritingBaseOther", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Writing data of table Brand.
        /// </summary>
        public static string MdbfdtWritingBrand {
            get {
                return ResourceManager.GetString("MdbfdtWritingBrand", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Writing data of table Dummy.
        /// </summary>
        public static string MdbfdtWritingDummy {
            get {
                return ResourceManager.GetString("MdbfdtWritingDummy", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Writing data of table IllumTable.
        /// </summary>
        public static string MdbfdtWritingIllumTable {
            get {
                return ResourceManager.GetString("MdbfdtWritingIllumTable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Writing data of table IngredientData.
        /// </summary>
        public static string MdbfdtWritingIngredientData {
            get {
                return ResourceManager.GetString("MdbfdtWritingIngredientData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Writing data of table IngredientExtra.
        /// </summary>
        public static string MdbfdtWritingIngredientExtra {
            get {
                return ResourceManager.GetString("MdbfdtWritingIngredientExtra", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Writing data of table IngredientKandS.
        /// </summary>
        public static string MdbfdtWritingIngredientKandS {
            get {
                return ResourceManager.GetString("MdbfdtWritingIngredientKandS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Writing data of table Strength.
        /// </summary>
        public static string MdbfdtWritingStrength {
            get {
                return ResourceManager.GetString("MdbfdtWritingStrength", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Finish writing data.
        /// </summary>
        public static string MdbunvFinished {
            get {
                return ResourceManager.GetString("MdbunvFinished", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Writing Dummy table.
        /// </summary>
        public static string MdbunvWritingDummy {
            get {
                return ResourceManager.GetString("MdbunvWritingDummy", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Writing MfgProductName data.
        /// </summary>
        public static string MdbunvWritingMfgProductName {
            get {
                return ResourceManager.GetString("MdbunvWritingMfgProductName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Writing Product table.
        /// </summary>
        public static string MdbunvWritingProduct {
            get {
                return ResourceManager.GetString("MdbunvWritingProduct", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Writing Recipe table.
        /// </summary>
        public static string MdbunvWritingRecipe {
            get {
                return ResourceManager.GetString("MdbunvWritingRecipe", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Writing RecipeName table.
        /// </summary>
        public static string MdbunvWritingRecipeName {
            get {
                return ResourceManager.GetString("MdbunvWritingRecipeName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Color.
        /// </summary>
        public static string Meas {
            get {
                return ResourceManager.GetString("Meas", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Measurement eval penality multiplier (dEMI).
        /// </summary>
        public static string MeasEvalPenalityScoring {
            get {
                return ResourceManager.GetString("MeasEvalPenalityScoring", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Measurement eval penality multiplier (dEMI). The scoring of the measurement will be penalised there is a significant difference between the measurement conditions of this measurement compared to that of the substrate&apos;s measurement, and the larger this value, the bigger the penalty for the scoring.
        /// </summary>
        public static string MeasEvalPenalityScoringTooltip {
            get {
                return ResourceManager.GetString("MeasEvalPenalityScoringTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Measure (F9).
        /// </summary>
        public static string MEASURE {
            get {
                return ResourceManager.GetString("MEASURE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Measurements allowed.
        /// </summary>
        public static string MEASURE_ALLOWED {
            get {
                return ResourceManager.GetString("MEASURE_ALLOWED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Measure and Select spectral data.
        /// </summary>
        public static string MEASURE_AND_SELECT {
            get {
                return ResourceManager.GetString("MEASURE_AND_SELECT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Measure through color remainder (F3).
        /// </summary>
        public static string MEASURE_LEFTOVER {
            get {
                return ResourceManager.GetString("MEASURE_LEFTOVER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Measure through color remainder and black backing.
        /// </summary>
        public static string MEASURE_LEFTOVER_BLACK {
            get {
                return ResourceManager.GetString("MEASURE_LEFTOVER_BLACK", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No permissions for Measurements in inline mode.
        /// </summary>
        public static string MEASURE_NO_PERMISSION {
            get {
                return ResourceManager.GetString("MEASURE_NO_PERMISSION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Measure over black.
        /// </summary>
        public static string MEASURE_OVER_BLACK {
            get {
                return ResourceManager.GetString("MEASURE_OVER_BLACK", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Measure over white.
        /// </summary>
        public static string MEASURE_OVER_WHITE {
            get {
                return ResourceManager.GetString("MEASURE_OVER_WHITE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Measure sample.
        /// </summary>
        public static string MEASURE_SAMPLE {
            get {
                return ResourceManager.GetString("MEASURE_SAMPLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Measure standard.
        /// </summary>
        public static string MEASURE_STANDARD {
            get {
                return ResourceManager.GetString("MEASURE_STANDARD", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Measure substrate.
        /// </summary>
        public static string MEASURE_SUBSTRATE {
            get {
                return ResourceManager.GetString("MEASURE_SUBSTRATE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Measure substrate colour not worldwide.
        /// </summary>
        public static string MEASURE_SUBSTRATE_CNW {
            get {
                return ResourceManager.GetString("MEASURE_SUBSTRATE_CNW", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Measure white base.
        /// </summary>
        public static string MEASURE_WHITEBASE {
            get {
                return ResourceManager.GetString("MEASURE_WHITEBASE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Measurement.
        /// </summary>
        public static string MEASUREMENT {
            get {
                return ResourceManager.GetString("MEASUREMENT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Measurement Conditions.
        /// </summary>
        public static string MEASUREMENT_CONDITIONS {
            get {
                return ResourceManager.GetString("MEASUREMENT_CONDITIONS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to %COLOR% - the substrate/color name. %DATE% - the date. %COUNTER% - the counter. %DEVICE% - the name of the measurement device. %TIME% - the time. %CODE% - the code of the substrate/color. %TEMPLATE% - the name of the template name. %DEVICEID% - the Device Id such as the serial number of the measurement device..
        /// </summary>
        public static string MeasurementNameFormatTooltip {
            get {
                return ResourceManager.GetString("MeasurementNameFormatTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to BDS(): Measurements successfully assigned.
        /// </summary>
        public static string MeasurementsSuccessfullyAssigned {
            get {
                return ResourceManager.GetString("MeasurementsSuccessfullyAssigned", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unknown measurement type {0}!.
        /// </summary>
        public static string MEASUREMENTTYPE_UNKNOWN {
            get {
                return ResourceManager.GetString("MEASUREMENTTYPE_UNKNOWN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Measure the substrate first!.
        /// </summary>
        public static string MeasureSubstrateFirst {
            get {
                return ResourceManager.GetString("MeasureSubstrateFirst", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Median.
        /// </summary>
        public static string MEDIAN {
            get {
                return ResourceManager.GetString("MEDIAN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Megabyte(s).
        /// </summary>
        public static string MEGABYTE {
            get {
                return ResourceManager.GetString("MEGABYTE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Members.
        /// </summary>
        public static string Members {
            get {
                return ResourceManager.GetString("Members", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remark.
        /// </summary>
        public static string MEMO {
            get {
                return ResourceManager.GetString("MEMO", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Memory.
        /// </summary>
        public static string MEMORY {
            get {
                return ResourceManager.GetString("MEMORY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ApproxAnalysis() : error done during memory allocation !.
        /// </summary>
        public static string MEMORY_ALLOCATION_ERROR {
            get {
                return ResourceManager.GetString("MEMORY_ALLOCATION_ERROR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to error done during memory allocation in ComputeApprox().
        /// </summary>
        public static string MEMORY_ALLOCATION_ERROR_IN_APPROX0 {
            get {
                return ResourceManager.GetString("MEMORY_ALLOCATION_ERROR_IN_APPROX0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to DISPENSE.
        /// </summary>
        public static string MESSAGE_DISPENSE {
            get {
                return ResourceManager.GetString("MESSAGE_DISPENSE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No Instrument Driver found! Please check if instrument driver is installed and connected correctly..
        /// </summary>
        public static string MESSAGE_NO_INSTRUMENT_DRIVER_FOUND {
            get {
                return ResourceManager.GetString("MESSAGE_NO_INSTRUMENT_DRIVER_FOUND", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Check Connection.
        /// </summary>
        public static string MESSAGE_TITLE_CHECK_CONNECTION {
            get {
                return ResourceManager.GetString("MESSAGE_TITLE_CHECK_CONNECTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Metal Mirror.
        /// </summary>
        public static string METAL_MIRROR {
            get {
                return ResourceManager.GetString("METAL_MIRROR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Metallic.
        /// </summary>
        public static string METALLIC {
            get {
                return ResourceManager.GetString("METALLIC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to METALLIC FLAKES.
        /// </summary>
        public static string METALLIC_SCATTERER {
            get {
                return ResourceManager.GetString("METALLIC_SCATTERER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Metallic scattering.
        /// </summary>
        public static string METALLIC_SCATTERING {
            get {
                return ResourceManager.GetString("METALLIC_SCATTERING", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Metamerism.
        /// </summary>
        public static string Metamerism {
            get {
                return ResourceManager.GetString("Metamerism", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Metamerism illuminant 1.
        /// </summary>
        public static string MetamerismIlluminant1 {
            get {
                return ResourceManager.GetString("MetamerismIlluminant1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Metamerism illuminant 2.
        /// </summary>
        public static string MetamerismIlluminant2 {
            get {
                return ResourceManager.GetString("MetamerismIlluminant2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Metamerism illuminant 3.
        /// </summary>
        public static string MetamerismIlluminant3 {
            get {
                return ResourceManager.GetString("MetamerismIlluminant3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Metamerism Index.
        /// </summary>
        public static string MetamerismIndex {
            get {
                return ResourceManager.GetString("MetamerismIndex", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to MI.
        /// </summary>
        public static string MetamerismIndexAbbreviation {
            get {
                return ResourceManager.GetString("MetamerismIndexAbbreviation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Method name.
        /// </summary>
        public static string METHOD_NAME {
            get {
                return ResourceManager.GetString("METHOD_NAME", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to MFX Index.
        /// </summary>
        public static string MFXIndex {
            get {
                return ResourceManager.GetString("MFXIndex", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Mi [%].
        /// </summary>
        public static string Mi {
            get {
                return ResourceManager.GetString("Mi", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Mi (Hue-Purity or Chroma Rotation).
        /// </summary>
        public static string MiDescription {
            get {
                return ResourceManager.GetString("MiDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Mi Param.
        /// </summary>
        public static string MidToneSpread {
            get {
                return ResourceManager.GetString("MidToneSpread", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Migrate IDs all.
        /// </summary>
        public static string MIGRATE_ALL_IDS {
            get {
                return ResourceManager.GetString("MIGRATE_ALL_IDS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Migrate IDs.
        /// </summary>
        public static string MIGRATE_IDS {
            get {
                return ResourceManager.GetString("MIGRATE_IDS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Successfully migrated all {0} ids for color stretching curve.
        /// </summary>
        public static string MigrateAll0Ids {
            get {
                return ResourceManager.GetString("MigrateAll0Ids", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to (qcMapping or mdbfdt) Migrate QCMapping Or QCMeasurement jobs possible !.
        /// </summary>
        public static string MigrateQcJobs {
            get {
                return ResourceManager.GetString("MigrateQcJobs", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Millimeter.
        /// </summary>
        public static string Millimeter {
            get {
                return ResourceManager.GetString("Millimeter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Minimum.
        /// </summary>
        public static string MIN {
            get {
                return ResourceManager.GetString("MIN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Minimum amount of ingredient is too large. This indicates wrong definition of the formula!.
        /// </summary>
        public static string MINIMUM_IS_TOO_LARGE {
            get {
                return ResourceManager.GetString("MINIMUM_IS_TOO_LARGE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Minimum level of available amount.
        /// </summary>
        public static string MINIMUM_LEVEL {
            get {
                return ResourceManager.GetString("MINIMUM_LEVEL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Minimum must be greater or equal to the prefilled amount.
        /// </summary>
        public static string MINIMUM_MUST_BE_GT_PREFILLED {
            get {
                return ResourceManager.GetString("MINIMUM_MUST_BE_GT_PREFILLED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Minimum Thickness.
        /// </summary>
        public static string MINIMUM_THICKNESS {
            get {
                return ResourceManager.GetString("MINIMUM_THICKNESS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Minimum Amount.
        /// </summary>
        public static string MinimumAmount {
            get {
                return ResourceManager.GetString("MinimumAmount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Minimum Ink Film Thickness (%).
        /// </summary>
        public static string MinimumInkFilmThickness0Percent {
            get {
                return ResourceManager.GetString("MinimumInkFilmThickness0Percent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Min. Value.
        /// </summary>
        public static string MinValue {
            get {
                return ResourceManager.GetString("MinValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Min. Value has to be smaller or equal to Max. Value.
        /// </summary>
        public static string MinValueIsGreaterThanMaxValue {
            get {
                return ResourceManager.GetString("MinValueIsGreaterThanMaxValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You are not a member of a usergroup.
        /// </summary>
        public static string MISSGING_GROUP_MEMBERSHIP {
            get {
                return ResourceManager.GetString("MISSGING_GROUP_MEMBERSHIP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Missing 6-Flux data. Please make sure that you retrieve a standard with 6-Flux-data if you do not enter them manually.
        /// </summary>
        public static string Missing6FluxData {
            get {
                return ResourceManager.GetString("Missing6FluxData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Missing colorant Set.
        /// </summary>
        public static string MissingColorantSet {
            get {
                return ResourceManager.GetString("MissingColorantSet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Can not parallel a template without colorantset defined. Apply Colorantset first if you want to process only one single template.
        /// </summary>
        public static string MissingColorantSetForParallelTemplate {
            get {
                return ResourceManager.GetString("MissingColorantSetForParallelTemplate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Colorant Set is missing in template.
        /// </summary>
        public static string MissingColorantSetInTemplate {
            get {
                return ResourceManager.GetString("MissingColorantSetInTemplate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Missing Colormatch Template.
        /// </summary>
        public static string MissingColormatchTemplate {
            get {
                return ResourceManager.GetString("MissingColormatchTemplate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Missing Colorquality Part in CXF-File. Maybe the exclude list is too strict.
        /// </summary>
        public static string MissingColorQualityPartInCxfFile {
            get {
                return ResourceManager.GetString("MissingColorQualityPartInCxfFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Missing Exclude List.
        /// </summary>
        public static string MissingExcludeList {
            get {
                return ResourceManager.GetString("MissingExcludeList", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Missing File &apos;{0}&apos;.
        /// </summary>
        public static string MissingFile0 {
            get {
                return ResourceManager.GetString("MissingFile0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Missing the default folder access group.
        /// </summary>
        public static string MissingFolderAccessDefaultGroup {
            get {
                return ResourceManager.GetString("MissingFolderAccessDefaultGroup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Missing Ingredients.
        /// </summary>
        public static string MissingIngredients {
            get {
                return ResourceManager.GetString("MissingIngredients", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Optical data for the gravimetric-volumetric model missing. Please check whether to approximate the absorption and scattering data from spectral data with void or substrate.
        /// </summary>
        public static string MissingOpticalDataForGravimetricVolumetricModel {
            get {
                return ResourceManager.GetString("MissingOpticalDataForGravimetricVolumetricModel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Missing Parallel Templates.
        /// </summary>
        public static string MissingParallelTemplates {
            get {
                return ResourceManager.GetString("MissingParallelTemplates", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No result for &apos;{0}&apos; (Use Formulation or colorant recipes).
        /// </summary>
        public static string MissingRecipeForTarget0 {
            get {
                return ResourceManager.GetString("MissingRecipeForTarget0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Missing Source.
        /// </summary>
        public static string MissingSource {
            get {
                return ResourceManager.GetString("MissingSource", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Missing Substrate.
        /// </summary>
        public static string MissingSubstrate {
            get {
                return ResourceManager.GetString("MissingSubstrate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Missing Substrate Folder.
        /// </summary>
        public static string MissingSubstrateFolder {
            get {
                return ResourceManager.GetString("MissingSubstrateFolder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Substrate is missing in template.
        /// </summary>
        public static string MissingSubstrateInTemplate {
            get {
                return ResourceManager.GetString("MissingSubstrateInTemplate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Missing Target Folder.
        /// </summary>
        public static string MissingTargetFolder {
            get {
                return ResourceManager.GetString("MissingTargetFolder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Missing Template.
        /// </summary>
        public static string MissingTemplate {
            get {
                return ResourceManager.GetString("MissingTemplate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Missing Viscosity.
        /// </summary>
        public static string MissingViscosity {
            get {
                return ResourceManager.GetString("MissingViscosity", resourceCulture);
            }
        }
    }
}
