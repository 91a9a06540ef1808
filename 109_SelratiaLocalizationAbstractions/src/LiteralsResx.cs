/*
 * Exposes localized text as static string properties, each of which looks up one fixed key through
 * ResourceManager.GetString with resourceCulture as the culture argument. The getters hold no
 * state of their own, and every read performs a new lookup. The result therefore follows whatever
 * resourceCulture refers to when the property is read. No setup call appears here. Each getter
 * needs only ResourceManager and resourceCulture to resolve within this partial class. The
 * property name is the handle C# code uses, and the string literal is the key that is actually
 * looked up.
 */
namespace Selratia.Localization.Abstractions {
    using System;
    
    
    public partial class LiteralsResx {
        
        /// <summary>
        /// Reads the entry stored under "CREATED_CXV". The literal, not the property name, is the
        /// lookup key. Renaming the property changes what callers write, but it leaves the
        /// retrieved text alone as long as the literal stays the same.
        /// </summary>
        public static string CREATED_CXV {
            get {
                // The culture comes from the shared resourceCulture, not from a parameter. A
                // single caller therefore cannot ask this property for another language. Switching
                // language means changing resourceCulture, and that affects every getter in the
                // class at once.
                return ResourceManager.GetString("CREATED_CXV", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key and the property name are identical here, which is the pattern for most members.
        /// The literal is passed to the lookup exactly as written, underscores and upper case
        /// included.
        /// </summary>
        public static string CREATED_DEFAULT_CUSTOM_PROPERTIES {
            get {
                return ResourceManager.GetString("CREATED_DEFAULT_CUSTOM_PROPERTIES", resourceCulture);
            }
        }
        
        /// <summary>
        /// Mixed-case keys such as this one sit beside all-caps keys such as CREATION. To the
        /// lookup both are just strings, and nothing in this code gives the casing any meaning.
        /// </summary>
        public static string CreateFolder {
            get {
                return ResourceManager.GetString("CreateFolder", resourceCulture);
            }
        }
        
        public static string CreateNewConnection {
            get {
                // Whatever GetString yields, null included, is returned unchanged. This getter has
                // no fallback text and no null check, so callers that concatenate or measure the
                // result must allow for a null.
                return ResourceManager.GetString("CreateNewConnection", resourceCulture);
            }
        }
        
        public static string CreatingTask {
            get {
                return ResourceManager.GetString("CreatingTask", resourceCulture);
            }
        }
        
        public static string CREATION {
            get {
                return ResourceManager.GetString("CREATION", resourceCulture);
            }
        }
        
        /// <summary>
        /// CREATION_DATE and CREATION are separate keys. The shorter one is not used as a prefix or
        /// a fallback, so each property resolves on its own.
        /// </summary>
        public static string CREATION_DATE {
            get {
                return ResourceManager.GetString("CREATION_DATE", resourceCulture);
            }
        }
        
        public static string CSNotFound {
            get {
                return ResourceManager.GetString("CSNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        /// The returned text is passed straight through with no parsing or splitting here. Any
        /// structure a caller expects from this value depends entirely on the stored entry.
        /// </summary>
        public static string CSV_FILEMASK {
            get {
                return ResourceManager.GetString("CSV_FILEMASK", resourceCulture);
            }
        }
        
        public static string CURRENT_LEVEL {
            get {
                return ResourceManager.GetString("CURRENT_LEVEL", resourceCulture);
            }
        }
        
        /// <summary>
        /// This property and CurrentPasswordCannotBeEmpty below only supply wording. Neither takes
        /// input or checks a password. The decision about when to show either message lies with the
        /// code that reads them.
        /// </summary>
        public static string CurrentPasswordCannotBeEmpty {
            get {
                return ResourceManager.GetString("CurrentPasswordCannotBeEmpty", resourceCulture);
            }
        }
        
        public static string CurrentPasswordIsNotCorrect {
            get {
                return ResourceManager.GetString("CurrentPasswordIsNotCorrect", resourceCulture);
            }
        }
        
        /// <summary>
        /// Starts a run of keys that share the CUST_PRO_ prefix only by naming. Each of these
        /// properties performs its own lookup, and nothing in this code groups, lists or iterates
        /// over them.
        /// </summary>
        public static string CUST_PRO_BRAND {
            get {
                return ResourceManager.GetString("CUST_PRO_BRAND", resourceCulture);
            }
        }
        
        public static string CUST_PRO_CANDATA {
            get {
                return ResourceManager.GetString("CUST_PRO_CANDATA", resourceCulture);
            }
        }
        
        public static string CUST_PRO_CATALOG {
            get {
                return ResourceManager.GetString("CUST_PRO_CATALOG", resourceCulture);
            }
        }
        
        public static string CUST_PRO_DESIGN {
            get {
                return ResourceManager.GetString("CUST_PRO_DESIGN", resourceCulture);
            }
        }
        
        public static string CUST_PRO_FOLDER {
            get {
                return ResourceManager.GetString("CUST_PRO_FOLDER", resourceCulture);
            }
        }
        
        /// <summary>
        /// Adding another CUST_PRO_ entry requires a new property of this same shape. No loop or
        /// table here would pick up a new key by itself.
        /// </summary>
        public static string CUST_PRO_JOB {
            get {
                return ResourceManager.GetString("CUST_PRO_JOB", resourceCulture);
            }
        }
        
        public static string CUST_PRO_PARTNER {
            get {
                return ResourceManager.GetString("CUST_PRO_PARTNER", resourceCulture);
            }
        }
        
        public static string CUST_PRO_PRODUCTIONDATA {
            get {
                return ResourceManager.GetString("CUST_PRO_PRODUCTIONDATA", resourceCulture);
            }
        }
        
        public static string CUST_PRO_RESULT {
            get {
                return ResourceManager.GetString("CUST_PRO_RESULT", resourceCulture);
            }
        }
        
        public static string CUST_PRO_RESULTSEQUENCE {
            get {
                return ResourceManager.GetString("CUST_PRO_RESULTSEQUENCE", resourceCulture);
            }
        }
        
        public static string CUST_PRO_SAMPLE {
            get {
                return ResourceManager.GetString("CUST_PRO_SAMPLE", resourceCulture);
            }
        }
        
        public static string CUST_PRO_STANDARD {
            get {
                return ResourceManager.GetString("CUST_PRO_STANDARD", resourceCulture);
            }
        }
        
        public static string CUST_PRO_SUBSTRATE {
            get {
                return ResourceManager.GetString("CUST_PRO_SUBSTRATE", resourceCulture);
            }
        }
        
        public static string CUST_PRO_USER {
            get {
                return ResourceManager.GetString("CUST_PRO_USER", resourceCulture);
            }
        }
        
        /// <summary>
        /// CUSTOMER_NAME follows the CUST_PRO_ run but is not part of it. Its key has a different
        /// stem and resolves independently.
        /// </summary>
        public static string CUSTOMER_NAME {
            get {
                return ResourceManager.GetString("CUSTOMER_NAME", resourceCulture);
            }
        }
        
        public static string CustomProperties {
            get {
                return ResourceManager.GetString("CustomProperties", resourceCulture);
            }
        }
        
        /// <summary>
        /// CustomPropertyColorQuality and CustomPropertyJobMeasurement share the stem
        /// CustomProperty with CustomProperties above. They are still three unrelated lookups, and
        /// removing one entry leaves the other two working.
        /// </summary>
        public static string CustomPropertyColorQuality {
            get {
                return ResourceManager.GetString("CustomPropertyColorQuality", resourceCulture);
            }
        }
        
        public static string CustomPropertyJobMeasurement {
            get {
                return ResourceManager.GetString("CustomPropertyJobMeasurement", resourceCulture);
            }
        }
        
        /// <summary>
        /// Cut, CUT_OFF_FILTER and Cutting are three distinct keys. The whole literal is the key,
        /// so none of them falls back to another when its own entry is missing.
        /// </summary>
        public static string Cut {
            get {
                return ResourceManager.GetString("Cut", resourceCulture);
            }
        }
        
        public static string CUT_OFF_FILTER {
            get {
                return ResourceManager.GetString("CUT_OFF_FILTER", resourceCulture);
            }
        }
        
        public static string CutColorChart {
            get {
                return ResourceManager.GetString("CutColorChart", resourceCulture);
            }
        }
        
        public static string CutColorQuality {
            get {
                return ResourceManager.GetString("CutColorQuality", resourceCulture);
            }
        }
        
        public static string CutColorQualityTemplate {
            get {
                return ResourceManager.GetString("CutColorQualityTemplate", resourceCulture);
            }
        }
        
        public static string CutProductTemplate {
            get {
                return ResourceManager.GetString("CutProductTemplate", resourceCulture);
            }
        }
        
        public static string Cutting {
            get {
                return ResourceManager.GetString("Cutting", resourceCulture);
            }
        }
        
        public static string CuttingFolder {
            get {
                return ResourceManager.GetString("CuttingFolder", resourceCulture);
            }
        }
        
        /// <summary>
        /// CuttingNElements returns its stored text as it is. Nothing in this getter fills values
        /// into the string.
        /// </summary>
        public static string CuttingNElements {
            get {
                return ResourceManager.GetString("CuttingNElements", resourceCulture);
            }
        }
        
        /// <summary>
        /// Cxf, CxfExportAllowed, CxFImport and CXF_IMPORT_ALLOWED differ in letter case and
        /// underscores. They are separate keys, so editing the text of one entry leaves the others
        /// untouched.
        /// </summary>
        public static string Cxf {
            get {
                return ResourceManager.GetString("Cxf", resourceCulture);
            }
        }
        
        public static string CXF_IMPORT_ALLOWED {
            get {
                return ResourceManager.GetString("CXF_IMPORT_ALLOWED", resourceCulture);
            }
        }
        
        /// <summary>
        /// The digits and the lower-case p in CxF2p1Import are valid in a C# identifier. Key and
        /// property name therefore match character for character, with nothing substituted.
        /// </summary>
        public static string CxF2p1Import {
            get {
                return ResourceManager.GetString("CxF2p1Import", resourceCulture);
            }
        }
        
        public static string CXF3_IMPORT_ALLOWED {
            get {
                return ResourceManager.GetString("CXF3_IMPORT_ALLOWED", resourceCulture);
            }
        }
        
        public static string Cxf3ExportAllowed {
            get {
                return ResourceManager.GetString("Cxf3ExportAllowed", resourceCulture);
            }
        }
        
        /// <summary>
        /// CxF3ExportSettings and Cxf3Settings differ in more than their suffix: the F is upper
        /// case in one and lower case in the other. Code that picks a key by building its name must
        /// reproduce the exact casing of each.
        /// </summary>
        public static string CxF3ExportSettings {
            get {
                return ResourceManager.GetString("CxF3ExportSettings", resourceCulture);
            }
        }
        
        public static string CxF3Import {
            get {
                return ResourceManager.GetString("CxF3Import", resourceCulture);
            }
        }
        
        public static string Cxf3Settings {
            get {
                return ResourceManager.GetString("Cxf3Settings", resourceCulture);
            }
        }
        
        public static string CxfExportAllowed {
            get {
                return ResourceManager.GetString("CxfExportAllowed", resourceCulture);
            }
        }
        
        public static string CxFImport {
            get {
                return ResourceManager.GetString("CxFImport", resourceCulture);
            }
        }
        
        /// <summary>
        /// CxFImporter and CxFImport above are two keys that differ only by a trailing "er".
        /// Choosing the wrong property returns the other entry's text, not an error.
        /// </summary>
        public static string CxFImporter {
            get {
                return ResourceManager.GetString("CxFImporter", resourceCulture);
            }
        }
        
        public static string Cyan {
            get {
                return ResourceManager.GetString("Cyan", resourceCulture);
            }
        }
        
        /// <summary>
        /// Here the property name cannot equal the key. The key "d/8" contains a slash, which a C#
        /// identifier cannot hold, so the name uses an underscore while the literal keeps the
        /// slash. As a result, searching the code for the property name does not find the key text,
        /// and the reverse is also true.
        /// </summary>
        public static string d_8 {
            get {
                // Changing this literal to "d_8" to match the property name would look up a
                // different key from the one this getter reads now.
                return ResourceManager.GetString("d/8", resourceCulture);
            }
        }
        
        /// <summary>
        /// DAMPING_NOT_SUCCESSFUL only returns a message. No damping step or outcome is computed or
        /// checked in this getter.
        /// </summary>
        public static string DAMPING_NOT_SUCCESSFUL {
            get {
                return ResourceManager.GetString("DAMPING_NOT_SUCCESSFUL", resourceCulture);
            }
        }
        
        public static string DARKER {
            get {
                return ResourceManager.GetString("DARKER", resourceCulture);
            }
        }
        
        public static string DATA_SAVED {
            get {
                return ResourceManager.GetString("DATA_SAVED", resourceCulture);
            }
        }
        
        /// <summary>
        /// DataAnalyticsReport, DataAnalyticsReportConfigurationMissing and
        /// DataAnalyticsReportInvalid extend one name with suffixes. Each is a complete key of its
        /// own, and no strings are joined to build a key here.
        /// </summary>
        public static string DataAnalyticsReport {
            get {
                return ResourceManager.GetString("DataAnalyticsReport", resourceCulture);
            }
        }
        
        public static string DataAnalyticsReportConfigurationMissing {
            get {
                return ResourceManager.GetString("DataAnalyticsReportConfigurationMissing", resourceCulture);
            }
        }
        
        public static string DataAnalyticsReportInvalid {
            get {
                return ResourceManager.GetString("DataAnalyticsReportInvalid", resourceCulture);
            }
        }
        
        /// <summary>
        /// The DATABASE keys that follow are plain lookups like the rest and none of them reads
        /// database state. For example, DATABASE_CONNECTION_SUCCESSFUL returns its text no matter
        /// how an actual connection went.
        /// </summary>
        public static string DATABASE {
            get {
                return ResourceManager.GetString("DATABASE", resourceCulture);
            }
        }
        
        public static string DATABASE_ADMINISTRATION {
            get {
                return ResourceManager.GetString("DATABASE_ADMINISTRATION", resourceCulture);
            }
        }
        
        public static string DATABASE_ALREADY_EXIST {
            get {
                return ResourceManager.GetString("DATABASE_ALREADY_EXIST", resourceCulture);
            }
        }
        
        public static string DATABASE_CONNECTION_SUCCESSFUL {
            get {
                return ResourceManager.GetString("DATABASE_CONNECTION_SUCCESSFUL", resourceCulture);
            }
        }
        
        public static string DATABASE_CREATION_FAILED {
            get {
                return ResourceManager.GetString("DATABASE_CREATION_FAILED", resourceCulture);
            }
        }
        
        /// <summary>
        /// DATABASE_CREATION_IS_WORKING, DATABASE_CREATION_FAILED and DATABASE_CREATION_SUCCESSFUL
        /// are three independent texts. Which one is shown at a given stage is decided by the code
        /// that reads them, not by anything here.
        /// </summary>
        public static string DATABASE_CREATION_IS_WORKING {
            get {
                return ResourceManager.GetString("DATABASE_CREATION_IS_WORKING", resourceCulture);
            }
        }
        
        public static string DATABASE_CREATION_SUCCESSFUL {
            get {
                return ResourceManager.GetString("DATABASE_CREATION_SUCCESSFUL", resourceCulture);
            }
        }
        
        public static string DATABASE_IS_NEWER {
            get {
                return ResourceManager.GetString("DATABASE_IS_NEWER", resourceCulture);
            }
        }
        
        public static string DATABASE_OPTIMIZATION_FAILED {
            get {
                return ResourceManager.GetString("DATABASE_OPTIMIZATION_FAILED", resourceCulture);
            }
        }
        
        public static string DATABASE_REPLICATION_FAILED {
            get {
                return ResourceManager.GetString("DATABASE_REPLICATION_FAILED", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key is used exactly as it is spelled here, and the same holds for the next property.
        /// The code-side literal and the resource entry name must stay identical, so a spelling
        /// change on one side alone makes the lookup use a key the other side does not have.
        /// </summary>
        public static string DATABASE_TABLE_AVAILABE {
            get {
                return ResourceManager.GetString("DATABASE_TABLE_AVAILABE", resourceCulture);
            }
        }
        
        public static string DATABASE_TABLE_NOTAVAILABE {
            get {
                return ResourceManager.GetString("DATABASE_TABLE_NOTAVAILABE", resourceCulture);
            }
        }
        
        /// <summary>
        /// DatabaseDefaults and DatabaseOptimized use mixed case, while the DATABASE_ run above
        /// uses capitals. The two styles live side by side without affecting each other.
        /// </summary>
        public static string DatabaseDefaults {
            get {
                return ResourceManager.GetString("DatabaseDefaults", resourceCulture);
            }
        }
        
        public static string DatabaseOptimized {
            get {
                return ResourceManager.GetString("DatabaseOptimized", resourceCulture);
            }
        }
        
        /// <summary>
        /// The SELVERA_ keys sit between Database and DataIntegrity keys in this listing. Member
        /// order in the class has no effect on lookup, so properties can be reordered without
        /// changing any result.
        /// </summary>
        public static string SELVERA_IMPORT_FILE_NAME {
            get {
                return ResourceManager.GetString("SELVERA_IMPORT_FILE_NAME", resourceCulture);
            }
        }
        
        public static string SELVERA_IMPORT_FILEMASK {
            get {
                return ResourceManager.GetString("SELVERA_IMPORT_FILEMASK", resourceCulture);
            }
        }
        
        /// <summary>
        /// This is a single key with no separators inside SELVERASQLANYWHERE. Inserting underscores
        /// into the property name without changing the literal keeps the key the same but breaks
        /// callers that use the old name.
        /// </summary>
        public static string SELVERASQLANYWHERE_IMPORT_ALLOWED {
            get {
                return ResourceManager.GetString("SELVERASQLANYWHERE_IMPORT_ALLOWED", resourceCulture);
            }
        }
        
        /// <summary>
        /// DataIntegrityCheckDone and DataIntegrityCheckError form a pair of messages. Both are
        /// fetched the same way, and nothing in this code links one to the other.
        /// </summary>
        public static string DataIntegrityCheckDone {
            get {
                return ResourceManager.GetString("DataIntegrityCheckDone", resourceCulture);
            }
        }
        
        public static string DataIntegrityCheckError {
            get {
                return ResourceManager.GetString("DataIntegrityCheckError", resourceCulture);
            }
        }
        
        public static string DataType {
            get {
                return ResourceManager.GetString("DataType", resourceCulture);
            }
        }
        
        public static string DATE {
            get {
                return ResourceManager.GetString("DATE", resourceCulture);
            }
        }
        
        /// <summary>
        /// DATE_PICKER_AFTER and DATE_PICKER_BEFORE are separate texts. This getter compares no
        /// dates.
        /// </summary>
        public static string DATE_PICKER_AFTER {
            get {
                return ResourceManager.GetString("DATE_PICKER_AFTER", resourceCulture);
            }
        }
        
        public static string DATE_PICKER_BEFORE {
            get {
                return ResourceManager.GetString("DATE_PICKER_BEFORE", resourceCulture);
            }
        }
        
        /// <summary>
        /// Inside this class, an expression such as DateTime.Now binds to this string property
        /// rather than to System.DateTime, because C# finds the member name first. Code added to
        /// the class must write System.DateTime in such expressions. Type positions, such as a
        /// DateTime declaration, still resolve to the type.
        /// </summary>
        public static string DateTime {
            get {
                return ResourceManager.GetString("DateTime", resourceCulture);
            }
        }
        
        public static string DAYS {
            get {
                return ResourceManager.GetString("DAYS", resourceCulture);
            }
        }
        
        /// <summary>
        /// DB_NEWER_THAN_COLIBRI and DATABASE_IS_NEWER above are distinct keys. Each returns only
        /// its own entry, even though the two names are close.
        /// </summary>
        public static string DB_NEWER_THAN_COLIBRI {
            get {
                return ResourceManager.GetString("DB_NEWER_THAN_COLIBRI", resourceCulture);
            }
        }
        
        /// <summary>
        /// The DB_UPGRADE_ getters only return message text. Whether an upgrade needs an
        /// administrator role, or whether a warning appears, is decided by the code that reads
        /// them.
        /// </summary>
        public static string DB_UPGRADE_FOR_DONOTUPDATE {
            get {
                return ResourceManager.GetString("DB_UPGRADE_FOR_DONOTUPDATE", resourceCulture);
            }
        }
        
        public static string DB_UPGRADE_FOR_DALTELIX {
            get {
                return ResourceManager.GetString("DB_UPGRADE_FOR_DALTELIX", resourceCulture);
            }
        }
        
        public static string DB_UPGRADE_NEED_ADMINROLE {
            get {
                return ResourceManager.GetString("DB_UPGRADE_NEED_ADMINROLE", resourceCulture);
            }
        }
        
        public static string DB_UPGRADE_WARNING_MESSAGE {
            get {
                return ResourceManager.GetString("DB_UPGRADE_WARNING_MESSAGE", resourceCulture);
            }
        }
        
        /// <summary>
        /// This property fetches the stored text unchanged, and the getter inserts no values into
        /// it.
        /// </summary>
        public static string DbConnectionFailed0DoYouWantToSaveItAnyway {
            get {
                return ResourceManager.GetString("DbConnectionFailed0DoYouWantToSaveItAnyway", resourceCulture);
            }
        }
        
        /// <summary>
        /// Keys ending in Allowed or _ALLOWED are typed string like every other property here. They
        /// carry text, not a permission value, and reading them grants or checks nothing.
        /// </summary>
        public static string DbSearchAllowed {
            get {
                return ResourceManager.GetString("DbSearchAllowed", resourceCulture);
            }
        }
        
        public static string DC_IMPORT_ALLOWED {
            get {
                return ResourceManager.GetString("DC_IMPORT_ALLOWED", resourceCulture);
            }
        }
        
        public static string DCImport {
            get {
                return ResourceManager.GetString("DCImport", resourceCulture);
            }
        }
        
        /// <summary>
        /// MelvatiaPaintExport sits between the DC keys and the dCMC keys. As noted for the
        /// SELVERA_ keys, its position in the listing has no bearing on lookup.
        /// </summary>
        public static string MelvatiaPaintExport {
            get {
                return ResourceManager.GetString("MelvatiaPaintExport", resourceCulture);
            }
        }
        
        /// <summary>
        /// The dCMC_ and dE_ properties start with a lower-case letter, which C# allows. Their
        /// names equal their keys exactly, so unlike d_8 no character was substituted.
        /// </summary>
        public static string dCMC_c {
            get {
                return ResourceManager.GetString("dCMC_c", resourceCulture);
            }
        }
        
        /// <summary>
        /// Each key in this run has a twin with an _i suffix, such as dCMC_c and dCMC_c_i. The
        /// twins are separate entries, so editing or translating one does not update the other.
        /// </summary>
        public static string dCMC_c_i {
            get {
                return ResourceManager.GetString("dCMC_c_i", resourceCulture);
            }
        }
        
        public static string dCMC_l {
            get {
                return ResourceManager.GetString("dCMC_l", resourceCulture);
            }
        }
        
        public static string dCMC_l_i {
            get {
                return ResourceManager.GetString("dCMC_l_i", resourceCulture);
            }
        }
        
        /// <summary>
        /// The dE_2000_ and dE_94_ runs repeat the same kc, kh and kl pattern with _i twins. That
        /// makes twelve independent getters, each with its own literal. When one is copied to make
        /// a new member, both the property name and the key literal need changing, or the two will
        /// disagree.
        /// </summary>
        public static string dE_2000_kc {
            get {
                return ResourceManager.GetString("dE_2000_kc", resourceCulture);
            }
        }
        
        public static string dE_2000_kc_i {
            get {
                return ResourceManager.GetString("dE_2000_kc_i", resourceCulture);
            }
        }
        
        public static string dE_2000_kh {
            get {
                return ResourceManager.GetString("dE_2000_kh", resourceCulture);
            }
        }
        
        public static string dE_2000_kh_i {
            get {
                return ResourceManager.GetString("dE_2000_kh_i", resourceCulture);
            }
        }
        
        public static string dE_2000_kl {
            get {
                return ResourceManager.GetString("dE_2000_kl", resourceCulture);
            }
        }
        
        public static string dE_2000_kl_i {
            get {
                return ResourceManager.GetString("dE_2000_kl_i", resourceCulture);
            }
        }
        
        public static string dE_94_kc {
            get {
                return ResourceManager.GetString("dE_94_kc", resourceCulture);
            }
        }
        
        public static string dE_94_kc_i {
            get {
                return ResourceManager.GetString("dE_94_kc_i", resourceCulture);
            }
        }
        
        public static string dE_94_kh {
            get {
                return ResourceManager.GetString("dE_94_kh", resourceCulture);
            }
        }
        
        public static string dE_94_kh_i {
            get {
                return ResourceManager.GetString("dE_94_kh_i", resourceCulture);
            }
        }
        
        public static string dE_94_kl {
            get {
                return ResourceManager.GetString("dE_94_kl", resourceCulture);
            }
        }
        
        public static string dE_94_kl_i {
            get {
                return ResourceManager.GetString("dE_94_kl_i", resourceCulture);
            }
        }
        
        /// <summary>
        /// DealerMargin, DealerMargins and DealerMarginsMenueName differ only by suffix. Each is
        /// looked up whole, so a missing plural entry does not fall back to the singular one.
        /// </summary>
        public static string DealerMargin {
            get {
                return ResourceManager.GetString("DealerMargin", resourceCulture);
            }
        }
        
        /// <summary>
        /// DealerMarginIsUndefined supplies only wording and inspects no margin value.
        /// </summary>
        public static string DealerMarginIsUndefined {
            get {
                return ResourceManager.GetString("DealerMarginIsUndefined", resourceCulture);
            }
        }
        
        public static string DealerMargins {
            get {
                return ResourceManager.GetString("DealerMargins", resourceCulture);
            }
        }
        
        public static string DealerMarginsMenueName {
            get {
                return ResourceManager.GetString("DealerMarginsMenueName", resourceCulture);
            }
        }
        
        public static string DECORATIVE_TRADE_SALES {
            get {
                return ResourceManager.GetString("DECORATIVE_TRADE_SALES", resourceCulture);
            }
        }
        
        /// <summary>
        /// DEFAULT is a legal identifier because C# keywords are lower case. In lower case, the
        /// word default could not name a property without the @ prefix.
        /// </summary>
        public static string DEFAULT {
            get {
                return ResourceManager.GetString("DEFAULT", resourceCulture);
            }
        }
        
        public static string DEFAULT_APPLICATION_NAME {
            get {
                return ResourceManager.GetString("DEFAULT_APPLICATION_NAME", resourceCulture);
            }
        }
        
        public static string DEFAULT_COLORMATCH_SETTINGS {
            get {
                return ResourceManager.GetString("DEFAULT_COLORMATCH_SETTINGS", resourceCulture);
            }
        }
        
        public static string DEFAULT_THICKNESS {
            get {
                return ResourceManager.GetString("DEFAULT_THICKNESS", resourceCulture);
            }
        }
        
        /// <summary>
        /// DEFAULT_COLORMATCH_SETTINGS above and DefaultColorMatchSettings here are two keys in two
        /// naming styles. Each caller gets whichever entry its chosen key holds, and the two texts
        /// are not tied together.
        /// </summary>
        public static string DefaultColorMatchSettings {
            get {
                return ResourceManager.GetString("DefaultColorMatchSettings", resourceCulture);
            }
        }
        
        public static string DefaultLabel {
            get {
                return ResourceManager.GetString("DefaultLabel", resourceCulture);
            }
        }
        
        /// <summary>
        /// DefaultLabelCannotBeEmpty and DefaultLabelIsTooLong carry no limits themselves. Both the
        /// empty check and any maximum length belong to whatever code decides to show these texts.
        /// </summary>
        public static string DefaultLabelCannotBeEmpty {
            get {
                return ResourceManager.GetString("DefaultLabelCannotBeEmpty", resourceCulture);
            }
        }
        
        public static string DefaultLabelIsTooLong {
            get {
                return ResourceManager.GetString("DefaultLabelIsTooLong", resourceCulture);
            }
        }
        
        public static string DefaultPage {
            get {
                return ResourceManager.GetString("DefaultPage", resourceCulture);
            }
        }
        
        public static string DefaultQcSettings {
            get {
                return ResourceManager.GetString("DefaultQcSettings", resourceCulture);
            }
        }
        
        public static string Defaults {
            get {
                return ResourceManager.GetString("Defaults", resourceCulture);
            }
        }
        
        public static string DefaultStandardSettings {
            get {
                return ResourceManager.GetString("DefaultStandardSettings", resourceCulture);
            }
        }
        
        public static string DefaultValue {
            get {
                return ResourceManager.GetString("DefaultValue", resourceCulture);
            }
        }
        
        /// <summary>
        /// This property compares no numbers, and neither does DefaultValueIsSmallerThanMinValue.
        /// The minimum, maximum and default values involved come from the code that displays them.
        /// </summary>
        public static string DefaultValueIsGreaterThanMaxValue {
            get {
                return ResourceManager.GetString("DefaultValueIsGreaterThanMaxValue", resourceCulture);
            }
        }
        
        public static string DefaultValueIsSmallerThanMinValue {
            get {
                return ResourceManager.GetString("DefaultValueIsSmallerThanMinValue", resourceCulture);
            }
        }
        
        public static string DefaultValueIsTooLong {
            get {
                return ResourceManager.GetString("DefaultValueIsTooLong", resourceCulture);
            }
        }
        
        public static string DEFINE_BD_LEVELS {
            get {
                return ResourceManager.GetString("DEFINE_BD_LEVELS", resourceCulture);
            }
        }
        
        public static string DefinedWavelength {
            get {
                return ResourceManager.GetString("DefinedWavelength", resourceCulture);
            }
        }
        
        /// <summary>
        /// Starts the largest run of keys in this part. Three naming styles appear: DELETE_ keys,
        /// keys with a 0 such as Delete0, and mixed-case keys such as DeleteBrand. All of them
        /// resolve the same way, with one literal per getter.
        /// </summary>
        public static string DELETE {
            get {
                return ResourceManager.GetString("DELETE", resourceCulture);
            }
        }
        
        public static string DELETE_ADDITIVE {
            get {
                return ResourceManager.GetString("DELETE_ADDITIVE", resourceCulture);
            }
        }
        
        /// <summary>
        /// This getter, like DELETE_BUILT_IN_GROUPS_NOT_ALLOWED and
        /// DELETE_BUILT_IN_ROLES_NOT_ALLOWED, only returns text. It blocks no deletion.
        /// </summary>
        public static string DELETE_ADMINISTRATOR_NOT_ALLOWED {
            get {
                return ResourceManager.GetString("DELETE_ADMINISTRATOR_NOT_ALLOWED", resourceCulture);
            }
        }
        
        public static string DELETE_BINDER {
            get {
                return ResourceManager.GetString("DELETE_BINDER", resourceCulture);
            }
        }
        
        /// <summary>
        /// DELETE_BRAND here and DeleteBrand further down are different keys. Changing the wording
        /// of one entry leaves the other as it was.
        /// </summary>
        public static string DELETE_BRAND {
            get {
                return ResourceManager.GetString("DELETE_BRAND", resourceCulture);
            }
        }
        
        public static string DELETE_BRAND_FOLDER {
            get {
                return ResourceManager.GetString("DELETE_BRAND_FOLDER", resourceCulture);
            }
        }
        
        public static string DELETE_BUILT_IN_GROUPS_NOT_ALLOWED {
            get {
                return ResourceManager.GetString("DELETE_BUILT_IN_GROUPS_NOT_ALLOWED", resourceCulture);
            }
        }
        
        public static string DELETE_BUILT_IN_ROLES_NOT_ALLOWED {
            get {
                return ResourceManager.GetString("DELETE_BUILT_IN_ROLES_NOT_ALLOWED", resourceCulture);
            }
        }
        
        public static string DELETE_CALIBRATION_SAMPLES_AS_WELL {
            get {
                return ResourceManager.GetString("DELETE_CALIBRATION_SAMPLES_AS_WELL", resourceCulture);
            }
        }
        
        public static string DELETE_CALIBRATION_SUBSTRATE {
            get {
                return ResourceManager.GetString("DELETE_CALIBRATION_SUBSTRATE", resourceCulture);
            }
        }
        
        public static string DELETE_CALIBRATION_SUBSTRATE_FOLDER {
            get {
                return ResourceManager.GetString("DELETE_CALIBRATION_SUBSTRATE_FOLDER", resourceCulture);
            }
        }
        
        public static string DELETE_CAN_FOLDER {
            get {
                return ResourceManager.GetString("DELETE_CAN_FOLDER", resourceCulture);
            }
        }
        
        public static string DELETE_CATALOG_FOLDER {
            get {
                return ResourceManager.GetString("DELETE_CATALOG_FOLDER", resourceCulture);
            }
        }
        
        public static string DELETE_CATALOG_SHADE {
            get {
                return ResourceManager.GetString("DELETE_CATALOG_SHADE", resourceCulture);
            }
        }
        
        public static string DELETE_COLORANT {
            get {
                return ResourceManager.GetString("DELETE_COLORANT", resourceCulture);
            }
        }
        
        public static string DELETE_COLORANT_SET {
            get {
                return ResourceManager.GetString("DELETE_COLORANT_SET", resourceCulture);
            }
        }
        
        public static string DELETE_COLORANT_SET_FOLDER {
            get {
                return ResourceManager.GetString("DELETE_COLORANT_SET_FOLDER", resourceCulture);
            }
        }
        
        public static string DELETE_COLORANTSET_QUESTION {
            get {
                return ResourceManager.GetString("DELETE_COLORANTSET_QUESTION", resourceCulture);
            }
        }
        
        public static string DELETE_DATABASE_FAILED {
            get {
                return ResourceManager.GetString("DELETE_DATABASE_FAILED", resourceCulture);
            }
        }
        
        public static string DELETE_DATABASE_SUCCESSFUL {
            get {
                return ResourceManager.GetString("DELETE_DATABASE_SUCCESSFUL", resourceCulture);
            }
        }
        
        public static string DELETE_EFFECT {
            get {
                return ResourceManager.GetString("DELETE_EFFECT", resourceCulture);
            }
        }
        
        public static string DELETE_FOLDER {
            get {
                return ResourceManager.GetString("DELETE_FOLDER", resourceCulture);
            }
        }
        
        /// <summary>
        /// DELETE_FOLDER_AND_CONTENT shares its stem with DELETE_FOLDER and DELETE_FOLDER_QUESTION.
        /// Choosing the right one of the three is the caller's job, since each getter returns only
        /// its own entry.
        /// </summary>
        public static string DELETE_FOLDER_AND_CONTENT {
            get {
                return ResourceManager.GetString("DELETE_FOLDER_AND_CONTENT", resourceCulture);
            }
        }
        
        public static string DELETE_FOLDER_QUESTION {
            get {
                return ResourceManager.GetString("DELETE_FOLDER_QUESTION", resourceCulture);
            }
        }
        
        public static string DELETE_INGREDIENT {
            get {
                return ResourceManager.GetString("DELETE_INGREDIENT", resourceCulture);
            }
        }
        
        /// <summary>
        /// DELETE_IS_WORKING is returned as it is. This getter neither tracks nor reports the
        /// progress of any deletion.
        /// </summary>
        public static string DELETE_IS_WORKING {
            get {
                return ResourceManager.GetString("DELETE_IS_WORKING", resourceCulture);
            }
        }
        
        public static string DELETE_JOB {
            get {
                return ResourceManager.GetString("DELETE_JOB", resourceCulture);
            }
        }
        
        public static string DELETE_LEFTOVER {
            get {
                return ResourceManager.GetString("DELETE_LEFTOVER", resourceCulture);
            }
        }
        
        public static string DELETE_PREDICTED_SAMPLE {
            get {
                return ResourceManager.GetString("DELETE_PREDICTED_SAMPLE", resourceCulture);
            }
        }
        
        public static string DELETE_PRODUCTION_DATA_FOLDER {
            get {
                return ResourceManager.GetString("DELETE_PRODUCTION_DATA_FOLDER", resourceCulture);
            }
        }
        
        public static string DELETE_QC_FOLDER_JOB {
            get {
                return ResourceManager.GetString("DELETE_QC_FOLDER_JOB", resourceCulture);
            }
        }
        
        public static string DELETE_QC_FOLDER_METHOD {
            get {
                return ResourceManager.GetString("DELETE_QC_FOLDER_METHOD", resourceCulture);
            }
        }
        
        public static string DELETE_QC_JOB {
            get {
                return ResourceManager.GetString("DELETE_QC_JOB", resourceCulture);
            }
        }
        
        public static string DELETE_QC_METHOD {
            get {
                return ResourceManager.GetString("DELETE_QC_METHOD", resourceCulture);
            }
        }
        
        public static string DELETE_RECIPE {
            get {
                return ResourceManager.GetString("DELETE_RECIPE", resourceCulture);
            }
        }
        
        public static string DELETE_RECIPE_FOLDER {
            get {
                return ResourceManager.GetString("DELETE_RECIPE_FOLDER", resourceCulture);
            }
        }
        
        public static string DELETE_REPORT_TEMPLATE {
            get {
                return ResourceManager.GetString("DELETE_REPORT_TEMPLATE", resourceCulture);
            }
        }
        
        public static string DELETE_REPORT_TEMPLATE_FOLDER {
            get {
                return ResourceManager.GetString("DELETE_REPORT_TEMPLATE_FOLDER", resourceCulture);
            }
        }
        
        public static string DELETE_STANDARD {
            get {
                return ResourceManager.GetString("DELETE_STANDARD", resourceCulture);
            }
        }
        
        public static string DELETE_STANDARD_FOLDER {
            get {
                return ResourceManager.GetString("DELETE_STANDARD_FOLDER", resourceCulture);
            }
        }
        
        public static string DELETE_STANDARD_TEMPLATE {
            get {
                return ResourceManager.GetString("DELETE_STANDARD_TEMPLATE", resourceCulture);
            }
        }
        
        public static string DELETE_STANDARD_TEMPLATE_FOLDER {
            get {
                return ResourceManager.GetString("DELETE_STANDARD_TEMPLATE_FOLDER", resourceCulture);
            }
        }
        
        public static string DELETE_SUBSTRATE {
            get {
                return ResourceManager.GetString("DELETE_SUBSTRATE", resourceCulture);
            }
        }
        
        public static string DELETE_SUBSTRATE_FOLDER {
            get {
                return ResourceManager.GetString("DELETE_SUBSTRATE_FOLDER", resourceCulture);
            }
        }
        
        /// <summary>
        /// DELETE_SUCCESSFUL, DeleteEntitiesSuccessful and DeleteFolderSuccessful are three
        /// separate success texts. Nothing here chooses among them.
        /// </summary>
        public static string DELETE_SUCCESSFUL {
            get {
                return ResourceManager.GetString("DELETE_SUCCESSFUL", resourceCulture);
            }
        }
        
        public static string DELETE_TEMPLATE {
            get {
                return ResourceManager.GetString("DELETE_TEMPLATE", resourceCulture);
            }
        }
        
        public static string DELETE_TEMPLATE_FOLDER {
            get {
                return ResourceManager.GetString("DELETE_TEMPLATE_FOLDER", resourceCulture);
            }
        }
        
        public static string DELETE_TINT_JOB_QUESTION {
            get {
                return ResourceManager.GetString("DELETE_TINT_JOB_QUESTION", resourceCulture);
            }
        }
        
        public static string DELETE_USER_CONFIRMATION {
            get {
                return ResourceManager.GetString("DELETE_USER_CONFIRMATION", resourceCulture);
            }
        }
        
        public static string DELETE_WHITE_BLACK {
            get {
                return ResourceManager.GetString("DELETE_WHITE_BLACK", resourceCulture);
            }
        }
        
        /// <summary>
        /// The 0 in Delete0 and in the related keys below is part of the key string itself. The
        /// getter substitutes nothing into the returned text.
        /// </summary>
        public static string Delete0 {
            get {
                return ResourceManager.GetString("Delete0", resourceCulture);
            }
        }
        
        public static string Delete0Folder {
            get {
                return ResourceManager.GetString("Delete0Folder", resourceCulture);
            }
        }
        
        public static string Delete0Template {
            get {
                return ResourceManager.GetString("Delete0Template", resourceCulture);
            }
        }
        
        public static string Delete0TemplateFolder {
            get {
                return ResourceManager.GetString("Delete0TemplateFolder", resourceCulture);
            }
        }
        
        public static string DeleteBrand {
            get {
                return ResourceManager.GetString("DeleteBrand", resourceCulture);
            }
        }
        
        public static string DeleteColorChart {
            get {
                return ResourceManager.GetString("DeleteColorChart", resourceCulture);
            }
        }
        
        public static string DeleteColorChartFolder {
            get {
                return ResourceManager.GetString("DeleteColorChartFolder", resourceCulture);
            }
        }
        
        public static string DeleteColorQuality {
            get {
                return ResourceManager.GetString("DeleteColorQuality", resourceCulture);
            }
        }
        
        public static string DeleteColorQualityFolder {
            get {
                return ResourceManager.GetString("DeleteColorQualityFolder", resourceCulture);
            }
        }
        
        public static string DeleteColorQualityTemplate {
            get {
                return ResourceManager.GetString("DeleteColorQualityTemplate", resourceCulture);
            }
        }
        
        public static string DeleteColorQualityTemplateFolder {
            get {
                return ResourceManager.GetString("DeleteColorQualityTemplateFolder", resourceCulture);
            }
        }
        
        /// <summary>
        /// Deleted, DELETE and Deleting below differ in form as well as casing. Each is its own key
        /// with its own entry.
        /// </summary>
        public static string Deleted {
            get {
                return ResourceManager.GetString("Deleted", resourceCulture);
            }
        }
        
        /// <summary>
        /// Long key names like this one work the same as short ones, because the literal is simply
        /// passed to the lookup. No counts are computed or inserted by this getter.
        /// </summary>
        public static string DELETED_N_SAMPLES_AND_N_PROPERTIES_AND_N_SHAREDBLOBS {
            get {
                return ResourceManager.GetString("DELETED_N_SAMPLES_AND_N_PROPERTIES_AND_N_SHAREDBLOBS", resourceCulture);
            }
        }
        
        public static string DeleteDefaultColorQualityReportTemplate {
            get {
                return ResourceManager.GetString("DeleteDefaultColorQualityReportTemplate", resourceCulture);
            }
        }
        
        public static string DeleteDefaultColorQualityTemplate {
            get {
                return ResourceManager.GetString("DeleteDefaultColorQualityTemplate", resourceCulture);
            }
        }
        
        public static string DeleteEntitiesFailed {
            get {
                return ResourceManager.GetString("DeleteEntitiesFailed", resourceCulture);
            }
        }
        
        public static string DeleteEntitiesSuccessful {
            get {
                return ResourceManager.GetString("DeleteEntitiesSuccessful", resourceCulture);
            }
        }
        
        public static string DeleteFolderSuccessful {
            get {
                return ResourceManager.GetString("DeleteFolderSuccessful", resourceCulture);
            }
        }
        
        /// <summary>
        /// DeleteOfFolderFailed and DELETE_DATABASE_FAILED both report a failure but use different
        /// keys and naming styles. Code that matches on the returned text must use the entry it
        /// actually reads.
        /// </summary>
        public static string DeleteOfFolderFailed {
            get {
                return ResourceManager.GetString("DeleteOfFolderFailed", resourceCulture);
            }
        }
        
        public static string DeleteOpticalDataQuestion {
            get {
                return ResourceManager.GetString("DeleteOpticalDataQuestion", resourceCulture);
            }
        }
        
        public static string DeleteProductTemplate {
            get {
                return ResourceManager.GetString("DeleteProductTemplate", resourceCulture);
            }
        }
        
        public static string DeleteProductTemplateFolder {
            get {
                return ResourceManager.GetString("DeleteProductTemplateFolder", resourceCulture);
            }
        }
        
        public static string Deleting {
            get {
                return ResourceManager.GetString("Deleting", resourceCulture);
            }
        }
        
        public static string DELETING_CAN {
            get {
                return ResourceManager.GetString("DELETING_CAN", resourceCulture);
            }
        }
        
        /// <summary>
        /// DELETING_COLORANTSET is the last member and follows the same one-line lookup. A new
        /// string is added as a property of this shape together with a matching resource entry, and
        /// both must use the identical key.
        /// </summary>
        public static string DELETING_COLORANTSET {
            get {
                return ResourceManager.GetString("DELETING_COLORANTSET", resourceCulture);
            }
        }
    }
}
