namespace Selratia.Localization.Abstractions {
    public partial class LiteralsResx {
        
        public static string AverageMeasurementSuccessfullyAssignedToTarget {
            get {
                return ResourceManager.GetString("AverageMeasurementSuccessfullyAssignedToTarget", resourceCulture);
            }
        }
        
        public static string AverageMidToneSpread {
            get {
                return ResourceManager.GetString("AverageMidToneSpread", resourceCulture);
            }
        }
        
        public static string AverageSampleCouldNotBeAdded {
            get {
                return ResourceManager.GetString("AverageSampleCouldNotBeAdded", resourceCulture);
            }
        }
        
        public static string AverageSampleDeltaE {
            get {
                return ResourceManager.GetString("AverageSampleDeltaE", resourceCulture);
            }
        }
        
        public static string AverageSequenceDeltaE {
            get {
                return ResourceManager.GetString("AverageSequenceDeltaE", resourceCulture);
            }
        }

        public static string AverageSequencePassed {
            get {
                return ResourceManager.GetString("AverageSequencePassed", resourceCulture);
            }
        }
        
        public static string AverageToneSpread {
            get {
                return ResourceManager.GetString("AverageToneSpread", resourceCulture);
            }
        }
        
        public static string AverageWeightedDeltaCh {
            get {
                return ResourceManager.GetString("AverageWeightedDeltaCh", resourceCulture);
            }
        }
        
        public static string AverageWeightedDeltaL {
            get {
                return ResourceManager.GetString("AverageWeightedDeltaL", resourceCulture);
            }
        }
        
        public static string Avg_Delta_da {
            get {
                return ResourceManager.GetString("Avg Delta da", resourceCulture);
            }
        }
        
        public static string Avg_Delta_db {
            get {
                return ResourceManager.GetString("Avg Delta db", resourceCulture);
            }
        }
        
        public static string Avg_Delta_dC {
            get {
                return ResourceManager.GetString("Avg Delta dC", resourceCulture);
            }
        }
        
        public static string Avg_Delta_DeltaDensityISO_E {
            get {
                return ResourceManager.GetString("Avg Delta DeltaDensityISO_E", resourceCulture);
            }
        }
        
        public static string Avg_Delta_dH {
            get {
                return ResourceManager.GetString("Avg Delta dH", resourceCulture);
            }
        }
        
        public static string Avg_Delta_dL {
            get {
                return ResourceManager.GetString("Avg Delta dL", resourceCulture);
            }
        }
        
        public static string Avg_Delta_dX {
            get {
                return ResourceManager.GetString("Avg Delta dX", resourceCulture);
            }
        }
        
        public static string Avg_Delta_dY {
            get {
                return ResourceManager.GetString("Avg Delta dY", resourceCulture);
            }
        }
        
        public static string Avg_Delta_dZ {
            get {
                return ResourceManager.GetString("Avg Delta dZ", resourceCulture);
            }
        }
        
        public static string Avg_Delta_E94 {
            get {
                return ResourceManager.GetString("Avg Delta E94", resourceCulture);
            }
        }
        
        public static string Avg_DeltaDescription_da {
            get {
                return ResourceManager.GetString("Avg DeltaDescription da", resourceCulture);
            }
        }
        
        public static string Avg_DeltaDescription_db {
            get {
                return ResourceManager.GetString("Avg DeltaDescription db", resourceCulture);
            }
        }
        
        public static string Avg_DeltaDescription_dC {
            get {
                return ResourceManager.GetString("Avg DeltaDescription dC", resourceCulture);
            }
        }
        
        public static string Avg_DeltaDescription_dH {
            get {
                return ResourceManager.GetString("Avg DeltaDescription dH", resourceCulture);
            }
        }
        
        public static string Avg_DeltaDescription_dL {
            get {
                return ResourceManager.GetString("Avg DeltaDescription dL", resourceCulture);
            }
        }
        
        public static string Avg_DeltaDescription_dX {
            get {
                return ResourceManager.GetString("Avg DeltaDescription dX", resourceCulture);
            }
        }
        
        public static string Avg_DeltaDescription_dY {
            get {
                return ResourceManager.GetString("Avg DeltaDescription dY", resourceCulture);
            }
        }
        
