namespace Selratia.Localization.Abstractions {
    using System;
    public partial class LiteralsResx {
        
        public static string StandardDeviation {
            get {
                return ResourceManager.GetString("StandardDeviation", resourceCulture);
            }
        }
        
        public static string StandardDeviationOfAverage {
            get {
                return ResourceManager.GetString("StandardDeviationOfAverage", resourceCulture);
            }
        }
        
        public static string StandardFolderItem {
            get {
                return ResourceManager.GetString("StandardFolderItem", resourceCulture);
            }
        }
        
        public static string StandardImportSuccessful {
            get {
                return ResourceManager.GetString("StandardImportSuccessful", resourceCulture);
            }
        }
        
        public static string StandardItem {
            get {
                return ResourceManager.GetString("StandardItem", resourceCulture);
            }
        }
        
        public static string StandardMeasurementInfo {
            get {
                return ResourceManager.GetString("StandardMeasurementInfo", resourceCulture);
            }
        }
        
        public static string StandardPushFailedMessage {
            get {
                return ResourceManager.GetString("StandardPushFailedMessage", resourceCulture);
            }
        }
        
        public static string StandardPushFailedTitle {
            get {
                return ResourceManager.GetString("StandardPushFailedTitle", resourceCulture);
            }
        }
        
        public static string StandardPushFailedUnsupportedGeometryMessage {
            get {
                return ResourceManager.GetString("StandardPushFailedUnsupportedGeometryMessage", resourceCulture);
            }
        }
        
        public static string StandardPushPartialSuccessMessage {
            get {
                return ResourceManager.GetString("StandardPushPartialSuccessMessage", resourceCulture);
            }
        }
        
        public static string StandardPushSuccessMessage {
            get {
                return ResourceManager.GetString("StandardPushSuccessMessage", resourceCulture);
            }
        }
        
        public static string StandardPushSuccessTitle {
            get {
                return ResourceManager.GetString("StandardPushSuccessTitle", resourceCulture);
            }
        }
        
        public static string StandardReport {
            get {
                return ResourceManager.GetString("StandardReport", resourceCulture);
            }
        }
        
        public static string STANDARDS {
            get {
                return ResourceManager.GetString("STANDARDS", resourceCulture);
            }
        }
        
        public static string STANDARDS_ARE_CLOSE {
            get {
                return ResourceManager.GetString("STANDARDS_ARE_CLOSE", resourceCulture);
            }
        }
        
        public static string STANDARDS_COULD_NOT_BE_FOUND {
            get {
                return ResourceManager.GetString("STANDARDS_COULD_NOT_BE_FOUND", resourceCulture);
            }
        }
        
        public static string STANDARDS_COULD_NOT_BE_IMPORTED {
            get {
                return ResourceManager.GetString("STANDARDS_COULD_NOT_BE_IMPORTED", resourceCulture);
            }
        }
        
        public static string STANDARDS_COULD_NOT_BE_LOADED {
            get {
                return ResourceManager.GetString("STANDARDS_COULD_NOT_BE_LOADED", resourceCulture);
            }
        }
        
        public static string STANDARDS_READ {
            get {
                return ResourceManager.GetString("STANDARDS_READ", resourceCulture);
            }
        }
        
        public static string StandardTexture {
            get {
                return ResourceManager.GetString("StandardTexture", resourceCulture);
            }
        }
        
        public static string StandardWithMissingMeasForCurrentGeometry {
            get {
                return ResourceManager.GetString("StandardWithMissingMeasForCurrentGeometry", resourceCulture);
            }
        }
        
        public static string Started {
            get {
                return ResourceManager.GetString("Started", resourceCulture);
            }
        }
        
        public static string StartingColorRationalization {
            get {
                return ResourceManager.GetString("StartingColorRationalization", resourceCulture);
            }
        }
        
        public static string StartingIFSXImport {
            get {
                return ResourceManager.GetString("StartingIFSXImport", resourceCulture);
            }
        }
        
        public static string StartingImport {
            get {
                return ResourceManager.GetString("StartingImport", resourceCulture);
            }
        }
        
        public static string StartingLocalBatchCalculation {
            get {
                return ResourceManager.GetString("StartingLocalBatchCalculation", resourceCulture);
            }
        }
        
