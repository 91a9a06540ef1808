/*
 * Defines the keywords allowed in save-path and job name schemas, each with a category, a flag for
 * job-name use and a localized description. Every instance registers itself under its keyword text
 * in one shared static dictionary as it is constructed, so the fixed keywords below are all
 * present once the type initializes. Custom property keywords are made on demand through
 * GetCustomProperty, which goes through the same registration. Descriptions are kept as delegates
 * and resolved through the resource classes on each read.
 */
using System;
using System.Collections.Generic;
using Selratia.Domain.Localization;
using Selratia.Localization.Abstractions;

namespace Selratia.Domain.Constants
{
    public class SchemaKeywords
    {
        /// <summary>
        /// Declared before the static instances so it exists when their constructors run; static
        /// fields initialize in text order.
        /// </summary>
        private static readonly Dictionary<string, SchemaKeywords> schemaKeywordsDict = new Dictionary<string, SchemaKeywords>();

        private readonly string schemaKeyword;
        private readonly Func<string> schemaDescriptionDelegate;
        private readonly SchemaKeywordCategoryEnum schemaKeywordCategory;

        /// <summary>
        /// Public field that duplicates AllowForJobName; only StandardFolder and TemplateFolder set
        /// it to false.
        /// </summary>
        public readonly bool allowForJobName;

        /// <summary>
        /// Returns the shared dictionary itself, so anything added or removed through it changes
        /// every later lookup.
        /// </summary>
        public static Dictionary<string, SchemaKeywords> SchemaKeywordsDict
        {
            get
            {
                return schemaKeywordsDict;
            }
        }

        public string SchemaKeyword
        {
            get
            {
                return schemaKeyword;
            }
        }

        public string SchemaDescription
        {
            get
            {
                // Calls the delegate on every read, so the text comes from the resources at that
                // moment instead of being fixed at type initialization.
                return schemaDescriptionDelegate.Invoke();
            }
        }

        public SchemaKeywordCategoryEnum SchemaKeywordCategory
        {
            get
            {
                return schemaKeywordCategory;
            }
        }

        public bool AllowForJobName
        {
            get
            {
                return allowForJobName;
            }
        }

        /// <summary>
        /// Values are set explicitly; each keyword below picks one, and GetCustomProperty always
        /// uses CustomProperty.
        /// </summary>
        public enum SchemaKeywordCategoryEnum
        {
            Standard = 0,
            Folder = 1,
            Numeric = 2,
            Date = 3,
            Custom = 4,
            UserInfo = 5,
            BrandInfo = 6,
            JobInfo = 7,
            CustomProperty = 8
        }

        private SchemaKeywords(string keyword, Func<string> descriptionDelegate, SchemaKeywordCategoryEnum schemaKeywordCategory, bool allowForJobName)
        {
            schemaKeyword = keyword;
            schemaDescriptionDelegate = descriptionDelegate;
            this.schemaKeywordCategory = schemaKeywordCategory;
            this.allowForJobName = allowForJobName;

            //Ignore adding custom properties as all of them are the same
            if (this.schemaKeywordCategory == SchemaKeywordCategoryEnum.CustomProperty && SchemaKeywordsDict.ContainsKey(keyword))
            {
                // A repeated custom property key leaves the first registered instance in the
                // dictionary; the new instance still goes back to the caller but is not stored.
                return;
            }
            // Any other repeated keyword makes Add throw an ArgumentException, which during static
            // initialization surfaces as a TypeInitializationException.
            SchemaKeywordsDict.Add(keyword, this);
        }

        #region Dummy Static Property Instances for binding

        /// <summary>
        /// string.Format fills the description resource with CustomizedLiterals.Standard at read
        /// time; StandardFolder below does the same with the folder description.
        /// </summary>
        public static readonly SchemaKeywords Standard = new SchemaKeywords("Standard", () => string.Format(LiteralsResx.Schema0Description, CustomizedLiterals.Standard), SchemaKeywordCategoryEnum.Standard, true);

        public static readonly SchemaKeywords StandardFolder = new SchemaKeywords("StandardFolder", () => string.Format(LiteralsResx.Schema0FolderDescription, CustomizedLiterals.Standard), SchemaKeywordCategoryEnum.Folder, false);

        public static readonly SchemaKeywords Template = new SchemaKeywords("Template", () => LiteralsResx.SchemaTemplateDescription, SchemaKeywordCategoryEnum.Standard, true);