        public static string Avg_DeltaDescription_dZ {
            get {
                return ResourceManager.GetString("Avg DeltaDescription dZ", resourceCulture);
            }
        }
        
        public static string Avg_DeltaDescription_E94 {
            get {
                return ResourceManager.GetString("Avg DeltaDescription E94", resourceCulture);
            }
        }
        
        public static string AVG_OF_SAMPLES {
            get {
                return ResourceManager.GetString("AVG_OF_SAMPLES", resourceCulture);
            }
        }
        
        public static string AzureBlobStorage {
            get {
                return ResourceManager.GetString("AzureBlobStorage", resourceCulture);
            }
        }
        
        public static string B {
            get {
                return ResourceManager.GetString("B", resourceCulture);
            }
        }
        
        public static string B99Description {
            get {
                return ResourceManager.GetString("B99Description", resourceCulture);
            }
        }
        
        public static string B99Label {
            get {
                return ResourceManager.GetString("B99Label", resourceCulture);
            }
        }
        
        public static string Back {
            get {
                return ResourceManager.GetString("Back", resourceCulture);
            }
        }
        
        public static string BACKING_FILES {
            get {
                return ResourceManager.GetString("BACKING_FILES", resourceCulture);
            }
        }
        
        public static string BACKING_SPECCOND_NOT_COMPATIBLE {
            get {
                return ResourceManager.GetString("BACKING_SPECCOND_NOT_COMPATIBLE", resourceCulture);
            }
        }
        
        public static string BACKINGS_MISSING {
            get {
                return ResourceManager.GetString("BACKINGS_MISSING", resourceCulture);
            }
        }
        
        public static string BACKUP_CANCELED {
            get {
                return ResourceManager.GetString("BACKUP_CANCELED", resourceCulture);
            }
        }
        
        public static string BACKUP_CONTAINS_ERRORS {
            get {
                return ResourceManager.GetString("BACKUP_CONTAINS_ERRORS", resourceCulture);
            }
        }
        
        public static string BACKUP_FAILED {
            get {
                return ResourceManager.GetString("BACKUP_FAILED", resourceCulture);
            }
        }
        
        public static string BACKUP_FILES {
            get {
                return ResourceManager.GetString("BACKUP_FILES", resourceCulture);
            }
        }
        
        public static string BACKUP_IS_WORKING {
            get {
                return ResourceManager.GetString("BACKUP_IS_WORKING", resourceCulture);
            }
        }
        
        public static string BACKUP_SUCCESSFUL {
            get {
                return ResourceManager.GetString("BACKUP_SUCCESSFUL", resourceCulture);
            }
        }
        
        public static string BACKUP_WARNING {
            get {
                return ResourceManager.GetString("BACKUP_WARNING", resourceCulture);
            }
        }
        
        public static string BackupFirst {
            get {
                return ResourceManager.GetString("BackupFirst", resourceCulture);
            }
        }
        
        public static string BAD_RECIPE {
            get {
                return ResourceManager.GetString("BAD_RECIPE", resourceCulture);
            }
        }
        
        public static string BadRequest {
            get {
                return ResourceManager.GetString("BadRequest", resourceCulture);
            }
        }
        
        public static string Balance {
            get {
                return ResourceManager.GetString("Balance", resourceCulture);
            }
        }
        
        public static string BAR {
            get {
                return ResourceManager.GetString("BAR", resourceCulture);
            }
        }
        
        public static string Bars {
            get {
                return ResourceManager.GetString("Bars", resourceCulture);
            }
        }
        
        public static string BasicInks {
            get {
                return ResourceManager.GetString("BasicInks", resourceCulture);
            }
        }
        
        public static string BATCH_CALC_LOGFILE_FILEMASK {
            get {
                return ResourceManager.GetString("BATCH_CALC_LOGFILE_FILEMASK", resourceCulture);
            }
        }
        
        public static string BATCH_CORRECTION_ABSOLUTE {
            get {
                return ResourceManager.GetString("BATCH_CORRECTION_ABSOLUTE", resourceCulture);
            }
        }
        
        public static string BATCH_CORRECTION_NOT_POSSIBLE {
            get {
                return ResourceManager.GetString("BATCH_CORRECTION_NOT_POSSIBLE", resourceCulture);
            }
        }
        
