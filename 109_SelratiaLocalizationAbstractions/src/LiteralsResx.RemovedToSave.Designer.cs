namespace Selratia.Localization.Abstractions
{
	public partial class LiteralsResx {
		
		public static string RemovedFolder {
			get {
				return ResourceManager.GetString("RemovedFolder", resourceCulture);
			}
		}
		
		public static string RemovedItem {
			get {
				return ResourceManager.GetString("RemovedItem", resourceCulture);
			}
		}
		
		public static string RemovedParallelTemplate {
			get {
				return ResourceManager.GetString("RemovedParallelTemplate", resourceCulture);
			}
		}
		
		public static string RemovePrice {
			get {
				return ResourceManager.GetString("RemovePrice", resourceCulture);
			}
		}
		
		public static string RENAME {
			get {
				return ResourceManager.GetString("RENAME", resourceCulture);
			}
		}
		
		public static string RENAME_BRAND {
			get {
				return ResourceManager.GetString("RENAME_BRAND", resourceCulture);
			}
		}
		
		public static string RENAME_BRAND_FOLDER {
			get {
				return ResourceManager.GetString("RENAME_BRAND_FOLDER", resourceCulture);
			}
		}
		
		public static string RENAME_CALIBRATION_SUBSTRATE {
			get {
				return ResourceManager.GetString("RENAME_CALIBRATION_SUBSTRATE", resourceCulture);
			}
		}
		
		public static string RENAME_CALIBRATION_SUBSTRATE_FOLDER {
			get {
				return ResourceManager.GetString("RENAME_CALIBRATION_SUBSTRATE_FOLDER", resourceCulture);
			}
		}
		
		public static string RENAME_CAN_FOLDER {
			get {
				return ResourceManager.GetString("RENAME_CAN_FOLDER", resourceCulture);
			}
		}
		
		public static string RENAME_CATALOG_FOLDER {
			get {
				return ResourceManager.GetString("RENAME_CATALOG_FOLDER", resourceCulture);
			}
		}
		
		public static string RENAME_CATALOG_SHADE {
			get {
				return ResourceManager.GetString("RENAME_CATALOG_SHADE", resourceCulture);
			}
		}
		
		public static string RENAME_COLORANT_SET_FOLDER {
			get {
				return ResourceManager.GetString("RENAME_COLORANT_SET_FOLDER", resourceCulture);
			}
		}
		
		public static string RENAME_FAILED {
			get {
				return ResourceManager.GetString("RENAME_FAILED", resourceCulture);
			}
		}
		
		public static string RENAME_FOLDER {
			get {
				return ResourceManager.GetString("RENAME_FOLDER", resourceCulture);
			}
		}
		
		public static string RENAME_INSTRUCTION {
			get {
				return ResourceManager.GetString("RENAME_INSTRUCTION", resourceCulture);
			}
		}
		
		public static string RENAME_PRODUCTION_DATA_FOLDER {
			get {
				return ResourceManager.GetString("RENAME_PRODUCTION_DATA_FOLDER", resourceCulture);
			}
		}
		
		public static string RENAME_QC_FOLDER {
			get {
				return ResourceManager.GetString("RENAME_QC_FOLDER", resourceCulture);
			}
		}
		
		public static string RENAME_QC_JOB {
			get {
				return ResourceManager.GetString("RENAME_QC_JOB", resourceCulture);
			}
		}
		
		public static string RENAME_QC_JOB_FOLDER {
			get {
				return ResourceManager.GetString("RENAME_QC_JOB_FOLDER", resourceCulture);
			}
		}
		
		public static string RENAME_QC_METHOD {
			get {
				return ResourceManager.GetString("RENAME_QC_METHOD", resourceCulture);
			}
		}
		
		public static string RENAME_QC_METHOD_FOLDER {
			get {
				return ResourceManager.GetString("RENAME_QC_METHOD_FOLDER", resourceCulture);
			}
		}
		
		public static string RENAME_QUESTION {
			get {
				return ResourceManager.GetString("RENAME_QUESTION", resourceCulture);
			}
		}
		
		public static string RENAME_RECIPE {
			get {
				return ResourceManager.GetString("RENAME_RECIPE", resourceCulture);
			}
		}
		
		public static string RENAME_RECIPE_FOLDER {
			get {
				return ResourceManager.GetString("RENAME_RECIPE_FOLDER", resourceCulture);
			}
		}
		
		public static string RENAME_REPORT_TEMPLATE {
			get {
				return ResourceManager.GetString("RENAME_REPORT_TEMPLATE", resourceCulture);
			}
		}
		
		public static string RENAME_REPORT_TEMPLATE_FOLDER {
			get {
				return ResourceManager.GetString("RENAME_REPORT_TEMPLATE_FOLDER", resourceCulture);
			}
		}
		
		public static string RENAME_STANDARD {
			get {
				return ResourceManager.GetString("RENAME_STANDARD", resourceCulture);
			}
		}
		
		public static string RENAME_STANDARD_FOLDER {
			get {
				return ResourceManager.GetString("RENAME_STANDARD_FOLDER", resourceCulture);
			}
		}
		
		public static string RENAME_STANDARD_TEMPLATE {
			get {
				return ResourceManager.GetString("RENAME_STANDARD_TEMPLATE", resourceCulture);
			}
		}
		
		public static string RENAME_STANDARD_TEMPLATE_FOLDER {
			get {
				return ResourceManager.GetString("RENAME_STANDARD_TEMPLATE_FOLDER", resourceCulture);
			}
		}
		
		public static string RENAME_SUBSTRATE {
			get {
				return ResourceManager.GetString("RENAME_SUBSTRATE", resourceCulture);
			}
		}
		
		public static string RENAME_SUBSTRATE_FOLDER {
			get {
				return ResourceManager.GetString("RENAME_SUBSTRATE_FOLDER", resourceCulture);
			}
		}
		
		public static string RENAME_TEMPLATE {
			get {
				return ResourceManager.GetString("RENAME_TEMPLATE", resourceCulture);
			}
		}
		
		public static string RENAME_TEMPLATE_FOLDER {
			get {
				return ResourceManager.GetString("RENAME_TEMPLATE_FOLDER", resourceCulture);
			}
		}
		
		public static string Rename0 {
			get {
				return ResourceManager.GetString("Rename0", resourceCulture);
			}
		}
		
		public static string Rename0Folder {
			get {
				return ResourceManager.GetString("Rename0Folder", resourceCulture);
			}
		}
		
		public static string Rename0Template {
			get {
				return ResourceManager.GetString("Rename0Template", resourceCulture);
			}
		}
		
		public static string Rename0TemplateFolder {
			get {
				return ResourceManager.GetString("Rename0TemplateFolder", resourceCulture);
			}
		}
		
		public static string RenameAll {
			get {
				return ResourceManager.GetString("RenameAll", resourceCulture);
			}
		}
		
		public static string RenameColorChart {
			get {
				return ResourceManager.GetString("RenameColorChart", resourceCulture);
			}
		}
		
		public static string RenameColorChartFolder {
			get {
				return ResourceManager.GetString("RenameColorChartFolder", resourceCulture);
			}
		}
		
		public static string RenameColorQuality {
			get {
				return ResourceManager.GetString("RenameColorQuality", resourceCulture);
			}
		}
		
		public static string RenameColorQualityFolder {
			get {
				return ResourceManager.GetString("RenameColorQualityFolder", resourceCulture);
			}
		}
		
		public static string RenameColorQualityTemplate {
			get {
				return ResourceManager.GetString("RenameColorQualityTemplate", resourceCulture);
			}
		}
		
		public static string RenameColorQualityTemplateFolder {
			get {
				return ResourceManager.GetString("RenameColorQualityTemplateFolder", resourceCulture);
			}
		}
		
		public static string RenameProductTemplate {
			get {
				return ResourceManager.GetString("RenameProductTemplate", resourceCulture);
			}
		}
		
		public static string RenameProductTemplateFolder {
			get {
				return ResourceManager.GetString("RenameProductTemplateFolder", resourceCulture);
			}
		}
		
		public static string RENDER {
			get {
				return ResourceManager.GetString("RENDER", resourceCulture);
			}
		}
		
		public static string RENDER_FLAT {
			get {
				return ResourceManager.GetString("RENDER_FLAT", resourceCulture);
			}
		}
		
		public static string RENDER_NONE {
			get {
				return ResourceManager.GetString("RENDER_NONE", resourceCulture);
			}
		}
		
		public static string RepeatColorQualityJob {
			get {
				return ResourceManager.GetString("RepeatColorQualityJob", resourceCulture);
			}
		}
		
		public static string REPLACE {
			get {
				return ResourceManager.GetString("REPLACE", resourceCulture);
			}
		}
		
		public static string REPLACE_RECIPE_QUESTION {
			get {
				return ResourceManager.GetString("REPLACE_RECIPE_QUESTION", resourceCulture);
			}
		}
		
		public static string REPLACEMENT_INGREDIENT {
			get {
				return ResourceManager.GetString("REPLACEMENT_INGREDIENT", resourceCulture);
			}
		}
		
		public static string REPLACEMENT_STANDARD {
			get {
				return ResourceManager.GetString("REPLACEMENT_STANDARD", resourceCulture);
			}
		}
		
		public static string Replacement0 {
			get {
				return ResourceManager.GetString("Replacement0", resourceCulture);
			}
		}
		
		public static string ReplaceRecipeQuestionWithName {
			get {
				return ResourceManager.GetString("ReplaceRecipeQuestionWithName", resourceCulture);
			}
		}
		
		public static string REPORT {
			get {
				return ResourceManager.GetString("REPORT", resourceCulture);
			}
		}
		
		public static string REPORT_DESIGNER {
			get {
				return ResourceManager.GetString("REPORT_DESIGNER", resourceCulture);
			}
		}
		
		public static string REPORT_FROM_TEMPLATE {
			get {
				return ResourceManager.GetString("REPORT_FROM_TEMPLATE", resourceCulture);
			}
		}
		
		public static string REPORT_SELECTED_SAMPLE {
			get {
				return ResourceManager.GetString("REPORT_SELECTED_SAMPLE", resourceCulture);
			}
		}
		
		public static string REPORT_SELECTED_STANDARD {
			get {
				return ResourceManager.GetString("REPORT_SELECTED_STANDARD", resourceCulture);
			}
		}
		
		public static string REPORT_SETTINGS {
			get {
				return ResourceManager.GetString("REPORT_SETTINGS", resourceCulture);
			}
		}
		
		public static string REPORT_TEMPLATE_EDIT {
			get {
				return ResourceManager.GetString("REPORT_TEMPLATE_EDIT", resourceCulture);
			}
		}
		
		public static string REPORT_TEMPLATE_INACTIVE {
			get {
				return ResourceManager.GetString("REPORT_TEMPLATE_INACTIVE", resourceCulture);
			}
		}
		
		public static string REPORT_TEMPLATE_NOT_FOUND {
			get {
				return ResourceManager.GetString("REPORT_TEMPLATE_NOT_FOUND", resourceCulture);
			}
		}
		
		public static string REPORT_TEMPLATE_VIEW_USE {
			get {
				return ResourceManager.GetString("REPORT_TEMPLATE_VIEW_USE", resourceCulture);
			}
		}
		
		public static string REPORT_TEMPLATES {
			get {
				return ResourceManager.GetString("REPORT_TEMPLATES", resourceCulture);
			}
		}
		
		public static string ReportCreationFailed {
			get {
				return ResourceManager.GetString("ReportCreationFailed", resourceCulture);
			}
		}
		
		public static string ReportError {
			get {
				return ResourceManager.GetString("ReportError", resourceCulture);
			}
		}
		
		public static string Reporting {
			get {
				return ResourceManager.GetString("Reporting", resourceCulture);
			}
		}
		
		public static string ReportPage {
			get {
				return ResourceManager.GetString("ReportPage", resourceCulture);
			}
		}
		
		public static string ReportSelected0 {
			get {
				return ResourceManager.GetString("ReportSelected0", resourceCulture);
			}
		}
		
		public static string ReportTemplate {
			get {
				return ResourceManager.GetString("ReportTemplate", resourceCulture);
			}
		}
		
		public static string REQUIRED_FILED {
			get {
				return ResourceManager.GetString("REQUIRED_FILED", resourceCulture);
			}
		}
		
		public static string reset_column_position {
			get {
				return ResourceManager.GetString("reset_column_position", resourceCulture);
			}
		}
		
		public static string reset_column_size {
			get {
				return ResourceManager.GetString("reset_column_size", resourceCulture);
			}
		}
		
		public static string reset_column_sort {
			get {
				return ResourceManager.GetString("reset_column_sort", resourceCulture);
			}
		}
		
		public static string ResetLimits {
			get {
				return ResourceManager.GetString("ResetLimits", resourceCulture);
			}
		}
		
		public static string ResetUserInterface {
			get {
				return ResourceManager.GetString("ResetUserInterface", resourceCulture);
			}
		}
		
		public static string Resolution {
			get {
				return ResourceManager.GetString("Resolution", resourceCulture);
			}
		}
		
		public static string RESTORE_CANCELED {
			get {
				return ResourceManager.GetString("RESTORE_CANCELED", resourceCulture);
			}
		}
		
		public static string RESTORE_FAILED {
			get {
				return ResourceManager.GetString("RESTORE_FAILED", resourceCulture);
			}
		}
		
		public static string RESTORE_IS_WORKING {
			get {
				return ResourceManager.GetString("RESTORE_IS_WORKING", resourceCulture);
			}
		}
		
		public static string RESTORE_SUCCESSFUL {
			get {
				return ResourceManager.GetString("RESTORE_SUCCESSFUL", resourceCulture);
			}
		}
		
		public static string RESTORE_WARNING {
			get {
				return ResourceManager.GetString("RESTORE_WARNING", resourceCulture);
			}
		}
		
		public static string Restricted {
			get {
				return ResourceManager.GetString("Restricted", resourceCulture);
			}
		}
		
		public static string RESULT {
			get {
				return ResourceManager.GetString("RESULT", resourceCulture);
			}
		}
		
		public static string RESULT_CODE {
			get {
				return ResourceManager.GetString("RESULT_CODE", resourceCulture);
			}
		}
		
		public static string RESULT_EXPORT_COLIBRI_NETWORKS {
			get {
				return ResourceManager.GetString("RESULT_EXPORT_COLIBRI_NETWORKS", resourceCulture);
			}
		}
		
		public static string RESULT_STRATEGY {
			get {
				return ResourceManager.GetString("RESULT_STRATEGY", resourceCulture);
			}
		}
		
		public static string RESULTCODE {
			get {
				return ResourceManager.GetString("RESULTCODE", resourceCulture);
			}
		}
		
		public static string ResultFolderItem {
			get {
				return ResourceManager.GetString("ResultFolderItem", resourceCulture);
			}
		}
		
		public static string ResultingThickness {
			get {
				return ResourceManager.GetString("ResultingThickness", resourceCulture);
			}
		}
		
		public static string ResultItem {
			get {
				return ResourceManager.GetString("ResultItem", resourceCulture);
			}
		}
		
		public static string ResultStrategyAll {
			get {
				return ResourceManager.GetString("ResultStrategyAll", resourceCulture);
			}
		}
		
		public static string ResultStrategyAverage {
			get {
				return ResourceManager.GetString("ResultStrategyAverage", resourceCulture);
			}
		}
		
		public static string resultStrategyComboBox {
			get {
				return ResourceManager.GetString("resultStrategyComboBox", resourceCulture);
			}
		}
		
		public static string ResultStrategyLast {
			get {
				return ResourceManager.GetString("ResultStrategyLast", resourceCulture);
			}
		}
		
		public static string RESUME {
			get {
				return ResourceManager.GetString("RESUME", resourceCulture);
			}
		}
		
		public static string Retry {
			get {
				return ResourceManager.GetString("Retry", resourceCulture);
			}
		}
		
		public static string RGB {
			get {
				return ResourceManager.GetString("RGB", resourceCulture);
			}
		}
		
		public static string RGRNAMING_CUSTOM {
			get {
				return ResourceManager.GetString("RGRNAMING_CUSTOM", resourceCulture);
			}
		}
		
		public static string RGRNAMING_HUE18 {
			get {
				return ResourceManager.GetString("RGRNAMING_HUE18", resourceCulture);
			}
		}
		
		public static string RGRNAMING_HUE36 {
			get {
				return ResourceManager.GetString("RGRNAMING_HUE36", resourceCulture);
			}
		}
		
		public static string RGRNAMING_STANDARD {
			get {
				return ResourceManager.GetString("RGRNAMING_STANDARD", resourceCulture);
			}
		}
		
		public static string RightFirstTime {
			get {
				return ResourceManager.GetString("RightFirstTime", resourceCulture);
			}
		}
		
		public static string ROLE {
			get {
				return ResourceManager.GetString("ROLE", resourceCulture);
			}
		}
		
		public static string ROLE_ADMINISTRATION {
			get {
				return ResourceManager.GetString("ROLE_ADMINISTRATION", resourceCulture);
			}
		}
		
		public static string ROLE_ALREADY_ASSIGNED {
			get {
				return ResourceManager.GetString("ROLE_ALREADY_ASSIGNED", resourceCulture);
			}
		}
		
		public static string ROLE_SET {
			get {
				return ResourceManager.GetString("ROLE_SET", resourceCulture);
			}
		}
		
		public static string Roles {
			get {
				return ResourceManager.GetString("Roles", resourceCulture);
			}
		}
		
		public static string ROOT_FOLDER_MISSING {
			get {
				return ResourceManager.GetString("ROOT_FOLDER_MISSING", resourceCulture);
			}
		}
		
		public static string RoutingError {
			get {
				return ResourceManager.GetString("RoutingError", resourceCulture);
			}
		}
		
		public static string ROW_LOCKED_CORRECTION_NOT_POSSIBLE {
			get {
				return ResourceManager.GetString("ROW_LOCKED_CORRECTION_NOT_POSSIBLE", resourceCulture);
			}
		}
		
		public static string ROW_LOCKED_CORRECTION_NOT_POSSIBLE_SINGLE {
			get {
				return ResourceManager.GetString("ROW_LOCKED_CORRECTION_NOT_POSSIBLE_SINGLE", resourceCulture);
			}
		}
		
		public static string ROW_UNLOCKED_CORRECTION_NOT_POSSIBLE_SINGLE {
			get {
				return ResourceManager.GetString("ROW_UNLOCKED_CORRECTION_NOT_POSSIBLE_SINGLE", resourceCulture);
			}
		}
		
		public static string SAM_IMPORT_ALLOWED {
			get {
				return ResourceManager.GetString("SAM_IMPORT_ALLOWED", resourceCulture);
			}
		}
		
		public static string SAME_CUSTOM_PROPERTY_USED {
			get {
				return ResourceManager.GetString("SAME_CUSTOM_PROPERTY_USED", resourceCulture);
			}
		}
		
		public static string SAMImport {
			get {
				return ResourceManager.GetString("SAMImport", resourceCulture);
			}
		}
		
		public static string SAMPLE {
			get {
				return ResourceManager.GetString("SAMPLE", resourceCulture);
			}
		}
		
		public static string SAMPLE_ADMIN_STATUS {
			get {
				return ResourceManager.GetString("SAMPLE_ADMIN_STATUS", resourceCulture);
			}
		}
		
		public static string SAMPLE_APPROVE {
			get {
				return ResourceManager.GetString("SAMPLE_APPROVE", resourceCulture);
			}
		}
		
		public static string SAMPLE_CREATE {
			get {
				return ResourceManager.GetString("SAMPLE_CREATE", resourceCulture);
			}
		}
		
		public static string SAMPLE_DELETE {
			get {
				return ResourceManager.GetString("SAMPLE_DELETE", resourceCulture);
			}
		}
		
		public static string SAMPLE_EDIT_VISIBILITY {
			get {
				return ResourceManager.GetString("SAMPLE_EDIT_VISIBILITY", resourceCulture);
			}
		}
		
		public static string SAMPLE_EXPORT_SUCCESSFUL {
			get {
				return ResourceManager.GetString("SAMPLE_EXPORT_SUCCESSFUL", resourceCulture);
			}
		}
		
		public static string SAMPLE_FOR_QC_NOT_FOUND {
			get {
				return ResourceManager.GetString("SAMPLE_FOR_QC_NOT_FOUND", resourceCulture);
			}
		}
		
		public static string SAMPLE_GLOSS_SUBTRACTION {
			get {
				return ResourceManager.GetString("SAMPLE_GLOSS_SUBTRACTION", resourceCulture);
			}
		}
		
		public static string SAMPLE_ID_NOT_UNIQUE {
			get {
				return ResourceManager.GetString("SAMPLE_ID_NOT_UNIQUE", resourceCulture);
			}
		}
		
		public static string SAMPLE_IS_EQUALLY_CLOSE_TO_MORE_STANDARDS {
			get {
				return ResourceManager.GetString("SAMPLE_IS_EQUALLY_CLOSE_TO_MORE_STANDARDS", resourceCulture);
			}
		}
		
		public static string SAMPLE_MEASURMENT_DIFFERS_MUCH {
			get {
				return ResourceManager.GetString("SAMPLE_MEASURMENT_DIFFERS_MUCH", resourceCulture);
			}
		}
		
		public static string SAMPLE_NAME {
			get {
				return ResourceManager.GetString("SAMPLE_NAME", resourceCulture);
			}
		}
		
		public static string SAMPLE_NOT_IMPORTED {
			get {
				return ResourceManager.GetString("SAMPLE_NOT_IMPORTED", resourceCulture);
			}
		}
		
		public static string SAMPLE_OVER_BLACK {
			get {
				return ResourceManager.GetString("SAMPLE_OVER_BLACK", resourceCulture);
			}
		}
		
		public static string SAMPLE_OVER_WHITE {
			get {
				return ResourceManager.GetString("SAMPLE_OVER_WHITE", resourceCulture);
			}
		}
		
		public static string SAMPLE_OVER_WHITE_BLACK {
			get {
				return ResourceManager.GetString("SAMPLE_OVER_WHITE_BLACK", resourceCulture);
			}
		}
		
		public static string SAMPLE_PICKER_TITLE {
			get {
				return ResourceManager.GetString("SAMPLE_PICKER_TITLE", resourceCulture);
			}
		}
		
		public static string SAMPLE_PRIVATEPROPERTIES_R {
			get {
				return ResourceManager.GetString("SAMPLE_PRIVATEPROPERTIES_R", resourceCulture);
			}
		}
		
		public static string SAMPLE_PRIVATEPROPERTIES_W {
			get {
				return ResourceManager.GetString("SAMPLE_PRIVATEPROPERTIES_W", resourceCulture);
			}
		}
		
		public static string SAMPLE_PUBLICPROPERTIES_R {
			get {
				return ResourceManager.GetString("SAMPLE_PUBLICPROPERTIES_R", resourceCulture);
			}
		}
		
		public static string SAMPLE_PUBLICPROPERTIES_W {
			get {
				return ResourceManager.GetString("SAMPLE_PUBLICPROPERTIES_W", resourceCulture);
			}
		}
		
		public static string SAMPLE_SAVE_AS_RESULT {
			get {
				return ResourceManager.GetString("SAMPLE_SAVE_AS_RESULT", resourceCulture);
			}
		}
		
		public static string SAMPLE_SPECTRUM_CALCULATION_FAILED {
			get {
				return ResourceManager.GetString("SAMPLE_SPECTRUM_CALCULATION_FAILED", resourceCulture);
			}
		}
		
		public static string SAMPLE_TYPE {
			get {
				return ResourceManager.GetString("SAMPLE_TYPE", resourceCulture);
			}
		}
		
		public static string SAMPLE_TYPE_Backing {
			get {
				return ResourceManager.GetString("SAMPLE_TYPE_Backing", resourceCulture);
			}
		}
		
		public static string SAMPLE_TYPE_Calculated {
			get {
				return ResourceManager.GetString("SAMPLE_TYPE_Calculated", resourceCulture);
			}
		}
		
		public static string SAMPLE_TYPE_Calibration {
			get {
				return ResourceManager.GetString("SAMPLE_TYPE_Calibration", resourceCulture);
			}
		}
		
		public static string SAMPLE_TYPE_Calibration_Backing {
			get {
				return ResourceManager.GetString("SAMPLE_TYPE_Calibration_Backing", resourceCulture);
			}
		}
		
		public static string SAMPLE_TYPE_CatalogShade {
			get {
				return ResourceManager.GetString("SAMPLE_TYPE_CatalogShade", resourceCulture);
			}
		}
		
		public static string SAMPLE_TYPE_JobLimitHolder {
			get {
				return ResourceManager.GetString("SAMPLE_TYPE_JobLimitHolder", resourceCulture);
			}
		}
		
		public static string SAMPLE_TYPE_Master {
			get {
				return ResourceManager.GetString("SAMPLE_TYPE_Master", resourceCulture);
			}
		}
		
		public static string SAMPLE_TYPE_Predicted {
			get {
				return ResourceManager.GetString("SAMPLE_TYPE_Predicted", resourceCulture);
			}
		}
		
		public static string SAMPLE_TYPE_Produced {
			get {
				return ResourceManager.GetString("SAMPLE_TYPE_Produced", resourceCulture);
			}
		}
		
		public static string SAMPLE_TYPE_Real {
			get {
				return ResourceManager.GetString("SAMPLE_TYPE_Real", resourceCulture);
			}
		}
		
		public static string SAMPLE_TYPE_Standard {
			get {
				return ResourceManager.GetString("SAMPLE_TYPE_Standard", resourceCulture);
			}
		}
		
		public static string SAMPLE_TYPE_StandardTemplate {
			get {
				return ResourceManager.GetString("SAMPLE_TYPE_StandardTemplate", resourceCulture);
			}
		}
		
		public static string SAMPLE_TYPE_Target {
			get {
				return ResourceManager.GetString("SAMPLE_TYPE_Target", resourceCulture);
			}
		}
		
		public static string SAMPLE_TYPE_Temporary {
			get {
				return ResourceManager.GetString("SAMPLE_TYPE_Temporary", resourceCulture);
			}
		}
		
		public static string SAMPLE_TYPE_Unspecified {
			get {
				return ResourceManager.GetString("SAMPLE_TYPE_Unspecified", resourceCulture);
			}
		}
		
		public static string Sample0SkippedIncompatibleSpectrumConditionsWithItsAssociatedTarget1 {
			get {
				return ResourceManager.GetString("Sample0SkippedIncompatibleSpectrumConditionsWithItsAssociatedTarget1", resourceCulture);
			}
		}
		
		public static string SampleAlreadyAssigned {
			get {
				return ResourceManager.GetString("SampleAlreadyAssigned", resourceCulture);
			}
		}
		
		public static string SAMPLECODE {
			get {
				return ResourceManager.GetString("SAMPLECODE", resourceCulture);
			}
		}
		
		public static string SampleDelta {
			get {
				return ResourceManager.GetString("SampleDelta", resourceCulture);
			}
		}
		
		public static string SampleInfo {
			get {
				return ResourceManager.GetString("SampleInfo", resourceCulture);
			}
		}
		
		public static string SampleName {
			get {
				return ResourceManager.GetString("SampleName", resourceCulture);
			}
		}
		
		public static string SAMPLES {
			get {
				return ResourceManager.GetString("SAMPLES", resourceCulture);
			}
		}
		
		public static string SAMPLES_ARE_CLOSE {
			get {
				return ResourceManager.GetString("SAMPLES_ARE_CLOSE", resourceCulture);
			}
		}
		
		public static string SAMPLES_SUCCESSFULLY_ADDED {
			get {
				return ResourceManager.GetString("SAMPLES_SUCCESSFULLY_ADDED", resourceCulture);
			}
		}
		
		public static string SAP_PASSWORD {
			get {
				return ResourceManager.GetString("SAP_PASSWORD", resourceCulture);
			}
		}
		
		public static string SAP_REQUEST_URL {
			get {
				return ResourceManager.GetString("SAP_REQUEST_URL", resourceCulture);
			}
		}
		
		public static string SAP_RESPONSE_URL {
			get {
				return ResourceManager.GetString("SAP_RESPONSE_URL", resourceCulture);
			}
		}
		
		public static string SAP_USER_NAME {
			get {
				return ResourceManager.GetString("SAP_USER_NAME", resourceCulture);
			}
		}
		
		public static string SAPQSIS_ALLOWED {
			get {
				return ResourceManager.GetString("SAPQSIS_ALLOWED", resourceCulture);
			}
		}
		
		public static string Sav {
			get {
				return ResourceManager.GetString("Sav", resourceCulture);
			}
		}
		
		public static string SAVE {
			get {
				return ResourceManager.GetString("SAVE", resourceCulture);
			}
		}
		
		public static string SAVE_AND_CLOSE {
			get {
				return ResourceManager.GetString("SAVE_AND_CLOSE", resourceCulture);
			}
		}
		
		public static string SAVE_AS {
			get {
				return ResourceManager.GetString("SAVE_AS", resourceCulture);
			}
		}
		
		public static string SAVE_AS_LEFTOVER {
			get {
				return ResourceManager.GetString("SAVE_AS_LEFTOVER", resourceCulture);
			}
		}
		
		public static string SAVE_AS_RESULT {
			get {
				return ResourceManager.GetString("SAVE_AS_RESULT", resourceCulture);
			}
		}
		
		public static string SAVE_AS_STANDARD {
			get {
				return ResourceManager.GetString("SAVE_AS_STANDARD", resourceCulture);
			}
		}
		
		public static string SAVE_AVERAGE_SAMPLE {
			get {
				return ResourceManager.GetString("SAVE_AVERAGE_SAMPLE", resourceCulture);
			}
		}
		
		public static string SAVE_BACKUP_FILE {
			get {
				return ResourceManager.GetString("SAVE_BACKUP_FILE", resourceCulture);
			}
		}
		
		public static string SAVE_BATCH_RECIPE_RESULT_TO_FILE_ALLOWED {
			get {
				return ResourceManager.GetString("SAVE_BATCH_RECIPE_RESULT_TO_FILE_ALLOWED", resourceCulture);
			}
		}
		
		public static string SAVE_DATA {
			get {
				return ResourceManager.GetString("SAVE_DATA", resourceCulture);
			}
		}
		
		public static string SAVE_IMAGE_FILEMASK {
			get {
				return ResourceManager.GetString("SAVE_IMAGE_FILEMASK", resourceCulture);
			}
		}
		
		public static string SAVE_IMAGE_TITLE {
			get {
				return ResourceManager.GetString("SAVE_IMAGE_TITLE", resourceCulture);
			}
		}
		
		public static string SAVE_IN_LIBRARY {
			get {
				return ResourceManager.GetString("SAVE_IN_LIBRARY", resourceCulture);
			}
		}
		
		public static string SAVE_MODIFICATIONS_OF_CALIB_SAMPLES {
			get {
				return ResourceManager.GetString("SAVE_MODIFICATIONS_OF_CALIB_SAMPLES", resourceCulture);
			}
		}
		
		public static string SAVE_RECIPE {
			get {
				return ResourceManager.GetString("SAVE_RECIPE", resourceCulture);
			}
		}
		
		public static string SAVE_RECIPE_ALLOWED {
			get {
				return ResourceManager.GetString("SAVE_RECIPE_ALLOWED", resourceCulture);
			}
		}
		
		public static string SAVE_RECIPE_COPY {
			get {
				return ResourceManager.GetString("SAVE_RECIPE_COPY", resourceCulture);
			}
		}
		
		public static string SAVE_RECIPE_FILEMASK {
			get {
				return ResourceManager.GetString("SAVE_RECIPE_FILEMASK", resourceCulture);
			}
		}
		
		public static string SAVE_RECIPE_FOR_DISPENSING {
			get {
				return ResourceManager.GetString("SAVE_RECIPE_FOR_DISPENSING", resourceCulture);
			}
		}
		
		public static string SAVE_RECIPE_SEARCH {
			get {
				return ResourceManager.GetString("SAVE_RECIPE_SEARCH", resourceCulture);
			}
		}
		
		public static string SAVE_RESULT_FILEMASK {
			get {
				return ResourceManager.GetString("SAVE_RESULT_FILEMASK", resourceCulture);
			}
		}
		
		public static string SAVE_SAMPLES {
			get {
				return ResourceManager.GetString("SAVE_SAMPLES", resourceCulture);
			}
		}
		
		public static string SAVE_SEARCH_RESULT {
			get {
				return ResourceManager.GetString("SAVE_SEARCH_RESULT", resourceCulture);
			}
		}
		
		public static string SAVE_SETTINGS {
			get {
				return ResourceManager.GetString("SAVE_SETTINGS", resourceCulture);
			}
		}
		
		public static string SAVE_STANDARD {
			get {
				return ResourceManager.GetString("SAVE_STANDARD", resourceCulture);
			}
		}
		
		public static string SAVE_STANDARDS {
			get {
				return ResourceManager.GetString("SAVE_STANDARDS", resourceCulture);
			}
		}
		
		public static string SAVE_TO_FOLDER {
			get {
				return ResourceManager.GetString("SAVE_TO_FOLDER", resourceCulture);
			}
		}
	}
}