        public static string StartingStandardImport {
            get {
                return ResourceManager.GetString("StartingStandardImport", resourceCulture);
            }
        }
        
        public static string StartJob {
            get {
                return ResourceManager.GetString("StartJob", resourceCulture);
            }
        }
        
        public static string State {
            get {
                return ResourceManager.GetString("State", resourceCulture);
            }
        }
        
        public static string STATISTICS {
            get {
                return ResourceManager.GetString("STATISTICS", resourceCulture);
            }
        }
        
        public static string Status {
            get {
                return ResourceManager.GetString("Status", resourceCulture);
            }
        }
        
        public static string StatusE {
            get {
                return ResourceManager.GetString("StatusE", resourceCulture);
            }
        }
        
        public static string statusPanel {
            get {
                return ResourceManager.GetString("statusPanel", resourceCulture);
            }
        }
        
        public static string StatusT {
            get {
                return ResourceManager.GetString("StatusT", resourceCulture);
            }
        }
        
        public static string STD_DEV {
            get {
                return ResourceManager.GetString("STD_DEV", resourceCulture);
            }
        }
        
        public static string StdIlluminantOne0 {
            get {
                return ResourceManager.GetString("StdIlluminantOne0", resourceCulture);
            }
        }
        
        public static string StdIlluminantOne0AndStdIlluminantTwo1 {
            get {
                return ResourceManager.GetString("StdIlluminantOne0AndStdIlluminantTwo1", resourceCulture);
            }
        }
        
        public static string StdIlluminantTwo1 {
            get {
                return ResourceManager.GetString("StdIlluminantTwo1", resourceCulture);
            }
        }
        
        public static string Step1Transforming0 {
            get {
                return ResourceManager.GetString("Step1Transforming0", resourceCulture);
            }
        }
        
        public static string Step2Saving0 {
            get {
                return ResourceManager.GetString("Step2Saving0", resourceCulture);
            }
        }
        
        public static string STEPSIZE {
            get {
                return ResourceManager.GetString("STEPSIZE", resourceCulture);
            }
        }
        
        public static string StorageConfiguration {
            get {
                return ResourceManager.GetString("StorageConfiguration", resourceCulture);
            }
        }
        
        public static string Strength {
            get {
                return ResourceManager.GetString("Strength", resourceCulture);
            }
        }
        
        public static string StrengthAndDepth {
            get {
                return ResourceManager.GetString("StrengthAndDepth", resourceCulture);
            }
        }
        
        public static string StrengthMethod0 {
            get {
                return ResourceManager.GetString("StrengthMethod0", resourceCulture);
            }
        }
        
        public static string StrengthRelated {
            get {
                return ResourceManager.GetString("StrengthRelated", resourceCulture);
            }
        }
        
        public static string String {
            get {
                return ResourceManager.GetString("String", resourceCulture);
            }
        }
        
        public static string StripComparison {
            get {
                return ResourceManager.GetString("StripComparison", resourceCulture);
            }
        }
        
        public static string STYLESHEET_FILEMASK {
            get {
                return ResourceManager.GetString("STYLESHEET_FILEMASK", resourceCulture);
            }
        }
        
        public static string SubBrand {
            get {
                return ResourceManager.GetString("SubBrand", resourceCulture);
            }
        }
        
        public static string SubBrandIdDescription {
            get {
                return ResourceManager.GetString("SubBrandIdDescription", resourceCulture);
            }
        }
        
        public static string SubBrandNameDescription {
            get {
                return ResourceManager.GetString("SubBrandNameDescription", resourceCulture);
            }
        }
        
        public static string SubBrands {
            get {
                return ResourceManager.GetString("SubBrands", resourceCulture);
            }
        }
        
        public static string SubFolderSchema {
            get {
                return ResourceManager.GetString("SubFolderSchema", resourceCulture);
            }
        }
        
        public static string SUBINDUSTRY_REQUIRES_VISCOSITY {
            get {
                return ResourceManager.GetString("SUBINDUSTRY_REQUIRES_VISCOSITY", resourceCulture);
            }
        }
        
        public static string SUBSTRATE {
            get {
                return ResourceManager.GetString("SUBSTRATE", resourceCulture);
            }
        }
        
        public static string SUBSTRATE_BLACK {
            get {
                return ResourceManager.GetString("SUBSTRATE_BLACK", resourceCulture);
            }
        }
        