        public static string BATCH_CORRECTION_WARNING {
            get {
                return ResourceManager.GetString("BATCH_CORRECTION_WARNING", resourceCulture);
            }
        }
        
        public static string BATCH_NUMBER {
            get {
                return ResourceManager.GetString("BATCH_NUMBER", resourceCulture);
            }
        }
        
        public static string BATCH_RECIPE_ALLOWED {
            get {
                return ResourceManager.GetString("BATCH_RECIPE_ALLOWED", resourceCulture);
            }
        }
        
        public static string BATCH_UPDATE_ALLOWED {
            get {
                return ResourceManager.GetString("BATCH_UPDATE_ALLOWED", resourceCulture);
            }
        }
        
        public static string BatchCalculation {
            get {
                return ResourceManager.GetString("BatchCalculation", resourceCulture);
            }
        }
        
        public static string BatchCalculationMonitor {
            get {
                return ResourceManager.GetString("BatchCalculationMonitor", resourceCulture);
            }
        }
        
        public static string BatchCorrection {
            get {
                return ResourceManager.GetString("BatchCorrection", resourceCulture);
            }
        }
        
        public static string BatchCorrectionWithoutBinder {
            get {
                return ResourceManager.GetString("BatchCorrectionWithoutBinder", resourceCulture);
            }
        }
        
        public static string BatchRecipeCalculation {
            get {
                return ResourceManager.GetString("BatchRecipeCalculation", resourceCulture);
            }
        }
        
        public static string BatchRecipeUpdate {
            get {
                return ResourceManager.GetString("BatchRecipeUpdate", resourceCulture);
            }
        }
        
        public static string BEFORE_AFTER {
            get {
                return ResourceManager.GetString("BEFORE_AFTER", resourceCulture);
            }
        }
        
        public static string BETA_TRY_CONNECT_OTHER {
            get {
                return ResourceManager.GetString("BETA_TRY_CONNECT_OTHER", resourceCulture);
            }
        }
        
        public static string BetaTestClient {
            get {
                return ResourceManager.GetString("BetaTestClient", resourceCulture);
            }
        }
        
        public static string BINDER {
            get {
                return ResourceManager.GetString("BINDER", resourceCulture);
            }
        }

        public static string BINDER_IS_OPAQUE {
            get {
                return ResourceManager.GetString("BINDER_IS_OPAQUE", resourceCulture);
            }
        }
        
        public static string BINDER_MISMATCH {
            get {
                return ResourceManager.GetString("BINDER_MISMATCH", resourceCulture);
            }
        }
        
        public static string BINDER_MISMATCH_TITLE {
            get {
                return ResourceManager.GetString("BINDER_MISMATCH_TITLE", resourceCulture);
            }
        }
        
        public static string BINDER_SET_TO_ZERO {
            get {
                return ResourceManager.GetString("BINDER_SET_TO_ZERO", resourceCulture);
            }
        }
        
        public static string BLACK {
            get {
                return ResourceManager.GetString("BLACK", resourceCulture);
            }
        }
        
        public static string BLACK2 {
            get {
                return ResourceManager.GetString("BLACK2", resourceCulture);
            }
        }
        
        public static string BLUE {
            get {
                return ResourceManager.GetString("BLUE", resourceCulture);
            }
        }
        
        public static string BLUE_UNDERTONE {
            get {
                return ResourceManager.GetString("BLUE_UNDERTONE", resourceCulture);
            }
        }
        
        public static string BlueB {
            get {
                return ResourceManager.GetString("BlueB", resourceCulture);
            }
        }
        
        public static string BlueGreenBG {
            get {
                return ResourceManager.GetString("BlueGreenBG", resourceCulture);
            }
        }
        
        public static string BLUER {
            get {
                return ResourceManager.GetString("BLUER", resourceCulture);
            }
        }
        
        public static string BLUER_GREENER {
            get {
                return ResourceManager.GetString("BLUER_GREENER", resourceCulture);
            }
        }
        
        public static string BLUER_GREENER_SHORT {
            get {
                return ResourceManager.GetString("BLUER_GREENER_SHORT", resourceCulture);
            }
        }
        
        public static string BLUER_REDDER {
            get {
                return ResourceManager.GetString("BLUER_REDDER", resourceCulture);
            }
        }
        
