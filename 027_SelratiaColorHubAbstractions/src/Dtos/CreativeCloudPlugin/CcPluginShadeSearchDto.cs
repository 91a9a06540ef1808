/*
 * Holds nine strings that describe a shade and its collection and brand hierarchy, as names and
 * SKUs. The constructor copies each argument to its settable property and checks none of them, so
 * null or empty strings pass through unchanged.
 */
namespace Selratia.ColorHub.Abstractions.Dtos.CreativeCloudPlugin;

public class CcPluginShadeSearchDto
{
    /// <summary>
    /// All nine parameters are strings, so swapping two positional arguments still compiles.
    /// </summary>
    public CcPluginShadeSearchDto(string shadeName, string shadeSku, string collectionName, string brandName,
        string subBrandName, string brandItemName, string brandSku, string subBrandSku, string brandItemSku)
    {
        ShadeName = shadeName;
        ShadeSku = shadeSku;
        CollectionName = collectionName;
        BrandName = brandName;
        SubBrandName = subBrandName;
        BrandItemName = brandItemName;
        BrandSku = brandSku;
        SubBrandSku = subBrandSku;
        BrandItemSku = brandItemSku;
    }

    public string ShadeName { get; set; }
    
    public string ShadeSku { get; set; }
    
    public string CollectionName { get; set; }
    
    public string BrandName { get; set; }
    public string SubBrandName { get; set; }
    public string BrandItemName { get; set; }
    public string BrandSku { get; set; }
    public string SubBrandSku { get; set; }
    public string BrandItemSku { get; set; }
}