        public static string SUBSTRATE_CANNOT_BE_FOUND {
            get {
                return ResourceManager.GetString("SUBSTRATE_CANNOT_BE_FOUND", resourceCulture);
            }
        }
        
        public static string SUBSTRATE_DETAILS {
            get {
                return ResourceManager.GetString("SUBSTRATE_DETAILS", resourceCulture);
            }
        }
        
        public static string SUBSTRATE_DEVELOPMENT_ERRMSG {
            get {
                return ResourceManager.GetString("SUBSTRATE_DEVELOPMENT_ERRMSG", resourceCulture);
            }
        }
        
        public static string SUBSTRATE_NAME_EXISTS {
            get {
                return ResourceManager.GetString("SUBSTRATE_NAME_EXISTS", resourceCulture);
            }
        }
        
        public static string SUBSTRATE_OF_FOLDER {
            get {
                return ResourceManager.GetString("SUBSTRATE_OF_FOLDER", resourceCulture);
            }
        }
        
        public static string SUBSTRATE_PRIVATEPROPERTIES_R {
            get {
                return ResourceManager.GetString("SUBSTRATE_PRIVATEPROPERTIES_R", resourceCulture);
            }
        }
        
        public static string SUBSTRATE_PRIVATEPROPERTIES_W {
            get {
                return ResourceManager.GetString("SUBSTRATE_PRIVATEPROPERTIES_W", resourceCulture);
            }
        }
        
        public static string SUBSTRATE_PUBLICPROPERTIES_R {
            get {
                return ResourceManager.GetString("SUBSTRATE_PUBLICPROPERTIES_R", resourceCulture);
            }
        }
        
        public static string SUBSTRATE_PUBLICPROPERTIES_W {
            get {
                return ResourceManager.GetString("SUBSTRATE_PUBLICPROPERTIES_W", resourceCulture);
            }
        }
        
        public static string SUBSTRATE_R {
            get {
                return ResourceManager.GetString("SUBSTRATE_R", resourceCulture);
            }
        }
        
        public static string SUBSTRATE_W {
            get {
                return ResourceManager.GetString("SUBSTRATE_W", resourceCulture);
            }
        }
        
        public static string SUBSTRATE_WHITE {
            get {
                return ResourceManager.GetString("SUBSTRATE_WHITE", resourceCulture);
            }
        }
        
        public static string SubstrateAbsorbencyCalibration {
            get {
                return ResourceManager.GetString("SubstrateAbsorbencyCalibration", resourceCulture);
            }
        }
        
        public static string SubstrateFolderSelected0 {
            get {
                return ResourceManager.GetString("SubstrateFolderSelected0", resourceCulture);
            }
        }
        
        public static string SubstrateNeedsOverWhiteAndOverBlackMeasurements {
            get {
                return ResourceManager.GetString("SubstrateNeedsOverWhiteAndOverBlackMeasurements", resourceCulture);
            }
        }
        
        public static string SubstratePatchesMustBeAssigned {
            get {
                return ResourceManager.GetString("SubstratePatchesMustBeAssigned", resourceCulture);
            }
        }
        
        public static string SUBSTRATES {
            get {
                return ResourceManager.GetString("SUBSTRATES", resourceCulture);
            }
        }
        
        public static string SUBSTRATES_READ {
            get {
                return ResourceManager.GetString("SUBSTRATES_READ", resourceCulture);
            }
        }
        
        public static string SubstrateTechnologyIsNotUncoatedPaper {
            get {
                return ResourceManager.GetString("SubstrateTechnologyIsNotUncoatedPaper", resourceCulture);
            }
        }
        
        public static string SUBTEMPLATE_DISAPPEARED {
            get {
                return ResourceManager.GetString("SUBTEMPLATE_DISAPPEARED", resourceCulture);
            }
        }
        
        public static string Success {
            get {
                return ResourceManager.GetString("Success", resourceCulture);
            }
        }
        
        public static string SUCCESSFUL_LICENSE_INSTALLATION {
            get {
                return ResourceManager.GetString("SUCCESSFUL_LICENSE_INSTALLATION", resourceCulture);
            }
        }
        