        public static readonly SchemaKeywords TemplateFolder = new SchemaKeywords("TemplateFolder", () => LiteralsResx.SchemaTemplateFolderDescription, SchemaKeywordCategoryEnum.Folder, false);

        public static readonly SchemaKeywords ColorantSet = new SchemaKeywords("ColorantSet", () => LiteralsResx.SchemaColorantSetDescription, SchemaKeywordCategoryEnum.Standard, true);

        public static readonly SchemaKeywords Binder = new SchemaKeywords("Binder", () => LiteralsResx.SchemaBinderDescription, SchemaKeywordCategoryEnum.Standard, true);

        public static readonly SchemaKeywords LValue = new SchemaKeywords("L-Value", () => LiteralsResx.SchemaLValueDescription, SchemaKeywordCategoryEnum.Numeric, true);

        public static readonly SchemaKeywords AValue = new SchemaKeywords("A-Value", () => LiteralsResx.SchemaAValueDescription, SchemaKeywordCategoryEnum.Numeric, true);

        public static readonly SchemaKeywords BValue = new SchemaKeywords("B-Value", () => LiteralsResx.SchemaBValueDescription, SchemaKeywordCategoryEnum.Numeric, true);

        public static readonly SchemaKeywords CValue = new SchemaKeywords("C-Value", () => LiteralsResx.SchemaCValueDescription, SchemaKeywordCategoryEnum.Numeric, true);

        public static readonly SchemaKeywords HValue = new SchemaKeywords("H-Value", () => LiteralsResx.SchemaHValueDescription, SchemaKeywordCategoryEnum.Numeric, true);

        /// <summary>
        /// The whole call signature, parentheses and semicolons included, is the dictionary key.
        /// </summary>
        public static readonly SchemaKeywords IfLessFull = new SchemaKeywords("If-Less(Compare-Field;Compare-Value;True-Text;Else-Text)", () => LiteralsResx.SchemaIfThenElseDescription, SchemaKeywordCategoryEnum.Custom, true);

        public static readonly SchemaKeywords Date = new SchemaKeywords("Date", () => LiteralsResx.SchemaDateDescription, SchemaKeywordCategoryEnum.Date, true);

        public static readonly SchemaKeywords User = new SchemaKeywords("User", () => LiteralsResx.SchemaUserDescription, SchemaKeywordCategoryEnum.UserInfo, true);

        public static readonly SchemaKeywords Group = new SchemaKeywords("Group", () => LiteralsResx.SchemaGroupDescription, SchemaKeywordCategoryEnum.UserInfo, true);

        public static readonly SchemaKeywords BrandId = new SchemaKeywords("BrandID", () => LiteralsResx.BrandIdDescription, SchemaKeywordCategoryEnum.BrandInfo, true);

        public static readonly SchemaKeywords BrandName = new SchemaKeywords("BrandName", () => LiteralsResx.BrandNameDescription, SchemaKeywordCategoryEnum.BrandInfo, true);

        public static readonly SchemaKeywords SubBrandId = new SchemaKeywords("SubBrandID", () => LiteralsResx.SubBrandIdDescription, SchemaKeywordCategoryEnum.BrandInfo, true);

        public static readonly SchemaKeywords SubBrandName = new SchemaKeywords("SubBrandName", () => LiteralsResx.SubBrandNameDescription, SchemaKeywordCategoryEnum.BrandInfo, true);

        public static readonly SchemaKeywords SKUId = new SchemaKeywords("SKUID", () => LiteralsResx.SKUIdDescription, SchemaKeywordCategoryEnum.BrandInfo, true);

        public static readonly SchemaKeywords SKUName = new SchemaKeywords("SKUName", () => LiteralsResx.SKUNameDescription, SchemaKeywordCategoryEnum.BrandInfo, true);

        public static readonly SchemaKeywords JobId = new SchemaKeywords("JobID", () => LiteralsResx.JobIdDescription, SchemaKeywordCategoryEnum.JobInfo, true);

        /// <summary>
        /// Builds a fresh instance on every call; the first call for a given key registers it, and
        /// later calls return unregistered copies with equal values. Each distinct propertyTypeId
        /// adds one dictionary entry that nothing in this class removes.
        /// </summary>
        public static SchemaKeywords GetCustomProperty(string propertyTypeId) =>
            new SchemaKeywords(SavePathSchemaKeywords.GetCustomPropertyKey(propertyTypeId), () => LiteralsResx.CustomProperties, SchemaKeywordCategoryEnum.CustomProperty, true);
        #endregion
    }
}
