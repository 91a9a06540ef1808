namespace Selratia.Localization.Abstractions {
    public partial class LiteralsResx {
        
        public static string EDIT_DEFAULT_BINDER {
            get {
                return ResourceManager.GetString("EDIT_DEFAULT_BINDER", resourceCulture);
            }
        }
        
        public static string EDIT_DEFAULT_BLACK {
            get {
                return ResourceManager.GetString("EDIT_DEFAULT_BLACK", resourceCulture);
            }
        }
        
        public static string EDIT_DEFAULT_CM_TEMPLATE_ALLOWED {
            get {
                return ResourceManager.GetString("EDIT_DEFAULT_CM_TEMPLATE_ALLOWED", resourceCulture);
            }
        }
        
        public static string EDIT_DEFAULT_QC_TEMPLATE_ALLOWED {
            get {
                return ResourceManager.GetString("EDIT_DEFAULT_QC_TEMPLATE_ALLOWED", resourceCulture);
            }
        }
        
        public static string EDIT_DEFAULT_STANDARD_ALLOWED {
            get {
                return ResourceManager.GetString("EDIT_DEFAULT_STANDARD_ALLOWED", resourceCulture);
            }
        }
        
        public static string EDIT_DEFAULT_WHITE {
            get {
                return ResourceManager.GetString("EDIT_DEFAULT_WHITE", resourceCulture);
            }
        }
        
        public static string EDIT_EFFECT {
            get {
                return ResourceManager.GetString("EDIT_EFFECT", resourceCulture);
            }
        }
        
        public static string EDIT_EXTERNAL_QC_JOB_OPTIONS_ALLOWED {
            get {
                return ResourceManager.GetString("EDIT_EXTERNAL_QC_JOB_OPTIONS_ALLOWED", resourceCulture);
            }
        }
        
        public static string EDIT_GROUP {
            get {
                return ResourceManager.GetString("EDIT_GROUP", resourceCulture);
            }
        }
        
        public static string EDIT_KEY {
            get {
                return ResourceManager.GetString("EDIT_KEY", resourceCulture);
            }
        }
        
        public static string EDIT_LEFTOVER {
            get {
                return ResourceManager.GetString("EDIT_LEFTOVER", resourceCulture);
            }
        }
        
        public static string EDIT_MEASUREMENT {
            get {
                return ResourceManager.GetString("EDIT_MEASUREMENT", resourceCulture);
            }
        }
        
        public static string EDIT_OPTION {
            get {
                return ResourceManager.GetString("EDIT_OPTION", resourceCulture);
            }
        }
        
        public static string EDIT_QC_JOB {
            get {
                return ResourceManager.GetString("EDIT_QC_JOB", resourceCulture);
            }
        }
        
        public static string EDIT_QC_METHOD {
            get {
                return ResourceManager.GetString("EDIT_QC_METHOD", resourceCulture);
            }
        }
        
        public static string EDIT_SAMPLE_DENIED {
            get {
                return ResourceManager.GetString("EDIT_SAMPLE_DENIED", resourceCulture);
            }
        }
        
        public static string EDIT_SAMPLES {
            get {
                return ResourceManager.GetString("EDIT_SAMPLES", resourceCulture);
            }
        }
        
        public static string EDIT_SAMPLES_OF_DEFAULT_BLACK_NOT_POSSIBLE {
            get {
                return ResourceManager.GetString("EDIT_SAMPLES_OF_DEFAULT_BLACK_NOT_POSSIBLE", resourceCulture);
            }
        }
        
        public static string EDIT_SAMPLES_OF_DEFAULT_WHITE_NOT_POSSIBLE {
            get {
                return ResourceManager.GetString("EDIT_SAMPLES_OF_DEFAULT_WHITE_NOT_POSSIBLE", resourceCulture);
            }
        }
        
        public static string EDIT_STANDARD {
            get {
                return ResourceManager.GetString("EDIT_STANDARD", resourceCulture);
            }
        }
        
        public static string EDIT_STANDARDS {
            get {
                return ResourceManager.GetString("EDIT_STANDARDS", resourceCulture);
            }
        }
        
        public static string EDIT_SUBSTRATE {
            get {
                return ResourceManager.GetString("EDIT_SUBSTRATE", resourceCulture);
            }
        }
        
        public static string EDIT_TINT_STRENGTHS_ALLOWED {
            get {
                return ResourceManager.GetString("EDIT_TINT_STRENGTHS_ALLOWED", resourceCulture);
            }
        }
        
        public static string EDIT_TRANSLATIONS {
            get {
                return ResourceManager.GetString("EDIT_TRANSLATIONS", resourceCulture);
            }
        }
        
        public static string EDIT_WHITE_BLACK {
            get {
                return ResourceManager.GetString("EDIT_WHITE_BLACK", resourceCulture);
            }
        }
        
        public static string EDIT_WHITEBASE {
            get {
                return ResourceManager.GetString("EDIT_WHITEBASE", resourceCulture);
            }
        }
        
        public static string EDIT_WITH_DOTS {
            get {
                return ResourceManager.GetString("EDIT_WITH_DOTS", resourceCulture);
            }
        }
        
        public static string Edit0 {
            get {
                return ResourceManager.GetString("Edit0", resourceCulture);
            }
        }
        
        public static string Edit0Report {
            get {
                return ResourceManager.GetString("Edit0Report", resourceCulture);
            }
        }
        
        public static string Edit0Template {
            get {
                return ResourceManager.GetString("Edit0Template", resourceCulture);
            }
        }
        
        public static string EditAdvanced0Report {
            get {
                return ResourceManager.GetString("EditAdvanced0Report", resourceCulture);
            }
        }
        
        public static string EditAdvancedQCReport {
            get {
                return ResourceManager.GetString("EditAdvancedQCReport", resourceCulture);
            }
        }
        
        public static string EditAdvancedRecipeReportTemplate {
            get {
                return ResourceManager.GetString("EditAdvancedRecipeReportTemplate", resourceCulture);
            }
        }
        
        public static string EditAdvancedStandardReport {
            get {
                return ResourceManager.GetString("EditAdvancedStandardReport", resourceCulture);
            }
        }
        
        public static string EditAniloxRollers {
            get {
                return ResourceManager.GetString("EditAniloxRollers", resourceCulture);
            }
        }
        
        public static string EditAttributeSettings {
            get {
                return ResourceManager.GetString("EditAttributeSettings", resourceCulture);
            }
        }
        
        public static string EditBrand {
            get {
                return ResourceManager.GetString("EditBrand", resourceCulture);
            }
        }
        
        public static string EDITCALIBRATIONSAMPLEFORM_NEW_CALCULATION {
            get {
                return ResourceManager.GetString("EDITCALIBRATIONSAMPLEFORM_NEW_CALCULATION", resourceCulture);
            }
        }
        
        public static string EDITCALIBRATIONSAMPLEFORM_NO {
            get {
                return ResourceManager.GetString("EDITCALIBRATIONSAMPLEFORM_NO", resourceCulture);
            }
        }
        
        public static string EDITCALIBRATIONSAMPLEFORM_REFINEMENT {
            get {
                return ResourceManager.GetString("EDITCALIBRATIONSAMPLEFORM_REFINEMENT", resourceCulture);
            }
        }
        
        public static string EDITCALIBRATIONSAMPLEFORM_TESTRUN {
            get {
                return ResourceManager.GetString("EDITCALIBRATIONSAMPLEFORM_TESTRUN", resourceCulture);
            }
        }
        
        public static string EDITCALIBRATIONSAMPLEFORM_YES {
            get {
                return ResourceManager.GetString("EDITCALIBRATIONSAMPLEFORM_YES", resourceCulture);
            }
        }
        
        public static string EditCalibrationSubstrate {
            get {
                return ResourceManager.GetString("EditCalibrationSubstrate", resourceCulture);
            }
        }
        
        public static string EditCan {
            get {
                return ResourceManager.GetString("EditCan", resourceCulture);
            }
        }
        
        public static string EditCanSize {
            get {
                return ResourceManager.GetString("EditCanSize", resourceCulture);
            }
        }
        
        public static string EditChart {
            get {
                return ResourceManager.GetString("EditChart", resourceCulture);
            }
        }
        
        public static string EditCollectionShadeLookup {
            get {
                return ResourceManager.GetString("EditCollectionShadeLookup", resourceCulture);
            }
        }
        
        public static string EDITCOLORANTSETFORM_NAME {
            get {
                return ResourceManager.GetString("EDITCOLORANTSETFORM_NAME", resourceCulture);
            }
        }
        
        public static string EDITCOLORANTSETFORM_SORT_ORDER {
            get {
                return ResourceManager.GetString("EDITCOLORANTSETFORM_SORT_ORDER", resourceCulture);
            }
        }
        
        public static string EDITCOLORANTSETFORM_STATUS {
            get {
                return ResourceManager.GetString("EDITCOLORANTSETFORM_STATUS", resourceCulture);
            }
        }
        
        public static string EDITCOLORANTSETFORM_TRANSPARENT {
            get {
                return ResourceManager.GetString("EDITCOLORANTSETFORM_TRANSPARENT", resourceCulture);
            }
        }
        
        public static string EditColorChart {
            get {
                return ResourceManager.GetString("EditColorChart", resourceCulture);
            }
        }
        
        public static string EditColormatchTemplate {
            get {
                return ResourceManager.GetString("EditColormatchTemplate", resourceCulture);
            }
        }
        
        public static string EditColorQualityReportTemplate {
            get {
                return ResourceManager.GetString("EditColorQualityReportTemplate", resourceCulture);
            }
        }
        
        public static string EditColorQualityTemplate {
            get {
                return ResourceManager.GetString("EditColorQualityTemplate", resourceCulture);
            }
        }
        
        public static string EditConnection {
            get {
                return ResourceManager.GetString("EditConnection", resourceCulture);
            }
        }
        
        public static string EditCosts {
            get {
                return ResourceManager.GetString("EditCosts", resourceCulture);
            }
        }
        
        public static string EditCustomProperties {
            get {
                return ResourceManager.GetString("EditCustomProperties", resourceCulture);
            }
        }
        
        public static string EditDefaultGroupSettings {
            get {
                return ResourceManager.GetString("EditDefaultGroupSettings", resourceCulture);
            }
        }
        
        public static string EditGeneralAttributesSettings {
            get {
                return ResourceManager.GetString("EditGeneralAttributesSettings", resourceCulture);
            }
        }
        
        public static string EditGeneralSettings {
            get {
                return ResourceManager.GetString("EditGeneralSettings", resourceCulture);
            }
        }
        
        public static string EditIngredientCombiList {
            get {
                return ResourceManager.GetString("EditIngredientCombiList", resourceCulture);
            }
        }
        
        public static string EditIngredientVisibility {
            get {
                return ResourceManager.GetString("EditIngredientVisibility", resourceCulture);
            }
        }
        
        public static string EditLimitStrategy {
            get {
                return ResourceManager.GetString("EditLimitStrategy", resourceCulture);
            }
        }
        
        public static string EditPrice {
            get {
                return ResourceManager.GetString("EditPrice", resourceCulture);
            }
        }
        
        public static string EditPriceGroup {
            get {
                return ResourceManager.GetString("EditPriceGroup", resourceCulture);
            }
        }
        
        public static string EditProductTemplate {
            get {
                return ResourceManager.GetString("EditProductTemplate", resourceCulture);
            }
        }
        
        public static string EditQCReport {
            get {
                return ResourceManager.GetString("EditQCReport", resourceCulture);
            }
        }
        
        public static string EditQCTemplate {
            get {
                return ResourceManager.GetString("EditQCTemplate", resourceCulture);
            }
        }
        
        public static string EditRecipeForCorrection {
            get {
                return ResourceManager.GetString("EditRecipeForCorrection", resourceCulture);
            }
        }
        
        public static string EditRecipeReportTemplate {
            get {
                return ResourceManager.GetString("EditRecipeReportTemplate", resourceCulture);
            }
        }
        
        public static string EditStandardReport {
            get {
                return ResourceManager.GetString("EditStandardReport", resourceCulture);
            }
        }
        
        public static string EditStandardTemplate {
            get {
                return ResourceManager.GetString("EditStandardTemplate", resourceCulture);
            }
        }
        
        public static string EditStorageConfiguration {
            get {
                return ResourceManager.GetString("EditStorageConfiguration", resourceCulture);
            }
        }
        
        public static string EditSubstrate {
            get {
                return ResourceManager.GetString("EditSubstrate", resourceCulture);
            }
        }
        
        public static string EditSubstrateAbsorbency {
            get {
                return ResourceManager.GetString("EditSubstrateAbsorbency", resourceCulture);
            }
        }
        
        public static string EditSubstrateAbsorbencyCalibration {
            get {
                return ResourceManager.GetString("EditSubstrateAbsorbencyCalibration", resourceCulture);
            }
        }
        
        public static string EDITSUPPLIERSFORM_ALIAS_SUPPLIER {
            get {
                return ResourceManager.GetString("EDITSUPPLIERSFORM_ALIAS_SUPPLIER", resourceCulture);
            }
        }
        
        public static string EDITSUPPLIERSFORM_CONTACT_EMAIL {
            get {
                return ResourceManager.GetString("EDITSUPPLIERSFORM_CONTACT_EMAIL", resourceCulture);
            }
        }
        
        public static string EDITSUPPLIERSFORM_CONTACT_NAME {
            get {
                return ResourceManager.GetString("EDITSUPPLIERSFORM_CONTACT_NAME", resourceCulture);
            }
        }
        
        public static string EDITSUPPLIERSFORM_DALTELIX_PARTNER {
            get {
                return ResourceManager.GetString("EDITSUPPLIERSFORM_DALTELIX_PARTNER", resourceCulture);
            }
        }
        
        public static string EDITSUPPLIERSFORM_NAME {
            get {
                return ResourceManager.GetString("EDITSUPPLIERSFORM_NAME", resourceCulture);
            }
        }
        
        public static string EditThicknessDefinitions {
            get {
                return ResourceManager.GetString("EditThicknessDefinitions", resourceCulture);
            }
        }
        
        public static string EditTintStrengths {
            get {
                return ResourceManager.GetString("EditTintStrengths", resourceCulture);
            }
        }
        
        public static string EFFECT {
            get {
                return ResourceManager.GetString("EFFECT", resourceCulture);
            }
        }
        
        public static string ELEMENT_DOES_NOT_EXISTS {
            get {
                return ResourceManager.GetString("ELEMENT_DOES_NOT_EXISTS", resourceCulture);
            }
        }
        
        public static string Elements {
            get {
                return ResourceManager.GetString("Elements", resourceCulture);
            }
        }
        
        public static string EMEAS_CONNECTED {
            get {
                return ResourceManager.GetString("EMEAS_CONNECTED", resourceCulture);
            }
        }
        
        public static string EMEAS_NOT_CONNECTED {
            get {
                return ResourceManager.GetString("EMEAS_NOT_CONNECTED", resourceCulture);
            }
        }
        
        public static string EMEAS_START_LINK_TEXT {
            get {
                return ResourceManager.GetString("EMEAS_START_LINK_TEXT", resourceCulture);
            }
        }
        
        public static string EMEAS_TITLE {
            get {
                return ResourceManager.GetString("EMEAS_TITLE", resourceCulture);
            }
        }
        
        public static string EMPTY {
            get {
                return ResourceManager.GetString("EMPTY", resourceCulture);
            }
        }
        
        public static string EMPTY_COLORANT_SET {
            get {
                return ResourceManager.GetString("EMPTY_COLORANT_SET", resourceCulture);
            }
        }
        
        public static string EmptyCollection {
            get {
                return ResourceManager.GetString("EmptyCollection", resourceCulture);
            }
        }
        
        public static string EmptyString {
            get {
                return ResourceManager.GetString("EmptyString", resourceCulture);
            }
        }
        
        public static string Enable0Import {
            get {
                return ResourceManager.GetString("Enable0Import", resourceCulture);
            }
        }
        
        public static string ENABLED {
            get {
                return ResourceManager.GetString("ENABLED", resourceCulture);
            }
        }
        
        public static string EncryptAndTrustSqlServerInfo {
            get {
                return ResourceManager.GetString("EncryptAndTrustSqlServerInfo", resourceCulture);
            }
        }
        
        public static string ENGINEERING_PLASTICS {
            get {
                return ResourceManager.GetString("ENGINEERING_PLASTICS", resourceCulture);
            }
        }
        
        public static string ENTER_BACKUPFILE_NAME {
            get {
                return ResourceManager.GetString("ENTER_BACKUPFILE_NAME", resourceCulture);
            }
        }
        
        public static string ENTER_COLIBRI_GROUP {
            get {
                return ResourceManager.GetString("ENTER_COLIBRI_GROUP", resourceCulture);
            }
        }
        
        public static string ENTER_COLIBRI_ROLE {
            get {
                return ResourceManager.GetString("ENTER_COLIBRI_ROLE", resourceCulture);
            }
        }
        
        public static string ENTER_DATABASE_NAME {
            get {
                return ResourceManager.GetString("ENTER_DATABASE_NAME", resourceCulture);
            }
        }
        
        public static string ENTER_EXIST {
            get {
                return ResourceManager.GetString("ENTER_EXIST", resourceCulture);
            }
        }
        
        public static string ENTER_NAME_FOR_JOB {
            get {
                return ResourceManager.GetString("ENTER_NAME_FOR_JOB", resourceCulture);
            }
        }
        
        public static string ENTER_PASSWORD {
            get {
                return ResourceManager.GetString("ENTER_PASSWORD", resourceCulture);
            }
        }
        
        public static string ENTER_USER_ID {
            get {
                return ResourceManager.GetString("ENTER_USER_ID", resourceCulture);
            }
        }
        
        public static string ENTER_VALID_DATABASE_NAME {
            get {
                return ResourceManager.GetString("ENTER_VALID_DATABASE_NAME", resourceCulture);
            }
        }
        
        public static string ENTERPRISE_EXPORT {
            get {
                return ResourceManager.GetString("ENTERPRISE_EXPORT", resourceCulture);
            }
        }
        
        public static string ENTERPRISE_EXPORT_CATALOG_FOLDER {
            get {
                return ResourceManager.GetString("ENTERPRISE_EXPORT_CATALOG_FOLDER", resourceCulture);
            }
        }
        
        public static string ENTERPRISE_EXPORT_RECIPE_FOLDER {
            get {
                return ResourceManager.GetString("ENTERPRISE_EXPORT_RECIPE_FOLDER", resourceCulture);
            }
        }
        
        public static string ENTERPRISE_EXPORT_STANDARD_FOLDER {
            get {
                return ResourceManager.GetString("ENTERPRISE_EXPORT_STANDARD_FOLDER", resourceCulture);
            }
        }
        
        public static string ENTERPRISE_IMPORT {
            get {
                return ResourceManager.GetString("ENTERPRISE_IMPORT", resourceCulture);
            }
        }
        
        public static string ENTERPRISE_IMPORT_CATALOG_FOLDER {
            get {
                return ResourceManager.GetString("ENTERPRISE_IMPORT_CATALOG_FOLDER", resourceCulture);
            }
        }
        
        public static string ENTERPRISE_IMPORT_RECIPE_FOLDER {
            get {
                return ResourceManager.GetString("ENTERPRISE_IMPORT_RECIPE_FOLDER", resourceCulture);
            }
        }
        
        public static string ENTERPRISE_IMPORT_STANDARD_FOLDER {
            get {
                return ResourceManager.GetString("ENTERPRISE_IMPORT_STANDARD_FOLDER", resourceCulture);
            }
        }
        
        public static string EnterpriseExport0Folder {
            get {
                return ResourceManager.GetString("EnterpriseExport0Folder", resourceCulture);
            }
        }
        
        public static string EnterpriseImport0Folder {
            get {
                return ResourceManager.GetString("EnterpriseImport0Folder", resourceCulture);
            }
        }
        
        public static string EnterpriseImportExportSettings {
            get {
                return ResourceManager.GetString("EnterpriseImportExportSettings", resourceCulture);
            }
        }
        
        public static string EntityAlreadyExistsInFolder {
            get {
                return ResourceManager.GetString("EntityAlreadyExistsInFolder", resourceCulture);
            }
        }
        
        public static string EntityAlreadyExistsInFolderMessage {
            get {
                return ResourceManager.GetString("EntityAlreadyExistsInFolderMessage", resourceCulture);
            }
        }
        
        public static string EntityType {
            get {
                return ResourceManager.GetString("EntityType", resourceCulture);
            }
        }
        
        public static string Enumeration {
            get {
                return ResourceManager.GetString("Enumeration", resourceCulture);
            }
        }
        
        public static string BRINOZO_ADAPTER_NOT_INITIALIZED {
            get {
                return ResourceManager.GetString("BRINOZO_ADAPTER_NOT_INITIALIZED", resourceCulture);
            }
        }
        
        public static string ERROR {
            get {
                return ResourceManager.GetString("ERROR", resourceCulture);
            }
        }
        
        public static string ERROR_CANT_READ_FILE {
            get {
                return ResourceManager.GetString("ERROR_CANT_READ_FILE", resourceCulture);
            }
        }
        
        public static string ERROR_E_MAIL_SUBJECT {
            get {
                return ResourceManager.GetString("ERROR_E_MAIL_SUBJECT", resourceCulture);
            }
        }
        
        public static string ERROR_E_MAIL_TEXT {
            get {
                return ResourceManager.GetString("ERROR_E_MAIL_TEXT", resourceCulture);
            }
        }
        
        public static string ERROR_FOLDER_DELETED {
            get {
                return ResourceManager.GetString("ERROR_FOLDER_DELETED", resourceCulture);
            }
        }
        
        public static string ERROR_IN_FILE_SUM_NOT_CORRECT {
            get {
                return ResourceManager.GetString("ERROR_IN_FILE_SUM_NOT_CORRECT", resourceCulture);
            }
        }
        
        public static string ERROR_IN_INPUT_RECIPE {
            get {
                return ResourceManager.GetString("ERROR_IN_INPUT_RECIPE", resourceCulture);
            }
        }
        
        public static string ERROR_IN_XML_STYLESHEET {
            get {
                return ResourceManager.GetString("ERROR_IN_XML_STYLESHEET", resourceCulture);
            }
        }
        
        public static string ERROR_OPENING_DISPENSER_DRIVER {
            get {
                return ResourceManager.GetString("ERROR_OPENING_DISPENSER_DRIVER", resourceCulture);
            }
        }
        
        public static string ERROR_READING_JB5_CUSTOM_PROPERTY_UNDEFINED {
            get {
                return ResourceManager.GetString("ERROR_READING_JB5_CUSTOM_PROPERTY_UNDEFINED", resourceCulture);
            }
        }
        
        public static string ERROR_READING_JB5_DATETIME_CONVERSION_FAILED {
            get {
                return ResourceManager.GetString("ERROR_READING_JB5_DATETIME_CONVERSION_FAILED", resourceCulture);
            }
        }
        
        public static string ERROR_READING_JB5_FILE_ABORT_IMPORT {
            get {
                return ResourceManager.GetString("ERROR_READING_JB5_FILE_ABORT_IMPORT", resourceCulture);
            }
        }
        
        public static string ERROR_READING_JB5_MEASUREMENT_COULD_NOT_ADD_TO_STANDARD {
            get {
                return ResourceManager.GetString("ERROR_READING_JB5_MEASUREMENT_COULD_NOT_ADD_TO_STANDARD", resourceCulture);
            }
        }
        
        public static string ERROR_READING_JB5_UNABLE_TO_IMPORT_STANDARD_TO_JOB {
            get {
                return ResourceManager.GetString("ERROR_READING_JB5_UNABLE_TO_IMPORT_STANDARD_TO_JOB", resourceCulture);
            }
        }
        
        public static string ERROR_RECIPE_DELETED {
            get {
                return ResourceManager.GetString("ERROR_RECIPE_DELETED", resourceCulture);
            }
        }
        
        public static string ERROR_TITLE {
            get {
                return ResourceManager.GetString("ERROR_TITLE", resourceCulture);
            }
        }
        
        public static string ErrorDuringOpticalDataCalculation {
            get {
                return ResourceManager.GetString("ErrorDuringOpticalDataCalculation", resourceCulture);
            }
        }
        
        public static string ErrorDuringOpticalDataDeletion {
            get {
                return ResourceManager.GetString("ErrorDuringOpticalDataDeletion", resourceCulture);
            }
        }
        
        public static string ErrorDuringPdfCreation {
            get {
                return ResourceManager.GetString("ErrorDuringPdfCreation", resourceCulture);
            }
        }
        
        public static string ErrorDuringSaving {
            get {
                return ResourceManager.GetString("ErrorDuringSaving", resourceCulture);
            }
        }
        
        public static string ErrorForJob0 {
            get {
                return ResourceManager.GetString("ErrorForJob0", resourceCulture);
            }
        }
        
        public static string ErrorGettingRecipeFolder {
            get {
                return ResourceManager.GetString("ErrorGettingRecipeFolder", resourceCulture);
            }
        }
        
        public static string ErrorIn012 {
            get {
                return ResourceManager.GetString("ErrorIn012", resourceCulture);
            }
        }
        
        public static string ERRORIn0CorruptIfrxRecipeFile {
            get {
                return ResourceManager.GetString("ERRORIn0CorruptIfrxRecipeFile", resourceCulture);
            }
        }
        
        public static string ERRORIn0MissingOverWhiteSpectrumInRecipe {
            get {
                return ResourceManager.GetString("ERRORIn0MissingOverWhiteSpectrumInRecipe", resourceCulture);
            }
        }
        
        public static string ERRORIn0MostProbablyThereIsAWrongMappingOfIngredientNamesBetweenColorantSetAndIfrxRecipe {
            get {
                return ResourceManager.GetString("ERRORIn0MostProbablyThereIsAWrongMappingOfIngredientNamesBetweenColorantSetAndIfrxRecipe", resourceCulture);
            }
        }
        
        public static string ERRORIn0MostProbablyThereIsAWrongMappingOfIngredientNamesBetweenColorantSetAndInkRecipe {
            get {
                return ResourceManager.GetString("ERRORIn0MostProbablyThereIsAWrongMappingOfIngredientNamesBetweenColorantSetAndInkRecipe", resourceCulture);
            }
        }
        
        public static string ERRORin0No1AvailableInIfrxRecipe {
            get {
                return ResourceManager.GetString("ERRORin0No1AvailableInIfrxRecipe", resourceCulture);
            }
        }
        
        public static string ERRORin0No1SpectrumAvailableInIfrxRecipe {
            get {
                return ResourceManager.GetString("ERRORin0No1SpectrumAvailableInIfrxRecipe", resourceCulture);
            }
        }
        
        public static string ERRORin0No1SpectrumAvailableInInkRecipe {
            get {
                return ResourceManager.GetString("ERRORin0No1SpectrumAvailableInInkRecipe", resourceCulture);
            }
        }
        
        public static string ERRORin0NoStandardAvailableInIfrxRecipe {
            get {
                return ResourceManager.GetString("ERRORin0NoStandardAvailableInIfrxRecipe", resourceCulture);
            }
        }
        
        public static string ERRORin0NoStandardSpectrumAvailableInIfrxRecipe {
            get {
                return ResourceManager.GetString("ERRORin0NoStandardSpectrumAvailableInIfrxRecipe", resourceCulture);
            }
        }
        
        public static string ERRORIngredientAmountsNotCorrectlyImportedIn0IngredientName1ConcIfrx2ConcColibri3 {
            get {
                return ResourceManager.GetString("ERRORIngredientAmountsNotCorrectlyImportedIn0IngredientName1ConcIfrx2ConcColibri3", resourceCulture);
            }
        }
        
        public static string ERRORIngredientAmountsNotCorrectlyImportedIn0IngredientName1ConcInk2ConcColibri3 {
            get {
                return ResourceManager.GetString("ERRORIngredientAmountsNotCorrectlyImportedIn0IngredientName1ConcInk2ConcColibri3", resourceCulture);
            }
        }
        
        public static string ErrorInInstrumentGeometry {
            get {
                return ResourceManager.GetString("ErrorInInstrumentGeometry", resourceCulture);
            }
        }
        
        public static string ERRORInRecipe0NoOfIngredientsIfrx1Colibri2 {
            get {
                return ResourceManager.GetString("ERRORInRecipe0NoOfIngredientsIfrx1Colibri2", resourceCulture);
            }
        }
        
        public static string ERRORInRecipe0NoOfIngredientsInk1Colibri2 {
            get {
                return ResourceManager.GetString("ERRORInRecipe0NoOfIngredientsInk1Colibri2", resourceCulture);
            }
        }
        
        public static string ErrorInSpectrumFormat {
            get {
                return ResourceManager.GetString("ErrorInSpectrumFormat", resourceCulture);
            }
        }
        
        public static string ERRORS {
            get {
                return ResourceManager.GetString("ERRORS", resourceCulture);
            }
        }
        
        public static string ErrorSaving {
            get {
                return ResourceManager.GetString("ErrorSaving", resourceCulture);
            }
        }
        
        public static string ErrorSavingProductionRecipe {
            get {
                return ResourceManager.GetString("ErrorSavingProductionRecipe", resourceCulture);
            }
        }
        
        public static string EterpriseImportQcJobFolder {
            get {
                return ResourceManager.GetString("EterpriseImportQcJobFolder", resourceCulture);
            }
        }
        
        public static string EulaConfirmation {
            get {
                return ResourceManager.GetString("EulaConfirmation", resourceCulture);
            }
        }
        
        public static string EulaNotAccepted {
            get {
                return ResourceManager.GetString("EulaNotAccepted", resourceCulture);
            }
        }
        
        public static string Evaluation {
            get {
                return ResourceManager.GetString("Evaluation", resourceCulture);
            }
        }
        
        public static string EvaluationJob {
            get {
                return ResourceManager.GetString("EvaluationJob", resourceCulture);
            }
        }
        
        public static string EvaluationTarget {
            get {
                return ResourceManager.GetString("EvaluationTarget", resourceCulture);
            }
        }
        
        public static string EXCEL_FILEMASK {
            get {
                return ResourceManager.GetString("EXCEL_FILEMASK", resourceCulture);
            }
        }
        
        public static string EXCLUDED {
            get {
                return ResourceManager.GetString("EXCLUDED", resourceCulture);
            }
        }
        
        public static string Exit {
            get {
                return ResourceManager.GetString("Exit", resourceCulture);
            }
        }
        
        public static string EXIT_APPLICATION_ALLOWED {
            get {
                return ResourceManager.GetString("EXIT_APPLICATION_ALLOWED", resourceCulture);
            }
        }
        
        public static string EXPAND {
            get {
                return ResourceManager.GetString("EXPAND", resourceCulture);
            }
        }
        
        public static string EXPERT {
            get {
                return ResourceManager.GetString("EXPERT", resourceCulture);
            }
        }
        
        public static string EXPERTAPPLICATION_NOT_AVAILABLE {
            get {
                return ResourceManager.GetString("EXPERTAPPLICATION_NOT_AVAILABLE", resourceCulture);
            }
        }
        
        public static string EXPERTGROUP_OR_EXPERTOPTION_CANNOT_BE_FOUND {
            get {
                return ResourceManager.GetString("EXPERTGROUP_OR_EXPERTOPTION_CANNOT_BE_FOUND", resourceCulture);
            }
        }
        
        public static string EXPIRED {
            get {
                return ResourceManager.GetString("EXPIRED", resourceCulture);
            }
        }
        
        public static string EXPORT {
            get {
                return ResourceManager.GetString("EXPORT", resourceCulture);
            }
        }
        
        public static string EXPORT_CALIBRATION_SUBSTRATE_FOLDER {
            get {
                return ResourceManager.GetString("EXPORT_CALIBRATION_SUBSTRATE_FOLDER", resourceCulture);
            }
        }
        
        public static string EXPORT_CATALOG {
            get {
                return ResourceManager.GetString("EXPORT_CATALOG", resourceCulture);
            }
        }
        
        public static string EXPORT_CATALOG_FOLDER {
            get {
                return ResourceManager.GetString("EXPORT_CATALOG_FOLDER", resourceCulture);
            }
        }
        
        public static string EXPORT_COLORANT_SET {
            get {
                return ResourceManager.GetString("EXPORT_COLORANT_SET", resourceCulture);
            }
        }
        
        public static string EXPORT_EXCEL {
            get {
                return ResourceManager.GetString("EXPORT_EXCEL", resourceCulture);
            }
        }
        
        public static string EXPORT_EXCEL_CONFIRMATION {
            get {
                return ResourceManager.GetString("EXPORT_EXCEL_CONFIRMATION", resourceCulture);
            }
        }
        
        public static string EXPORT_FILE {
            get {
                return ResourceManager.GetString("EXPORT_FILE", resourceCulture);
            }
        }
        
        public static string EXPORT_FILE_NAME {
            get {
                return ResourceManager.GetString("EXPORT_FILE_NAME", resourceCulture);
            }
        }
        
        public static string EXPORT_FILEMASK {
            get {
                return ResourceManager.GetString("EXPORT_FILEMASK", resourceCulture);
            }
        }
    }
}
