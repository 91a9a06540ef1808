/*
 * Query options for listing all shades: name and SKU filters on shade, brand item, brand and
 * sub-brand, a collection name, a custom property value, and paging and sort settings.
 */
namespace Selratia.ColorHub.Abstractions.Dtos.Pagination;

public class AllShadePaginationFilteringDto
{
    /// <summary>
    /// The string filters default to empty rather than null, so consumers never receive a null
    /// filter from a default instance.
    /// </summary>
    public string ShadeName { get; set; } = string.Empty;
    public string ShadeSku { get; set; } = string.Empty;
    public string CollectionName { get; set; } = string.Empty;
    public string BrandItemName { get; set; } = string.Empty;
    public string BrandItemSku { get; set; } = string.Empty;
    public string BrandName { get; set; } = string.Empty;
    public string BrandSku { get; set; } = string.Empty;
    public string SubBrandName { get; set; } = string.Empty;
    public string SubBrandSku { get; set; } = string.Empty;
    /// <summary>
    /// The defaults ask for page 1 with 10 items; nothing checks the range, so 0 or negative values
    /// pass through as set.
    /// </summary>
    public int Page { get; set; } = 1;
    public int PageSize { get; set; } = 10;
    public string SortField { get; set; } = string.Empty;
    public string SortOrder { get; set; } = string.Empty;
    public string CustomPropertyValue { get; set; } = string.Empty;
}
