namespace Selratia.Produce.Cq.Entities.Common.Models;

/// <summary>
/// An ingredient group as the Color Quality result parameters read it.
/// </summary>
public class CQIngredientGroup
{
    public int IngredientGroupId { get; set; }
    public string? Name { get; set; }
}
