using Selratia.Domain.Constants;
using Selratia.Specify.Domain.Models.ColorantSetAggregate;

namespace Selratia.Biz.Datasets
{
    // Hand-kept piece of the generated ColorantSetDS: what the data layer calls.
    public partial class ColorantSetDS
    {
        public partial class ColorantSetRow
        {
            /// <summary>
            /// The row's sub-industry as a type-safe value; a null SubIndustry_OID resolves as the
            /// ColorantSet entity's GetSubIndustryOrDefault does (SubIndustryTypeSafe.FromGuid).
            /// </summary>
            public SubIndustryTypeSafe GetSubIndustryOrDefault()
            {
                return SubIndustryTypeSafe.FromGuid(IsSubIndustry_OIDNull() ? (System.Guid?)null : SubIndustry_OID);
            }
        }

        // As the domain's Ingredient entity answers them, for the data layer's ingredient visibility.
        public partial class IngredientRow
        {
            public System.Guid Oid => Ingredient_OID;

            /// <summary>
            /// A null or unregistered IngredientType resolves as IngredientTypeSafe.FromEnumOrDefault does (Binder).
            /// </summary>
            public IngredientTypeSafe GetIngredientTypeOrDefault()
            {
                return IsIngredientTypeNull() ? IngredientTypeSafe.Default() : IngredientTypeSafe.FromEnumOrDefault((IngredientType)IngredientType);
            }

            /// <summary>
            /// A null ColorGroup maps to None, as the entity's ColorGroupTypeSafe.
            /// </summary>
            public ColorGroupTypeSafe GetColorGroupOrDefault()
            {
                return ColorGroupTypeSafe.FromEnum(IsColorGroupNull() ? (ColorGroup?)null : (ColorGroup)ColorGroup);
            }

            public IngredientUserGroupVisibility GetIngredientUserGroupVisibilityOrDefault()
            {
                return IngredientUserGroupVisibility.FromEnumOrDefault(IsVisibilityNull() ? (IngredientUserGroupVisibilityEnum?)null : (IngredientUserGroupVisibilityEnum)Visibility);
            }

            /// <summary>
            /// The table has no Approved column (its positional AddIngredientRow callers fix its columns);
            /// one that the filling query adds is read, and a missing approval counts as approved, as the entity's.
            /// </summary>
            public bool GetApprovedOrDefault()
            {
                return !Table.Columns.Contains("Approved") || IsNull("Approved") ? true : (bool)this["Approved"];
            }
        }
    }
}
