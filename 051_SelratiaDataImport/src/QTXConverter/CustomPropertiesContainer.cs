/*
 * Holds one custom property as a key and value, together with the name of the standard it belongs
 * to. The constructor sets all three values, and each one can be changed afterwards.
 */
namespace Selratia.DataImport.QTXConverter
{
    public class CustomPropertiesContainer
    {
        public CustomPropertiesContainer(string standardName, string customPropertyKey, string customPropertyValue)
        {
            StandardName = standardName;
            CustomPropertyKey = customPropertyKey;
            CustomPropertyValue = customPropertyValue;
        }
        public string StandardName { get; set; }
        public string CustomPropertyKey { get; set; }
        public string CustomPropertyValue { get; set; }        
    }
}