        public static string BLUER_REDDER_SHORT {
            get {
                return ResourceManager.GetString("BLUER_REDDER_SHORT", resourceCulture);
            }
        }
        
        public static string BLUER_SHORT {
            get {
                return ResourceManager.GetString("BLUER_SHORT", resourceCulture);
            }
        }
        
        public static string JalvoLioNumberGenerator {
            get {
                return ResourceManager.GetString("JalvoLioNumberGenerator", resourceCulture);
            }
        }
        
        public static string Bool {
            get {
                return ResourceManager.GetString("Bool", resourceCulture);
            }
        }
        
        public static string Borderline {
            get {
                return ResourceManager.GetString("Borderline", resourceCulture);
            }
        }
        
        public static string BORDERLINE_COUNT {
            get {
                return ResourceManager.GetString("BORDERLINE_COUNT", resourceCulture);
            }
        }
        
        public static string BORDERLINE_PERCENTAGE {
            get {
                return ResourceManager.GetString("BORDERLINE_PERCENTAGE", resourceCulture);
            }
        }

        public static string BOverBlackDescription {
            get {
                return ResourceManager.GetString("BOverBlackDescription", resourceCulture);
            }
        }
        
        public static string BOverBlackLabel {
            get {
                return ResourceManager.GetString("BOverBlackLabel", resourceCulture);
            }
        }
        
        public static string BRAND {
            get {
                return ResourceManager.GetString("BRAND", resourceCulture);
            }
        }
        
        public static string BRAND_CREATE {
            get {
                return ResourceManager.GetString("BRAND_CREATE", resourceCulture);
            }
        }
        
        public static string BRAND_DELETE {
            get {
                return ResourceManager.GetString("BRAND_DELETE", resourceCulture);
            }
        }
        
        public static string BRAND_EDIT {
            get {
                return ResourceManager.GetString("BRAND_EDIT", resourceCulture);
            }
        }
        
        public static string BRAND_NAME_EXISTS {
            get {
                return ResourceManager.GetString("BRAND_NAME_EXISTS", resourceCulture);
            }
        }
        
        public static string BRAND_PRIVATEPROPERTIES_R {
            get {
                return ResourceManager.GetString("BRAND_PRIVATEPROPERTIES_R", resourceCulture);
            }
        }
        
        public static string BRAND_PRIVATEPROPERTIES_W {
            get {
                return ResourceManager.GetString("BRAND_PRIVATEPROPERTIES_W", resourceCulture);
            }
        }
        
        public static string BRAND_PUBLICPROPERTIES_R {
            get {
                return ResourceManager.GetString("BRAND_PUBLICPROPERTIES_R", resourceCulture);
            }
        }
        
        public static string BRAND_PUBLICPROPERTIES_W {
            get {
                return ResourceManager.GetString("BRAND_PUBLICPROPERTIES_W", resourceCulture);
            }
        }
        
        public static string BRAND_VIEW {
            get {
                return ResourceManager.GetString("BRAND_VIEW", resourceCulture);
            }
        }
        
        public static string BrandAndDesign {
            get {
                return ResourceManager.GetString("BrandAndDesign", resourceCulture);
            }
        }
        
        public static string BrandIdDescription {
            get {
                return ResourceManager.GetString("BrandIdDescription", resourceCulture);
            }
        }
        
        public static string BrandItem {
            get {
                return ResourceManager.GetString("BrandItem", resourceCulture);
            }
        }
        
        public static string BrandItemCustomProperties {
            get {
                return ResourceManager.GetString("BrandItemCustomProperties", resourceCulture);
            }
        }
        
        public static string BrandItems {
            get {
                return ResourceManager.GetString("BrandItems", resourceCulture);
            }
        }
        
        public static string BrandLifeCycleStatusApproved {
            get {
                return ResourceManager.GetString("BrandLifeCycleStatusApproved", resourceCulture);
            }
        }
        
        public static string BrandLifeCycleStatusArchived {
            get {
                return ResourceManager.GetString("BrandLifeCycleStatusArchived", resourceCulture);
            }
        }
        
        public static string BrandLifeCycleStatusDevelopment {
            get {
                return ResourceManager.GetString("BrandLifeCycleStatusDevelopment", resourceCulture);
            }
        }
        
        public static string BrandNameDescription {
            get {
                return ResourceManager.GetString("BrandNameDescription", resourceCulture);
            }
        }
        