        public static string SUCCESSFUL_UPDATE {
            get {
                return ResourceManager.GetString("SUCCESSFUL_UPDATE", resourceCulture);
            }
        }
        
        public static string SUCCESSFULLY_EXPORT_JOBS_TO_DATABASE {
            get {
                return ResourceManager.GetString("SUCCESSFULLY_EXPORT_JOBS_TO_DATABASE", resourceCulture);
            }
        }
        
        public static string SUCCESSFULLY_IMPORTED {
            get {
                return ResourceManager.GetString("SUCCESSFULLY_IMPORTED", resourceCulture);
            }
        }
        
        public static string SUCCESSFULLY_UPDATED {
            get {
                return ResourceManager.GetString("SUCCESSFULLY_UPDATED", resourceCulture);
            }
        }
        
        public static string SUCCESSFULLY_UPDATED_RECIPES {
            get {
                return ResourceManager.GetString("SUCCESSFULLY_UPDATED_RECIPES", resourceCulture);
            }
        }
        
        public static string SuccessfullyAdded {
            get {
                return ResourceManager.GetString("SuccessfullyAdded", resourceCulture);
            }
        }
        
        public static string SuccessfullyChangedThemeTo {
            get {
                return ResourceManager.GetString("SuccessfullyChangedThemeTo", resourceCulture);
            }
        }
        
        public static string SuccessfullyCreatedTask {
            get {
                return ResourceManager.GetString("SuccessfullyCreatedTask", resourceCulture);
            }
        }
        
        public static string SuccessfullyDeletedIngredientCombiList {
            get {
                return ResourceManager.GetString("SuccessfullyDeletedIngredientCombiList", resourceCulture);
            }
        }
        
        public static string SuccessfullyRemovedTheFolder {
            get {
                return ResourceManager.GetString("SuccessfullyRemovedTheFolder", resourceCulture);
            }
        }
        
        public static string SuccessfullyRemovedTheParallelTemplate {
            get {
                return ResourceManager.GetString("SuccessfullyRemovedTheParallelTemplate", resourceCulture);
            }
        }
        
        public static string SuccessfullySaved {
            get {
                return ResourceManager.GetString("SuccessfullySaved", resourceCulture);
            }
        }
        
        public static string SuccessfullySavedColorantSet {
            get {
                return ResourceManager.GetString("SuccessfullySavedColorantSet", resourceCulture);
            }
        }
        
        public static string SuccessfullySavedColormatchTemplate0 {
            get {
                return ResourceManager.GetString("SuccessfullySavedColormatchTemplate0", resourceCulture);
            }
        }
        
        public static string SuccessfullySavedIngredientCombinationList {
            get {
                return ResourceManager.GetString("SuccessfullySavedIngredientCombinationList", resourceCulture);
            }
        }
        
        public static string SuccessfullySavedIngredientCombinationLists {
            get {
                return ResourceManager.GetString("SuccessfullySavedIngredientCombinationLists", resourceCulture);
            }
        }
        
        public static string SUFFIX_ND {
            get {
                return ResourceManager.GetString("SUFFIX_ND", resourceCulture);
            }
        }
        
        public static string SUFFIX_RD {
            get {
                return ResourceManager.GetString("SUFFIX_RD", resourceCulture);
            }
        }
        
        public static string SUFFIX_ST {
            get {
                return ResourceManager.GetString("SUFFIX_ST", resourceCulture);
            }
        }
        
        public static string SUFFIX_TH {
            get {
                return ResourceManager.GetString("SUFFIX_TH", resourceCulture);
            }
        }
        
        public static string SUM_FIXED_SOLIDS_BIGGER_THAN_100 {
            get {
                return ResourceManager.GetString("SUM_FIXED_SOLIDS_BIGGER_THAN_100", resourceCulture);
            }
        }
        
        public static string SUM_FORMULATION_CONCENTRATION {
            get {
                return ResourceManager.GetString("SUM_FORMULATION_CONCENTRATION", resourceCulture);
            }
        }
        
        public static string SUM_SOLIDS_MUST_BE_100 {
            get {
                return ResourceManager.GetString("SUM_SOLIDS_MUST_BE_100", resourceCulture);
            }
        }
        
        public static string SumDeltaEBlack {
            get {
                return ResourceManager.GetString("SumDeltaEBlack", resourceCulture);
            }
        }
        
