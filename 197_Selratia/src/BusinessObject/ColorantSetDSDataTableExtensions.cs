/*
 * Classifies colorant set ingredient rows by ingredient type, colour group and Recommended flag,
 * and orders them. A binder is a row whose type is Binder; white and black also require type
 * Colorant plus the matching colour group; the Default variants further require Recommended, while
 * an auxiliary binder is a binder that is not recommended. IngredientRowComparer sorts rows by
 * type, colour group, recommendation, name and finally object id.
 */
using System.Collections.Generic;
using Selratia.Biz.Datasets;
using Selratia.Domain.Constants;
using Selratia.Specify.Domain.Models.ColorantSetAggregate;

namespace Selratia.BusinessObject
{
    public static class ColorantSetDsExtensions
    {
        public static bool IsDefaultBinder(this ColorantSetDS.IngredientRow ingredientRow)
        {
            return ingredientRow.IsBinder() && ingredientRow.Recommended;
        }

        public static bool IsAuxiliaryBinder(this ColorantSetDS.IngredientRow ingredientRow)
        {
            return ingredientRow.IsBinder() && !ingredientRow.Recommended;
        }

        public static bool IsBinder(this ColorantSetDS.IngredientRow ingredientRow)
        {
            return (IngredientType)ingredientRow.IngredientType == IngredientType.Binder;
        }

        public static bool IsDefaultWhite(this ColorantSetDS.IngredientRow ingredientRow)
        {
            return ingredientRow.IsWhite() && ingredientRow.Recommended;
        }

        public static bool IsWhite(this ColorantSetDS.IngredientRow ingredientRow)
        {
            return ingredientRow.IsColorant()
                   && (ColorGroup)ingredientRow.ColorGroup == ColorGroup.White;
        }

        public static bool IsDefaultBlack(this ColorantSetDS.IngredientRow ingredientRow)
        {
            return ingredientRow.IsBlack() && ingredientRow.Recommended;
        }

        public static bool IsBlack(this ColorantSetDS.IngredientRow ingredientRow)
        {
            return ingredientRow.IsColorant()
                   && (ColorGroup)ingredientRow.ColorGroup == ColorGroup.Black;
        }

        private static bool IsColorant(this ColorantSetDS.IngredientRow ingredientRow)
        {
            return (IngredientType)ingredientRow.IngredientType == IngredientType.Colorant;
        }

        public static bool IsLeftOver(this ColorantSetDS.IngredientRow ingredientRow)
        {
            return (IngredientType)ingredientRow.IngredientType == IngredientType.Leftover;
        }

        public static bool IsIngredientColor(this ColorantSetDS.IngredientRow ingredientRow,
            IngredientColor ingredientColor)
        {
            switch (ingredientColor)
            {
                case IngredientColor.WhiteBlack:
                    // Null checks come first because the typed accessors used by IsBlack and
                    // IsWhite throw on null columns; a white or black colorant passes, any other
                    // row fails.
                    return !ingredientRow.IsColorGroupNull() && !ingredientRow.IsIngredientTypeNull() &&
                           (ingredientRow.IsBlack() || ingredientRow.IsWhite());

                case IngredientColor.Colored:
                    // Example: a colorant in any colour group other than White or Black passes,
                    // while a white colorant or a binder fails.
                    return !ingredientRow.IsColorGroupNull() && !ingredientRow.IsIngredientTypeNull() &&
                           ingredientRow.IsColorant() && !ingredientRow.IsBlack() &&
                           !ingredientRow.IsWhite();
            }

            // Any other IngredientColor value applies no filter, so every row matches.
            return true;
        }
    }

    public class IngredientRowComparer : IComparer<ColorantSetDS.IngredientRow>
    {
        public int Compare(ColorantSetDS.IngredientRow x, ColorantSetDS.IngredientRow y)
        {
            if (ReferenceEquals(x, y))
            {
                return 0;
            }

            // Plain subtraction of small enum codes; it cannot overflow for values in enum range.
            // A null type or colour group sorts ahead of every set value.
            var result = x.IsIngredientTypeNull() || y.IsIngredientTypeNull()
                ? y.IsIngredientTypeNull().CompareTo(x.IsIngredientTypeNull())
                : x.IngredientType - y.IngredientType;

            // When both values are null the null comparison gives 0, so the next key decides.
            if (result == 0)
            {
                result = x.IsColorGroupNull() || y.IsColorGroupNull()
                    ? y.IsColorGroupNull().CompareTo(x.IsColorGroupNull())
                    : x.ColorGroup - y.ColorGroup;

                if (result == 0)
                {
                    // Negated so recommended rows come first: true.CompareTo(false) is 1, giving
                    // -1 for a recommended x against an unrecommended y.
                    result = -x.Recommended.CompareTo(y.Recommended);

                    if (result == 0)
                    {
                        // Null names compare as the empty string, so they sort before any
                        // non-empty name.
                        result = string.CompareOrdinal(x.IsNameNull() ? "" : x.Name, y.IsNameNull() ? "" : y.Name);

                        if (result == 0)
                        {
                            // The object id breaks remaining ties, so rows with different ids
                            // never compare equal.
                            result = x.Ingredient_OID.CompareTo(y.Ingredient_OID);
                        }
                    }
                }
            }

            return result;
        }
    }
}