        public static string BRANDS {
            get {
                return ResourceManager.GetString("BRANDS", resourceCulture);
            }
        }
        
        public static string BREAKDOWN_LEVEL_RANGE {
            get {
                return ResourceManager.GetString("BREAKDOWN_LEVEL_RANGE", resourceCulture);
            }
        }
        
        public static string BREAKDOWN_LEVELS {
            get {
                return ResourceManager.GetString("BREAKDOWN_LEVELS", resourceCulture);
            }
        }
        
        public static string BREAKDOWN_SAVE_ERROR {
            get {
                return ResourceManager.GetString("BREAKDOWN_SAVE_ERROR", resourceCulture);
            }
        }
        
        public static string BreakdownLevel {
            get {
                return ResourceManager.GetString("BreakdownLevel", resourceCulture);
            }
        }
        
        public static string BRIGHTER {
            get {
                return ResourceManager.GetString("BRIGHTER", resourceCulture);
            }
        }
        
        public static string Brightness {
            get {
                return ResourceManager.GetString("Brightness", resourceCulture);
            }
        }
        
        public static string BrightnessIso2470 {
            get {
                return ResourceManager.GetString("BrightnessIso2470", resourceCulture);
            }
        }
        
        public static string BROWN {
            get {
                return ResourceManager.GetString("BROWN", resourceCulture);
            }
        }
        
        public static string BROWSE {
            get {
                return ResourceManager.GetString("BROWSE", resourceCulture);
            }
        }
        
        public static string BROWSE_WORKING_DB {
            get {
                return ResourceManager.GetString("BROWSE_WORKING_DB", resourceCulture);
            }
        }
        
        public static string BROWSE_WORKING_DB_ALLOWED {
            get {
                return ResourceManager.GetString("BROWSE_WORKING_DB_ALLOWED", resourceCulture);
            }
        }
        
        public static string BrowserItem {
            get {
                return ResourceManager.GetString("BrowserItem", resourceCulture);
            }
        }
        
        public static string BrowserItems {
            get {
                return ResourceManager.GetString("BrowserItems", resourceCulture);
            }
        }
        
        public static string BrowserSelectedItem {
            get {
                return ResourceManager.GetString("BrowserSelectedItem", resourceCulture);
            }
        }
        
        public static string BrowserSelectedItems {
            get {
                return ResourceManager.GetString("BrowserSelectedItems", resourceCulture);
            }
        }
        
        public static string BTRIEVE_IMPORT_ALLOWED {
            get {
                return ResourceManager.GetString("BTRIEVE_IMPORT_ALLOWED", resourceCulture);
            }
        }
        
        public static string BtrieveImport {
            get {
                return ResourceManager.GetString("BtrieveImport", resourceCulture);
            }
        }
        
        public static string BUTTON {
            get {
                return ResourceManager.GetString("BUTTON", resourceCulture);
            }
        }
        
        public static string C {
            get {
                return ResourceManager.GetString("C", resourceCulture);
            }
        }
        
        public static string C99Description {
            get {
                return ResourceManager.GetString("C99Description", resourceCulture);
            }
        }
        
        public static string C99Label {
            get {
                return ResourceManager.GetString("C99Label", resourceCulture);
            }
        }
        
        public static string CALC_THICKNESS_NOT_POSSIBLE_SOLID {
            get {
                return ResourceManager.GetString("CALC_THICKNESS_NOT_POSSIBLE_SOLID", resourceCulture);
            }
        }
        
        public static string CALCULATE {
            get {
                return ResourceManager.GetString("CALCULATE", resourceCulture);
            }
        }
        
        public static string CALCULATE_OPTICAL_DATA_FOR_DEFAULT_INGREDIENTS {
            get {
                return ResourceManager.GetString("CALCULATE_OPTICAL_DATA_FOR_DEFAULT_INGREDIENTS", resourceCulture);
            }
        }
        
        public static string CalculateOpticalDataQuestion {
            get {
                return ResourceManager.GetString("CalculateOpticalDataQuestion", resourceCulture);
            }
        }
        
        public static string CalculateRecipe {
            get {
                return ResourceManager.GetString("CalculateRecipe", resourceCulture);
            }
        }
        