        public static string SumDeltaECyan {
            get {
                return ResourceManager.GetString("SumDeltaECyan", resourceCulture);
            }
        }
        
        public static string SumDeltaEMagenta {
            get {
                return ResourceManager.GetString("SumDeltaEMagenta", resourceCulture);
            }
        }
        
        public static string SumDeltaEOfMeasurement {
            get {
                return ResourceManager.GetString("SumDeltaEOfMeasurement", resourceCulture);
            }
        }
        
        public static string SumDeltaEYellow {
            get {
                return ResourceManager.GetString("SumDeltaEYellow", resourceCulture);
            }
        }
        
        public static string SUMFIXED_LARGER_THAN_TOTAL {
            get {
                return ResourceManager.GetString("SUMFIXED_LARGER_THAN_TOTAL", resourceCulture);
            }
        }
        
        public static string SUMMARY {
            get {
                return ResourceManager.GetString("SUMMARY", resourceCulture);
            }
        }
        
        public static string Supplier {
            get {
                return ResourceManager.GetString("Supplier", resourceCulture);
            }
        }
        
        public static string SupplierId {
            get {
                return ResourceManager.GetString("SupplierId", resourceCulture);
            }
        }
        
        public static string SurfaceTemp {
            get {
                return ResourceManager.GetString("SurfaceTemp", resourceCulture);
            }
        }
        
        public static string SurfaceTemperature {
            get {
                return ResourceManager.GetString("SurfaceTemperature", resourceCulture);
            }
        }
        
        public static string SValue {
            get {
                return ResourceManager.GetString("SValue", resourceCulture);
            }
        }
        
        public static string SWAP_STANDARD {
            get {
                return ResourceManager.GetString("SWAP_STANDARD", resourceCulture);
            }
        }
        
        public static string SwapMeasurement {
            get {
                return ResourceManager.GetString("SwapMeasurement", resourceCulture);
            }
        }
        
        public static string Swapped {
            get {
                return ResourceManager.GetString("Swapped", resourceCulture);
            }
        }
        
        public static string SWITCH_TO_BLACK {
            get {
                return ResourceManager.GetString("SWITCH_TO_BLACK", resourceCulture);
            }
        }
        
        public static string SwitchVisibilityGroup {
            get {
                return ResourceManager.GetString("SwitchVisibilityGroup", resourceCulture);
            }
        }
        
        public static string Symbols {
            get {
                return ResourceManager.GetString("Symbols", resourceCulture);
            }
        }
        
        public static string SyncClient {
            get {
                return ResourceManager.GetString("SyncClient", resourceCulture);
            }
        }
        
        public static string SyncClientConfiguration {
            get {
                return ResourceManager.GetString("SyncClientConfiguration", resourceCulture);
            }
        }
        
        public static string Synchronization {
            get {
                return ResourceManager.GetString("Synchronization", resourceCulture);
            }
        }
        
        public static string SyncMode {
            get {
                return ResourceManager.GetString("SyncMode", resourceCulture);
            }
        }
        
        public static string Tag0IsDefinedMultipleTimes {
            get {
                return ResourceManager.GetString("Tag0IsDefinedMultipleTimes", resourceCulture);
            }
        }
        
        public static string TARGET {
            get {
                return ResourceManager.GetString("TARGET", resourceCulture);
            }
        }
        
        public static string TARGET_AND_SUBSTRATE_ARE_NOT_COMPATIBLE {
            get {
                return ResourceManager.GetString("TARGET_AND_SUBSTRATE_ARE_NOT_COMPATIBLE", resourceCulture);
            }
        }
        
        public static string TARGET_COLOR {
            get {
                return ResourceManager.GetString("TARGET_COLOR", resourceCulture);
            }
        }
        
        public static string Target_Delta_TVI {
            get {
                return ResourceManager.GetString("Target Delta TVI", resourceCulture);
            }
        }
        
        public static string TARGET_DOSAGE_SET_TO_MINIMUM {
            get {
                return ResourceManager.GetString("TARGET_DOSAGE_SET_TO_MINIMUM", resourceCulture);
            }
        }
        
        public static string TARGET_OVER_BLACK {
            get {
                return ResourceManager.GetString("TARGET_OVER_BLACK", resourceCulture);
            }
        }
        
