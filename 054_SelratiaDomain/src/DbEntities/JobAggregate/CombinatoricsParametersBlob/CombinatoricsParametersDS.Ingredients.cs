using System;

namespace Selratia.Domain.DbEntities.JobAggregate.CombinatoricsParametersBlob;

/// <summary>
/// Hand-kept, used by the business objects: the ingredient OIDs under the names the read-only views
/// (CombinatoricsParametersDS.Rows.cs) give them.
/// </summary>
public partial class CombinatoricsParametersDS
{
    public partial class IngredientRow
    {
        public Guid IngredientOid => Ingredient_OID;
    }

    public partial class AttachedIngredientRow
    {
        public Guid ParentIngredientOid => ParentIngredient_OID;

        public Guid IngredientOid => Ingredient_OID;
    }
}