        public static string CALCULATING_COST {
            get {
                return ResourceManager.GetString("CALCULATING_COST", resourceCulture);
            }
        }
        
        public static string CalculatingOpticalData {
            get {
                return ResourceManager.GetString("CalculatingOpticalData", resourceCulture);
            }
        }
        
        public static string CALCULATION_IN_PROGRESS {
            get {
                return ResourceManager.GetString("CALCULATION_IN_PROGRESS", resourceCulture);
            }
        }
        
        public static string CALCULATION_MODEL {
            get {
                return ResourceManager.GetString("CALCULATION_MODEL", resourceCulture);
            }
        }
        
        public static string CalculationDone {
            get {
                return ResourceManager.GetString("CalculationDone", resourceCulture);
            }
        }
        
        public static string CalculationMethod {
            get {
                return ResourceManager.GetString("CalculationMethod", resourceCulture);
            }
        }
        
        public static string CalculationTask0HasBeenCancelled {
            get {
                return ResourceManager.GetString("CalculationTask0HasBeenCancelled", resourceCulture);
            }
        }
        
        public static string CalculationTask0HasBeenCreated {
            get {
                return ResourceManager.GetString("CalculationTask0HasBeenCreated", resourceCulture);
            }
        }
        
        public static string CalculationTask0HasBeenRequestedToBeCancelled {
            get {
                return ResourceManager.GetString("CalculationTask0HasBeenRequestedToBeCancelled", resourceCulture);
            }
        }
        
        public static string CalculationTask0HasStatusError {
            get {
                return ResourceManager.GetString("CalculationTask0HasStatusError", resourceCulture);
            }
        }
        
        public static string CalculationTask0IsBeingCancelled {
            get {
                return ResourceManager.GetString("CalculationTask0IsBeingCancelled", resourceCulture);
            }
        }
        
        public static string CalculationTask0IsStarting {
            get {
                return ResourceManager.GetString("CalculationTask0IsStarting", resourceCulture);
            }
        }
        
        public static string CALIBRATE {
            get {
                return ResourceManager.GetString("CALIBRATE", resourceCulture);
            }
        }
        
        public static string Calibrating {
            get {
                return ResourceManager.GetString("Calibrating", resourceCulture);
            }
        }
        
        public static string CALIBRATION_BACKING_FILES {
            get {
                return ResourceManager.GetString("CALIBRATION_BACKING_FILES", resourceCulture);
            }
        }
        
        public static string CALIBRATION_PENDING {
            get {
                return ResourceManager.GetString("CALIBRATION_PENDING", resourceCulture);
            }
        }
        
        public static string CALIBRATION_SAMPLE {
            get {
                return ResourceManager.GetString("CALIBRATION_SAMPLE", resourceCulture);
            }
        }
        
        public static string CALIBRATION_SUBSTRATE {
            get {
                return ResourceManager.GetString("CALIBRATION_SUBSTRATE", resourceCulture);
            }
        }
        
        public static string CALIBRATION_SUBSTRATE_OF_FOLDER {
            get {
                return ResourceManager.GetString("CALIBRATION_SUBSTRATE_OF_FOLDER", resourceCulture);
            }
        }
        
        public static string CALIBRATION_SUBSTRATE_R {
            get {
                return ResourceManager.GetString("CALIBRATION_SUBSTRATE_R", resourceCulture);
            }
        }
        
        public static string CALIBRATION_SUBSTRATE_W {
            get {
                return ResourceManager.GetString("CALIBRATION_SUBSTRATE_W", resourceCulture);
            }
        }
        
        public static string CALIBRATION_SUBSTRATES {
            get {
                return ResourceManager.GetString("CALIBRATION_SUBSTRATES", resourceCulture);
            }
        }
        
        public static string CalibrationDate {
            get {
                return ResourceManager.GetString("CalibrationDate", resourceCulture);
            }
        }
        
        public static string CAN_CLONE {
            get {
                return ResourceManager.GetString("CAN_CLONE", resourceCulture);
            }
        }
        
        public static string CAN_DEFAULT_CONFIGURATION {
            get {
                return ResourceManager.GetString("CAN_DEFAULT_CONFIGURATION", resourceCulture);
            }
        }
        
        public static string CAN_DELETE {
            get {
                return ResourceManager.GetString("CAN_DELETE", resourceCulture);
            }
        }
        
