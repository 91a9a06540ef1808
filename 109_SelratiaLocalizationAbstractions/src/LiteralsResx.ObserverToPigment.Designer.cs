#pragma warning disable
namespace Selratia.Localization.Abstractions {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    // Ce fichier a été généré automatiquement par la classe StronglyTypedResourceBuilder
    // à l'aide d'un outil comme ResGen ou Visual Studio.
    // Pour ajouter ou supprimer un membre, modifiez votre fichier .ResX, puis réexécutez ResGen
    // avec l'option /str ou régénérez votre projet VS.
    public partial class LiteralsResx {
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à OBSERVER.
        /// </summary>
        public static string OBSERVER {
            get {
                return ResourceManager.GetString("OBSERVER", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à OBSOLETE.
        /// </summary>
        public static string OBSOLETE {
            get {
                return ResourceManager.GetString("OBSOLETE", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à OFF.
        /// </summary>
        public static string OFF {
            get {
                return ResourceManager.GetString("OFF", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à OFFSET.
        /// </summary>
        public static string OFFSET {
            get {
                return ResourceManager.GetString("OFFSET", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à OK.
        /// </summary>
        public static string OK {
            get {
                return ResourceManager.GetString("OK", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Conform.
        /// </summary>
        public static string OkPrint {
            get {
                return ResourceManager.GetString("OkPrint", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à ON.
        /// </summary>
        public static string ON {
            get {
                return ResourceManager.GetString("ON", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à One ingredient is missing..
        /// </summary>
        public static string ONE_INGREDIENT_IS_MISSING {
            get {
                return ResourceManager.GetString("ONE_INGREDIENT_IS_MISSING", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à It is not possible to generate an ink match ticket witihout choosing a recipe. Please choose a recipe..
        /// </summary>
        public static string ONE_RECIPE_NECCESSARY {
            get {
                return ResourceManager.GetString("ONE_RECIPE_NECCESSARY", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à One or more patches are invalid..
        /// </summary>
        public static string OneOrMoreInvalidPatches {
            get {
                return ResourceManager.GetString("OneOrMoreInvalidPatches", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Online.
        /// </summary>
        public static string Online {
            get {
                return ResourceManager.GetString("Online", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Only cnw system permissions will be copied.
        /// </summary>
        public static string ONLY_CNW_PERMISSIONS {
            get {
                return ResourceManager.GetString("ONLY_CNW_PERMISSIONS", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Only colibri system permissions will be copied.
        /// </summary>
        public static string ONLY_COLIBRI_PERMISSIONS {
            get {
                return ResourceManager.GetString("ONLY_COLIBRI_PERMISSIONS", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Only {0} system permissions will be copied.
        /// </summary>
        public static string ONLY_LICENSED_PERMISSIONS {
            get {
                return ResourceManager.GetString("ONLY_LICENSED_PERMISSIONS", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Multiple binders are used in the recipe. Only one binder is supported for a masterbatch recipe.
        /// </summary>
        public static string ONLY_ONE_BINDER_SUPPORTED_FOR_MASTERBATCH {
            get {
                return ResourceManager.GetString("ONLY_ONE_BINDER_SUPPORTED_FOR_MASTERBATCH", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Multiple ingredient sets were used to create the recipes. Only one ingredient set is supported for a masterbatch.
        /// </summary>
        public static string ONLY_ONE_RECIPE {
            get {
                return ResourceManager.GetString("ONLY_ONE_RECIPE", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Only standards can be moved to the instrument.
        /// </summary>
        public static string ONLY_STANDARDS_CAN_BE_MOVED_TO_THE_INSTRUMENT {
            get {
                return ResourceManager.GetString("ONLY_STANDARDS_CAN_BE_MOVED_TO_THE_INSTRUMENT", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Only one condition is allowed..
        /// </summary>
        public static string OnlyOneConditionAllowed {
            get {
                return ResourceManager.GetString("OnlyOneConditionAllowed", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Only process and special colors can be selected for a masterbatch..
        /// </summary>
        public static string OnlyProcessOrSpotColorCanBeGrouped {
            get {
                return ResourceManager.GetString("OnlyProcessOrSpotColorCanBeGrouped", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Only the first {0} failed recipes are displayed in the grid..
        /// </summary>
        public static string OnlyTheFirst0FailedRecipesAreDisplayedInTheGrid {
            get {
                return ResourceManager.GetString("OnlyTheFirst0FailedRecipesAreDisplayedInTheGrid", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Only the first {0} standards where no recipe was found  are displayed in the grid..
        /// </summary>
        public static string OnlyTheFirst0StandardsWhereNoRecipeWasFoundAreDisplayedInTheGrid {
            get {
                return ResourceManager.GetString("OnlyTheFirst0StandardsWhereNoRecipeWasFoundAreDisplayedInTheGrid", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Valorize is set to limits applied to target only but the selected job doesn&apos;t define any limits. Please switch to the json file and explicitly change the setting..
        /// </summary>
        public static string OnlyUseJobLimits {
            get {
                return ResourceManager.GetString("OnlyUseJobLimits", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Valorize is set to limits taken from the job but the selected target does not define limits. Please switch to the json file and explicitly change the setting..
        /// </summary>
        public static string OnlyUseTargetLimits {
            get {
                return ResourceManager.GetString("OnlyUseTargetLimits", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Opacity.
        /// </summary>
        public static string Opacity {
            get {
                return ResourceManager.GetString("Opacity", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Open.
        /// </summary>
        public static string OPEN {
            get {
                return ResourceManager.GetString("OPEN", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Open backup file.
        /// </summary>
        public static string OPEN_BACKUP_FILE {
            get {
                return ResourceManager.GetString("OPEN_BACKUP_FILE", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à You have to define a ColorantSet first..
        /// </summary>
        public static string OPEN_COLORANT_SET_FIRST {
            get {
                return ResourceManager.GetString("OPEN_COLORANT_SET_FIRST", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à You have to define a ColorantSet first before you  can edit or create an expert system!.
        /// </summary>
        public static string OPEN_COLORANT_SET_FIRST_BEFORE_EDIT_EXPERT_SYSTEM {
            get {
                return ResourceManager.GetString("OPEN_COLORANT_SET_FIRST_BEFORE_EDIT_EXPERT_SYSTEM", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Open Order.
        /// </summary>
        public static string OPEN_ORDER {
            get {
                return ResourceManager.GetString("OPEN_ORDER", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Open Order.
        /// </summary>
        public static string OPEN_ORDER_TOOLTIP {
            get {
                return ResourceManager.GetString("OPEN_ORDER_TOOLTIP", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Open QC job.
        /// </summary>
        public static string OPEN_QC_JOB {
            get {
                return ResourceManager.GetString("OPEN_QC_JOB", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Open QC method.
        /// </summary>
        public static string OPEN_QC_METHOD {
            get {
                return ResourceManager.GetString("OPEN_QC_METHOD", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Open Standard.
        /// </summary>
        public static string OPEN_STANDARD {
            get {
                return ResourceManager.GetString("OPEN_STANDARD", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Open.
        /// </summary>
        public static string Open0 {
            get {
                return ResourceManager.GetString("Open0", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Open report template.
        /// </summary>
        public static string Open0ReportTemplate {
            get {
                return ResourceManager.GetString("Open0ReportTemplate", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Open report template.
        /// </summary>
        public static string OpenAdvanced0ReportTemplate {
            get {
                return ResourceManager.GetString("OpenAdvanced0ReportTemplate", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Open CMYK job template.
        /// </summary>
        public static string OpenAdvancedJobReportTemplate {
            get {
                return ResourceManager.GetString("OpenAdvancedJobReportTemplate", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Open CMYK job template.
        /// </summary>
        public static string OpenAdvancedRecipeReportTemplate {
            get {
                return ResourceManager.GetString("OpenAdvancedRecipeReportTemplate", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Open Betatest Client.
        /// </summary>
        public static string OpenBetaTestClient {
            get {
                return ResourceManager.GetString("OpenBetaTestClient", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Open Brand.
        /// </summary>
        public static string OpenBrand {
            get {
                return ResourceManager.GetString("OpenBrand", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Open Can.
        /// </summary>
        public static string OpenCan {
            get {
                return ResourceManager.GetString("OpenCan", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Open ColorantSet.
        /// </summary>
        public static string OpenColorantSet {
            get {
                return ResourceManager.GetString("OpenColorantSet", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Open Colorchart.
        /// </summary>
        public static string OpenColorChart {
            get {
                return ResourceManager.GetString("OpenColorChart", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Open Color Quality.
        /// </summary>
        public static string OpenColorQuality {
            get {
                return ResourceManager.GetString("OpenColorQuality", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Open color quality template.
        /// </summary>
        public static string OpenColorQualityReportTemplate {
            get {
                return ResourceManager.GetString("OpenColorQualityReportTemplate", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Open color quality template.
        /// </summary>
        public static string OpenColorQualityTemplate {
            get {
                return ResourceManager.GetString("OpenColorQualityTemplate", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Open Data Analytics Dashboard.
        /// </summary>
        public static string OpenDataAnalyticsDashboard {
            get {
                return ResourceManager.GetString("OpenDataAnalyticsDashboard", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Open Data Analytics Report.
        /// </summary>
        public static string OpenDataAnalyticsReport {
            get {
                return ResourceManager.GetString("OpenDataAnalyticsReport", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Open Evaluation Dashboard.
        /// </summary>
        public static string OpenEvaluationDashboard {
            get {
                return ResourceManager.GetString("OpenEvaluationDashboard", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Open Evaluation Jobs.
        /// </summary>
        public static string OpenEvaluationJobs {
            get {
                return ResourceManager.GetString("OpenEvaluationJobs", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Open Evaluation Template Manager.
        /// </summary>
        public static string OpenEvaluationTemplateManager {
            get {
                return ResourceManager.GetString("OpenEvaluationTemplateManager", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Open External Quality Control Job.
        /// </summary>
        public static string OpenExternalQCJob {
            get {
                return ResourceManager.GetString("OpenExternalQCJob", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à OpenGL 3D engine initialisation failed! Please update your display driver. If you still have trouble to start the application, please contact your support team..
        /// </summary>
        public static string OPENGL_3D_FATAL_ERROR {
            get {
                return ResourceManager.GetString("OPENGL_3D_FATAL_ERROR", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Open Colibri Hub Dashboard.
        /// </summary>
        public static string OpenHubDashboard {
            get {
                return ResourceManager.GetString("OpenHubDashboard", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Open import file.
        /// </summary>
        public static string OpenImportFile {
            get {
                return ResourceManager.GetString("OpenImportFile", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Opening element....
        /// </summary>
        public static string OpeningElement {
            get {
                return ResourceManager.GetString("OpeningElement", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Open Ingredient Manager.
        /// </summary>
        public static string OpenIngredientManager {
            get {
                return ResourceManager.GetString("OpenIngredientManager", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Open Ingredient Set Manager.
        /// </summary>
        public static string OpenIngredientSetManager {
            get {
                return ResourceManager.GetString("OpenIngredientSetManager", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Open InkMatch film thickness calibration templates.
        /// </summary>
        public static string OpenInkMatchCalibrationTemplates {
            get {
                return ResourceManager.GetString("OpenInkMatchCalibrationTemplates", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Open ink match film thickness calibration.
        /// </summary>
        public static string OpenInkMatchFilmThicknessCalibration {
            get {
                return ResourceManager.GetString("OpenInkMatchFilmThicknessCalibration", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Open InkMatch Leftover.
        /// </summary>
        public static string OpenInkMatchLeftover {
            get {
                return ResourceManager.GetString("OpenInkMatchLeftover", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Open ink match substrate calibration.
        /// </summary>
        public static string OpenInkMatchSubstrateCalibration {
            get {
                return ResourceManager.GetString("OpenInkMatchSubstrateCalibration", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Open InkMatch ticket.
        /// </summary>
        public static string OpenInkMatchTicket {
            get {
                return ResourceManager.GetString("OpenInkMatchTicket", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Open InkMatch ticket.
        /// </summary>
        public static string OpenInkMatchTicketTemplate {
            get {
                return ResourceManager.GetString("OpenInkMatchTicketTemplate", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Open product template.
        /// </summary>
        public static string OpenProductTemplate {
            get {
                return ResourceManager.GetString("OpenProductTemplate", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Open Color Control Center.
        /// </summary>
        public static string OpenQCJob {
            get {
                return ResourceManager.GetString("OpenQCJob", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Open qc report template.
        /// </summary>
        public static string OpenQcReportTemplate {
            get {
                return ResourceManager.GetString("OpenQcReportTemplate", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Open Recipe.
        /// </summary>
        public static string OpenRecipe {
            get {
                return ResourceManager.GetString("OpenRecipe", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Open formula template.
        /// </summary>
        public static string OpenRecipeReportTemplate {
            get {
                return ResourceManager.GetString("OpenRecipeReportTemplate", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Open Sample.
        /// </summary>
        public static string OpenSample {
            get {
                return ResourceManager.GetString("OpenSample", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Open Standard.
        /// </summary>
        public static string OpenStandard {
            get {
                return ResourceManager.GetString("OpenStandard", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Open standard report template.
        /// </summary>
        public static string OpenStandardReportTemplate {
            get {
                return ResourceManager.GetString("OpenStandardReportTemplate", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Open Absorbency.
        /// </summary>
        public static string OpenSubstrateAbsorbency {
            get {
                return ResourceManager.GetString("OpenSubstrateAbsorbency", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Operation failed.
        /// </summary>
        public static string OperationFails {
            get {
                return ResourceManager.GetString("OperationFails", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Optically there is no contact between white and black.
        /// </summary>
        public static string OPTICAL_CONTACT {
            get {
                return ResourceManager.GetString("OPTICAL_CONTACT", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Optical data computation failed with code &apos;{0}&apos;. Re-calibration recommended.
        /// </summary>
        public static string OPTICAL_DATA_CALCULATION_ERROR_CODE {
            get {
                return ResourceManager.GetString("OPTICAL_DATA_CALCULATION_ERROR_CODE", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Optical data computation failed. Re-calibration recommended.
        /// </summary>
        public static string OPTICAL_DATA_CALCULATION_FAILED {
            get {
                return ResourceManager.GetString("OPTICAL_DATA_CALCULATION_FAILED", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Optical data computation failed due to unusual shape of spectral data. Re-calibration recommended.
        /// </summary>
        public static string OPTICAL_DATA_CALCULATION_UNUSUAL_SPECTRUM_DATA {
            get {
                return ResourceManager.GetString("OPTICAL_DATA_CALCULATION_UNUSUAL_SPECTRUM_DATA", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Optical data have been modified. Would you like to save changes?.
        /// </summary>
        public static string OPTICAL_DATA_CHANGED_SAVE_MODIFICATIONS {
            get {
                return ResourceManager.GetString("OPTICAL_DATA_CHANGED_SAVE_MODIFICATIONS", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à There is no optical data for some default ingredients. You cannot compute optical data or inktype page.
        ///Click Okay to add the default ingredients..
        /// </summary>
        public static string OPTICAL_DATA_FOR_DEFAULT_INGREDIENTS_MISSING {
            get {
                return ResourceManager.GetString("OPTICAL_DATA_FOR_DEFAULT_INGREDIENTS_MISSING", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Optimization.
        /// </summary>
        public static string OPTIMIZATION {
            get {
                return ResourceManager.GetString("OPTIMIZATION", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Optimization within defined limits.
        /// </summary>
        public static string OPTIMIZATION_WITHIN_LIMITS {
            get {
                return ResourceManager.GetString("OPTIMIZATION_WITHIN_LIMITS", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Option.
        /// </summary>
        public static string OPTION {
            get {
                return ResourceManager.GetString("OPTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à The current option should no longer be in use for this type of job..
        /// </summary>
        public static string OptionNotApplicableForThisTypeOfJob {
            get {
                return ResourceManager.GetString("OptionNotApplicableForThisTypeOfJob", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à The option can be only applied for Cmyk jobs..
        /// </summary>
        public static string OptionOnlyApplicableForCmykJob {
            get {
                return ResourceManager.GetString("OptionOnlyApplicableForCmykJob", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Orange.
        /// </summary>
        public static string ORANGE {
            get {
                return ResourceManager.GetString("ORANGE", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Orange yr.
        /// </summary>
        public static string OrangeYR {
            get {
                return ResourceManager.GetString("OrangeYR", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Orientation.
        /// </summary>
        public static string Orientation {
            get {
                return ResourceManager.GetString("Orientation", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Original Standard.
        /// </summary>
        public static string ORIGINAL_STANDARD {
            get {
                return ResourceManager.GetString("ORIGINAL_STANDARD", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Original.
        /// </summary>
        public static string Original0 {
            get {
                return ResourceManager.GetString("Original0", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Origin Name.
        /// </summary>
        public static string OriginName {
            get {
                return ResourceManager.GetString("OriginName", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Outlier.
        /// </summary>
        public static string Outlier {
            get {
                return ResourceManager.GetString("Outlier", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Over black.
        /// </summary>
        public static string OVER_BLACK {
            get {
                return ResourceManager.GetString("OVER_BLACK", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Over white.
        /// </summary>
        public static string OVER_WHITE {
            get {
                return ResourceManager.GetString("OVER_WHITE", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Over white black.
        /// </summary>
        public static string OVER_WHITE_BLACK {
            get {
                return ResourceManager.GetString("OVER_WHITE_BLACK", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Over black.
        /// </summary>
        public static string OverBlack {
            get {
                return ResourceManager.GetString("OverBlack", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Overprint.
        /// </summary>
        public static string Overprint {
            get {
                return ResourceManager.GetString("Overprint", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Overprints.
        /// </summary>
        public static string Overprints {
            get {
                return ResourceManager.GetString("Overprints", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Overview.
        /// </summary>
        public static string Overview {
            get {
                return ResourceManager.GetString("Overview", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Only owned users.
        /// </summary>
        public static string OWNUSERS_R {
            get {
                return ResourceManager.GetString("OWNUSERS_R", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Only owned users.
        /// </summary>
        public static string OWNUSERS_W {
            get {
                return ResourceManager.GetString("OWNUSERS_W", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Page : {0}.
        /// </summary>
        public static string Page0 {
            get {
                return ResourceManager.GetString("Page0", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à {0}/{1}.
        /// </summary>
        public static string PageOfPages {
            get {
                return ResourceManager.GetString("PageOfPages", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Page size.
        /// </summary>
        public static string PageSize {
            get {
                return ResourceManager.GetString("PageSize", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Page {0} of {1}.
        /// </summary>
        public static string PageXofY {
            get {
                return ResourceManager.GetString("PageXofY", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Paints &amp; Coatings.
        /// </summary>
        public static string PAINTS_COATINGS {
            get {
                return ResourceManager.GetString("PAINTS_COATINGS", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Paint and Coating.
        /// </summary>
        public static string PAINTS_COATINGS_BINDER {
            get {
                return ResourceManager.GetString("PAINTS_COATINGS_BINDER", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à PAINTS+COATINGS+BINDER.
        /// </summary>
        public static string PAINTS_INDUSTRY_ALLOWED {
            get {
                return ResourceManager.GetString("PAINTS_INDUSTRY_ALLOWED", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Parallel..
        /// </summary>
        public static string ParallelTemplate {
            get {
                return ResourceManager.GetString("ParallelTemplate", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Parameter.
        /// </summary>
        public static string PARAMETER {
            get {
                return ResourceManager.GetString("PARAMETER", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Parent Id.
        /// </summary>
        public static string ParentId {
            get {
                return ResourceManager.GetString("ParentId", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Parent id length exceeds maximum of 64 characters.
        /// </summary>
        public static string ParentIdTooLong {
            get {
                return ResourceManager.GetString("ParentIdTooLong", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à the selecte parent element does not exist.
        /// </summary>
        public static string ParentNotFound {
            get {
                return ResourceManager.GetString("ParentNotFound", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Parent ids can only include alphanumeric characters.
        /// </summary>
        public static string ParentRegEx {
            get {
                return ResourceManager.GetString("ParentRegEx", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Create partner.
        /// </summary>
        public static string PARTNER_CREATE {
            get {
                return ResourceManager.GetString("PARTNER_CREATE", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Delete partner.
        /// </summary>
        public static string PARTNER_DELETE {
            get {
                return ResourceManager.GetString("PARTNER_DELETE", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Edit partner.
        /// </summary>
        public static string PARTNER_EDIT {
            get {
                return ResourceManager.GetString("PARTNER_EDIT", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Read private properties.
        /// </summary>
        public static string PARTNER_PRIVATEPROPERTIES_R {
            get {
                return ResourceManager.GetString("PARTNER_PRIVATEPROPERTIES_R", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Write private properties.
        /// </summary>
        public static string PARTNER_PRIVATEPROPERTIES_W {
            get {
                return ResourceManager.GetString("PARTNER_PRIVATEPROPERTIES_W", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Read public properties.
        /// </summary>
        public static string PARTNER_PUBLICPROPERTIES_R {
            get {
                return ResourceManager.GetString("PARTNER_PUBLICPROPERTIES_R", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Write public properties.
        /// </summary>
        public static string PARTNER_PUBLICPROPERTIES_W {
            get {
                return ResourceManager.GetString("PARTNER_PUBLICPROPERTIES_W", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à View partner.
        /// </summary>
        public static string PARTNER_VIEW {
            get {
                return ResourceManager.GetString("PARTNER_VIEW", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Passed.
        /// </summary>
        public static string Passed {
            get {
                return ResourceManager.GetString("Passed", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à passed (borderline).
        /// </summary>
        public static string Passed__Borderline {
            get {
                return ResourceManager.GetString("Passed__Borderline", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à passed (failed).
        /// </summary>
        public static string Passed__Failed {
            get {
                return ResourceManager.GetString("Passed__Failed", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à passed (passed).
        /// </summary>
        public static string Passed__Passed {
            get {
                return ResourceManager.GetString("Passed__Passed", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à passed (undefined).
        /// </summary>
        public static string Passed__Undefined {
            get {
                return ResourceManager.GetString("Passed__Undefined", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Passed (Count).
        /// </summary>
        public static string PASSED_COUNT {
            get {
                return ResourceManager.GetString("PASSED_COUNT", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Passed Failed.
        /// </summary>
        public static string PASSED_FAILED {
            get {
                return ResourceManager.GetString("PASSED_FAILED", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Passed (Percentage).
        /// </summary>
        public static string PASSED_PERCENTAGE {
            get {
                return ResourceManager.GetString("PASSED_PERCENTAGE", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Passed-Borderline-Failed.
        /// </summary>
        public static string PassedBorderlineFailed {
            get {
                return ResourceManager.GetString("PassedBorderlineFailed", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Only Passed / Failed rule is applicable to standards..
        /// </summary>
        public static string PassedFailed {
            get {
                return ResourceManager.GetString("PassedFailed", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Passed-Failed status of last sequence.
        /// </summary>
        public static string PassedFailedStatusJob {
            get {
                return ResourceManager.GetString("PassedFailedStatusJob", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Note: The passed-failed status of the last sequence is applied as the sample status..
        /// </summary>
        public static string PassedFailedStatusLastSequence {
            get {
                return ResourceManager.GetString("PassedFailedStatusLastSequence", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Passed index.
        /// </summary>
        public static string PassedIndex {
            get {
                return ResourceManager.GetString("PassedIndex", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Password.
        /// </summary>
        public static string Password {
            get {
                return ResourceManager.GetString("Password", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Password successful changed.
        /// </summary>
        public static string PASSWORD_CHANGE_SUCCESSFUL {
            get {
                return ResourceManager.GetString("PASSWORD_CHANGE_SUCCESSFUL", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Password length cannot be less than 8 symbols.
        /// </summary>
        public static string PasswordLengthCannotBeLessThan8 {
            get {
                return ResourceManager.GetString("PasswordLengthCannotBeLessThan8", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à The password is successfully changed for the chosen users..
        /// </summary>
        public static string PasswordSuccessfullyChanged {
            get {
                return ResourceManager.GetString("PasswordSuccessfullyChanged", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Paste.
        /// </summary>
        public static string PASTE {
            get {
                return ResourceManager.GetString("PASTE", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Paste as subfolder ... from {0}.
        /// </summary>
        public static string PASTE_AS_SUBFOLDER {
            get {
                return ResourceManager.GetString("PASTE_AS_SUBFOLDER", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Paste calibration substrate.
        /// </summary>
        public static string PASTE_CALIBRATION_SUBSTRATE {
            get {
                return ResourceManager.GetString("PASTE_CALIBRATION_SUBSTRATE", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Paste calibration substrate folder.
        /// </summary>
        public static string PASTE_CALIBRATION_SUBSTRATE_FOLDER {
            get {
                return ResourceManager.GetString("PASTE_CALIBRATION_SUBSTRATE_FOLDER", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Paste Can folder.
        /// </summary>
        public static string PASTE_CAN_FOLDER {
            get {
                return ResourceManager.GetString("PASTE_CAN_FOLDER", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Paste Catalog Folder.
        /// </summary>
        public static string PASTE_CATALOG_FOLDER {
            get {
                return ResourceManager.GetString("PASTE_CATALOG_FOLDER", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Paste Catalog Shade.
        /// </summary>
        public static string PASTE_CATALOG_SHADE {
            get {
                return ResourceManager.GetString("PASTE_CATALOG_SHADE", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Paste ColorantSet.
        /// </summary>
        public static string PASTE_COLORANT_SET {
            get {
                return ResourceManager.GetString("PASTE_COLORANT_SET", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Paste concentration.
        /// </summary>
        public static string PASTE_CONC {
            get {
                return ResourceManager.GetString("PASTE_CONC", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Concentration too low, binder was set to zero.
        /// </summary>
        public static string PASTE_CONC_TO_LOW_BINDER_SET_TO_ZERO {
            get {
                return ResourceManager.GetString("PASTE_CONC_TO_LOW_BINDER_SET_TO_ZERO", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Paste ingredeint.
        /// </summary>
        public static string PASTE_INGREDEINT {
            get {
                return ResourceManager.GetString("PASTE_INGREDEINT", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Paste ingredient.
        /// </summary>
        public static string PASTE_INGREDIENT {
            get {
                return ResourceManager.GetString("PASTE_INGREDIENT", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Paste QC job.
        /// </summary>
        public static string PASTE_QC_JOB {
            get {
                return ResourceManager.GetString("PASTE_QC_JOB", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Paste QC Method folder.
        /// </summary>
        public static string PASTE_QC_JOB_FOLDER {
            get {
                return ResourceManager.GetString("PASTE_QC_JOB_FOLDER", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Paste QC method.
        /// </summary>
        public static string PASTE_QC_TEMPLATE {
            get {
                return ResourceManager.GetString("PASTE_QC_TEMPLATE", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Paste Recipe.
        /// </summary>
        public static string PASTE_RECIPE {
            get {
                return ResourceManager.GetString("PASTE_RECIPE", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Paste Recipe folder.
        /// </summary>
        public static string PASTE_RECIPE_FOLDER {
            get {
                return ResourceManager.GetString("PASTE_RECIPE_FOLDER", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Paste report template.
        /// </summary>
        public static string PASTE_REPORT_TEMPLATE {
            get {
                return ResourceManager.GetString("PASTE_REPORT_TEMPLATE", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Paste report template folder.
        /// </summary>
        public static string PASTE_REPORT_TEMPLATE_FOLDER {
            get {
                return ResourceManager.GetString("PASTE_REPORT_TEMPLATE_FOLDER", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Paste standard.
        /// </summary>
        public static string PASTE_STANDARD {
            get {
                return ResourceManager.GetString("PASTE_STANDARD", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Paste Standard folder.
        /// </summary>
        public static string PASTE_STANDARD_FOLDER {
            get {
                return ResourceManager.GetString("PASTE_STANDARD_FOLDER", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Paste Standard Template.
        /// </summary>
        public static string PASTE_STANDARD_TEMPLATE {
            get {
                return ResourceManager.GetString("PASTE_STANDARD_TEMPLATE", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Paste Standard Template folder.
        /// </summary>
        public static string PASTE_STANDARD_TEMPLATE_FOLDER {
            get {
                return ResourceManager.GetString("PASTE_STANDARD_TEMPLATE_FOLDER", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Paste Substrate.
        /// </summary>
        public static string PASTE_SUBSTRATE {
            get {
                return ResourceManager.GetString("PASTE_SUBSTRATE", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Paste Substrate folder.
        /// </summary>
        public static string PASTE_SUBSTRATE_FOLDER {
            get {
                return ResourceManager.GetString("PASTE_SUBSTRATE_FOLDER", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Paste QC method.
        /// </summary>
        public static string PASTE_TEMPLATE {
            get {
                return ResourceManager.GetString("PASTE_TEMPLATE", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Paste QC method folder.
        /// </summary>
        public static string PASTE_TEMPLATE_FOLDER {
            get {
                return ResourceManager.GetString("PASTE_TEMPLATE_FOLDER", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Paste.
        /// </summary>
        public static string Paste0 {
            get {
                return ResourceManager.GetString("Paste0", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Paste folder.
        /// </summary>
        public static string Paste0Folder {
            get {
                return ResourceManager.GetString("Paste0Folder", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Paste template.
        /// </summary>
        public static string Paste0Template {
            get {
                return ResourceManager.GetString("Paste0Template", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Paste template folder.
        /// </summary>
        public static string Paste0TemplateFolder {
            get {
                return ResourceManager.GetString("Paste0TemplateFolder", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Paste Colorchart.
        /// </summary>
        public static string PasteColorChart {
            get {
                return ResourceManager.GetString("PasteColorChart", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Paste Color Quality.
        /// </summary>
        public static string PasteColorQuality {
            get {
                return ResourceManager.GetString("PasteColorQuality", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Paste color quality template.
        /// </summary>
        public static string PasteColorQualityTemplate {
            get {
                return ResourceManager.GetString("PasteColorQualityTemplate", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Paste&lt;InkType DisplayName&gt;.
        /// </summary>
        public static string PasteInkDisplayName {
            get {
                return ResourceManager.GetString("PasteInkDisplayName", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Paste product template.
        /// </summary>
        public static string PasteProductTemplate {
            get {
                return ResourceManager.GetString("PasteProductTemplate", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Pasting......
        /// </summary>
        public static string PASTING {
            get {
                return ResourceManager.GetString("PASTING", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Pasting selected elements..
        /// </summary>
        public static string PastingElements {
            get {
                return ResourceManager.GetString("PastingElements", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Pasting elements in {0} folder..
        /// </summary>
        public static string PastingInFolder {
            get {
                return ResourceManager.GetString("PastingInFolder", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Patch definition.
        /// </summary>
        public static string PatchDefinition {
            get {
                return ResourceManager.GetString("PatchDefinition", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Patch Definition (0,1).
        /// </summary>
        public static string PatchDefinition0_1 {
            get {
                return ResourceManager.GetString("PatchDefinition0_1", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Patches.
        /// </summary>
        public static string PATCHES {
            get {
                return ResourceManager.GetString("PATCHES", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Path.
        /// </summary>
        public static string Path {
            get {
                return ResourceManager.GetString("Path", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Pause.
        /// </summary>
        public static string PAUSE {
            get {
                return ResourceManager.GetString("PAUSE", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à PC - Import is allowed.
        /// </summary>
        public static string PC_IMPORT_ALLOWED {
            get {
                return ResourceManager.GetString("PC_IMPORT_ALLOWED", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à PC Import.
        /// </summary>
        public static string PCImport {
            get {
                return ResourceManager.GetString("PCImport", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Pdf.
        /// </summary>
        public static string Pdf {
            get {
                return ResourceManager.GetString("Pdf", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à PDF is created as &apos;{0}&apos;. Would you like to open PDF file now?.
        /// </summary>
        public static string PdfCreationSuccessful {
            get {
                return ResourceManager.GetString("PdfCreationSuccessful", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Pearlascent.
        /// </summary>
        public static string PEARLASCENT {
            get {
                return ResourceManager.GetString("PEARLASCENT", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Pearlescent.
        /// </summary>
        public static string PEARLESCENT {
            get {
                return ResourceManager.GetString("PEARLESCENT", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Per can.
        /// </summary>
        public static string PerCan {
            get {
                return ResourceManager.GetString("PerCan", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Percentage of Passed Measurements.
        /// </summary>
        public static string PercentageOfPassedMeasurements {
            get {
                return ResourceManager.GetString("PercentageOfPassedMeasurements", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Percentage of passed sequneces.
        /// </summary>
        public static string PercentageOfPassedSequneces {
            get {
                return ResourceManager.GetString("PercentageOfPassedSequneces", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Perfume.
        /// </summary>
        public static string PERFUME {
            get {
                return ResourceManager.GetString("PERFUME", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Periodic.
        /// </summary>
        public static string Periodic {
            get {
                return ResourceManager.GetString("Periodic", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Permissions.
        /// </summary>
        public static string Permissions {
            get {
                return ResourceManager.GetString("Permissions", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Permissions are different..
        /// </summary>
        public static string PERMISSIONS_ARE_DIFFERENT {
            get {
                return ResourceManager.GetString("PERMISSIONS_ARE_DIFFERENT", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Per unit.
        /// </summary>
        public static string PerUnit {
            get {
                return ResourceManager.GetString("PerUnit", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Phase 1.
        /// </summary>
        public static string Phase1 {
            get {
                return ResourceManager.GetString("Phase1", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Physical.
        /// </summary>
        public static string Physical {
            get {
                return ResourceManager.GetString("Physical", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à The optimization of the ink properties may lead to wrong results for heavy tonal ink (viscosity, flow, ...)..
        /// </summary>
        public static string PHYSICAL_PROPERTIES_HEAVY_INK {
            get {
                return ResourceManager.GetString("PHYSICAL_PROPERTIES_HEAVY_INK", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à The physical property reference sample doesn&apos;t contain the ingredient to optimize.
        /// </summary>
        public static string PHYSICAL_SAMPLE_DOESNT_CONTAIN_INGREDIENT {
            get {
                return ResourceManager.GetString("PHYSICAL_SAMPLE_DOESNT_CONTAIN_INGREDIENT", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Physical Samples Editor.
        /// </summary>
        public static string PHYSICAL_SAMPLE_EDITOR {
            get {
                return ResourceManager.GetString("PHYSICAL_SAMPLE_EDITOR", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à The given phyiscal sample id is not unique..
        /// </summary>
        public static string PHYSICAL_SAMPLE_ID_NOT_UNIQUE {
            get {
                return ResourceManager.GetString("PHYSICAL_SAMPLE_ID_NOT_UNIQUE", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à id does not exist.
        /// </summary>
        public static string PHYSICAL_SAMPLE_ID_UNKNOWN {
            get {
                return ResourceManager.GetString("PHYSICAL_SAMPLE_ID_UNKNOWN", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à The given physical sample name is not unique..
        /// </summary>
        public static string PHYSICAL_SAMPLE_NAME_NOT_UNIQUE {
            get {
                return ResourceManager.GetString("PHYSICAL_SAMPLE_NAME_NOT_UNIQUE", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à name does not exist.
        /// </summary>
        public static string PHYSICAL_SAMPLE_NAME_UNKNOWN {
            get {
                return ResourceManager.GetString("PHYSICAL_SAMPLE_NAME_UNKNOWN", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à PHYSICAL SAMPLE.
        /// </summary>
        public static string PHYSYCAL_SAMPLE {
            get {
                return ResourceManager.GetString("PHYSYCAL SAMPLE", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Pigment Load.
        /// </summary>
        public static string PIGMENT_LOAD {
            get {
                return ResourceManager.GetString("PIGMENT_LOAD", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Pigment Load Optimization.
        /// </summary>
        public static string PIGMENT_LOAD_OPTIMIZATION {
            get {
                return ResourceManager.GetString("PIGMENT_LOAD_OPTIMIZATION", resourceCulture);
            }
        }
    }
}
