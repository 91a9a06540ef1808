namespace Selratia.Localization.Abstractions {
    using System;
    
    
    /// <summary>
    ///   Eine stark typisierte Ressourcenklasse zum Nachschlagen von lokalisierten Zeichenfolgen.
    /// </summary>
    // Diese Klasse wurde von der StronglyTypedResourceBuilder automatisch generiert
    // -Klasse über ein Tool wie ResGen oder Visual Studio automatisch generiert.
    // Um einen Member hinzuzufügen oder zu entfernen, bearbeiten Sie die .ResX-Datei und führen Sie dann ResGen
    // mit der Option /str erneut aus, oder Sie erstellen Ihr VS-Projekt neu.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "18.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public partial class LiteralsResx {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal LiteralsResx() {
        }
        
        /// <summary>
        ///   Gibt die zwischengespeicherte ResourceManager-Instanz zurück, die von dieser Klasse verwendet wird.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Colibri.Localization.Abstractions.LiteralsResx", typeof(LiteralsResx).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Überschreibt die CurrentUICulture-Eigenschaft des aktuellen Threads für alle
        ///   Ressourcen-Nachschlagevorgänge, die diese stark typisierte Ressourcenklasse verwenden.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die 0Days ähnelt.
        /// </summary>
        public static string _0days {
            get {
                return ResourceManager.GetString("0days", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die 128FLUX ähnelt.
        /// </summary>
        public static string _128FLUX {
            get {
                return ResourceManager.GetString("128FLUX", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die 16FLUX ähnelt.
        /// </summary>
        public static string _16FLUX {
            get {
                return ResourceManager.GetString("16FLUX", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die 32FLUX ähnelt.
        /// </summary>
        public static string _32FLUX {
            get {
                return ResourceManager.GetString("32FLUX", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die 3D_NOT_AVAILABLE_MISSING_OPENGL_VERSION ähnelt.
        /// </summary>
        public static string _3D_NOT_AVAILABLE_MISSING_OPENGL_VERSION {
            get {
                return ResourceManager.GetString("3D_NOT_AVAILABLE_MISSING_OPENGL_VERSION", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die 45/0 ähnelt.
        /// </summary>
        public static string _45_0 {
            get {
                return ResourceManager.GetString("45/0", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die 6FLUX ähnelt.
        /// </summary>
        public static string _6FLUX {
            get {
                return ResourceManager.GetString("6FLUX", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die DATABASE ähnelt.
        /// </summary>
        public static string _DATABASE {
            get {
                return ResourceManager.GetString("_DATABASE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die A ähnelt.
        /// </summary>
        public static string A {
            get {
                return ResourceManager.GetString("A", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die A99 = Average DeltaE99 ähnelt.
        /// </summary>
        public static string A99Description {
            get {
                return ResourceManager.GetString("A99Description", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die A99 ähnelt.
        /// </summary>
        public static string A99Label {
            get {
                return ResourceManager.GetString("A99Label", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die The session was abandoned. The progress gets lost. ähnelt.
        /// </summary>
        public static string ABANDON_SESSION_DATA_LOST {
            get {
                return ResourceManager.GetString("ABANDON_SESSION_DATA_LOST", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Abbr. ähnelt.
        /// </summary>
        public static string Abbreviation {
            get {
                return ResourceManager.GetString("Abbreviation", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Abbreviation ähnelt.
        /// </summary>
        public static string Abbreviation_Standard {
            get {
                return ResourceManager.GetString("Abbreviation.Standard", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Abort ähnelt.
        /// </summary>
        public static string Abort {
            get {
                return ResourceManager.GetString("Abort", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die About ähnelt.
        /// </summary>
        public static string About {
            get {
                return ResourceManager.GetString("About", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Abs \u00a0ähnelt.
        /// </summary>
        public static string Abs {
            get {
                return ResourceManager.GetString("Abs", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ABSOLUTE - Yields identical formulations from the same color coordinates. ähnelt.
        /// </summary>
        public static string ABSOLUTE {
            get {
                return ResourceManager.GetString("ABSOLUTE", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ABSOLUTE_BATCH_CORRECTION ähnelt.
        /// </summary>
        public static string ABSOLUTE_BATCH_CORRECTION {
            get {
                return ResourceManager.GetString("ABSOLUTE_BATCH_CORRECTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ABSOLUTE_BATCH_CORRECTION_WITHOUT_BINDER ähnelt.
        /// </summary>
        public static string ABSOLUTE_BATCH_CORRECTION_WITHOUT_BINDER {
            get {
                return ResourceManager.GetString("ABSOLUTE_BATCH_CORRECTION_WITHOUT_BINDER", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Absorbency0DeltaE001 ähnelt.
        /// </summary>
        public static string Absorbency0DeltaE001 {
            get {
                return ResourceManager.GetString("Absorbency0DeltaE001", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Absorbency Definitions ähnelt.
        /// </summary>
        public static string AbsorbencyDefinitions {
            get {
                return ResourceManager.GetString("AbsorbencyDefinitions", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Accept selected ähnelt.
        /// </summary>
        public static string ACCEPT_SELECTED {
            get {
                return ResourceManager.GetString("ACCEPT_SELECTED", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die accepted ähnelt.
        /// </summary>
        public static string ACCEPTED {
            get {
                return ResourceManager.GetString("ACCEPTED", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Please select an AccuShade database. ähnelt.
        /// </summary>
        public static string ACCUSHADE_DATABASE_NOT_SELECTED {
            get {
                return ResourceManager.GetString("ACCUSHADE_DATABASE_NOT_SELECTED", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die AC Import ähnelt.
        /// </summary>
        public static string ACImport {
            get {
                return ResourceManager.GetString("ACImport", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die The action can not be executed. Measured jobs cannot be edited or changed. Version the job by using &quot;Save As&quot;. ähnelt.
        /// </summary>
        public static string ActionIsNotPossibleBecauseJobHasMeasurements {
            get {
                return ResourceManager.GetString("ActionIsNotPossibleBecauseJobHasMeasurements", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Add ähnelt.
        /// </summary>
        public static string ADD {
            get {
                return ResourceManager.GetString("ADD", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Add a default binder. ähnelt.
        /// </summary>
        public static string ADD_DEFAULT_BINDER {
            get {
                return ResourceManager.GetString("ADD_DEFAULT_BINDER", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Add a default black. ähnelt.
        /// </summary>
        public static string ADD_DEFAULT_BLACK {
            get {
                return ResourceManager.GetString("ADD_DEFAULT_BLACK", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Add a default white. ähnelt.
        /// </summary>
        public static string ADD_DEFAULT_WHITE {
            get {
                return ResourceManager.GetString("ADD_DEFAULT_WHITE", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die generate only one template per color set ähnelt.
        /// </summary>
        public static string ADD_ONE_TEMPLATE {
            get {
                return ResourceManager.GetString("ADD_ONE_TEMPLATE", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Add new role failed ähnelt.
        /// </summary>
        public static string ADD_ROLE_FAILED {
            get {
                return ResourceManager.GetString("ADD_ROLE_FAILED", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Add a sample ähnelt.
        /// </summary>
        public static string ADD_SAMPLE {
            get {
                return ResourceManager.GetString("ADD_SAMPLE", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Add samples for default binder. ähnelt.
        /// </summary>
        public static string ADD_SAMPLES_FOR_DEFAULT_BINDER {
            get {
                return ResourceManager.GetString("ADD_SAMPLES_FOR_DEFAULT_BINDER", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Add new user group failed ähnelt.
        /// </summary>
        public static string ADD_USERGROUP_FAILED {
            get {
                return ResourceManager.GetString("ADD_USERGROUP_FAILED", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die 01 Add ähnelt.
        /// </summary>
        public static string Add01 {
            get {
                return ResourceManager.GetString("Add01", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Edit price list ähnelt.
        /// </summary>
        public static string AddEditDealerMargin {
            get {
                return ResourceManager.GetString("AddEditDealerMargin", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Edit excluded ingredient combination ähnelt.
        /// </summary>
        public static string AddEditExcludedIngredientCombination {
            get {
                return ResourceManager.GetString("AddEditExcludedIngredientCombination", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Additional price list ähnelt.
        /// </summary>
        public static string AddEditPriceList {
            get {
                return ResourceManager.GetString("AddEditPriceList", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Ingredient will be changed to: ähnelt.
        /// </summary>
        public static string ADDITIONAL_INGREDIENT {
            get {
                return ResourceManager.GetString("ADDITIONAL_INGREDIENT", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Additional Information ähnelt.
        /// </summary>
        public static string AdditionalInformation {
            get {
                return ResourceManager.GetString("AdditionalInformation", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Additive ähnelt.
        /// </summary>
        public static string ADDITIVE {
            get {
                return ResourceManager.GetString("ADDITIVE", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Add Standard to Design ähnelt.
        /// </summary>
        public static string AddStandardToDesign {
            get {
                return ResourceManager.GetString("AddStandardToDesign", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Adjusted recipe couldn&apos;t be saved. Server not reachable. Adjusted recipe is only available in colorant changing. ähnelt.
        /// </summary>
        public static string ADJUSTED_RECIPE_COULD_NOT_BE_SAVED {
            get {
                return ResourceManager.GetString("ADJUSTED_RECIPE_COULD_NOT_BE_SAVED", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Adjusted recipe has not passed the ExpertSystem criteria of DeltaE â‰¤1.0 and TVI error: 20%. ähnelt.
        /// </summary>
        public static string ADJUSTED_RECIPE_DOES_NOT_MEET_EXPERTSYSTEM_CRITERIA {
            get {
                return ResourceManager.GetString("ADJUSTED_RECIPE_DOES_NOT_MEET_EXPERTSYSTEM_CRITERIA", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Adjustment method ähnelt.
        /// </summary>
        public static string AdjustmentMethod0 {
            get {
                return ResourceManager.GetString("AdjustmentMethod0", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Administrate catalog allowed ähnelt.
        /// </summary>
        public static string ADMIN_CATALOG_ALLOWED {
            get {
                return ResourceManager.GetString("ADMIN_CATALOG_ALLOWED", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Administrate cm template allowed ähnelt.
        /// </summary>
        public static string ADMIN_CM_TEMPLATE_ALLOWED {
            get {
                return ResourceManager.GetString("ADMIN_CM_TEMPLATE_ALLOWED", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Administrate colorant set allowed ähnelt.
        /// </summary>
        public static string ADMIN_COLORANTSET_ALLOWED {
            get {
                return ResourceManager.GetString("ADMIN_COLORANTSET_ALLOWED", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Administrate db allowed ähnelt.
        /// </summary>
        public static string ADMIN_DB_ALLOWED {
            get {
                return ResourceManager.GetString("ADMIN_DB_ALLOWED", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Administrate group allowed ähnelt.
        /// </summary>
        public static string ADMIN_GROUP_ALLOWED {
            get {
                return ResourceManager.GetString("ADMIN_GROUP_ALLOWED", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Administrate role allowed ähnelt.
        /// </summary>
        public static string ADMIN_ROLE_ALLOWED {
            get {
                return ResourceManager.GetString("ADMIN_ROLE_ALLOWED", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Administrate standard allowed ähnelt.
        /// </summary>
        public static string ADMIN_STANDARD_ALLOWED {
            get {
                return ResourceManager.GetString("ADMIN_STANDARD_ALLOWED", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Administrate user allowed ähnelt.
        /// </summary>
        public static string ADMIN_USER_ALLOWED {
            get {
                return ResourceManager.GetString("ADMIN_USER_ALLOWED", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Administration ähnelt.
        /// </summary>
        public static string Administration {
            get {
                return ResourceManager.GetString("Administration", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ADMINISTRATOR ähnelt.
        /// </summary>
        public static string ADMINISTRATOR {
            get {
                return ResourceManager.GetString("ADMINISTRATOR", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Advanced ähnelt.
        /// </summary>
        public static string ADVANCED {
            get {
                return ResourceManager.GetString("ADVANCED", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Advanced Job Report ähnelt.
        /// </summary>
        public static string ADVANCED_JOB_REPORT {
            get {
                return ResourceManager.GetString("ADVANCED_JOB_REPORT", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Advanced Recipe Report ähnelt.
        /// </summary>
        public static string ADVANCED_RECIPE_REPORT {
            get {
                return ResourceManager.GetString("ADVANCED_RECIPE_REPORT", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Advanced Report ähnelt.
        /// </summary>
        public static string ADVANCED_REPORT {
            get {
                return ResourceManager.GetString("ADVANCED_REPORT", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Advanced Standard Report ähnelt.
        /// </summary>
        public static string ADVANCED_STANDARD_REPORT {
            get {
                return ResourceManager.GetString("ADVANCED_STANDARD_REPORT", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Advanced Report ähnelt.
        /// </summary>
        public static string Advanced0Report {
            get {
                return ResourceManager.GetString("Advanced0Report", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Advanced job report ähnelt.
        /// </summary>
        public static string AdvancedJobReport {
            get {
                return ResourceManager.GetString("AdvancedJobReport", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die After/ before/ before ähnelt.
        /// </summary>
        public static string AFTER_BEFORE_BEFORE {
            get {
                return ResourceManager.GetString("AFTER_BEFORE_BEFORE", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die All ähnelt.
        /// </summary>
        public static string All {
            get {
                return ResourceManager.GetString("All", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die All files (*.*)|*.*|Btrieve|*.btr ähnelt.
        /// </summary>
        public static string ALL_FILE_OR_BTRIEVE_FILES {
            get {
                return ResourceManager.GetString("ALL_FILE_OR_BTRIEVE_FILES", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die All files (*.*)|iFIX-Run-Time-Configuration|*.ifrx ähnelt.
        /// </summary>
        public static string ALL_FILE_OR_IFRX_FILES {
            get {
                return ResourceManager.GetString("ALL_FILE_OR_IFRX_FILES", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die All files (*.*)|*.*|SAM (*.sam) ähnelt.
        /// </summary>
        public static string ALL_FILE_OR_SAM_FILES {
            get {
                return ResourceManager.GetString("ALL_FILE_OR_SAM_FILES", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die All files (*.*)|Text Files (*.*) ähnelt.
        /// </summary>
        public static string ALL_FILE_OR_TEXT_FILES {
            get {
                return ResourceManager.GetString("ALL_FILE_OR_TEXT_FILES", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die All files (*.*)|*.* ähnelt.
        /// </summary>
        public static string ALL_FILES {
            get {
                return ResourceManager.GetString("ALL_FILES", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die All colorants are fix. Therefore they cannot be adjusted to meet the standard values. ähnelt.
        /// </summary>
        public static string ALL_INGREDIENTS_ARE_FIXED {
            get {
                return ResourceManager.GetString("ALL_INGREDIENTS_ARE_FIXED", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die All Permissions ähnelt.
        /// </summary>
        public static string ALL_PERMISSIONS {
            get {
                return ResourceManager.GetString("ALL_PERMISSIONS", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die All samples ähnelt.
        /// </summary>
        public static string ALL_SAMPLES {
            get {
                return ResourceManager.GetString("ALL_SAMPLES", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die All standards ähnelt.
        /// </summary>
        public static string ALL_STANDARDS {
            get {
                return ResourceManager.GetString("ALL_STANDARDS", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die All Limits Passed ähnelt.
        /// </summary>
        public static string AllActiveLimitsPassed {
            get {
                return ResourceManager.GetString("AllActiveLimitsPassed", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die All Statistical Limits Passed ähnelt.
        /// </summary>
        public static string AllActiveStatisticalLimitsPassed {
            get {
                return ResourceManager.GetString("AllActiveStatisticalLimitsPassed", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Statistical deviations from the standard. Passed (green), Too high (orange), Too low (blue) ähnelt.
        /// </summary>
        public static string AllActiveStatisticalLimitsPassedTooltip {
            get {
                return ResourceManager.GetString("AllActiveStatisticalLimitsPassedTooltip", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die All calculations succeeded ähnelt.
        /// </summary>
        public static string AllCalculationsSucceeded {
            get {
                return ResourceManager.GetString("AllCalculationsSucceeded", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die All conditions ähnelt.
        /// </summary>
        public static string AllConditions {
            get {
                return ResourceManager.GetString("AllConditions", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Job-Limits Passed ähnelt.
        /// </summary>
        public static string AllJobEvalPassed {
            get {
                return ResourceManager.GetString("AllJobEvalPassed", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Job quality evaluation relative to its assigned standard. Passed (green), Too high (magenta), Edge high (cyan), Too low (blue), Edge low (yellow) ähnelt.
        /// </summary>
        public static string AllJobEvalPassedTooltip {
            get {
                return ResourceManager.GetString("AllJobEvalPassedTooltip", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die All limits ähnelt.
        /// </summary>
        public static string AllLimits {
            get {
                return ResourceManager.GetString("AllLimits", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Legend of limits.  ähnelt.
        /// </summary>
        public static string AllLimitTooltip {
            get {
                return ResourceManager.GetString("AllLimitTooltip", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die All Measurements Passed ähnelt.
        /// </summary>
        public static string AllMeasurmentsPassed {
            get {
                return ResourceManager.GetString("AllMeasurmentsPassed", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Measurement quality is compared to the standard in use. Passed (green), Too high (yellow), Too low (blue) ähnelt.
        /// </summary>
        public static string AllMeasurmentsPassedTooltip {
            get {
                return ResourceManager.GetString("AllMeasurmentsPassedTooltip", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die All modules ähnelt.
        /// </summary>
        public static string AllModules {
            get {
                return ResourceManager.GetString("AllModules", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die All Overwhite, then AllOverBlack ähnelt.
        /// </summary>
        public static string AllOverWhiteThenAllOverBlack {
            get {
                return ResourceManager.GetString("AllOverWhiteThenAllOverBlack", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Please enter a regular expression for finding rows. To be included the rows for a sample must match this ähnelt.
        /// </summary>
        public static string AllowedParentValuesRegEx {
            get {
                return ResourceManager.GetString("AllowedParentValuesRegEx", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die The input is to long. The maximum allowed number of chars is 400! ähnelt.
        /// </summary>
        public static string AllowedParentValuesRegExTooLong {
            get {
                return ResourceManager.GetString("AllowedParentValuesRegExTooLong", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Leftovers are allowed to use existing recipe ähnelt.
        /// </summary>
        public static string AllowLeftoverWrite {
            get {
                return ResourceManager.GetString("AllowLeftoverWrite", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die All patches ähnelt.
        /// </summary>
        public static string AllPatches {
            get {
                return ResourceManager.GetString("AllPatches", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Process Colors ähnelt.
        /// </summary>
        public static string AllProcessColors {
            get {
                return ResourceManager.GetString("AllProcessColors", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die All Sequences and Statistical Limits Passed ähnelt.
        /// </summary>
        public static string AllSequencesAndActiveStatisticalLimitsPassed {
            get {
                return ResourceManager.GetString("AllSequencesAndActiveStatisticalLimitsPassed", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Statistical deviations and color measurement conventions are e.g. non-optical brightener, edge angleing, mottling or gloss. Passed (turqoise), fails (dark magenta) ähnelt.
        /// </summary>
        public static string AllSequencesAndActiveStatisticalLimitsPassedTooltip {
            get {
                return ResourceManager.GetString("AllSequencesAndActiveStatisticalLimitsPassedTooltip", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die All Sequences Passed ähnelt.
        /// </summary>
        public static string AllSequencesPassed {
            get {
                return ResourceManager.GetString("AllSequencesPassed", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Color measurement conventions are e.g. non-optical brightener, edge angleing, mottling or gloss. Passed (turqoise), fails (yellow) ähnelt.
        /// </summary>
        public static string AllSequencesPassedTooltip {
            get {
                return ResourceManager.GetString("AllSequencesPassedTooltip", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die All users are able to read this user group. ähnelt.
        /// </summary>
        public static string ALLUSERS_R {
            get {
                return ResourceManager.GetString("ALLUSERS_R", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die This user group is only visible for administrators. ähnelt.
        /// </summary>
        public static string ALLUSERS_W {
            get {
                return ResourceManager.GetString("ALLUSERS_W", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die already exists in database ähnelt.
        /// </summary>
        public static string ALREADY_EXIST_IN_DATABASE {
            get {
                return ResourceManager.GetString("ALREADY_EXIST_IN_DATABASE", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die already in list ähnelt.
        /// </summary>
        public static string ALREADY_IN_LOCAL_LIST {
            get {
                return ResourceManager.GetString("ALREADY_IN_LOCAL_LIST", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Alternate Overwhite over black ähnelt.
        /// </summary>
        public static string AlternateOverWhiteOverBlack {
            get {
                return ResourceManager.GetString("AlternateOverWhiteOverBlack", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Amount ähnelt.
        /// </summary>
        public static string AMOUNT {
            get {
                return ResourceManager.GetString("AMOUNT", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Amount is too large. Only Opaque colors are available for this base paint. ähnelt.
        /// </summary>
        public static string AMOUNT_IS_TOO_LARGE {
            get {
                return ResourceManager.GetString("AMOUNT_IS_TOO_LARGE", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Amount is too small. ähnelt.
        /// </summary>
        public static string AMOUNT_IS_TOO_SMALL {
            get {
                return ResourceManager.GetString("AMOUNT_IS_TOO_SMALL", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Amount calculation is too high for colorant in canister no. 1-%. ähnelt.
        /// </summary>
        public static string AMOUNT_TOO_HIGH_IN_CANISTER {
            get {
                return ResourceManager.GetString("AMOUNT_TOO_HIGH_IN_CANISTER", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Analytics ähnelt.
        /// </summary>
        public static string AnalyticsMenu {
            get {
                return ResourceManager.GetString("AnalyticsMenu", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die and0Overwritten ähnelt.
        /// </summary>
        public static string and0Overwritten {
            get {
                return ResourceManager.GetString("and0Overwritten", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Please select at least one measurement geometry. ähnelt.
        /// </summary>
        public static string AngleSequence {
            get {
                return ResourceManager.GetString("AngleSequence", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Anilox roller ähnelt.
        /// </summary>
        public static string AniloxRoller {
            get {
                return ResourceManager.GetString("AniloxRoller", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Edit anilox roller ähnelt.
        /// </summary>
        public static string AniloxRollerEdit {
            get {
                return ResourceManager.GetString("AniloxRollerEdit", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Anilox roller ähnelt.
        /// </summary>
        public static string AniloxRollerEditor {
            get {
                return ResourceManager.GetString("AniloxRollerEditor", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ID ähnelt.
        /// </summary>
        public static string AniloxRollerId {
            get {
                return ResourceManager.GetString("AniloxRollerId", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Name ähnelt.
        /// </summary>
        public static string AniloxRollerName {
            get {
                return ResourceManager.GetString("AniloxRollerName", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Anilox rollers ähnelt.
        /// </summary>
        public static string AniloxRollers {
            get {
                return ResourceManager.GetString("AniloxRollers", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die An update is available. Do you want to install it and restart? ähnelt.
        /// </summary>
        public static string AnUpdateIsAvailableDoYouWantToInstallItAndRestart {
            get {
                return ResourceManager.GetString("AnUpdateIsAvailableDoYouWantToInstallItAndRestart", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die A99 = Average DeltaE99 ähnelt.
        /// </summary>
        public static string AOverBlackDescription {
            get {
                return ResourceManager.GetString("AOverBlackDescription", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die A99 ähnelt.
        /// </summary>
        public static string AOverBlackLabel {
            get {
                return ResourceManager.GetString("AOverBlackLabel", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Aperture ähnelt.
        /// </summary>
        public static string Aperture {
            get {
                return ResourceManager.GetString("Aperture", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Api not available ähnelt.
        /// </summary>
        public static string ApiNotAvailable {
            get {
                return ResourceManager.GetString("ApiNotAvailable", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Application update is not possible ähnelt.
        /// </summary>
        public static string ApplicationUpdateNotPossible {
            get {
                return ResourceManager.GetString("ApplicationUpdateNotPossible", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Apply visibility settings ähnelt.
        /// </summary>
        public static string APPLY_VISIBILITY_SETTINGS {
            get {
                return ResourceManager.GetString("APPLY_VISIBILITY_SETTINGS", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Appreciable ähnelt.
        /// </summary>
        public static string APPRECIABLE {
            get {
                return ResourceManager.GetString("APPRECIABLE", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die approved ähnelt.
        /// </summary>
        public static string APPROVED {
            get {
                return ResourceManager.GetString("APPROVED", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Approved by ähnelt.
        /// </summary>
        public static string ApprovedBy {
            get {
                return ResourceManager.GetString("ApprovedBy", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Approved date ähnelt.
        /// </summary>
        public static string ApprovedDate {
            get {
                return ResourceManager.GetString("ApprovedDate", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die archived ähnelt.
        /// </summary>
        public static string ARCHIVED {
            get {
                return ResourceManager.GetString("ARCHIVED", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Area ähnelt.
        /// </summary>
        public static string Area {
            get {
                return ResourceManager.GetString("Area", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Allowed to import functional standards from color switch. ähnelt.
        /// </summary>
        public static string AS_IMPORT_ALLOWED {
            get {
                return ResourceManager.GetString("AS_IMPORT_ALLOWED", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Angle of specular reflection ähnelt.
        /// </summary>
        public static string AspecularAngle {
            get {
                return ResourceManager.GetString("AspecularAngle", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Assessment ähnelt.
        /// </summary>
        public static string Assessment {
            get {
                return ResourceManager.GetString("Assessment", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ASTM ähnelt.
        /// </summary>
        public static string AstmNormalizationLabelText {
            get {
                return ResourceManager.GetString("AstmNormalizationLabelText", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die At least one color group must be selected ähnelt.
        /// </summary>
        public static string AtLeastOneColorGroupMustBeSelected {
            get {
                return ResourceManager.GetString("AtLeastOneColorGroupMustBeSelected", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die At least one Ingredient must be selected ähnelt.
        /// </summary>
        public static string AtLeastOneIngredientMustBeSelected {
            get {
                return ResourceManager.GetString("AtLeastOneIngredientMustBeSelected", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ! Attach ähnelt.
        /// </summary>
        public static string ATTACH {
            get {
                return ResourceManager.GetString("ATTACH", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Please choose another ingredient and attach the current one. ähnelt.
        /// </summary>
        public static string ATTACHINGREDIENTFORM_DEPENDENT_INGREDIENT {
            get {
                return ResourceManager.GetString("ATTACHINGREDIENTFORM_DEPENDENT_INGREDIENT", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Double entry ähnelt.
        /// </summary>
        public static string ATTACHINGREDIENTFORM_DOUBLE_ERROR {
            get {
                return ResourceManager.GetString("ATTACHINGREDIENTFORM_DOUBLE_ERROR", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Attribute ähnelt.
        /// </summary>
        public static string ATTRIBUTE {
            get {
                return ResourceManager.GetString("ATTRIBUTE", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Attributes ähnelt.
        /// </summary>
        public static string ATTRIBUTES {
            get {
                return ResourceManager.GetString("ATTRIBUTES", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Auto ähnelt.
        /// </summary>
        public static string AUTO {
            get {
                return ResourceManager.GetString("AUTO", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Adjust all ingredient amounts to 100% after search. ähnelt.
        /// </summary>
        public static string AUTO_ADJUST_AFTER_SEARCH {
            get {
                return ResourceManager.GetString("AUTO_ADJUST_AFTER_SEARCH", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Refinish ähnelt.
        /// </summary>
        public static string AUTO_REFINISH {
            get {
                return ResourceManager.GetString("AUTO_REFINISH", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die AutoCalibrated ähnelt.
        /// </summary>
        public static string AutoCalibrated {
            get {
                return ResourceManager.GetString("AutoCalibrated", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Auto corrected to: ähnelt.
        /// </summary>
        public static string AUTOCORRECTED_PREFIX {
            get {
                return ResourceManager.GetString("AUTOCORRECTED_PREFIX", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die 
        ///Value received during Job synchronisation enforce correction. ähnelt.
        /// </summary>
        public static string AUTOCORRECTED_SUFFIX {
            get {
                return ResourceManager.GetString("AUTOCORRECTED_SUFFIX", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die (autocorrected) ähnelt.
        /// </summary>
        public static string AutoCorrectedColumnSuffix {
            get {
                return ResourceManager.GetString("AutoCorrectedColumnSuffix", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Automatic ähnelt.
        /// </summary>
        public static string AUTOMATIC {
            get {
                return ResourceManager.GetString("AUTOMATIC", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Automatically ähnelt.
        /// </summary>
        public static string AUTOMATICALLY {
            get {
                return ResourceManager.GetString("AUTOMATICALLY", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Automatic Sync ähnelt.
        /// </summary>
        public static string AutomaticSync {
            get {
                return ResourceManager.GetString("AutomaticSync", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Automotive ähnelt.
        /// </summary>
        public static string Automotive {
            get {
                return ResourceManager.GetString("Automotive", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Auto refresh ähnelt.
        /// </summary>
        public static string AutoRefresh {
            get {
                return ResourceManager.GetString("AutoRefresh", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Auto update process failed: ähnelt.
        /// </summary>
        public static string AutoUpdateProcessError {
            get {
                return ResourceManager.GetString("AutoUpdateProcessError", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Clone layout ähnelt.
        /// </summary>
        public static string AvailableGroups {
            get {
                return ResourceManager.GetString("AvailableGroups", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Average ähnelt.
        /// </summary>
        public static string AVERAGE {
            get {
                return ResourceManager.GetString("AVERAGE", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Average Brilliance Index ähnelt.
        /// </summary>
        public static string Average_BrillianceIndex {
            get {
                return ResourceManager.GetString("Average BrillianceIndex", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Average Delta DIN6175-2 ähnelt.
        /// </summary>
        public static string Average_Delta_DIN6175_2 {
            get {
                return ResourceManager.GetString("Average Delta DIN6175_2", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Delta between two lightness-dependent limit curves until L* = 50 as per DIN 6175-2. This method is able to evaluate darker colors with greater tolerance as per the CIE 2000 formula you would be able to. ähnelt.
        /// </summary>
        public static string Average_Delta_DIN6175_2_Description {
            get {
                return ResourceManager.GetString("Average Delta DIN6175_2 Description", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Average Delta Spot Color Tone Value Increase ähnelt.
        /// </summary>
        public static string Average_Delta_SpotColorToneValueIncrease {
            get {
                return ResourceManager.GetString("Average Delta SpotColorToneValueIncrease", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Difference to the tone value increase of the standard. ähnelt.
        /// </summary>
        public static string Average_Delta_SpotColorToneValueIncrease_Description {
            get {
                return ResourceManager.GetString("Average Delta SpotColorToneValueIncrease Description", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ∆BrillianceIndex ähnelt.
        /// </summary>
        public static string Average_DeltaBrillianceIndex {
            get {
                return ResourceManager.GetString("Average DeltaBrillianceIndex", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Ø Density ähnelt.
        /// </summary>
        public static string AVERAGE_DENSITY {
            get {
                return ResourceManager.GetString("AVERAGE_DENSITY", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Average Gloss ähnelt.
        /// </summary>
        public static string Average_Gloss {
            get {
                return ResourceManager.GetString("Average Gloss", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Weighted average of all measured gloss values. ähnelt.
        /// </summary>
        public static string Average_Gloss_Description {
            get {
                return ResourceManager.GetString("Average Gloss Description", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Average Limits dE_Limit DIN6175-1 ähnelt.
        /// </summary>
        public static string Average_Limits_dE_Limit_DIN6175_1 {
            get {
                return ResourceManager.GetString("Average Limits dE_Limit_DIN6175_1", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Highest limit, according to UV. Conforms to the limit dE_limit_DIN6175_1 without lightness dependency. It is to become effective from 2020. The limit applies to concentrations of chromatic tinting paints with a degree of blackness ≤25%. ähnelt.
        /// </summary>
        public static string Average_Limits_dE_Limit_DIN6175_1_Description {
            get {
                return ResourceManager.GetString("Average Limits dE_Limit_DIN6175_1 Description", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Average TVI ähnelt.
        /// </summary>
        public static string Average_TVI {
            get {
                return ResourceManager.GetString("Average TVI", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die C* ähnelt.
        /// </summary>
        public static string AverageChromaIndexAbbreviation {
            get {
                return ResourceManager.GetString("AverageChromaIndexAbbreviation", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Indicates chroma ähnelt.
        /// </summary>
        public static string AverageChromaIndexTooltip {
            get {
                return ResourceManager.GetString("AverageChromaIndexTooltip", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die AverageCoord SCTV ähnelt.
        /// </summary>
        public static string AverageCoord_SpotColorToneValue {
            get {
                return ResourceManager.GetString("AverageCoord SpotColorToneValue", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die WID (CIE) ähnelt.
        /// </summary>
        public static string AverageCoord_WhitenessIndex_CIE {
            get {
                return ResourceManager.GetString("AverageCoord WhitenessIndex_CIE", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Spot color tone value ähnelt.
        /// </summary>
        public static string AverageCoordDescription_SpotColorToneValue {
            get {
                return ResourceManager.GetString("AverageCoordDescription SpotColorToneValue", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Whiteness Index CIE ähnelt.
        /// </summary>
        public static string AverageCoordDescription_WhitenessIndex_CIE {
            get {
                return ResourceManager.GetString("AverageCoordDescription WhitenessIndex_CIE", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ∆Donstant ähnelt.
        /// </summary>
        public static string AverageDelta_DeltaDensityISO_T {
            get {
                return ResourceManager.GetString("AverageDelta DeltaDensityISO_T", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ∆R ähnelt.
        /// </summary>
        public static string AverageDelta_IndexOfMetamerism1 {
            get {
                return ResourceManager.GetString("AverageDelta IndexOfMetamerism1", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ∆RT ähnelt.
        /// </summary>
        public static string AverageDelta_IndexOfMetamerism2 {
            get {
                return ResourceManager.GetString("AverageDelta IndexOfMetamerism2", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ∆IG ähnelt.
        /// </summary>
        public static string AverageDelta_IndexOfMetamerism3 {
            get {
                return ResourceManager.GetString("AverageDelta IndexOfMetamerism3", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ∆Ch ähnelt.
        /// </summary>
        public static string AverageDeltaCh {
            get {
                return ResourceManager.GetString("AverageDeltaCh", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ∆C* ähnelt.
        /// </summary>
        public static string AverageDeltaChromaIndexAbbreviation {
            get {
                return ResourceManager.GetString("AverageDeltaChromaIndexAbbreviation", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Indicates delta chroma ähnelt.
        /// </summary>
        public static string AverageDeltaChromaIndexTooltip {
            get {
                return ResourceManager.GetString("AverageDeltaChromaIndexTooltip", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ∆Density ähnelt.
        /// </summary>
        public static string AverageDeltaDensity {
            get {
                return ResourceManager.GetString("AverageDeltaDensity", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die R (CIE) ähnelt.
        /// </summary>
        public static string AverageDeltaDescription_IndexOfMetamerism1 {
            get {
                return ResourceManager.GetString("AverageDeltaDescription IndexOfMetamerism1", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die RT (CIE) ähnelt.
        /// </summary>
        public static string AverageDeltaDescription_IndexOfMetamerism2 {
            get {
                return ResourceManager.GetString("AverageDeltaDescription IndexOfMetamerism2", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die IG (CIE) ähnelt.
        /// </summary>
        public static string AverageDeltaDescription_IndexOfMetamerism3 {
            get {
                return ResourceManager.GetString("AverageDeltaDescription IndexOfMetamerism3", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Ø ∆E00 ähnelt.
        /// </summary>
        public static string AverageDeltaE00 {
            get {
                return ResourceManager.GetString("AverageDeltaE00", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Ø ∆E99 ähnelt.
        /// </summary>
        public static string AverageDeltaE99Label {
            get {
                return ResourceManager.GetString("AverageDeltaE99Label", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die AverageDeltaE99Label ähnelt.
        /// </summary>
        public static string AverageDeltaE99Description {
            get {
                return ResourceManager.GetString("AverageDeltaE99Description", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Ø ∆E Black ähnelt.
        /// </summary>
        public static string AverageDeltaEBlack {
            get {
                return ResourceManager.GetString("AverageDeltaEBlack", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Ø ∆E CMC ähnelt.
        /// </summary>
        public static string AverageDeltaECmc {
            get {
                return ResourceManager.GetString("AverageDeltaECmc", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Ø ∆E Cyan ähnelt.
        /// </summary>
        public static string AverageDeltaECyan {
            get {
                return ResourceManager.GetString("AverageDeltaECyan", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Ø ∆E Magenta ähnelt.
        /// </summary>
        public static string AverageDeltaEMagenta {
            get {
                return ResourceManager.GetString("AverageDeltaEMagenta", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Ø ∆E of all measurements ähnelt.
        /// </summary>
        public static string AverageDeltaEOfMeasurement {
            get {
                return ResourceManager.GetString("AverageDeltaEOfMeasurement", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Ø ∆E of sequence: ähnelt.
        /// </summary>
        public static string AverageDeltaEOfSequence {
            get {
                return ResourceManager.GetString("AverageDeltaEOfSequence", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Ø ∆E Yellow ähnelt.
        /// </summary>
        public static string AverageDeltaEYellow {
            get {
                return ResourceManager.GetString("AverageDeltaEYellow", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ∆H Black ähnelt.
        /// </summary>
        public static string AverageDeltaHBlack {
            get {
                return ResourceManager.GetString("AverageDeltaHBlack", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ∆H Cyan ähnelt.
        /// </summary>
        public static string AverageDeltaHCyan {
            get {
                return ResourceManager.GetString("AverageDeltaHCyan", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ∆H Magenta ähnelt.
        /// </summary>
        public static string AverageDeltaHMagenta {
            get {
                return ResourceManager.GetString("AverageDeltaHMagenta", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ∆H Yellow ähnelt.
        /// </summary>
        public static string AverageDeltaHYellow {
            get {
                return ResourceManager.GetString("AverageDeltaHYellow", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Î” SCTV ähnelt.
        /// </summary>
        public static string AverageDeltaSpotColorToneValue {
            get {
                return ResourceManager.GetString("AverageDeltaSpotColorToneValue", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ∆TVI ähnelt.
        /// </summary>
        public static string AverageDeltaTviLabel {
            get {
                return ResourceManager.GetString("AverageDeltaTviLabel", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Ø Density ähnelt.
        /// </summary>
        public static string AverageDensity {
            get {
                return ResourceManager.GetString("AverageDensity", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Average measurement ∆E: ähnelt.
        /// </summary>
        public static string AverageMeasurementDeltaE {
            get {
                return ResourceManager.GetString("AverageMeasurementDeltaE", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Average measurement was successfully assigned to the standard. ähnelt.
        /// </summary>
        public static string AverageMeasurementSuccessfullyAssignedToSubstrate {
            get {
                return ResourceManager.GetString("AverageMeasurementSuccessfullyAssignedToSubstrate", resourceCulture);
            }
        }
    }
}
