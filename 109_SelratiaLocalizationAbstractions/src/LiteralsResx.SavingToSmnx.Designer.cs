namespace Selratia.Localization.Abstractions {
    using System;
    
    
    public partial class LiteralsResx {
        
        /// <summary>
        ///   Returns the Saving {0} string.
        /// </summary>
        public static string Saving0 {
            get {
                return ResourceManager.GetString("Saving0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Save as {0}?.
        /// </summary>
        public static string SaveAs0 {
            get {
                return ResourceManager.GetString("SaveAs0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Save color quality job as template.
        /// </summary>
        public static string SaveColorQualityJobAsTemplate {
            get {
                return ResourceManager.GetString("SaveColorQualityJobAsTemplate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Saved production recipe.
        /// </summary>
        public static string SavedProductionRecipe {
            get {
                return ResourceManager.GetString("SavedProductionRecipe", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Save left over not possible, because no ingredient is choosen!.
        /// </summary>
        public static string SAVELEFTOVER_NOT_POSSIBLE_NO_INGREDIENT {
            get {
                return ResourceManager.GetString("SAVELEFTOVER_NOT_POSSIBLE_NO_INGREDIENT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Save report.
        /// </summary>
        public static string SaveReport {
            get {
                return ResourceManager.GetString("SaveReport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Save theme changes failed.
        /// </summary>
        public static string SaveThemeChangesFailed {
            get {
                return ResourceManager.GetString("SaveThemeChangesFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Saving....
        /// </summary>
        public static string SAVING {
            get {
                return ResourceManager.GetString("SAVING", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Saving custom properties... Please wait a few seconds!.
        /// </summary>
        public static string SAVING_CUSTOM_PROPERTIES {
            get {
                return ResourceManager.GetString("SAVING_CUSTOM_PROPERTIES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Saving recipe....
        /// </summary>
        public static string SAVING_RECIPES {
            get {
                return ResourceManager.GetString("SAVING_RECIPES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Saving Standards....
        /// </summary>
        public static string SAVING_STANDARDS {
            get {
                return ResourceManager.GetString("SAVING_STANDARDS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Saving Substrates....
        /// </summary>
        public static string SAVING_SUBSTRATES {
            get {
                return ResourceManager.GetString("SAVING_SUBSTRATES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Saving ColorantSet.
        /// </summary>
        public static string SavingColorantSet {
            get {
                return ResourceManager.GetString("SavingColorantSet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Saving ColorantSets.
        /// </summary>
        public static string SavingColorantSets {
            get {
                return ResourceManager.GetString("SavingColorantSets", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Saving ColorChart.
        /// </summary>
        public static string SavingColorChart {
            get {
                return ResourceManager.GetString("SavingColorChart", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Saving ColorCharts.
        /// </summary>
        public static string SavingColorCharts {
            get {
                return ResourceManager.GetString("SavingColorCharts", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Saving custom properties failed.
        /// </summary>
        public static string SavingCustomPropertiesFailed {
            get {
                return ResourceManager.GetString("SavingCustomPropertiesFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Saving Elements.
        /// </summary>
        public static string SavingElements {
            get {
                return ResourceManager.GetString("SavingElements", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Saving Folders.
        /// </summary>
        public static string SavingFolders {
            get {
                return ResourceManager.GetString("SavingFolders", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Saving Standards.
        /// </summary>
        public static string SavingStandards {
            get {
                return ResourceManager.GetString("SavingStandards", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Saving Substrate.
        /// </summary>
        public static string SavingSubstrate {
            get {
                return ResourceManager.GetString("SavingSubstrate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Saving Substrates.
        /// </summary>
        public static string SavingSubstrates {
            get {
                return ResourceManager.GetString("SavingSubstrates", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Saving ThicknessDefinitions.
        /// </summary>
        public static string SavingThicknessDefinitions {
            get {
                return ResourceManager.GetString("SavingThicknessDefinitions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Scale.
        /// </summary>
        public static string Scale {
            get {
                return ResourceManager.GetString("Scale", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Scheduled task failed (exit={0}).
        /// </summary>
        public static string SCHEDULED_TASK_FAILED {
            get {
                return ResourceManager.GetString("SCHEDULED_TASK_FAILED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Scheduled task completed.
        /// </summary>
        public static string SCHEDULED_TASK_SUCCEEDED {
            get {
                return ResourceManager.GetString("SCHEDULED_TASK_SUCCEEDED", resourceCulture);
            }
        }
        
        public static string Schema0Description {
            get {
                return ResourceManager.GetString("Schema0Description", resourceCulture);
            }
        }
        
        public static string Schema0FolderDescription {
            get {
                return ResourceManager.GetString("Schema0FolderDescription", resourceCulture);
            }
        }
        
        public static string SchemaAValueDescription {
            get {
                return ResourceManager.GetString("SchemaAValueDescription", resourceCulture);
            }
        }
        
        public static string SchemaBinderDescription {
            get {
                return ResourceManager.GetString("SchemaBinderDescription", resourceCulture);
            }
        }
        
        public static string SchemaBValueDescription {
            get {
                return ResourceManager.GetString("SchemaBValueDescription", resourceCulture);
            }
        }
        
        public static string SchemaColorantSetDescription {
            get {
                return ResourceManager.GetString("SchemaColorantSetDescription", resourceCulture);
            }
        }
        
        public static string SchemaCValueDescription {
            get {
                return ResourceManager.GetString("SchemaCValueDescription", resourceCulture);
            }
        }
        
        public static string SchemaDateDescription {
            get {
                return ResourceManager.GetString("SchemaDateDescription", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to SchemaEditor.
        /// </summary>
        public static string SchemaEditor {
            get {
                return ResourceManager.GetString("SchemaEditor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Click Apply to apply schema to selected catalog or folders. Click Cancel to exit without saving..
        /// </summary>
        public static string SchemaEditorApplyButtonInfo {
            get {
                return ResourceManager.GetString("SchemaEditorApplyButtonInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enter a schema string in the control (above) and it will appear in the lower control, or enter new text in lower control and it will appear in above control. Then use the schema keyword tools to add or remove schema keywords. .
        /// </summary>
        public static string SchemaEditorSchemaStringInfo {
            get {
                return ResourceManager.GetString("SchemaEditorSchemaStringInfo", resourceCulture);
            }
        }
        
        public static string SchemaGroupDescription {
            get {
                return ResourceManager.GetString("SchemaGroupDescription", resourceCulture);
            }
        }
        
        public static string SchemaHValueDescription {
            get {
                return ResourceManager.GetString("SchemaHValueDescription", resourceCulture);
            }
        }
        
        public static string SchemaIfThenElseDescription {
            get {
                return ResourceManager.GetString("SchemaIfThenElseDescription", resourceCulture);
            }
        }
        
        public static string SchemaLValueDescription {
            get {
                return ResourceManager.GetString("SchemaLValueDescription", resourceCulture);
            }
        }
        
        public static string SchemaSeparatorDescription {
            get {
                return ResourceManager.GetString("SchemaSeparatorDescription", resourceCulture);
            }
        }
        
        public static string SchemaStandardDescription {
            get {
                return ResourceManager.GetString("SchemaStandardDescription", resourceCulture);
            }
        }
        
        public static string SchemaStandardFolderDescription {
            get {
                return ResourceManager.GetString("SchemaStandardFolderDescription", resourceCulture);
            }
        }
        
        public static string SchemaTemplateDescription {
            get {
                return ResourceManager.GetString("SchemaTemplateDescription", resourceCulture);
            }
        }
        
        public static string SchemaTemplateFolderDescription {
            get {
                return ResourceManager.GetString("SchemaTemplateFolderDescription", resourceCulture);
            }
        }
        
        public static string SchemaUserDescription {
            get {
                return ResourceManager.GetString("SchemaUserDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Screen.
        /// </summary>
        public static string SCREEN {
            get {
                return ResourceManager.GetString("SCREEN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Screenshot from whole screen has been copied to clipboard.
        /// </summary>
        public static string SCREENSHOT_TO_CLIPBOARD {
            get {
                return ResourceManager.GetString("SCREENSHOT_TO_CLIPBOARD", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Screenshot from whole screen has been saved toy file.
        /// </summary>
        public static string SCREENSHOT_TO_FILE {
            get {
                return ResourceManager.GetString("SCREENSHOT_TO_FILE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Search.
        /// </summary>
        public static string SEARCH {
            get {
                return ResourceManager.GetString("SEARCH", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Search application.
        /// </summary>
        public static string SEARCH_APPLICATIONS {
            get {
                return ResourceManager.GetString("SEARCH_APPLICATIONS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Search backing.
        /// </summary>
        public static string SEARCH_BACKING {
            get {
                return ResourceManager.GetString("SEARCH_BACKING", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Search brands.
        /// </summary>
        public static string SEARCH_BRANDS {
            get {
                return ResourceManager.GetString("SEARCH_BRANDS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Search calibration backing.
        /// </summary>
        public static string SEARCH_CALIBRATION_BACKING {
            get {
                return ResourceManager.GetString("SEARCH_CALIBRATION_BACKING", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Search color quality job allowed.
        /// </summary>
        public static string SEARCH_COLORQUALITY_JOBS_ALLOWED {
            get {
                return ResourceManager.GetString("SEARCH_COLORQUALITY_JOBS_ALLOWED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Search for reference color.
        /// </summary>
        public static string SEARCH_FOR_REFERENCE_COLOR {
            get {
                return ResourceManager.GetString("SEARCH_FOR_REFERENCE_COLOR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Search jobs.
        /// </summary>
        public static string SEARCH_JOBS {
            get {
                return ResourceManager.GetString("SEARCH_JOBS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Search QC job.
        /// </summary>
        public static string SEARCH_QC_JOB {
            get {
                return ResourceManager.GetString("SEARCH_QC_JOB", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Search recipe allowed.
        /// </summary>
        public static string SEARCH_RECIPE_ALLOWED {
            get {
                return ResourceManager.GetString("SEARCH_RECIPE_ALLOWED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Search recipes.
        /// </summary>
        public static string SEARCH_RECIPES {
            get {
                return ResourceManager.GetString("SEARCH_RECIPES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Search result.
        /// </summary>
        public static string SEARCH_RESULT {
            get {
                return ResourceManager.GetString("SEARCH_RESULT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Search sample allowed.
        /// </summary>
        public static string SEARCH_SAMPLE_ALLOWED {
            get {
                return ResourceManager.GetString("SEARCH_SAMPLE_ALLOWED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Search sample brand.
        /// </summary>
        public static string SEARCH_SAMPLE_BRAND {
            get {
                return ResourceManager.GetString("SEARCH_SAMPLE_BRAND", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Search sample catalog.
        /// </summary>
        public static string SEARCH_SAMPLE_CATALOG {
            get {
                return ResourceManager.GetString("SEARCH_SAMPLE_CATALOG", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Search sample standard.
        /// </summary>
        public static string SEARCH_SAMPLE_STANDARD {
            get {
                return ResourceManager.GetString("SEARCH_SAMPLE_STANDARD", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Search standards.
        /// </summary>
        public static string SEARCH_STANDARDS {
            get {
                return ResourceManager.GetString("SEARCH_STANDARDS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Search standards and add custom properties.
        /// </summary>
        public static string SEARCH_STANDARDS_ADD_CUSTOMPROPERTIES {
            get {
                return ResourceManager.GetString("SEARCH_STANDARDS_ADD_CUSTOMPROPERTIES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Search standards in folder.
        /// </summary>
        public static string SEARCH_STANDARDS_IN_FOLDER {
            get {
                return ResourceManager.GetString("SEARCH_STANDARDS_IN_FOLDER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Search substrates.
        /// </summary>
        public static string SEARCH_SUBSTRATES {
            get {
                return ResourceManager.GetString("SEARCH_SUBSTRATES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Search {0}.
        /// </summary>
        public static string Search0 {
            get {
                return ResourceManager.GetString("Search0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Search by color.
        /// </summary>
        public static string SearchByColor {
            get {
                return ResourceManager.GetString("SearchByColor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Search {0} by color.
        /// </summary>
        public static string SearchColorBy0 {
            get {
                return ResourceManager.GetString("SearchColorBy0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Search color chart allowed.
        /// </summary>
        public static string SearchColorChartAllowed {
            get {
                return ResourceManager.GetString("SearchColorChartAllowed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The search folders contains data from different industries (0 and 1). Please check the search settings..
        /// </summary>
        public static string SearchFoldersContainsDataFromDifferentIndustries01 {
            get {
                return ResourceManager.GetString("SearchFoldersContainsDataFromDifferentIndustries01", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The search folders contains data from different industries. Please check the search settings..
        /// </summary>
        public static string SearchFoldersMismatch {
            get {
                return ResourceManager.GetString("SearchFoldersMismatch", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Searching....
        /// </summary>
        public static string Searching {
            get {
                return ResourceManager.GetString("Searching", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Search QC jobs allowed.
        /// </summary>
        public static string SearchQcJobsAllowed {
            get {
                return ResourceManager.GetString("SearchQcJobsAllowed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Search recipe.
        /// </summary>
        public static string SearchRecipe {
            get {
                return ResourceManager.GetString("SearchRecipe", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Secondaries.
        /// </summary>
        public static string Secondaries {
            get {
                return ResourceManager.GetString("Secondaries", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Secondary.
        /// </summary>
        public static string Secondary {
            get {
                return ResourceManager.GetString("Secondary", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select.
        /// </summary>
        public static string SELECT {
            get {
                return ResourceManager.GetString("SELECT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select a folder.
        /// </summary>
        public static string SELECT_A_FOLDER {
            get {
                return ResourceManager.GetString("SELECT_A_FOLDER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select a QC method.
        /// </summary>
        public static string SELECT_A_QC_METHOD {
            get {
                return ResourceManager.GetString("SELECT_A_QC_METHOD", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select a recipe folder.
        /// </summary>
        public static string SELECT_A_RECIPE_FOLDER {
            get {
                return ResourceManager.GetString("SELECT_A_RECIPE_FOLDER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select a report template folder.
        /// </summary>
        public static string SELECT_A_REPORT_TEMPLATE_FOLDER {
            get {
                return ResourceManager.GetString("SELECT_A_REPORT_TEMPLATE_FOLDER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select a sample node.
        /// </summary>
        public static string SELECT_A_SAMPLE {
            get {
                return ResourceManager.GetString("SELECT_A_SAMPLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select a subindustry.
        /// </summary>
        public static string SELECT_A_SUBINDUSTRY {
            get {
                return ResourceManager.GetString("SELECT_A_SUBINDUSTRY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select a substrate.
        /// </summary>
        public static string SELECT_A_SUBSTRATE {
            get {
                return ResourceManager.GetString("SELECT_A_SUBSTRATE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select a user-group.
        /// </summary>
        public static string SELECT_A_USERGROUP {
            get {
                return ResourceManager.GetString("SELECT_A_USERGROUP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select all.
        /// </summary>
        public static string SELECT_ALL {
            get {
                return ResourceManager.GetString("SELECT_ALL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select calibration sample.
        /// </summary>
        public static string SELECT_CALIBRATION_SAMPLE {
            get {
                return ResourceManager.GetString("SELECT_CALIBRATION_SAMPLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select calibration sample over  black.
        /// </summary>
        public static string SELECT_CALIBRATION_SAMPLE_OVER_BLACK {
            get {
                return ResourceManager.GetString("SELECT_CALIBRATION_SAMPLE_OVER_BLACK", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select Can.
        /// </summary>
        public static string SELECT_CAN {
            get {
                return ResourceManager.GetString("SELECT_CAN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select folder to show all cans..
        /// </summary>
        public static string SELECT_CAN_FOLDER {
            get {
                return ResourceManager.GetString("SELECT_CAN_FOLDER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select Can for save.
        /// </summary>
        public static string SELECT_CAN_FOR_SAVE {
            get {
                return ResourceManager.GetString("SELECT_CAN_FOR_SAVE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select ColorantSet.
        /// </summary>
        public static string SELECT_COLORANTSET {
            get {
                return ResourceManager.GetString("SELECT_COLORANTSET", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select dispenser.
        /// </summary>
        public static string SELECT_DISPENSER {
            get {
                return ResourceManager.GetString("SELECT_DISPENSER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select driver.
        /// </summary>
        public static string SELECT_DRIVER {
            get {
                return ResourceManager.GetString("SELECT_DRIVER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select folder.
        /// </summary>
        public static string SELECT_FOLDER {
            get {
                return ResourceManager.GetString("SELECT_FOLDER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select job template.
        /// </summary>
        public static string SELECT_JOB_TEMPLATE {
            get {
                return ResourceManager.GetString("SELECT_JOB_TEMPLATE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select lot.
        /// </summary>
        public static string SELECT_LOT {
            get {
                return ResourceManager.GetString("SELECT_LOT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select machine.
        /// </summary>
        public static string SELECT_MACHINE {
            get {
                return ResourceManager.GetString("SELECT_MACHINE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select method.
        /// </summary>
        public static string SELECT_METHOD {
            get {
                return ResourceManager.GetString("SELECT_METHOD", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select option to import.
        /// </summary>
        public static string SELECT_OPTION_TO_IMPORT {
            get {
                return ResourceManager.GetString("SELECT_OPTION_TO_IMPORT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select partners.
        /// </summary>
        public static string SELECT_PARTNERS {
            get {
                return ResourceManager.GetString("SELECT_PARTNERS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select QC folder.
        /// </summary>
        public static string SELECT_QC_FOLDER {
            get {
                return ResourceManager.GetString("SELECT_QC_FOLDER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select QC template.
        /// </summary>
        public static string SELECT_QC_TEMPLATE {
            get {
                return ResourceManager.GetString("SELECT_QC_TEMPLATE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select report template.
        /// </summary>
        public static string SELECT_REPORT_TEMPLATE {
            get {
                return ResourceManager.GetString("SELECT_REPORT_TEMPLATE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select sample.
        /// </summary>
        public static string SELECT_SAMPLE {
            get {
                return ResourceManager.GetString("SELECT_SAMPLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select samples to delete.
        /// </summary>
        public static string SELECT_SAMPLES_TO_DELETE {
            get {
                return ResourceManager.GetString("SELECT_SAMPLES_TO_DELETE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select Server.
        /// </summary>
        public static string SELECT_SERVER {
            get {
                return ResourceManager.GetString("SELECT_SERVER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select source database.
        /// </summary>
        public static string SELECT_SOURCE_DATABASE {
            get {
                return ResourceManager.GetString("SELECT_SOURCE_DATABASE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select standard.
        /// </summary>
        public static string SELECT_STANDARD {
            get {
                return ResourceManager.GetString("SELECT_STANDARD", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select standard or catalog.
        /// </summary>
        public static string SELECT_STANDARD_OR_CATALOG {
            get {
                return ResourceManager.GetString("SELECT_STANDARD_OR_CATALOG", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select standard template.
        /// </summary>
        public static string SELECT_STANDARD_TEMPLATE {
            get {
                return ResourceManager.GetString("SELECT_STANDARD_TEMPLATE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select STD folder.
        /// </summary>
        public static string SELECT_STD_FOLDER {
            get {
                return ResourceManager.GetString("SELECT_STD_FOLDER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select substrate.
        /// </summary>
        public static string SELECT_SUBSTRATE {
            get {
                return ResourceManager.GetString("SELECT_SUBSTRATE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select substrates.
        /// </summary>
        public static string SELECT_SUBSTRATES {
            get {
                return ResourceManager.GetString("SELECT_SUBSTRATES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select template.
        /// </summary>
        public static string SELECT_TEMPLATE {
            get {
                return ResourceManager.GetString("SELECT_TEMPLATE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select whitebase.
        /// </summary>
        public static string SELECT_WHITEBASE {
            get {
                return ResourceManager.GetString("SELECT_WHITEBASE", resourceCulture);
            }
        }
        
        public static string Select0Folder {
            get {
                return ResourceManager.GetString("Select0Folder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select collection.
        /// </summary>
        public static string SelectCollection {
            get {
                return ResourceManager.GetString("SelectCollection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select color quality job and repeat command?.
        /// </summary>
        public static string SelectColorQualityAndRepeatCommand {
            get {
                return ResourceManager.GetString("SelectColorQualityAndRepeatCommand", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select dispenser.
        /// </summary>
        public static string SelectDispenser {
            get {
                return ResourceManager.GetString("SelectDispenser", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Selected.
        /// </summary>
        public static string Selected {
            get {
                return ResourceManager.GetString("Selected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Selected cans type is not valid.
        /// </summary>
        public static string SelectedCansNotValid {
            get {
                return ResourceManager.GetString("SelectedCansNotValid", resourceCulture);
            }
        }
        
        public static string SelectShade {
            get {
                return ResourceManager.GetString("SelectShade", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Send recipe to BRINOZO successful.
        /// </summary>
        public static string SEND_RECIPE_TO_BRINOZO_SUCCESSFUL {
            get {
                return ResourceManager.GetString("SEND_RECIPE_TO_BRINOZO_SUCCESSFUL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Server cannot send recipe to sap.
        /// </summary>
        public static string SEND_RECIPE_TO_SAP {
            get {
                return ResourceManager.GetString("SEND_RECIPE_TO_SAP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Send recipe to SAP successful.
        /// </summary>
        public static string SEND_RECIPE_TO_SAP_SUCCESSFUL {
            get {
                return ResourceManager.GetString("SEND_RECIPE_TO_SAP_SUCCESSFUL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Send recipe to webservice.
        /// </summary>
        public static string SEND_RECIPE_TO_WEBSERVICE {
            get {
                return ResourceManager.GetString("SEND_RECIPE_TO_WEBSERVICE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sending recipe to dispenser.
        /// </summary>
        public static string SendingRecipeToDispenser {
            get {
                return ResourceManager.GetString("SendingRecipeToDispenser", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The physical color is copied to the predicted color for recipe standard..
        /// </summary>
        public static string SendRecipeWithPhysicalAsStandard {
            get {
                return ResourceManager.GetString("SendRecipeWithPhysicalAsStandard", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to For recipe samples, the predicted color are the reference for the physical color..
        /// </summary>
        public static string SendRecipeWithPredictedAsStandard {
            get {
                return ResourceManager.GetString("SendRecipeWithPredictedAsStandard", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sequence.
        /// </summary>
        public static string SEQUENCE {
            get {
                return ResourceManager.GetString("SEQUENCE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sequence exists!.
        /// </summary>
        public static string SEQUENCE_EXISTS {
            get {
                return ResourceManager.GetString("SEQUENCE_EXISTS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} - {1}.
        /// </summary>
        public static string SequenceAndTargetName {
            get {
                return ResourceManager.GetString("SequenceAndTargetName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Serial no.
        /// </summary>
        public static string SerialNo {
            get {
                return ResourceManager.GetString("SerialNo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Server.
        /// </summary>
        public static string Server {
            get {
                return ResourceManager.GetString("Server", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Server does not exist.
        /// </summary>
        public static string SERVER_DOES_NOT_EXIST {
            get {
                return ResourceManager.GetString("SERVER_DOES_NOT_EXIST", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Server error.
        /// </summary>
        public static string SERVER_ERROR {
            get {
                return ResourceManager.GetString("SERVER_ERROR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Server not allowed.
        /// </summary>
        public static string SERVER_NOT_ALLOWED {
            get {
                return ResourceManager.GetString("SERVER_NOT_ALLOWED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to http://127.0.0.1:3100.
        /// </summary>
        public static string ServerUri {
            get {
                return ResourceManager.GetString("ServerUri", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cannot create new sessionID. You hava to login anew!.
        /// </summary>
        public static string SessionInvalid {
            get {
                return ResourceManager.GetString("SessionInvalid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Set another ingredient as default?.
        /// </summary>
        public static string SET_ANOTHER_INGREDIENT_AS_DEFAULT {
            get {
                return ResourceManager.GetString("SET_ANOTHER_INGREDIENT_AS_DEFAULT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Set batch calc log file.
        /// </summary>
        public static string SET_BATCH_CALC_LOGFILE {
            get {
                return ResourceManager.GetString("SET_BATCH_CALC_LOGFILE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You delete all of your patches with this action. Please confirm for delete of all patches..
        /// </summary>
        public static string SET_JOB_COMPLETED_CONFIRMATION {
            get {
                return ResourceManager.GetString("SET_JOB_COMPLETED_CONFIRMATION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Set role.
        /// </summary>
        public static string SET_ROLE {
            get {
                return ResourceManager.GetString("SET_ROLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Set print type during print wash execution... Done.
        /// </summary>
        public static string SetPrintTypeCompleted {
            get {
                return ResourceManager.GetString("SetPrintTypeCompleted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Set color quality job print type failed, because there is no color quality job in printwash-action..
        /// </summary>
        public static string SetPrintTypeFailed {
            get {
                return ResourceManager.GetString("SetPrintTypeFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Setting folder path {0}.
        /// </summary>
        public static string SettingFolderPath0 {
            get {
                return ResourceManager.GetString("SettingFolderPath0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Setting name {0}.
        /// </summary>
        public static string SettingName0 {
            get {
                return ResourceManager.GetString("SettingName0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Settings.
        /// </summary>
        public static string Settings {
            get {
                return ResourceManager.GetString("Settings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Setup.
        /// </summary>
        public static string Setup {
            get {
                return ResourceManager.GetString("Setup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Setup downtime.
        /// </summary>
        public static string SetupDowntime {
            get {
                return ResourceManager.GetString("SetupDowntime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Shade.
        /// </summary>
        public static string Shade {
            get {
                return ResourceManager.GetString("Shade", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Shade preview.
        /// </summary>
        public static string ShadePreview {
            get {
                return ResourceManager.GetString("ShadePreview", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to MMMicron.
        /// </summary>
        public static string SHORT_THICKNESS_UNIT_bcm {
            get {
                return ResourceManager.GetString("SHORT_THICKNESS_UNIT_bcm", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to cm³/m².
        /// </summary>
        public static string SHORT_THICKNESS_UNIT_cm3pm2 {
            get {
                return ResourceManager.GetString("SHORT_THICKNESS_UNIT_cm3pm2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to g/m².
        /// </summary>
        public static string SHORT_THICKNESS_UNIT_g_m2 {
            get {
                return ResourceManager.GetString("SHORT_THICKNESS_UNIT_g_m2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Inch.
        /// </summary>
        public static string SHORT_THICKNESS_UNIT_inches {
            get {
                return ResourceManager.GetString("SHORT_THICKNESS_UNIT_inches", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to µm.
        /// </summary>
        public static string SHORT_THICKNESS_UNIT_microns {
            get {
                return ResourceManager.GetString("SHORT_THICKNESS_UNIT_microns", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to mm.
        /// </summary>
        public static string SHORT_THICKNESS_UNIT_millimeters {
            get {
                return ResourceManager.GetString("SHORT_THICKNESS_UNIT_millimeters", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Mil.
        /// </summary>
        public static string SHORT_THICKNESS_UNIT_mils {
            get {
                return ResourceManager.GetString("SHORT_THICKNESS_UNIT_mils", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Shots.
        /// </summary>
        public static string SHOTS {
            get {
                return ResourceManager.GetString("SHOTS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show all group allowed?.
        /// </summary>
        public static string SHOW_ALL_GROUPS_ALLOWED {
            get {
                return ResourceManager.GetString("SHOW_ALL_GROUPS_ALLOWED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show cost.
        /// </summary>
        public static string SHOW_COST {
            get {
                return ResourceManager.GetString("SHOW_COST", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show curves binder.
        /// </summary>
        public static string SHOW_CURVES_BINDER {
            get {
                return ResourceManager.GetString("SHOW_CURVES_BINDER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show details and tolerance.
        /// </summary>
        public static string SHOW_DETAILS {
            get {
                return ResourceManager.GetString("SHOW_DETAILS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show color is not possible. Not connected to MIA with database color or print wash..
        /// </summary>
        public static string SHOWCOLOR_ERROR {
            get {
                return ResourceManager.GetString("SHOWCOLOR_ERROR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show/hide {0} not assigned CP filters.
        /// </summary>
        public static string ShowHideNotSelected0CpFilter {
            get {
                return ResourceManager.GetString("ShowHideNotSelected0CpFilter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show/hide {0} not selected locations.
        /// </summary>
        public static string ShowHideNotSelected0Locations {
            get {
                return ResourceManager.GetString("ShowHideNotSelected0Locations", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show in folder.
        /// </summary>
        public static string ShowInFolder {
            get {
                return ResourceManager.GetString("ShowInFolder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show QC Jobs for target/standard selection.
        /// </summary>
        public static string ShowQcJobInTemplateSelection {
            get {
                return ResourceManager.GetString("ShowQcJobInTemplateSelection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show recipe folders as templates.
        /// </summary>
        public static string ShowRecipeFoldersInTemplateSelection {
            get {
                return ResourceManager.GetString("ShowRecipeFoldersInTemplateSelection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show tolerance.
        /// </summary>
        public static string ShowTolerance {
            get {
                return ResourceManager.GetString("ShowTolerance", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Simulation.
        /// </summary>
        public static string SIMULATION {
            get {
                return ResourceManager.GetString("SIMULATION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Single.
        /// </summary>
        public static string SINGLE {
            get {
                return ResourceManager.GetString("SINGLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to SingleFlash.
        /// </summary>
        public static string SingleFlash {
            get {
                return ResourceManager.GetString("SingleFlash", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Single and Multi.
        /// </summary>
        public static string SingleMulti {
            get {
                return ResourceManager.GetString("SingleMulti", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select one or more colors for Single&amp;Multi color job overview over all possible target..
        /// </summary>
        public static string SingleMultiColorJobOverview {
            get {
                return ResourceManager.GetString("SingleMultiColorJobOverview", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Target name will be take from {0} target, used in Single&amp;Multi color job..
        /// </summary>
        public static string SingleMultiColorJobTarget {
            get {
                return ResourceManager.GetString("SingleMultiColorJobTarget", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select one or more colors for Single&amp;Multi color quality job overview over all possible target..
        /// </summary>
        public static string SingleMultiColorWithCorrectionJobOverview {
            get {
                return ResourceManager.GetString("SingleMultiColorWithCorrectionJobOverview", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Target name will be take from {0} target, used in Single&amp;Multi color quality job..
        /// </summary>
        public static string SingleMultiColorWithCorrectionJobTarget {
            get {
                return ResourceManager.GetString("SingleMultiColorWithCorrectionJobTarget", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to SingleMultiWithCorrection.
        /// </summary>
        public static string SingleMultiWithCorrection {
            get {
                return ResourceManager.GetString("SingleMultiWithCorrection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Job option is enabled ant target is defined..
        /// </summary>
        public static string SingleTargetJobOptionEnabledAndTargetDefined {
            get {
                return ResourceManager.GetString("SingleTargetJobOptionEnabledAndTargetDefined", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Job option is enabled, but to many targets defined..
        /// </summary>
        public static string SingleTargetJobOptionEnabledWithManyTargetsDefined {
            get {
                return ResourceManager.GetString("SingleTargetJobOptionEnabledWithManyTargetsDefined", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Singular matrix. Can not compute recipe.
        /// </summary>
        public static string SINGULAR_MATRIX {
            get {
                return ResourceManager.GetString("SINGULAR_MATRIX", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Singular matrix in batch correction. Can not compute correction recipe..
        /// </summary>
        public static string SINGULAR_MATRIX_IN_BATCH_CORRECTION {
            get {
                return ResourceManager.GetString("SINGULAR_MATRIX_IN_BATCH_CORRECTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Si Unit System.
        /// </summary>
        public static string SIUnitSystem {
            get {
                return ResourceManager.GetString("SIUnitSystem", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to skipped.
        /// </summary>
        public static string SKIPPED {
            get {
                return ResourceManager.GetString("SKIPPED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Skipped duplicate import of sample &apos;{0}&apos;.
        /// </summary>
        public static string SkippedDuplicateImportSample0 {
            get {
                return ResourceManager.GetString("SkippedDuplicateImportSample0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to SKU.
        /// </summary>
        public static string Sku {
            get {
                return ResourceManager.GetString("Sku", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to CP.
        /// </summary>
        public static string SkuCustomProperties {
            get {
                return ResourceManager.GetString("SkuCustomProperties", resourceCulture);
            }
        }
        
        public static string SKUIdDescription {
            get {
                return ResourceManager.GetString("SKUIdDescription", resourceCulture);
            }
        }
        
        public static string SKUNameDescription {
            get {
                return ResourceManager.GetString("SKUNameDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to SKUs.
        /// </summary>
        public static string Skus {
            get {
                return ResourceManager.GetString("Skus", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Slightly.
        /// </summary>
        public static string SLIGHTLY {
            get {
                return ResourceManager.GetString("SLIGHTLY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Slot.
        /// </summary>
        public static string SLOT {
            get {
                return ResourceManager.GetString("SLOT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Slot is not defined.
        /// </summary>
        public static string SLOT_IS_NOT_DEFINED {
            get {
                return ResourceManager.GetString("SLOT_IS_NOT_DEFINED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Smartmatch.
        /// </summary>
        public static string SMARTMATCH {
            get {
                return ResourceManager.GetString("SMARTMATCH", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Smartmatch delta type.
        /// </summary>
        public static string SmartmatchDeltaType {
            get {
                return ResourceManager.GetString("SmartmatchDeltaType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delta Type CMC1:1.
        /// </summary>
        public static string SmartmatchDeltaTypeCMC11 {
            get {
                return ResourceManager.GetString("SmartmatchDeltaTypeCMC11", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delta Type CMC2:1.
        /// </summary>
        public static string SmartmatchDeltaTypeCMC21 {
            get {
                return ResourceManager.GetString("SmartmatchDeltaTypeCMC21", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delta Type E.
        /// </summary>
        public static string SmartmatchDeltaTypeE {
            get {
                return ResourceManager.GetString("SmartmatchDeltaTypeE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delta Type E 2000.
        /// </summary>
        public static string SmartmatchDeltaTypeE00 {
            get {
                return ResourceManager.GetString("SmartmatchDeltaTypeE00", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delta Type E 94.
        /// </summary>
        public static string SmartmatchDeltaTypeE94 {
            get {
                return ResourceManager.GetString("SmartmatchDeltaTypeE94", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cannot read Smart Match Network File.
        /// </summary>
        public static string SMNX_CANNOT_READ_FILE {
            get {
                return ResourceManager.GetString("SMNX_CANNOT_READ_FILE", resourceCulture);
            }
        }
    }
}