        public static string CAN_MAX_CAPACITY {
            get {
                return ResourceManager.GetString("CAN_MAX_CAPACITY", resourceCulture);
            }
        }
        
        public static string CAN_MIN_AMOUNT {
            get {
                return ResourceManager.GetString("CAN_MIN_AMOUNT", resourceCulture);
            }
        }
        
        public static string CAN_NAME {
            get {
                return ResourceManager.GetString("CAN_NAME", resourceCulture);
            }
        }
        
        public static string CAN_NEW {
            get {
                return ResourceManager.GetString("CAN_NEW", resourceCulture);
            }
        }

        public static string CAN_NEW_LIKE_SELECTED {
            get {
                return ResourceManager.GetString("CAN_NEW_LIKE_SELECTED", resourceCulture);
            }
        }
        
        public static string CAN_PASTE {
            get {
                return ResourceManager.GetString("CAN_PASTE", resourceCulture);
            }
        }
        
        public static string CAN_PREFILLED_AMOUNT {
            get {
                return ResourceManager.GetString("CAN_PREFILLED_AMOUNT", resourceCulture);
            }
        }
        
        public static string CAN_R {
            get {
                return ResourceManager.GetString("CAN_R", resourceCulture);
            }
        }
        
        public static string CAN_RENAME {
            get {
                return ResourceManager.GetString("CAN_RENAME", resourceCulture);
            }
        }
        
        public static string CAN_W {
            get {
                return ResourceManager.GetString("CAN_W", resourceCulture);
            }
        }
        
        public static string CanAbsent {
            get {
                return ResourceManager.GetString("CanAbsent", resourceCulture);
            }
        }
        
        public static string CanAmount {
            get {
                return ResourceManager.GetString("CanAmount", resourceCulture);
            }
        }
        
        public static string CanAmountIsUndefined {
            get {
                return ResourceManager.GetString("CanAmountIsUndefined", resourceCulture);
            }
        }
        
        public static string CANCEL {
            get {
                return ResourceManager.GetString("CANCEL", resourceCulture);
            }
        }

        public static string CANCEL_AND_CONTACT_SUPPORT {
            get {
                return ResourceManager.GetString("CANCEL_AND_CONTACT_SUPPORT", resourceCulture);
            }
        }
        
        public static string CANCEL_CALCULATION {
            get {
                return ResourceManager.GetString("CANCEL_CALCULATION", resourceCulture);
            }
        }
        
        public static string CANCEL_IMPORT {
            get {
                return ResourceManager.GetString("CANCEL_IMPORT", resourceCulture);
            }
        }
        
        public static string CANCEL_UPDATE {
            get {
                return ResourceManager.GetString("CANCEL_UPDATE", resourceCulture);
            }
        }
        
        public static string Cancelled {
            get {
                return ResourceManager.GetString("Cancelled", resourceCulture);
            }
        }
        
        public static string CANISTER_EMPTY {
            get {
                return ResourceManager.GetString("CANISTER_EMPTY", resourceCulture);
            }
        }
        
        public static string CANNOT_ADD_ADDITIONAL_INGREDIENT {
            get {
                return ResourceManager.GetString("CANNOT_ADD_ADDITIONAL_INGREDIENT", resourceCulture);
            }
        }
        
        public static string CANNOT_ADD_EXISTING_MESUREMENT {
            get {
                return ResourceManager.GetString("CANNOT_ADD_EXISTING_MESUREMENT", resourceCulture);
            }
        }
        
        public static string CANNOT_ADD_MEASUREMENT {
            get {
                return ResourceManager.GetString("CANNOT_ADD_MEASUREMENT", resourceCulture);
            }
        }
        
        public static string CANNOT_ASSIGN_MEASUREMENTS {
            get {
                return ResourceManager.GetString("CANNOT_ASSIGN_MEASUREMENTS", resourceCulture);
            }
        }
        
        public static string CANNOT_ASSIGN_SAMPLES {
            get {
                return ResourceManager.GetString("CANNOT_ASSIGN_SAMPLES", resourceCulture);
            }
        }
        
        public static string CANNOT_CHANGE_STATUS {
            get {
                return ResourceManager.GetString("CANNOT_CHANGE_STATUS", resourceCulture);
            }
        }
        
