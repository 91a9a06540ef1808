namespace Selratia.Biz.Datasets
{
    // Hand-kept: a property row's type id and value as the domain's properties give them; a null
    // value gives null. Used by the classic QC job converter.
    public partial class PropertiesDS
    {
        public partial class PropertyRow
        {
            public string GetPropertyTypeId() => PropertyType_ID;

            public string GetPropertyValue() => IsValueNull() ? null : Value;
        }
    }
}
