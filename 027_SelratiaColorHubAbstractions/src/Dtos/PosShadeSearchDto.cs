/*
 * Searches shades by recipe ids, shade SKUs, color ids, a shade name and a custom property value.
 */
namespace Selratia.ColorHub.Abstractions.Dtos;

public class PosShadeSearchDto
{
    /// <summary>
    /// Chains to the full constructor with three new empty lists and two empty strings, so no
    /// property starts null.
    /// </summary>
    public PosShadeSearchDto() : this([], [], [], string.Empty, string.Empty)
    {
    }

    public PosShadeSearchDto(List<Guid> recipeIds, List<string> shadeSkus, List<Guid> colorIds, string shadeName, string customPropertyValue)
    {
        RecipeIds = recipeIds;
        ShadeSkus = shadeSkus;
        ColorIds = colorIds;
        ShadeName = shadeName;
        CustomPropertyValue = customPropertyValue;
    }

    public List<Guid> RecipeIds { get; set; }
    public List<string> ShadeSkus { get; set; }
    public List<Guid> ColorIds { get; set; }
    public string ShadeName { get; set; }
    public string CustomPropertyValue { get; set; }
}