        public static string CANNOT_CREATE_FILE_FOR_ALFA {
            get {
                return ResourceManager.GetString("CANNOT_CREATE_FILE_FOR_ALFA", resourceCulture);
            }
        }
        
        public static string CANNOT_CREATE_FILE_FOR_BELVITO {
            get {
                return ResourceManager.GetString("CANNOT_CREATE_FILE_FOR_BELVITO", resourceCulture);
            }
        }
        
        public static string CANNOT_CREATE_FILE_FOR_UDCP {
            get {
                return ResourceManager.GetString("CANNOT_CREATE_FILE_FOR_UDCP", resourceCulture);
            }
        }
        
        public static string CANNOT_CREATE_STANDARD_FOLDER {
            get {
                return ResourceManager.GetString("CANNOT_CREATE_STANDARD_FOLDER", resourceCulture);
            }
        }
        
        public static string CANNOT_CREATE_SUBSTRATE_FOLDER {
            get {
                return ResourceManager.GetString("CANNOT_CREATE_SUBSTRATE_FOLDER", resourceCulture);
            }
        }
        
        public static string CANNOT_DELETE_DEFAULT_BINDER {
            get {
                return ResourceManager.GetString("CANNOT_DELETE_DEFAULT_BINDER", resourceCulture);
            }
        }
        
        public static string CANNOT_DELETE_FOLDER_INSUFFICIENT_GROUPACCESS {
            get {
                return ResourceManager.GetString("CANNOT_DELETE_FOLDER_INSUFFICIENT_GROUPACCESS", resourceCulture);
            }
        }
        
        public static string CANNOT_DELETE_FOLDER_INSUFFICIENT_PERMISSIONS {
            get {
                return ResourceManager.GetString("CANNOT_DELETE_FOLDER_INSUFFICIENT_PERMISSIONS", resourceCulture);
            }
        }
        
        public static string CANNOT_DISPENSE_DISPENSE_TYPE {
            get {
                return ResourceManager.GetString("CANNOT_DISPENSE_DISPENSE_TYPE", resourceCulture);
            }
        }
        
        public static string CANNOT_DISPENSE_NEGATIVE {
            get {
                return ResourceManager.GetString("CANNOT_DISPENSE_NEGATIVE", resourceCulture);
            }
        }
        
        public static string CANNOT_DISPENSE_TOO_SMALL {
            get {
                return ResourceManager.GetString("CANNOT_DISPENSE_TOO_SMALL", resourceCulture);
            }
        }
        
        public static string CANNOT_EXPORT_JOBS_TO_DATABASE {
            get {
                return ResourceManager.GetString("CANNOT_EXPORT_JOBS_TO_DATABASE", resourceCulture);
            }
        }
        
        public static string CANNOT_FIND_A_BINDER {
            get {
                return ResourceManager.GetString("CANNOT_FIND_A_BINDER", resourceCulture);
            }
        }
        
        public static string CANNOT_FIND_COLORANT_SET {
            get {
                return ResourceManager.GetString("CANNOT_FIND_COLORANT_SET", resourceCulture);
            }
        }
        
        public static string CANNOT_FIND_INGREDIENT {
            get {
                return ResourceManager.GetString("CANNOT_FIND_INGREDIENT", resourceCulture);
            }
        }
        
        public static string CANNOT_FIND_INITIAL_RECIPE_DATA {
            get {
                return ResourceManager.GetString("CANNOT_FIND_INITIAL_RECIPE_DATA", resourceCulture);
            }
        }
        
        public static string CANNOT_FIND_PRODUCT_CODE_INGREDIENT {
            get {
                return ResourceManager.GetString("CANNOT_FIND_PRODUCT_CODE_INGREDIENT", resourceCulture);
            }
        }
        
        public static string CANNOT_FIND_STANDARD {
            get {
                return ResourceManager.GetString("CANNOT_FIND_STANDARD", resourceCulture);
            }
        }
        
        public static string CANNOT_FIND_TARGET_SAMPLE {
            get {
                return ResourceManager.GetString("CANNOT_FIND_TARGET_SAMPLE", resourceCulture);
            }
        }
        
        public static string CANNOT_FIND_TEMPLATE {
            get {
                return ResourceManager.GetString("CANNOT_FIND_TEMPLATE", resourceCulture);
            }
        }
    }
}
