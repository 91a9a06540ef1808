/*
 * Keyword strings for save path schemas, covering standard, template, color values, a conditional,
 * date, group, user, brand, SKU and job fields, plus a key builder for custom properties.
 */
namespace Selratia.Domain.Constants
{
    public static class SavePathSchemaKeywords
    {
        public const string Standard = "Standard";
        public const string StandardFolder = "StandardFolder";
        public const string Template = "Template";
        public const string TemplateFolder = "TemplateFolder";
        public const string ColorantSet = "ColorantSet";
        public const string Binder = "Binder";
        public const string LValue = "L-Value";
        public const string AValue = "A-Value";
        public const string BValue = "B-Value";
        public const string CValue = "C-Value";
        public const string HValue = "H-Value";
        public const string IfLess = "If-Less";
        /// <summary>
        /// Full usage form of If-Less, listing its four arguments: a field to compare, a value,
        /// text when true and text otherwise.
        /// </summary>
        public const string IfLessFull = "If-Less(Compare-Field;Compare-Value;True-Text;Else-Text)";
        public const string Date = "Date";
        public const string CurrentDate = "CurrentDate";
        public const string Group = "Group";
        public const string User = "User";
        public const string BrandId = "BrandID";
        public const string BrandName = "BrandName";
        public const string SubBrandId = "SubBrandID";
        public const string SubBrandName = "SubBrandName";
        public const string SKUId = "SKUID";
        public const string SKUName = "SKUName";
        public const string JobId = "JobID";

        public static string GetCustomPropertyKey(string propertyTypeId)
        {
            // Example: propertyTypeId "Gloss" gives "Property:Gloss"; a null id gives "Property:"
            // since interpolation writes null as empty.
            return $"Property:{propertyTypeId}";
        }
    }
}