        public static string TARGET_OVER_WHITE {
            get {
                return ResourceManager.GetString("TARGET_OVER_WHITE", resourceCulture);
            }
        }
        
        public static string TARGET_ROOT_FOLDER_NOT_SPECIFIED {
            get {
                return ResourceManager.GetString("TARGET_ROOT_FOLDER_NOT_SPECIFIED", resourceCulture);
            }
        }
        
        public static string TARGET_SPEC_COND_NOT_SELECTED {
            get {
                return ResourceManager.GetString("TARGET_SPEC_COND_NOT_SELECTED", resourceCulture);
            }
        }
        
        public static string TARGET_STANDARD_FOLDER {
            get {
                return ResourceManager.GetString("TARGET_STANDARD_FOLDER", resourceCulture);
            }
        }
        
        public static string TARGET_SUBSTRATE_FOLDER {
            get {
                return ResourceManager.GetString("TARGET_SUBSTRATE_FOLDER", resourceCulture);
            }
        }
        
        public static string Target0classificationWasChangedSoSpecificLimitsAssociatedToItWereRemoved {
            get {
                return ResourceManager.GetString("Target0classificationWasChangedSoSpecificLimitsAssociatedToItWereRemoved", resourceCulture);
            }
        }
        
        public static string Target0Folder {
            get {
                return ResourceManager.GetString("Target0Folder", resourceCulture);
            }
        }
        
        public static string TargetClassification {
            get {
                return ResourceManager.GetString("TargetClassification", resourceCulture);
            }
        }
        
        public static string TargetColorDepth {
            get {
                return ResourceManager.GetString("TargetColorDepth", resourceCulture);
            }
        }
        
        public static string TargetDowntime {
            get {
                return ResourceManager.GetString("TargetDowntime", resourceCulture);
            }
        }
        
        public static string TargetFolder0Selected {
            get {
                return ResourceManager.GetString("TargetFolder0Selected", resourceCulture);
            }
        }
        
        public static string TargetFolderSelected0 {
            get {
                return ResourceManager.GetString("TargetFolderSelected0", resourceCulture);
            }
        }
        
        public static string TargetMeasurementPoints {
            get {
                return ResourceManager.GetString("TargetMeasurementPoints", resourceCulture);
            }
        }
        
        public static string TargetName {
            get {
                return ResourceManager.GetString("TargetName", resourceCulture);
            }
        }
        
        public static string TargetNeedsOverWhiteAndOverBlackMeasurements {
            get {
                return ResourceManager.GetString("TargetNeedsOverWhiteAndOverBlackMeasurements", resourceCulture);
            }
        }
        
        public static string TargetPosition {
            get {
                return ResourceManager.GetString("TargetPosition", resourceCulture);
            }
        }
        
        public static string Targets {
            get {
                return ResourceManager.GetString("Targets", resourceCulture);
            }
        }
        
        public static string TargetSpotColorToneValue {
            get {
                return ResourceManager.GetString("TargetSpotColorToneValue", resourceCulture);
            }
        }
        
        public static string TargetUnitIsUndefined {
            get {
                return ResourceManager.GetString("TargetUnitIsUndefined", resourceCulture);
            }
        }
        
        public static string TargetViscosityTooHigh {
            get {
                return ResourceManager.GetString("TargetViscosityTooHigh", resourceCulture);
            }
        }
        
        public static string TargetViscosityTooLow {
            get {
                return ResourceManager.GetString("TargetViscosityTooLow", resourceCulture);
            }
        }
        
        public static string Task {
            get {
                return ResourceManager.GetString("Task", resourceCulture);
            }
        }
        
        public static string TAY6_CODE3_ERROR {
            get {
                return ResourceManager.GetString("TAY6_CODE3_ERROR", resourceCulture);
            }
        }
        
        public static string TAY6_CODE4_ERROR {
            get {
                return ResourceManager.GetString("TAY6_CODE4_ERROR", resourceCulture);
            }
        }
        
        public static string TAY6_MEMORY_ALLOCATION_ERROR {
            get {
                return ResourceManager.GetString("TAY6_MEMORY_ALLOCATION_ERROR", resourceCulture);
            }
        }
        
        public static string TECHNICAL_BINDER {
            get {
                return ResourceManager.GetString("TECHNICAL_BINDER", resourceCulture);
            }
        }
        
