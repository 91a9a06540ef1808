namespace Selratia.Localization.Abstractions {
    public partial class LiteralsResx {
        
        public static string PropertyTypeId {
            get {
                return ResourceManager.GetString("PropertyTypeId", resourceCulture);
            }
        }
        
        public static string PropertyTypes {
            get {
                return ResourceManager.GetString("PropertyTypes", resourceCulture);
            }
        }
        
        public static string PropertyValue {
            get {
                return ResourceManager.GetString("PropertyValue", resourceCulture);
            }
        }
        
        public static string PropertyValueCannotBeEmpty {
            get {
                return ResourceManager.GetString("PropertyValueCannotBeEmpty", resourceCulture);
            }
        }
        
        public static string PropertyValueIsTooLong {
            get {
                return ResourceManager.GetString("PropertyValueIsTooLong", resourceCulture);
            }
        }
        
        public static string ProvideMandatoryProperties {
            get {
                return ResourceManager.GetString("ProvideMandatoryProperties", resourceCulture);
            }
        }
        
        public static string ProxySettings {
            get {
                return ResourceManager.GetString("ProxySettings", resourceCulture);
            }
        }
        
        public static string PURPLE {
            get {
                return ResourceManager.GetString("PURPLE", resourceCulture);
            }
        }
        
        public static string PushAndForwardRecipeAndShadePhysical {
            get {
                return ResourceManager.GetString("PushAndForwardRecipeAndShadePhysical", resourceCulture);
            }
        }
        
        public static string PushAndForwardRecipeAndShadeStandard {
            get {
                return ResourceManager.GetString("PushAndForwardRecipeAndShadeStandard", resourceCulture);
            }
        }
        
        public static string PushCancelledByUser {
            get {
                return ResourceManager.GetString("PushCancelledByUser", resourceCulture);
            }
        }
        
        public static string PushFailed {
            get {
                return ResourceManager.GetString("PushFailed", resourceCulture);
            }
        }
        
        public static string PushLabel {
            get {
                return ResourceManager.GetString("PushLabel", resourceCulture);
            }
        }
        
        public static string PushProductToColorManager {
            get {
                return ResourceManager.GetString("PushProductToColorManager", resourceCulture);
            }
        }
        
        public static string PushRecipeToColorManager {
            get {
                return ResourceManager.GetString("PushRecipeToColorManager", resourceCulture);
            }
        }
        
        public static string PushRecipeToHub {
            get {
                return ResourceManager.GetString("PushRecipeToHub", resourceCulture);
            }
        }
        
        public static string PushRecipeToHubAndAssign {
            get {
                return ResourceManager.GetString("PushRecipeToHubAndAssign", resourceCulture);
            }
        }
        
        public static string PushRecipeToHubAndForward {
            get {
                return ResourceManager.GetString("PushRecipeToHubAndForward", resourceCulture);
            }
        }
        
        public static string PushRecipeToHubAndForwardAndAssignCommand {
            get {
                return ResourceManager.GetString("PushRecipeToHubAndForwardAndAssignCommand", resourceCulture);
            }
        }
        
        public static string PushRecipeToPackageTool {
            get {
                return ResourceManager.GetString("PushRecipeToPackageTool", resourceCulture);
            }
        }
        
        public static string PushStandards {
            get {
                return ResourceManager.GetString("PushStandards", resourceCulture);
            }
        }
        
        public static string PushStandardToCollection {
            get {
                return ResourceManager.GetString("PushStandardToCollection", resourceCulture);
            }
        }
        
        public static string PushStandardToCollectionAndForward {
            get {
                return ResourceManager.GetString("PushStandardToCollectionAndForward", resourceCulture);
            }
        }
        
        public static string PushStandardToNewCollection {
            get {
                return ResourceManager.GetString("PushStandardToNewCollection", resourceCulture);
            }
        }
        
        public static string PushSuccessful {
            get {
                return ResourceManager.GetString("PushSuccessful", resourceCulture);
            }
        }
        
        public static string PVC {
            get {
                return ResourceManager.GetString("PVC", resourceCulture);
            }
        }
        
        public static string QC {
            get {
                return ResourceManager.GetString("QC", resourceCulture);
            }
        }
        
        public static string QC_CONTAINS_NO_MEASUREMENTS {
            get {
                return ResourceManager.GetString("QC_CONTAINS_NO_MEASUREMENTS", resourceCulture);
            }
        }
        
        public static string QC_JOB {
            get {
                return ResourceManager.GetString("QC_JOB", resourceCulture);
            }
        }
        
        public static string QC_JOB_FILES {
            get {
                return ResourceManager.GetString("QC_JOB_FILES", resourceCulture);
            }
        }
        
        public static string QC_JOB_NOT_FOUND {
            get {
                return ResourceManager.GetString("QC_JOB_NOT_FOUND", resourceCulture);
            }
        }
        
        public static string QC_JOB_TEMPLATE {
            get {
                return ResourceManager.GetString("QC_JOB_TEMPLATE", resourceCulture);
            }
        }
        
        public static string QC_JOB_WITH_NAME_EXISTS {
            get {
                return ResourceManager.GetString("QC_JOB_WITH_NAME_EXISTS", resourceCulture);
            }
        }
        
        public static string QC_JOB_WITHOUT_NAME {
            get {
                return ResourceManager.GetString("QC_JOB_WITHOUT_NAME", resourceCulture);
            }
        }
        
        public static string QC_JOBS {
            get {
                return ResourceManager.GetString("QC_JOBS", resourceCulture);
            }
        }
        
        public static string QC_JOBS_SUCCESSFULLY_SENT {
            get {
                return ResourceManager.GetString("QC_JOBS_SUCCESSFULLY_SENT", resourceCulture);
            }
        }
        
        public static string QC_METHOD_NAME {
            get {
                return ResourceManager.GetString("QC_METHOD_NAME", resourceCulture);
            }
        }
        
        public static string QC_TEMPLATE_NOT_ASSIGNED {
            get {
                return ResourceManager.GetString("QC_TEMPLATE_NOT_ASSIGNED", resourceCulture);
            }
        }
        
        public static string QC_TEMPLATE_NOT_DEFINED {
            get {
                return ResourceManager.GetString("QC_TEMPLATE_NOT_DEFINED", resourceCulture);
            }
        }
        
        public static string QC_TEMPLATE_NOT_FOUND {
            get {
                return ResourceManager.GetString("QC_TEMPLATE_NOT_FOUND", resourceCulture);
            }
        }
        
        public static string QC_TEMPLATE_R {
            get {
                return ResourceManager.GetString("QC_TEMPLATE_R", resourceCulture);
            }
        }
        
        public static string QC_TEMPLATE_W {
            get {
                return ResourceManager.GetString("QC_TEMPLATE_W", resourceCulture);
            }
        }
        
        public static string QC_TEMPLATES {
            get {
                return ResourceManager.GetString("QC_TEMPLATES", resourceCulture);
            }
        }
        
        public static string QCCustomProperties {
            get {
                return ResourceManager.GetString("QCCustomProperties", resourceCulture);
            }
        }
        
        public static string QCJOB_EXPORT_SUCCESSFUL {
            get {
                return ResourceManager.GetString("QCJOB_EXPORT_SUCCESSFUL", resourceCulture);
            }
        }
        
        public static string QCJobAttributes {
            get {
                return ResourceManager.GetString("QCJobAttributes", resourceCulture);
            }
        }
        
        public static string QcJobFolder {
            get {
                return ResourceManager.GetString("QcJobFolder", resourceCulture);
            }
        }
        
        public static string QcJobFolderPath {
            get {
                return ResourceManager.GetString("QcJobFolderPath", resourceCulture);
            }
        }
        
        public static string QcJobItem {
            get {
                return ResourceManager.GetString("QcJobItem", resourceCulture);
            }
        }
        
        public static string QCJobResults {
            get {
                return ResourceManager.GetString("QCJobResults", resourceCulture);
            }
        }
        
        public static string QCJOBS_COULD_NOT_BE_IMPORTED {
            get {
                return ResourceManager.GetString("QCJOBS_COULD_NOT_BE_IMPORTED", resourceCulture);
            }
        }
        
        public static string QCSpectrumChart {
            get {
                return ResourceManager.GetString("QCSpectrumChart", resourceCulture);
            }
        }
        
        public static string QCStatistics {
            get {
                return ResourceManager.GetString("QCStatistics", resourceCulture);
            }
        }
        
        public static string qcSubstrateControl1 {
            get {
                return ResourceManager.GetString("qcSubstrateControl1", resourceCulture);
            }
        }
        
        public static string qcWhitebaseControl1 {
            get {
                return ResourceManager.GetString("qcWhitebaseControl1", resourceCulture);
            }
        }
        
        public static string QSIS_URL {
            get {
                return ResourceManager.GetString("QSIS_URL", resourceCulture);
            }
        }
        
        public static string QTX_FILES {
            get {
                return ResourceManager.GetString("QTX_FILES", resourceCulture);
            }
        }
        
        public static string QTX_IMPORT_ALLOWED {
            get {
                return ResourceManager.GetString("QTX_IMPORT_ALLOWED", resourceCulture);
            }
        }
        
        public static string QTXImport {
            get {
                return ResourceManager.GetString("QTXImport", resourceCulture);
            }
        }
        
        public static string QUESTION {
            get {
                return ResourceManager.GetString("QUESTION", resourceCulture);
            }
        }
        
        public static string QUESTION_CHANGE_DATABASE {
            get {
                return ResourceManager.GetString("QUESTION_CHANGE_DATABASE", resourceCulture);
            }
        }
        
        public static string Quick0 {
            get {
                return ResourceManager.GetString("Quick0", resourceCulture);
            }
        }
        
        public static string QuickCorrection {
            get {
                return ResourceManager.GetString("QuickCorrection", resourceCulture);
            }
        }
        
        public static string QuickCorrectionRecipesDifferentSubstratesIgnored {
            get {
                return ResourceManager.GetString("QuickCorrectionRecipesDifferentSubstratesIgnored", resourceCulture);
            }
        }
        
        public static string QuickJob {
            get {
                return ResourceManager.GetString("QuickJob", resourceCulture);
            }
        }
        
        public static string QuickSearchAllowed {
            get {
                return ResourceManager.GetString("QuickSearchAllowed", resourceCulture);
            }
        }
        
        public static string QuickStandard {
            get {
                return ResourceManager.GetString("QuickStandard", resourceCulture);
            }
        }
        
        public static string QUOTA_EXCEEDED_TRY_FILTER {
            get {
                return ResourceManager.GetString("QUOTA_EXCEEDED_TRY_FILTER", resourceCulture);
            }
        }
        
        public static string RADIO_EXCLUDE {
            get {
                return ResourceManager.GetString("RADIO_EXCLUDE", resourceCulture);
            }
        }
        
        public static string RADIO_INCLUDE {
            get {
                return ResourceManager.GetString("RADIO_INCLUDE", resourceCulture);
            }
        }
        
        public static string RadioEnumeration {
            get {
                return ResourceManager.GetString("RadioEnumeration", resourceCulture);
            }
        }
        
        public static string RANGE {
            get {
                return ResourceManager.GetString("RANGE", resourceCulture);
            }
        }
        
        public static string RangeFrom {
            get {
                return ResourceManager.GetString("RangeFrom", resourceCulture);
            }
        }
        
        public static string RangeTo {
            get {
                return ResourceManager.GetString("RangeTo", resourceCulture);
            }
        }
        
        public static string RATIO {
            get {
                return ResourceManager.GetString("RATIO", resourceCulture);
            }
        }
        
        public static string READ_MAPPING_TABLE {
            get {
                return ResourceManager.GetString("READ_MAPPING_TABLE", resourceCulture);
            }
        }
        
        public static string READING_N {
            get {
                return ResourceManager.GetString("READING_N", resourceCulture);
            }
        }
        
        public static string READING_N_OUT_OF_M {
            get {
                return ResourceManager.GetString("READING_N_OUT_OF_M", resourceCulture);
            }
        }
        
        public static string READING_RECIPES {
            get {
                return ResourceManager.GetString("READING_RECIPES", resourceCulture);
            }
        }
        
        public static string READING_SOURCE_FILE {
            get {
                return ResourceManager.GetString("READING_SOURCE_FILE", resourceCulture);
            }
        }
        
        public static string Reading0 {
            get {
                return ResourceManager.GetString("Reading0", resourceCulture);
            }
        }
        
        public static string READINGS {
            get {
                return ResourceManager.GetString("READINGS", resourceCulture);
            }
        }
        
        public static string ReadonlyString {
            get {
                return ResourceManager.GetString("ReadonlyString", resourceCulture);
            }
        }
        
        public static string REALLY_CONVERT_20_TO_10 {
            get {
                return ResourceManager.GetString("REALLY_CONVERT_20_TO_10", resourceCulture);
            }
        }
        
        public static string REALLY_DELETE {
            get {
                return ResourceManager.GetString("REALLY_DELETE", resourceCulture);
            }
        }
        
        public static string REALLY_DELETE_INGREDIENT {
            get {
                return ResourceManager.GetString("REALLY_DELETE_INGREDIENT", resourceCulture);
            }
        }
        
        public static string REALLY_DELETE_RECIPE_WITH_ALL_INGREDIENTS {
            get {
                return ResourceManager.GetString("REALLY_DELETE_RECIPE_WITH_ALL_INGREDIENTS", resourceCulture);
            }
        }
        
        public static string REALLY_DELETE_SELECTED_SAMPLE {
            get {
                return ResourceManager.GetString("REALLY_DELETE_SELECTED_SAMPLE", resourceCulture);
            }
        }
        
        public static string REALLY_DELETE_SELECTED_STANDARD_WITH_SAMPLES {
            get {
                return ResourceManager.GetString("REALLY_DELETE_SELECTED_STANDARD_WITH_SAMPLES", resourceCulture);
            }
        }
        
        public static string REALLY_MERGE_FOLDERS {
            get {
                return ResourceManager.GetString("REALLY_MERGE_FOLDERS", resourceCulture);
            }
        }
        
        public static string REALLY_SAVE_AS_DEFAULT_QC_PROPERTIES {
            get {
                return ResourceManager.GetString("REALLY_SAVE_AS_DEFAULT_QC_PROPERTIES", resourceCulture);
            }
        }
        
        public static string ReallyConvertSciSce {
            get {
                return ResourceManager.GetString("ReallyConvertSciSce", resourceCulture);
            }
        }
        
        public static string ReallyDeleteMeasurement {
            get {
                return ResourceManager.GetString("ReallyDeleteMeasurement", resourceCulture);
            }
        }
        
        public static string ReallyDeleteSequence {
            get {
                return ResourceManager.GetString("ReallyDeleteSequence", resourceCulture);
            }
        }
        
        public static string ReallyFixJobPassedFailed {
            get {
                return ResourceManager.GetString("ReallyFixJobPassedFailed", resourceCulture);
            }
        }
        
        public static string ReallyRemoveStandard {
            get {
                return ResourceManager.GetString("ReallyRemoveStandard", resourceCulture);
            }
        }
        
        public static string ReallySetPrintType {
            get {
                return ResourceManager.GetString("ReallySetPrintType", resourceCulture);
            }
        }
        
        public static string RealNumber {
            get {
                return ResourceManager.GetString("RealNumber", resourceCulture);
            }
        }
        
        public static string RECALC_CORRECTION_NEEDED_BUT_ROW_LOCKED {
            get {
                return ResourceManager.GetString("RECALC_CORRECTION_NEEDED_BUT_ROW_LOCKED", resourceCulture);
            }
        }
        
        public static string RECALCULATE {
            get {
                return ResourceManager.GetString("RECALCULATE", resourceCulture);
            }
        }
        
        public static string RECALCULATE_ALL_COORDINATES {
            get {
                return ResourceManager.GetString("RECALCULATE_ALL_COORDINATES", resourceCulture);
            }
        }
        
        public static string RECENT_MEASUREMENTS {
            get {
                return ResourceManager.GetString("RECENT_MEASUREMENTS", resourceCulture);
            }
        }
        
        public static string RECIPE {
            get {
                return ResourceManager.GetString("RECIPE", resourceCulture);
            }
        }
        
        public static string RECIPE_ALREADY_EXISTS {
            get {
                return ResourceManager.GetString("RECIPE_ALREADY_EXISTS", resourceCulture);
            }
        }
        
        public static string RECIPE_ALREADY_SENT {
            get {
                return ResourceManager.GetString("RECIPE_ALREADY_SENT", resourceCulture);
            }
        }
        
        public static string RECIPE_CALCULATION_ALLOWED {
            get {
                return ResourceManager.GetString("RECIPE_CALCULATION_ALLOWED", resourceCulture);
            }
        }
        
        public static string RECIPE_CALCULATION_FROM_DEFAULT_ALLOWED {
            get {
                return ResourceManager.GetString("RECIPE_CALCULATION_FROM_DEFAULT_ALLOWED", resourceCulture);
            }
        }
        
        public static string RECIPE_COLORANTSET_AUXBINDER {
            get {
                return ResourceManager.GetString("RECIPE_COLORANTSET_AUXBINDER", resourceCulture);
            }
        }
        
        public static string RECIPE_DELETE {
            get {
                return ResourceManager.GetString("RECIPE_DELETE", resourceCulture);
            }
        }
        
        public static string RECIPE_DOES_NOT_EXISTS {
            get {
                return ResourceManager.GetString("RECIPE_DOES_NOT_EXISTS", resourceCulture);
            }
        }
        
        public static string RECIPE_EDIT_VISIBILITY {
            get {
                return ResourceManager.GetString("RECIPE_EDIT_VISIBILITY", resourceCulture);
            }
        }
        
        public static string RECIPE_EXPORT_FAILED {
            get {
                return ResourceManager.GetString("RECIPE_EXPORT_FAILED", resourceCulture);
            }
        }
        
        public static string RECIPE_EXPORT_SUCCESSFUL {
            get {
                return ResourceManager.GetString("RECIPE_EXPORT_SUCCESSFUL", resourceCulture);
            }
        }
        
        public static string RECIPE_EXPORT_SUCCESSFUL_WITH_ERRORS {
            get {
                return ResourceManager.GetString("RECIPE_EXPORT_SUCCESSFUL_WITH_ERRORS", resourceCulture);
            }
        }
        
        public static string RECIPE_EXTENSION_INVALID_UNABLE_TO_SEND {
            get {
                return ResourceManager.GetString("RECIPE_EXTENSION_INVALID_UNABLE_TO_SEND", resourceCulture);
            }
        }
        
        public static string RECIPE_FILES {
            get {
                return ResourceManager.GetString("RECIPE_FILES", resourceCulture);
            }
        }
        
        public static string RECIPE_HAS_TO_BE_SENT_FIRST {
            get {
                return ResourceManager.GetString("RECIPE_HAS_TO_BE_SENT_FIRST", resourceCulture);
            }
        }
        
        public static string RECIPE_ID {
            get {
                return ResourceManager.GetString("RECIPE_ID", resourceCulture);
            }
        }
        
        public static string RECIPE_ID_NOT_FOUND {
            get {
                return ResourceManager.GetString("RECIPE_ID_NOT_FOUND", resourceCulture);
            }
        }
        
        public static string RECIPE_ID_NOT_UNIQUE {
            get {
                return ResourceManager.GetString("RECIPE_ID_NOT_UNIQUE", resourceCulture);
            }
        }
        
        public static string RECIPE_NOT_READY_FOR_DISPENSING {
            get {
                return ResourceManager.GetString("RECIPE_NOT_READY_FOR_DISPENSING", resourceCulture);
            }
        }
        
        public static string RECIPE_NUMBER_NOT_RECOGNIZED {
            get {
                return ResourceManager.GetString("RECIPE_NUMBER_NOT_RECOGNIZED", resourceCulture);
            }
        }
        
        public static string RECIPE_OPEN_MASTER_ALLOWED {
            get {
                return ResourceManager.GetString("RECIPE_OPEN_MASTER_ALLOWED", resourceCulture);
            }
        }
        
        public static string RECIPE_R {
            get {
                return ResourceManager.GetString("RECIPE_R", resourceCulture);
            }
        }
        
        public static string RECIPE_REPORT {
            get {
                return ResourceManager.GetString("RECIPE_REPORT", resourceCulture);
            }
        }
        
        public static string RECIPE_REPORT_FROM_DETAILS_VIEW {
            get {
                return ResourceManager.GetString("RECIPE_REPORT_FROM_DETAILS_VIEW", resourceCulture);
            }
        }
        
        public static string RECIPE_SEARCH_CONFIG_ALLOWED {
            get {
                return ResourceManager.GetString("RECIPE_SEARCH_CONFIG_ALLOWED", resourceCulture);
            }
        }
        
        public static string RECIPE_SUCCESSFULLY_SENT {
            get {
                return ResourceManager.GetString("RECIPE_SUCCESSFULLY_SENT", resourceCulture);
            }
        }
        
        public static string RECIPE_TYPE_DEVELOPMENT {
            get {
                return ResourceManager.GetString("RECIPE_TYPE_DEVELOPMENT", resourceCulture);
            }
        }
        
        public static string RECIPE_TYPE_INPRODUCTION {
            get {
                return ResourceManager.GetString("RECIPE_TYPE_INPRODUCTION", resourceCulture);
            }
        }
        
        public static string RECIPE_TYPE_MASTER {
            get {
                return ResourceManager.GetString("RECIPE_TYPE_MASTER", resourceCulture);
            }
        }
        
        public static string RECIPE_TYPE_PRODUCED {
            get {
                return ResourceManager.GetString("RECIPE_TYPE_PRODUCED", resourceCulture);
            }
        }
        
        public static string RECIPE_TYPE_PRODUCTION {
            get {
                return ResourceManager.GetString("RECIPE_TYPE_PRODUCTION", resourceCulture);
            }
        }
        
        public static string RECIPE_TYPE_QC {
            get {
                return ResourceManager.GetString("RECIPE_TYPE_QC", resourceCulture);
            }
        }
        
        public static string RECIPE_TYPE_UNKNOWN {
            get {
                return ResourceManager.GetString("RECIPE_TYPE_UNKNOWN", resourceCulture);
            }
        }
        
        public static string RECIPE_UNLOCK_SEQUENCE_ALLOWED {
            get {
                return ResourceManager.GetString("RECIPE_UNLOCK_SEQUENCE_ALLOWED", resourceCulture);
            }
        }
        
        public static string RECIPE_W {
            get {
                return ResourceManager.GetString("RECIPE_W", resourceCulture);
            }
        }
        
        public static string RECIPE_WAS_ALREADY_FINISHED_AND_SENT {
            get {
                return ResourceManager.GetString("RECIPE_WAS_ALREADY_FINISHED_AND_SENT", resourceCulture);
            }
        }
        
        public static string RECIPE_WAS_ALREADY_SENT_AS_A_NEW_DOSING_REQUEST {
            get {
                return ResourceManager.GetString("RECIPE_WAS_ALREADY_SENT_AS_A_NEW_DOSING_REQUEST", resourceCulture);
            }
        }
        
        public static string RecipeAmountIs0ButFormulationIs1OverwriteQuestion {
            get {
                return ResourceManager.GetString("RecipeAmountIs0ButFormulationIs1OverwriteQuestion", resourceCulture);
            }
        }
        
        public static string RecipeCalcStatusError {
            get {
                return ResourceManager.GetString("RecipeCalcStatusError", resourceCulture);
            }
        }
        
        public static string RecipeCalcStatusNoRecipeFound {
            get {
                return ResourceManager.GetString("RecipeCalcStatusNoRecipeFound", resourceCulture);
            }
        }
        
        public static string RecipeCalcStatusOk {
            get {
                return ResourceManager.GetString("RecipeCalcStatusOk", resourceCulture);
            }
        }
        
        public static string RecipeCalcStatusUnknown {
            get {
                return ResourceManager.GetString("RecipeCalcStatusUnknown", resourceCulture);
            }
        }
        
        public static string recipeCustomProperties {
            get {
                return ResourceManager.GetString("recipeCustomProperties", resourceCulture);
            }
        }
        
        public static string RecipeFolder {
            get {
                return ResourceManager.GetString("RecipeFolder", resourceCulture);
            }
        }
        
        public static string RecipeOpenDevelopmentAllowed {
            get {
                return ResourceManager.GetString("RecipeOpenDevelopmentAllowed", resourceCulture);
            }
        }
        
        public static string RecipeOpenInProductionAllowed {
            get {
                return ResourceManager.GetString("RecipeOpenInProductionAllowed", resourceCulture);
            }
        }
        
        public static string RecipeOpenProducedAllowed {
            get {
                return ResourceManager.GetString("RecipeOpenProducedAllowed", resourceCulture);
            }
        }
        
        public static string recipeParameters {
            get {
                return ResourceManager.GetString("recipeParameters", resourceCulture);
            }
        }
        
        public static string RecipePrivatePropertiesR {
            get {
                return ResourceManager.GetString("RecipePrivatePropertiesR", resourceCulture);
            }
        }
        
        public static string RecipePrivatePropertiesW {
            get {
                return ResourceManager.GetString("RecipePrivatePropertiesW", resourceCulture);
            }
        }
        
        public static string RecipePublicPropertiesR {
            get {
                return ResourceManager.GetString("RecipePublicPropertiesR", resourceCulture);
            }
        }
        
        public static string RecipePublicPropertiesW {
            get {
                return ResourceManager.GetString("RecipePublicPropertiesW", resourceCulture);
            }
        }
        
        public static string RecipeReport {
            get {
                return ResourceManager.GetString("RecipeReport", resourceCulture);
            }
        }
        
        public static string RECIPES {
            get {
                return ResourceManager.GetString("RECIPES", resourceCulture);
            }
        }
        
        public static string RECIPES_NOT_FOUND {
            get {
                return ResourceManager.GetString("RECIPES_NOT_FOUND", resourceCulture);
            }
        }
        
        public static string RECIPES_READ {
            get {
                return ResourceManager.GetString("RECIPES_READ", resourceCulture);
            }
        }
        
        public static string RECIPES_WITH_WRONG_COLORANTSET_FOUND {
            get {
                return ResourceManager.GetString("RECIPES_WITH_WRONG_COLORANTSET_FOUND", resourceCulture);
            }
        }
        
        public static string RecipeSearch {
            get {
                return ResourceManager.GetString("RecipeSearch", resourceCulture);
            }
        }
        
        public static string RecipeSearchConfiguration {
            get {
                return ResourceManager.GetString("RecipeSearchConfiguration", resourceCulture);
            }
        }
        
        public static string RecipeType {
            get {
                return ResourceManager.GetString("RecipeType", resourceCulture);
            }
        }
        
        public static string RecipeWithRemovedIngredients {
            get {
                return ResourceManager.GetString("RecipeWithRemovedIngredients", resourceCulture);
            }
        }
        
        public static string RED {
            get {
                return ResourceManager.GetString("RED", resourceCulture);
            }
        }
        
        public static string REDDER {
            get {
                return ResourceManager.GetString("REDDER", resourceCulture);
            }
        }
        
        public static string REDDER_SHORT {
            get {
                return ResourceManager.GetString("REDDER_SHORT", resourceCulture);
            }
        }
        
        public static string RedR {
            get {
                return ResourceManager.GetString("RedR", resourceCulture);
            }
        }
        
        public static string REDUCE_MAX_DELTA_E {
            get {
                return ResourceManager.GetString("REDUCE_MAX_DELTA_E", resourceCulture);
            }
        }
        
        public static string REFINDEX_DEFAULT {
            get {
                return ResourceManager.GetString("REFINDEX_DEFAULT", resourceCulture);
            }
        }
        
        public static string REFLECTANCE {
            get {
                return ResourceManager.GetString("REFLECTANCE", resourceCulture);
            }
        }
        
        public static string REFRESH {
            get {
                return ResourceManager.GetString("REFRESH", resourceCulture);
            }
        }
        
        public static string RefreshCancelled {
            get {
                return ResourceManager.GetString("RefreshCancelled", resourceCulture);
            }
        }
        
        public static string RegEx {
            get {
                return ResourceManager.GetString("RegEx", resourceCulture);
            }
        }
        
        public static string RegExIsTooLong {
            get {
                return ResourceManager.GetString("RegExIsTooLong", resourceCulture);
            }
        }
        
        public static string Registration {
            get {
                return ResourceManager.GetString("Registration", resourceCulture);
            }
        }
        
        public static string REJECTED {
            get {
                return ResourceManager.GetString("REJECTED", resourceCulture);
            }
        }
        
        public static string Relative {
            get {
                return ResourceManager.GetString("Relative", resourceCulture);
            }
        }
        
        public static string RELATIVE_BATCH_CORRECTION {
            get {
                return ResourceManager.GetString("RELATIVE_BATCH_CORRECTION", resourceCulture);
            }
        }
        
        public static string RELATIVE_BATCH_CORRECTION_WITHOUT_BINDER {
            get {
                return ResourceManager.GetString("RELATIVE_BATCH_CORRECTION_WITHOUT_BINDER", resourceCulture);
            }
        }
        
        public static string RELATIVE_THICKNESS {
            get {
                return ResourceManager.GetString("RELATIVE_THICKNESS", resourceCulture);
            }
        }
        
        public static string RelativeThicknessFactor {
            get {
                return ResourceManager.GetString("RelativeThicknessFactor", resourceCulture);
            }
        }
        
        public static string RELEASE_TRY_CONNECT_OTHER {
            get {
                return ResourceManager.GetString("RELEASE_TRY_CONNECT_OTHER", resourceCulture);
            }
        }
        
        public static string REMAINING_TEST_PERIOD {
            get {
                return ResourceManager.GetString("REMAINING_TEST_PERIOD", resourceCulture);
            }
        }
        
        public static string Remote {
            get {
                return ResourceManager.GetString("Remote", resourceCulture);
            }
        }
        
        public static string REMOTE_CONNECT_ALLOWED {
            get {
                return ResourceManager.GetString("REMOTE_CONNECT_ALLOWED", resourceCulture);
            }
        }
        
        public static string RemoteConnectionNotAllowed {
            get {
                return ResourceManager.GetString("RemoteConnectionNotAllowed", resourceCulture);
            }
        }
        
        public static string REMOVE {
            get {
                return ResourceManager.GetString("REMOVE", resourceCulture);
            }
        }
        
        public static string REMOVE_CAN_1 {
            get {
                return ResourceManager.GetString("REMOVE_CAN_1", resourceCulture);
            }
        }
        
        public static string REMOVE_CAN_2 {
            get {
                return ResourceManager.GetString("REMOVE_CAN_2", resourceCulture);
            }
        }
        
        public static string REMOVE_COLORANTSET_1 {
            get {
                return ResourceManager.GetString("REMOVE_COLORANTSET_1", resourceCulture);
            }
        }
        
        public static string REMOVE_COLORANTSET_2 {
            get {
                return ResourceManager.GetString("REMOVE_COLORANTSET_2", resourceCulture);
            }
        }
        
        public static string REMOVE_DISPENSER_1 {
            get {
                return ResourceManager.GetString("REMOVE_DISPENSER_1", resourceCulture);
            }
        }
        
        public static string REMOVE_DISPENSER_2 {
            get {
                return ResourceManager.GetString("REMOVE_DISPENSER_2", resourceCulture);
            }
        }
        
        public static string REMOVE_INGREDIENT_NOT_ALLOWED {
            get {
                return ResourceManager.GetString("REMOVE_INGREDIENT_NOT_ALLOWED", resourceCulture);
            }
        }
        
        public static string REMOVE_LIMIT_FROM_DEPENDENT_STANDARD {
            get {
                return ResourceManager.GetString("REMOVE_LIMIT_FROM_DEPENDENT_STANDARD", resourceCulture);
            }
        }
        
        public static string REMOVE_LOCAL_DISPENSER_1 {
            get {
                return ResourceManager.GetString("REMOVE_LOCAL_DISPENSER_1", resourceCulture);
            }
        }
        
        public static string REMOVE_LOCAL_DISPENSER_2 {
            get {
                return ResourceManager.GetString("REMOVE_LOCAL_DISPENSER_2", resourceCulture);
            }
        }
        
        public static string REMOVE_OF_BINDER_NOT_ALLOWED {
            get {
                return ResourceManager.GetString("REMOVE_OF_BINDER_NOT_ALLOWED", resourceCulture);
            }
        }
        
        public static string REMOVE_ROLE_FAILED {
            get {
                return ResourceManager.GetString("REMOVE_ROLE_FAILED", resourceCulture);
            }
        }
        
        public static string REMOVE_SUBSTRATE {
            get {
                return ResourceManager.GetString("REMOVE_SUBSTRATE", resourceCulture);
            }
        }
        
        public static string REMOVE_USERGROUP_FAILED {
            get {
                return ResourceManager.GetString("REMOVE_USERGROUP_FAILED", resourceCulture);
            }
        }
        
        public static string REMOVE_WHITEBASE {
            get {
                return ResourceManager.GetString("REMOVE_WHITEBASE", resourceCulture);
            }
        }
        
        public static string RemoveButton {
            get {
                return ResourceManager.GetString("RemoveButton", resourceCulture);
            }
        }
    }
}
