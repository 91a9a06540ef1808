namespace Selratia.Localization.Abstractions {
    using System;
    
    
    /// <summary>
    ///   Eine stark typisierte Ressourcenklasse zum Suchen von lokalisierten Zeichenfolgen usw.
    /// </summary>
    // Diese Klasse wurde von der StronglyTypedResourceBuilder automatisch generiert
    // -Klasse über ein Tool wie ResGen oder Visual Studio automatisch generiert.
    // Um Änderungen hinzuzufügen oder zu entfernen, bearbeiten Sie die .ResX-Datei und führen Sie dann ResGen
    // mit der /str-Option erneut aus, oder Sie erstellen Ihr VS-Projekt neu.
    public partial class LiteralsResx {
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Item with name {0} already exists in the folder ähnelt.
        /// </summary>
        public static string ItemWithName0AlreadyExistsInFolder {
            get {
                return ResourceManager.GetString("ItemWithName0AlreadyExistsInFolder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die JB5 contains PANTONE LIVE elements and has actually the format V1.0 instead of V1.1 ähnelt.
        /// </summary>
        public static string Jb5ContainsPantoneLiveElements {
            get {
                return ResourceManager.GetString("Jb5ContainsPantoneLiveElements", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die JB5 file data conversion started for file: {0} ähnelt.
        /// </summary>
        public static string Jb5FileDataConversionStarted {
            get {
                return ResourceManager.GetString("Jb5FileDataConversionStarted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die JB5 file data loaded ähnelt.
        /// </summary>
        public static string Jb5FileDataLoaded {
            get {
                return ResourceManager.GetString("Jb5FileDataLoaded", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die JB5 Importer ähnelt.
        /// </summary>
        public static string Jb5Importer {
            get {
                return ResourceManager.GetString("Jb5Importer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die JB5 no sample ähnelt.
        /// </summary>
        public static string Jb5NoSample {
            get {
                return ResourceManager.GetString("Jb5NoSample", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Jetness ähnelt.
        /// </summary>
        public static string Jetness {
            get {
                return ResourceManager.GetString("Jetness", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Job ähnelt.
        /// </summary>
        public static string Job {
            get {
                return ResourceManager.GetString("Job", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Access rights ähnelt.
        /// </summary>
        public static string JOB_ACCESSRIGHTS_R {
            get {
                return ResourceManager.GetString("JOB_ACCESSRIGHTS_R", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Admin status ähnelt.
        /// </summary>
        public static string JOB_ADMIN_STATUS {
            get {
                return ResourceManager.GetString("JOB_ADMIN_STATUS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die _CLONE ähnelt.
        /// </summary>
        public static string JOB_CLONE_EXTENSION {
            get {
                return ResourceManager.GetString("JOB_CLONE_EXTENSION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Create clone ähnelt.
        /// </summary>
        public static string JOB_CREATE_CLONE {
            get {
                return ResourceManager.GetString("JOB_CREATE_CLONE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Create from default ähnelt.
        /// </summary>
        public static string JOB_CREATE_FROM_DEFAULT {
            get {
                return ResourceManager.GetString("JOB_CREATE_FROM_DEFAULT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Create from template ähnelt.
        /// </summary>
        public static string JOB_CREATE_FROM_TEMPLATE {
            get {
                return ResourceManager.GetString("JOB_CREATE_FROM_TEMPLATE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Delete ähnelt.
        /// </summary>
        public static string JOB_DELETE {
            get {
                return ResourceManager.GetString("JOB_DELETE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Job details ähnelt.
        /// </summary>
        public static string JOB_DETAILS {
            get {
                return ResourceManager.GetString("JOB_DETAILS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Edit ähnelt.
        /// </summary>
        public static string JOB_EDIT {
            get {
                return ResourceManager.GetString("JOB_EDIT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Visibility &amp; High-Trici-Info ähnelt.
        /// </summary>
        public static string JOB_EDIT_VISIBILITY {
            get {
                return ResourceManager.GetString("JOB_EDIT_VISIBILITY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Job ID ähnelt.
        /// </summary>
        public static string JOB_ID {
            get {
                return ResourceManager.GetString("JOB_ID", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Modified ähnelt.
        /// </summary>
        public static string JOB_MODIFIED {
            get {
                return ResourceManager.GetString("JOB_MODIFIED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Job name ähnelt.
        /// </summary>
        public static string JOB_NAME {
            get {
                return ResourceManager.GetString("JOB_NAME", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Name already exists ähnelt.
        /// </summary>
        public static string JOB_NAME_EXISTS {
            get {
                return ResourceManager.GetString("JOB_NAME_EXISTS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Job name ähnelt.
        /// </summary>
        public static string JOB_NAME_QC {
            get {
                return ResourceManager.GetString("JOB_NAME_QC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Passed ähnelt.
        /// </summary>
        public static string JOB_PASSED {
            get {
                return ResourceManager.GetString("JOB_PASSED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Private properties ähnelt.
        /// </summary>
        public static string JOB_PRIVATEPROPERTIES_R {
            get {
                return ResourceManager.GetString("JOB_PRIVATEPROPERTIES_R", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Save private properties ähnelt.
        /// </summary>
        public static string JOB_PRIVATEPROPERTIES_W {
            get {
                return ResourceManager.GetString("JOB_PRIVATEPROPERTIES_W", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Job information ähnelt.
        /// </summary>
        public static string JOB_PUBLICPROPERTIES_R {
            get {
                return ResourceManager.GetString("JOB_PUBLICPROPERTIES_R", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Save public properties ähnelt.
        /// </summary>
        public static string JOB_PUBLICPROPERTIES_W {
            get {
                return ResourceManager.GetString("JOB_PUBLICPROPERTIES_W", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die QC ähnelt.
        /// </summary>
        public static string JOB_QC {
            get {
                return ResourceManager.GetString("JOB_QC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Report ähnelt.
        /// </summary>
        public static string JOB_REPORT {
            get {
                return ResourceManager.GetString("JOB_REPORT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Required substrate ähnelt.
        /// </summary>
        public static string JOB_REQUIRED_SUBSTRATE {
            get {
                return ResourceManager.GetString("JOB_REQUIRED_SUBSTRATE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Selection ähnelt.
        /// </summary>
        public static string JOB_SELECTION {
            get {
                return ResourceManager.GetString("JOB_SELECTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Status ähnelt.
        /// </summary>
        public static string JOB_STATUS {
            get {
                return ResourceManager.GetString("JOB_STATUS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Job template details ähnelt.
        /// </summary>
        public static string JOB_TEMPLATE_DETAILS {
            get {
                return ResourceManager.GetString("JOB_TEMPLATE_DETAILS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die User ähnelt.
        /// </summary>
        public static string JOB_USER {
            get {
                return ResourceManager.GetString("JOB_USER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die View ähnelt.
        /// </summary>
        public static string JOB_VIEW {
            get {
                return ResourceManager.GetString("JOB_VIEW", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Attributes ähnelt.
        /// </summary>
        public static string JobAttributes {
            get {
                return ResourceManager.GetString("JobAttributes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Job average scoring ähnelt.
        /// </summary>
        public static string JobAverageScoring {
            get {
                return ResourceManager.GetString("JobAverageScoring", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die The average scoring of all panels. Only sequences with a scoring of at least 3 are to be considered. ähnelt.
        /// </summary>
        public static string JobAverageScoringTooltip {
            get {
                return ResourceManager.GetString("JobAverageScoringTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Job evaluation: average scoring ähnelt.
        /// </summary>
        public static string JobEvalAverageScoring {
            get {
                return ResourceManager.GetString("JobEvalAverageScoring", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die The average scoring of all panels which are part of the evaluation. Only panels with at least one sequences with a scoring of at least 3 are to be considered. ähnelt.
        /// </summary>
        public static string JobEvalAverageScoringTooltip {
            get {
                return ResourceManager.GetString("JobEvalAverageScoringTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die from template ähnelt.
        /// </summary>
        public static string JobFromTemplate {
            get {
                return ResourceManager.GetString("JobFromTemplate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Historized standards ähnelt.
        /// </summary>
        public static string JobHasHistorizedStandards {
            get {
                return ResourceManager.GetString("JobHasHistorizedStandards", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Job ID ähnelt.
        /// </summary>
        public static string JobID {
            get {
                return ResourceManager.GetString("JobID", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die The ID appears under each sample to identify each job. The ID number is automatically incremented by 1 for each job created in the software. ähnelt.
        /// </summary>
        public static string JobIdDescription {
            get {
                return ResourceManager.GetString("JobIdDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Info ähnelt.
        /// </summary>
        public static string JobInfo {
            get {
                return ResourceManager.GetString("JobInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Memo ähnelt.
        /// </summary>
        public static string JobMemo {
            get {
                return ResourceManager.GetString("JobMemo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Name ähnelt.
        /// </summary>
        public static string JobName {
            get {
                return ResourceManager.GetString("JobName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Job ID - Sample Name ähnelt.
        /// </summary>
        public static string JobNameSchema {
            get {
                return ResourceManager.GetString("JobNameSchema", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Report ähnelt.
        /// </summary>
        public static string JobReport {
            get {
                return ResourceManager.GetString("JobReport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Jobs ähnelt.
        /// </summary>
        public static string JOBS {
            get {
                return ResourceManager.GetString("JOBS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Sample name ähnelt.
        /// </summary>
        public static string JobSampleName {
            get {
                return ResourceManager.GetString("JobSampleName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Search ähnelt.
        /// </summary>
        public static string JobSearch {
            get {
                return ResourceManager.GetString("JobSearch", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Job evaluation: Sequence average scoring ähnelt.
        /// </summary>
        public static string JobSeqEvalAverageScoring {
            get {
                return ResourceManager.GetString("JobSeqEvalAverageScoring", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die The average scoring of all sequences of all panels which are part of the evaluation. Only sequences of a scoring of at least 3 are to be considered. ähnelt.
        /// </summary>
        public static string JobSeqEvalAverageScoringTooltip {
            get {
                return ResourceManager.GetString("JobSeqEvalAverageScoringTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Job template ähnelt.
        /// </summary>
        public static string JobTemplateSelection {
            get {
                return ResourceManager.GetString("JobTemplateSelection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Job type missing.
        ///should not be displayed unless there is a bug どの顔ですか {0}.
        /// </summary>
        public static string JobTypeMissing {
            get {
                return ResourceManager.GetString("JobTypeMissing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Job visibility settings ähnelt.
        /// </summary>
        public static string JobVisibilitySettings {
            get {
                return ResourceManager.GetString("JobVisibilitySettings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Failed to save visibility settings ähnelt.
        /// </summary>
        public static string JobVisibilitySettingsErrorSaving {
            get {
                return ResourceManager.GetString("JobVisibilitySettingsErrorSaving", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Visibility settings was successfully saved ähnelt.
        /// </summary>
        public static string JobVisibilitySettingsSuccessfullySaved {
            get {
                return ResourceManager.GetString("JobVisibilitySettingsSuccessfullySaved", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die CH 1:1:95 Chroma, isotropic Description ähnelt.
        /// </summary>
        public static string kCH99Description {
            get {
                return ResourceManager.GetString("kCH99Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die 1:1:99 Chroma ähnelt.
        /// </summary>
        public static string kCH99Label {
            get {
                return ResourceManager.GetString("kCH99Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Short form of CMC CF98 - total color difference, isotropic with 1:1 ratio Description ähnelt.
        /// </summary>
        public static string kE99Description {
            get {
                return ResourceManager.GetString("kE99Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die 1:1:99 Delta E ähnelt.
        /// </summary>
        public static string kE99Label {
            get {
                return ResourceManager.GetString("kE99Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Key ähnelt.
        /// </summary>
        public static string KEY {
            get {
                return ResourceManager.GetString("KEY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die L ähnelt.
        /// </summary>
        public static string L {
            get {
                return ResourceManager.GetString("L", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Lightness difference 1:1:95 Description ähnelt.
        /// </summary>
        public static string L99Description {
            get {
                return ResourceManager.GetString("L99Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die 1:1:99 Lightness ähnelt.
        /// </summary>
        public static string L99Label {
            get {
                return ResourceManager.GetString("L99Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Lab ähnelt.
        /// </summary>
        public static string Lab {
            get {
                return ResourceManager.GetString("Lab", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Illuminant searched for ähnelt.
        /// </summary>
        public static string LAB_SEARCH_ILLUMINANT {
            get {
                return ResourceManager.GetString("LAB_SEARCH_ILLUMINANT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Label ähnelt.
        /// </summary>
        public static string Label {
            get {
                return ResourceManager.GetString("Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Label configuration ähnelt.
        /// </summary>
        public static string LABEL_CONFIGURATION {
            get {
                return ResourceManager.GetString("LABEL_CONFIGURATION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Label configuration and creation ähnelt.
        /// </summary>
        public static string LABEL_CONFIGURATION_ALLOWED {
            get {
                return ResourceManager.GetString("LABEL_CONFIGURATION_ALLOWED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Label cannot be empty ähnelt.
        /// </summary>
        public static string LabelCannotBeEmpty {
            get {
                return ResourceManager.GetString("LabelCannotBeEmpty", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Client ähnelt.
        /// </summary>
        public static string LabelConfiguration {
            get {
                return ResourceManager.GetString("LabelConfiguration", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die {0} is longer than {1} characters ähnelt.
        ///The character limitation (max {1} character) is configured in the file {2}.
        /// </summary>
        public static string LabelIsTooLong {
            get {
                return ResourceManager.GetString("LabelIsTooLong", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die The ingredient used in the recipe to be loaded to canister(s) does not have the necessary information stored in the file, recipe must be adjusted manually ähnelt.
        /// </summary>
        public static string LACKING_INGREDIENT_IN_FILE_MODIFY_RECIPE_MANUALLY {
            get {
                return ResourceManager.GetString("LACKING_INGREDIENT_IN_FILE_MODIFY_RECIPE_MANUALLY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Language ähnelt.
        /// </summary>
        public static string Language {
            get {
                return ResourceManager.GetString("Language", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die The language setting will be stored in your user profile and applied the next time you log on. This means, you can sign off and on again to already use .... ähnelt.
        /// </summary>
        public static string LANGUAGE_CHANGE_INFO {
            get {
                return ResourceManager.GetString("LANGUAGE_CHANGE_INFO", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die The language setting could not be saved in the user profile. ähnelt.
        /// </summary>
        public static string LANGUAGE_CHANGE_NOT_OK {
            get {
                return ResourceManager.GetString("LANGUAGE_CHANGE_NOT_OK", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Profile saving error ähnelt.
        /// </summary>
        public static string LANGUAGE_CHANGE_NOT_OK_TITLE {
            get {
                return ResourceManager.GetString("LANGUAGE_CHANGE_NOT_OK_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die The language setting was successfully saved in the user profile. ähnelt.
        /// </summary>
        public static string LANGUAGE_CHANGE_OK {
            get {
                return ResourceManager.GetString("LANGUAGE_CHANGE_OK", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Language code ähnelt.
        /// </summary>
        public static string LanguageCode {
            get {
                return ResourceManager.GetString("LanguageCode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Last sign on ähnelt.
        /// </summary>
        public static string LastLogin {
            get {
                return ResourceManager.GetString("LastLogin", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die You canceled the last operation before it could complete! ähnelt.
        /// </summary>
        public static string LastOperationWasInterrupted {
            get {
                return ResourceManager.GetString("LastOperationWasInterrupted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Last recipe ähnelt.
        /// </summary>
        public static string LastRecipe {
            get {
                return ResourceManager.GetString("LastRecipe", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Last sequence passed ähnelt.
        /// </summary>
        public static string LastSequencePassed {
            get {
                return ResourceManager.GetString("LastSequencePassed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Show only the last sequence in the result: Pass / Undefined / Fail · Filter apply only to sequences of evaluation panels and sequences of panels being only compare members ähnelt.
        /// </summary>
        public static string LastSequencePassedTooltip {
            get {
                return ResourceManager.GetString("LastSequencePassedTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Last synchronization ähnelt.
        /// </summary>
        public static string LastSynchronization {
            get {
                return ResourceManager.GetString("LastSynchronization", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die LAv ähnelt.
        /// </summary>
        public static string Lav {
            get {
                return ResourceManager.GetString("Lav", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Residue ähnelt.
        /// </summary>
        public static string LEFTOVER {
            get {
                return ResourceManager.GetString("LEFTOVER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Delete Left Over Ink from Recipe ähnelt.
        /// </summary>
        public static string LEFTOVER_DELETE_FROM_RECIPE {
            get {
                return ResourceManager.GetString("LEFTOVER_DELETE_FROM_RECIPE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Neither substrate nor base recipe provided, Left Over Ink recipes cannot have no substrate N/A ähnelt.
        /// </summary>
        public static string LEFTOVER_NO_BACKING {
            get {
                return ResourceManager.GetString("LEFTOVER_NO_BACKING", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Optical data missing in left over recipe ähnelt.
        /// </summary>
        public static string LEFTOVER_NO_OPTICAL_DATA {
            get {
                return ResourceManager.GetString("LEFTOVER_NO_OPTICAL_DATA", resourceCulture);
            }
        }
        
        public static string LEFTOVER_NO_RECIPE {
            get {
                return ResourceManager.GetString("LEFTOVER_NO_RECIPE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die litre ähnelt.
        /// </summary>
        public static string LENGTH_UNIT_litre {
            get {
                return ResourceManager.GetString("LENGTH_UNIT_litre", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die millilitre ähnelt.
        /// </summary>
        public static string LENGTH_UNIT_millilitre {
            get {
                return ResourceManager.GetString("LENGTH_UNIT_millilitre", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die less than ähnelt.
        /// </summary>
        public static string LessThan {
            get {
                return ResourceManager.GetString("LessThan", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Level in canister below warning level ähnelt.
        /// </summary>
        public static string LEVEL_IN_CANISTER_BELOW_WARNING_LEVEL {
            get {
                return ResourceManager.GetString("LEVEL_IN_CANISTER_BELOW_WARNING_LEVEL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Library ähnelt.
        /// </summary>
        public static string Library {
            get {
                return ResourceManager.GetString("Library", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Lifecycle status ähnelt.
        /// </summary>
        public static string LIFECYCLE_STATUS {
            get {
                return ResourceManager.GetString("LIFECYCLE_STATUS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Booth ähnelt.
        /// </summary>
        public static string LIGHT_BOOTH {
            get {
                return ResourceManager.GetString("LIGHT_BOOTH", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Day/Night ähnelt.
        /// </summary>
        public static string LIGHT_DARK {
            get {
                return ResourceManager.GetString("LIGHT_DARK", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Light booth ähnelt.
        /// </summary>
        public static string LIGHT_EDITOR {
            get {
                return ResourceManager.GetString("LIGHT_EDITOR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Light booth ähnelt.
        /// </summary>
        public static string Lightbox {
            get {
                return ResourceManager.GetString("Lightbox", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Lighter ähnelt.
        /// </summary>
        public static string LIGHTER {
            get {
                return ResourceManager.GetString("LIGHTER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Limit ähnelt.
        /// </summary>
        public static string LIMIT {
            get {
                return ResourceManager.GetString("LIMIT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Limit BrillianceIndex ähnelt.
        /// </summary>
        public static string Limit_BrillianceIndex {
            get {
                return ResourceManager.GetString("Limit BrillianceIndex", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Limit CMC ähnelt.
        /// </summary>
        public static string Limit_CMC {
            get {
                return ResourceManager.GetString("Limit CMC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Limit da ähnelt.
        /// </summary>
        public static string Limit_da {
            get {
                return ResourceManager.GetString("Limit da", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Limit db ähnelt.
        /// </summary>
        public static string Limit_db {
            get {
                return ResourceManager.GetString("Limit db", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Limit dC ähnelt.
        /// </summary>
        public static string Limit_dC {
            get {
                return ResourceManager.GetString("Limit dC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Limit dCMC ähnelt.
        /// </summary>
        public static string Limit_dCMC {
            get {
                return ResourceManager.GetString("Limit dCMC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Limit dCMC_c ähnelt.
        /// </summary>
        public static string Limit_dCMC_c {
            get {
                return ResourceManager.GetString("Limit dCMC_c", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Limit dCMC_c_i ähnelt.
        /// </summary>
        public static string Limit_dCMC_c_i {
            get {
                return ResourceManager.GetString("Limit dCMC_c_i", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Limit dCMC_i ähnelt.
        /// </summary>
        public static string Limit_dCMC_i {
            get {
                return ResourceManager.GetString("Limit dCMC_i", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Limit dCMC_l ähnelt.
        /// </summary>
        public static string Limit_dCMC_l {
            get {
                return ResourceManager.GetString("Limit dCMC_l", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Limit dCMC_l_i ähnelt.
        /// </summary>
        public static string Limit_dCMC_l_i {
            get {
                return ResourceManager.GetString("Limit dCMC_l_i", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Limit dDIN6175 2 ähnelt.
        /// </summary>
        public static string Limit_dDIN6175_2 {
            get {
                return ResourceManager.GetString("Limit dDIN6175_2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Limit dDIN6175 2 i ähnelt.
        /// </summary>
        public static string Limit_dDIN6175_2_i {
            get {
                return ResourceManager.GetString("Limit dDIN6175_2_i", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Limit dDIN6175 2 paintout ähnelt.
        /// </summary>
        public static string Limit_dDIN6175_2_paintout {
            get {
                return ResourceManager.GetString("Limit dDIN6175_2_paintout", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Limit dDIN6175 2 paintout i ähnelt.
        /// </summary>
        public static string Limit_dDIN6175_2_paintout_i {
            get {
                return ResourceManager.GetString("Limit dDIN6175_2_paintout_i", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Limit dE ähnelt.
        /// </summary>
        public static string Limit_dE {
            get {
                return ResourceManager.GetString("Limit dE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Limit dE_2000 ähnelt.
        /// </summary>
        public static string Limit_dE_2000 {
            get {
                return ResourceManager.GetString("Limit dE_2000", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Limit dE_2000_i ähnelt.
        /// </summary>
        public static string Limit_dE_2000_i {
            get {
                return ResourceManager.GetString("Limit dE_2000_i", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Limit dE_2000_kc ähnelt.
        /// </summary>
        public static string Limit_dE_2000_kc {
            get {
                return ResourceManager.GetString("Limit dE_2000_kc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Limit dE_2000_kc_i ähnelt.
        /// </summary>
        public static string Limit_dE_2000_kc_i {
            get {
                return ResourceManager.GetString("Limit dE_2000_kc_i", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Limit dE_2000_kh ähnelt.
        /// </summary>
        public static string Limit_dE_2000_kh {
            get {
                return ResourceManager.GetString("Limit dE_2000_kh", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Limit dE_2000_kh_i ähnelt.
        /// </summary>
        public static string Limit_dE_2000_kh_i {
            get {
                return ResourceManager.GetString("Limit dE_2000_kh_i", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Limit dE_2000_kl ähnelt.
        /// </summary>
        public static string Limit_dE_2000_kl {
            get {
                return ResourceManager.GetString("Limit dE_2000_kl", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Limit dE_2000_kl_i ähnelt.
        /// </summary>
        public static string Limit_dE_2000_kl_i {
            get {
                return ResourceManager.GetString("Limit dE_2000_kl_i", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Limit dE_94 ähnelt.
        /// </summary>
        public static string Limit_dE_94 {
            get {
                return ResourceManager.GetString("Limit dE_94", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Limit dE_94_i ähnelt.
        /// </summary>
        public static string Limit_dE_94_i {
            get {
                return ResourceManager.GetString("Limit dE_94_i", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Limit dE_94_kc ähnelt.
        /// </summary>
        public static string Limit_dE_94_kc {
            get {
                return ResourceManager.GetString("Limit dE_94_kc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Limit dE_94_kc_i ähnelt.
        /// </summary>
        public static string Limit_dE_94_kc_i {
            get {
                return ResourceManager.GetString("Limit dE_94_kc_i", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Limit dE_94_kh ähnelt.
        /// </summary>
        public static string Limit_dE_94_kh {
            get {
                return ResourceManager.GetString("Limit dE_94_kh", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Limit dE_94_kh_i ähnelt.
        /// </summary>
        public static string Limit_dE_94_kh_i {
            get {
                return ResourceManager.GetString("Limit dE_94_kh_i", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Limit dE_94_kl ähnelt.
        /// </summary>
        public static string Limit_dE_94_kl {
            get {
                return ResourceManager.GetString("Limit dE_94_kl", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Limit dE_94_kl_i ähnelt.
        /// </summary>
        public static string Limit_dE_94_kl_i {
            get {
                return ResourceManager.GetString("Limit dE_94_kl_i", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Limit CIE L*a*b* ähnelt.
        /// </summary>
        public static string Limit_dE_CIELab {
            get {
                return ResourceManager.GetString("Limit dE_CIELab", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Limit dE_CIELab_i ähnelt.
        /// </summary>
        public static string Limit_dE_CIELab_i {
            get {
                return ResourceManager.GetString("Limit dE_CIELab_i", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Limit dE_Hunter ähnelt.
        /// </summary>
        public static string Limit_dE_Hunter {
            get {
                return ResourceManager.GetString("Limit dE_Hunter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Limit dE_Hunter_i ähnelt.
        /// </summary>
        public static string Limit_dE_Hunter_i {
            get {
                return ResourceManager.GetString("Limit dE_Hunter_i", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Limit Delta Brilliance Index ähnelt.
        /// </summary>
        public static string Limit_DeltaBrillianceIndex {
            get {
                return ResourceManager.GetString("Limit DeltaBrillianceIndex", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Limit Delta Density Iso E ähnelt.
        /// </summary>
        public static string Limit_DeltaDensityIsoE {
            get {
                return ResourceManager.GetString("Limit DeltaDensityIsoE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Limit Delta Dot Gain ähnelt.
        /// </summary>
        public static string Limit_DeltaDotGain {
            get {
                return ResourceManager.GetString("Limit DeltaDotGain", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Limit Delta Gloss ähnelt.
        /// </summary>
        public static string Limit_DeltaGloss {
            get {
                return ResourceManager.GetString("Limit DeltaGloss", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Limit Delta Spot Color Tone Value ähnelt.
        /// </summary>
        public static string Limit_DeltaSpotColorToneValue {
            get {
                return ResourceManager.GetString("Limit DeltaSpotColorToneValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Limit Delta Tvi ähnelt.
        /// </summary>
        public static string Limit_DeltaTvi {
            get {
                return ResourceManager.GetString("Limit DeltaTvi", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Limit Density Iso E ähnelt.
        /// </summary>
        public static string Limit_DensityIsoE {
            get {
                return ResourceManager.GetString("Limit DensityIsoE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Limit dFMC2 ähnelt.
        /// </summary>
        public static string Limit_dFMC2 {
            get {
                return ResourceManager.GetString("Limit dFMC2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Limit dFMC2_i ähnelt.
        /// </summary>
        public static string Limit_dFMC2_i {
            get {
                return ResourceManager.GetString("Limit dFMC2_i", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Limit Delta H ähnelt.
        /// </summary>
        public static string Limit_dH {
            get {
                return ResourceManager.GetString("Limit dH", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Limit DIN6175 2 ähnelt.
        /// </summary>
        public static string Limit_DIN6175_2 {
            get {
                return ResourceManager.GetString("Limit DIN6175_2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Limit DIN6175 2 paintout ähnelt.
        /// </summary>
        public static string Limit_DIN6175_2_paintout {
            get {
                return ResourceManager.GetString("Limit DIN6175_2_paintout", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Limit Delta L ähnelt.
        /// </summary>
        public static string Limit_dL {
            get {
                return ResourceManager.GetString("Limit dL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Limit Dot Gain ähnelt.
        /// </summary>
        public static string Limit_dotGain {
            get {
                return ResourceManager.GetString("Limit dotGain", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Limit dX ähnelt.
        /// </summary>
        public static string Limit_dX {
            get {
                return ResourceManager.GetString("Limit dX", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Limit dY ähnelt.
        /// </summary>
        public static string Limit_dY {
            get {
                return ResourceManager.GetString("Limit dY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Limit dZ ähnelt.
        /// </summary>
        public static string Limit_dZ {
            get {
                return ResourceManager.GetString("Limit dZ", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Limit CIEDE2000 ähnelt.
        /// </summary>
        public static string Limit_E00 {
            get {
                return ResourceManager.GetString("Limit E00", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Limit CMC ähnelt.
        /// </summary>
        public static string Limit_E94 {
            get {
                return ResourceManager.GetString("Limit E94", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Limit FMC2 ähnelt.
        /// </summary>
        public static string Limit_FMC2 {
            get {
                return ResourceManager.GetString("Limit FMC2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Limit la ähnelt.
        /// </summary>
        public static string Limit_la {
            get {
                return ResourceManager.GetString("Limit la", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Limit la_i ähnelt.
        /// </summary>
        public static string Limit_la_i {
            get {
                return ResourceManager.GetString("Limit la_i", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Limit lb ähnelt.
        /// </summary>
        public static string Limit_lb {
            get {
                return ResourceManager.GetString("Limit lb", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Limit lb_i ähnelt.
        /// </summary>
        public static string Limit_lb_i {
            get {
                return ResourceManager.GetString("Limit lb_i", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Limit lBrillianceIndex ähnelt.
        /// </summary>
        public static string Limit_lBrillianceIndex {
            get {
                return ResourceManager.GetString("Limit lBrillianceIndex", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Limit lBrillianceIndex_i ähnelt.
        /// </summary>
        public static string Limit_lBrillianceIndex_i {
            get {
                return ResourceManager.GetString("Limit lBrillianceIndex_i", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Limit lC ähnelt.
        /// </summary>
        public static string Limit_lC {
            get {
                return ResourceManager.GetString("Limit lC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Limit lC_i ähnelt.
        /// </summary>
        public static string Limit_lC_i {
            get {
                return ResourceManager.GetString("Limit lC_i", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Limit lDeltaBrillianceIndex ähnelt.
        /// </summary>
        public static string Limit_lDeltaBrillianceIndex {
            get {
                return ResourceManager.GetString("Limit lDeltaBrillianceIndex", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Limit lDeltaBrillianceIndex_i ähnelt.
        /// </summary>
        public static string Limit_lDeltaBrillianceIndex_i {
            get {
                return ResourceManager.GetString("Limit lDeltaBrillianceIndex_i", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Limit lDeltaDensityIsoE ähnelt.
        /// </summary>
        public static string Limit_lDeltaDensityIsoE {
            get {
                return ResourceManager.GetString("Limit lDeltaDensityIsoE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Limit lDeltaDensityIsoE_i ähnelt.
        /// </summary>
        public static string Limit_lDeltaDensityIsoE_i {
            get {
                return ResourceManager.GetString("Limit lDeltaDensityIsoE_i", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Limit lh ähnelt.
        /// </summary>
        public static string Limit_lh {
            get {
                return ResourceManager.GetString("Limit lh", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Limit lh_i ähnelt.
        /// </summary>
        public static string Limit_lh_i {
            get {
                return ResourceManager.GetString("Limit lh_i", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Limit lL ähnelt.
        /// </summary>
        public static string Limit_lL {
            get {
                return ResourceManager.GetString("Limit lL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Limit lL_i ähnelt.
        /// </summary>
        public static string Limit_lL_i {
            get {
                return ResourceManager.GetString("Limit lL_i", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Limit lX ähnelt.
        /// </summary>
        public static string Limit_lX {
            get {
                return ResourceManager.GetString("Limit lX", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Limit lX_i ähnelt.
        /// </summary>
        public static string Limit_lX_i {
            get {
                return ResourceManager.GetString("Limit lX_i", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Limit lY ähnelt.
        /// </summary>
        public static string Limit_lY {
            get {
                return ResourceManager.GetString("Limit lY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Limit lY_i ähnelt.
        /// </summary>
        public static string Limit_lY_i {
            get {
                return ResourceManager.GetString("Limit lY_i", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Limit lZ ähnelt.
        /// </summary>
        public static string Limit_lZ {
            get {
                return ResourceManager.GetString("Limit lZ", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Limit lZ_i ähnelt.
        /// </summary>
        public static string Limit_lZ_i {
            get {
                return ResourceManager.GetString("Limit lZ_i", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Limit MidToneSpread ähnelt.
        /// </summary>
        public static string Limit_MidToneSpread {
            get {
                return ResourceManager.GetString("Limit MidToneSpread", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Limit preview ähnelt.
        /// </summary>
        public static string LIMIT_PREVIEW {
            get {
                return ResourceManager.GetString("LIMIT_PREVIEW", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Limit SpotColorToneValueIncrease ähnelt.
        /// </summary>
        public static string Limit_SpotColorToneValueIncrease {
            get {
                return ResourceManager.GetString("Limit SpotColorToneValueIncrease", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Limit Temperature ähnelt.
        /// </summary>
        public static string Limit_Temperature {
            get {
                return ResourceManager.GetString("Limit Temperature", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Limit ToneSpread ähnelt.
        /// </summary>
        public static string Limit_ToneSpread {
            get {
                return ResourceManager.GetString("Limit ToneSpread", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Limit ua ähnelt.
        /// </summary>
        public static string Limit_ua {
            get {
                return ResourceManager.GetString("Limit ua", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Limit ua_i ähnelt.
        /// </summary>
        public static string Limit_ua_i {
            get {
                return ResourceManager.GetString("Limit ua_i", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Limit ub ähnelt.
        /// </summary>
        public static string Limit_ub {
            get {
                return ResourceManager.GetString("Limit ub", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Limit ub_i ähnelt.
        /// </summary>
        public static string Limit_ub_i {
            get {
                return ResourceManager.GetString("Limit ub_i", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Limit uBrillianceIndex ähnelt.
        /// </summary>
        public static string Limit_uBrillianceIndex {
            get {
                return ResourceManager.GetString("Limit uBrillianceIndex", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Limit uBrillianceIndex_i ähnelt.
        /// </summary>
        public static string Limit_uBrillianceIndex_i {
            get {
                return ResourceManager.GetString("Limit uBrillianceIndex_i", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Limit uC ähnelt.
        /// </summary>
        public static string Limit_uC {
            get {
                return ResourceManager.GetString("Limit uC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Limit uC_i ähnelt.
        /// </summary>
        public static string Limit_uC_i {
            get {
                return ResourceManager.GetString("Limit uC_i", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Limit uDeltaBrillianceIndex ähnelt.
        /// </summary>
        public static string Limit_uDeltaBrillianceIndex {
            get {
                return ResourceManager.GetString("Limit uDeltaBrillianceIndex", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Limit uDeltaBrillianceIndex_i ähnelt.
        /// </summary>
        public static string Limit_uDeltaBrillianceIndex_i {
            get {
                return ResourceManager.GetString("Limit uDeltaBrillianceIndex_i", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Limit uDeltaDensityIsoE ähnelt.
        /// </summary>
        public static string Limit_uDeltaDensityIsoE {
            get {
                return ResourceManager.GetString("Limit uDeltaDensityIsoE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Limit uDeltaDensityIsoE_i ähnelt.
        /// </summary>
        public static string Limit_uDeltaDensityIsoE_i {
            get {
                return ResourceManager.GetString("Limit uDeltaDensityIsoE_i", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Limit uh ähnelt.
        /// </summary>
        public static string Limit_uh {
            get {
                return ResourceManager.GetString("Limit uh", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Limit uh_i ähnelt.
        /// </summary>
        public static string Limit_uh_i {
            get {
                return ResourceManager.GetString("Limit uh_i", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Limit uL ähnelt.
        /// </summary>
        public static string Limit_uL {
            get {
                return ResourceManager.GetString("Limit uL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Limit uL_i ähnelt.
        /// </summary>
        public static string Limit_uL_i {
            get {
                return ResourceManager.GetString("Limit uL_i", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Limit uX ähnelt.
        /// </summary>
        public static string Limit_uX {
            get {
                return ResourceManager.GetString("Limit uX", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Limit uX_i ähnelt.
        /// </summary>
        public static string Limit_uX_i {
            get {
                return ResourceManager.GetString("Limit uX_i", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Limit uY ähnelt.
        /// </summary>
        public static string Limit_uY {
            get {
                return ResourceManager.GetString("Limit uY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Limit uY_i ähnelt.
        /// </summary>
        public static string Limit_uY_i {
            get {
                return ResourceManager.GetString("Limit uY_i", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Limit uZ ähnelt.
        /// </summary>
        public static string Limit_uZ {
            get {
                return ResourceManager.GetString("Limit uZ", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Limit uZ_i ähnelt.
        /// </summary>
        public static string Limit_uZ_i {
            get {
                return ResourceManager.GetString("Limit uZ_i", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Printing DDIN6175-2_2023 standard ähnelt.
        /// </summary>
        public static string LimitDescription_dDIN6175_2 {
            get {
                return ResourceManager.GetString("LimitDescription dDIN6175_2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Printing dDIN6175-2p_2023 standard. ähnelt.
        /// </summary>
        public static string LimitDescription_dDIN6175_2_paintout {
            get {
                return ResourceManager.GetString("LimitDescription dDIN6175_2_paintout", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die CIE L*a*b 1976 standard ähnelt.
        /// </summary>
        public static string LimitDescription_dE_CIELab {
            get {
                return ResourceManager.GetString("LimitDescription dE_CIELab", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die CIE L*a*b 1976 standard - isotropic case Dos ähnelt.
        /// </summary>
        public static string LimitDescription_dE_CIELab_i {
            get {
                return ResourceManager.GetString("LimitDescription dE_CIELab_i", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Previous sequence passed info for this job was reset. ähnelt.
        /// </summary>
        public static string LimitPassedIndexReset {
            get {
                return ResourceManager.GetString("LimitPassedIndexReset", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Limits ähnelt.
        /// </summary>
        public static string Limits {
            get {
                return ResourceManager.GetString("Limits", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Limits BrillianceIndex ähnelt.
        /// </summary>
        public static string Limits_BrillianceIndex {
            get {
                return ResourceManager.GetString("Limits BrillianceIndex", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Limits CIELab ähnelt.
        /// </summary>
        public static string Limits_CIELab {
            get {
                return ResourceManager.GetString("Limits CIELab", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Limits CMC ähnelt.
        /// </summary>
        public static string Limits_CMC {
            get {
                return ResourceManager.GetString("Limits CMC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Limits CMC 2:1 ähnelt.
        /// </summary>
        public static string Limits_CMC_2_1_ {
            get {
                return ResourceManager.GetString("Limits CMC(2:1)", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die dE_Limit_DIN6175_1 ähnelt.
        /// </summary>
        public static string Limits_dE_Limit_DIN6175_1 {
            get {
                return ResourceManager.GetString("Limits dE_Limit_DIN6175_1", resourceCulture);
            }
        }
    }
}