        public static string TECHNICAL_BINDER_CONC {
            get {
                return ResourceManager.GetString("TECHNICAL_BINDER_CONC", resourceCulture);
            }
        }
        
        public static string TECHNOLOGY {
            get {
                return ResourceManager.GetString("TECHNOLOGY", resourceCulture);
            }
        }
        
        public static string Template {
            get {
                return ResourceManager.GetString("Template", resourceCulture);
            }
        }
        
        public static string TEMPLATE_FILES {
            get {
                return ResourceManager.GetString("TEMPLATE_FILES", resourceCulture);
            }
        }
        
        public static string TEMPLATE_ID {
            get {
                return ResourceManager.GetString("TEMPLATE_ID", resourceCulture);
            }
        }
        
        public static string TEMPLATE_ID_NOT_FOUND {
            get {
                return ResourceManager.GetString("TEMPLATE_ID_NOT_FOUND", resourceCulture);
            }
        }
        
        public static string TEMPLATE_ID_NOT_UNIQUE {
            get {
                return ResourceManager.GetString("TEMPLATE_ID_NOT_UNIQUE", resourceCulture);
            }
        }
        
        public static string TEMPLATE_ID_UNKNOWN {
            get {
                return ResourceManager.GetString("TEMPLATE_ID_UNKNOWN", resourceCulture);
            }
        }
        
        public static string TEMPLATE_NAME_NOT_UNIQUE {
            get {
                return ResourceManager.GetString("TEMPLATE_NAME_NOT_UNIQUE", resourceCulture);
            }
        }
        
        public static string TEMPLATE_NAME_UNKNOWN {
            get {
                return ResourceManager.GetString("TEMPLATE_NAME_UNKNOWN", resourceCulture);
            }
        }
        
        public static string TEMPLATE_WITH_SUBTEMPLATE_NOT_ALLOWED {
            get {
                return ResourceManager.GetString("TEMPLATE_WITH_SUBTEMPLATE_NOT_ALLOWED", resourceCulture);
            }
        }
        
        public static string Template0Selected {
            get {
                return ResourceManager.GetString("Template0Selected", resourceCulture);
            }
        }
        
        public static string TemplateFolder0Selected {
            get {
                return ResourceManager.GetString("TemplateFolder0Selected", resourceCulture);
            }
        }
        
        public static string TemplateName {
            get {
                return ResourceManager.GetString("TemplateName", resourceCulture);
            }
        }
        
        public static string TEMPLATES {
            get {
                return ResourceManager.GetString("TEMPLATES", resourceCulture);
            }
        }
        
        public static string TERMINATED_NO_SAMPLES {
            get {
                return ResourceManager.GetString("TERMINATED_NO_SAMPLES", resourceCulture);
            }
        }
        
        public static string Tertiaries {
            get {
                return ResourceManager.GetString("Tertiaries", resourceCulture);
            }
        }
        
        public static string Tertiary {
            get {
                return ResourceManager.GetString("Tertiary", resourceCulture);
            }
        }
        
        public static string Text {
            get {
                return ResourceManager.GetString("Text", resourceCulture);
            }
        }
        
        public static string TEXT_FILES {
            get {
                return ResourceManager.GetString("TEXT_FILES", resourceCulture);
            }
        }
        
        public static string TEXTILE {
            get {
                return ResourceManager.GetString("TEXTILE", resourceCulture);
            }
        }
        
        public static string TextTooLongMaxLength {
            get {
                return ResourceManager.GetString("TextTooLongMaxLength", resourceCulture);
            }
        }
        
        public static string TextTooShortMinLength {
            get {
                return ResourceManager.GetString("TextTooShortMinLength", resourceCulture);
            }
        }
        
        public static string Texture {
            get {
                return ResourceManager.GetString("Texture", resourceCulture);
            }
        }
        
        public static string TheCombiListAlreadyExistsDoYouReallyWantToOverwriteIt {
            get {
                return ResourceManager.GetString("TheCombiListAlreadyExistsDoYouReallyWantToOverwriteIt", resourceCulture);
            }
        }
        
        public static string TheContentDoesntFitTheRequiredFormat {
            get {
                return ResourceManager.GetString("TheContentDoesntFitTheRequiredFormat", resourceCulture);
            }
        }
        
