/*
 * Join row linking one colorant set to one ingredient by Guid, with navigations to both and an
 * optional recommended flag.
 */
namespace Selratia.Library.Backend.Infrastructure.Persister.Models;

public partial class ColorantSet_Ingredient
{
    public Guid Oid { get; set; }

    public Guid IngredientOid { get; set; }

    public Guid ColorantSetOid { get; set; }

    public bool? Recommended { get; set; }

    public virtual ColorantSet ColorantSet { get; set; } = null!;

    public virtual Ingredient Ingredient { get; set; } = null!;
}