        public static string TheCurrentUserIsAssignedToMultiple {
            get {
                return ResourceManager.GetString("TheCurrentUserIsAssignedToMultiple", resourceCulture);
            }
        }
        
        public static string TheCurrentUserIsNotAssignedToAny {
            get {
                return ResourceManager.GetString("TheCurrentUserIsNotAssignedToAny", resourceCulture);
            }
        }
        
        public static string Theme {
            get {
                return ResourceManager.GetString("Theme", resourceCulture);
            }
        }
        
        public static string ThePriceOnAPriceGroupIsEmpty {
            get {
                return ResourceManager.GetString("ThePriceOnAPriceGroupIsEmpty", resourceCulture);
            }
        }
        
        public static string TheProductHasNoColorantSet {
            get {
                return ResourceManager.GetString("TheProductHasNoColorantSet", resourceCulture);
            }
        }
        
        public static string TheTaskIsStillRunning {
            get {
                return ResourceManager.GetString("TheTaskIsStillRunning", resourceCulture);
            }
        }
        
        public static string TheTaskIsStillRunningForSomeCalculationsWeCouldNotFindARecipe {
            get {
                return ResourceManager.GetString("TheTaskIsStillRunningForSomeCalculationsWeCouldNotFindARecipe", resourceCulture);
            }
        }
        
        public static string TheTaskIsStillRunningSomeCalculationsWentWrong {
            get {
                return ResourceManager.GetString("TheTaskIsStillRunningSomeCalculationsWentWrong", resourceCulture);
            }
        }
        
        public static string TheTemplateHasAlreadyBeenAddedToThisGroup {
            get {
                return ResourceManager.GetString("TheTemplateHasAlreadyBeenAddedToThisGroup", resourceCulture);
            }
        }
        
        public static string THICKNESS {
            get {
                return ResourceManager.GetString("THICKNESS", resourceCulture);
            }
        }
        
        public static string THICKNESS_RANGE {
            get {
                return ResourceManager.GetString("THICKNESS_RANGE", resourceCulture);
            }
        }
        
        public static string THICKNESS_STEP {
            get {
                return ResourceManager.GetString("THICKNESS_STEP", resourceCulture);
            }
        }
        
        public static string THICKNESS_UNIT_bcm {
            get {
                return ResourceManager.GetString("THICKNESS_UNIT_bcm", resourceCulture);
            }
        }
        
        public static string THICKNESS_UNIT_cm3pm2 {
            get {
                return ResourceManager.GetString("THICKNESS_UNIT_cm3pm2", resourceCulture);
            }
        }
        
        public static string THICKNESS_UNIT_g_m2 {
            get {
                return ResourceManager.GetString("THICKNESS_UNIT_g_m2", resourceCulture);
            }
        }
        
        public static string THICKNESS_UNIT_inches {
            get {
                return ResourceManager.GetString("THICKNESS_UNIT_inches", resourceCulture);
            }
        }
        
        public static string THICKNESS_UNIT_microns {
            get {
                return ResourceManager.GetString("THICKNESS_UNIT_microns", resourceCulture);
            }
        }
        
        public static string THICKNESS_UNIT_millimeters {
            get {
                return ResourceManager.GetString("THICKNESS_UNIT_millimeters", resourceCulture);
            }
        }
        
        public static string THICKNESS_UNIT_mils {
            get {
                return ResourceManager.GetString("THICKNESS_UNIT_mils", resourceCulture);
            }
        }
        
        public static string ThicknessCalibration {
            get {
                return ResourceManager.GetString("ThicknessCalibration", resourceCulture);
            }
        }
        
        public static string ThicknessDefinition {
            get {
                return ResourceManager.GetString("ThicknessDefinition", resourceCulture);
            }
        }
        
        public static string ThicknessDefinitionEdit {
            get {
                return ResourceManager.GetString("ThicknessDefinitionEdit", resourceCulture);
            }
        }
        
        public static string ThicknessDefinitionEditor {
            get {
                return ResourceManager.GetString("ThicknessDefinitionEditor", resourceCulture);
            }
        }
        
        public static string ThicknessFactor {
            get {
                return ResourceManager.GetString("ThicknessFactor", resourceCulture);
            }
        }
    }
}
