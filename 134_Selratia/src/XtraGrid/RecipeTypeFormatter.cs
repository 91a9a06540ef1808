using System;
using Selratia.Domain.Constants;

namespace Selratia.XtraGrid
{
    /// <summary>
    /// Formats a RECIPE_TYPE value, or its underlying number, as the recipe type's display name.
    /// </summary>
    public class RecipeTypeFormatter : IFormatProvider, ICustomFormatter
    {
        public object GetFormat(Type type)
        {
            return this;
        }
        public string Format(string formatString, object arg, IFormatProvider formatProvider)
        {
            // The format string and provider are ignored; a null argument yields the default,
            // and Enum.ToObject throws for one of a non-integral type.
            RecipeType rt = RecipeType.FromEnumOrDefault(arg == null ? (RECIPE_TYPE?)null : (RECIPE_TYPE?)Enum.ToObject(typeof(RECIPE_TYPE), arg));
            return rt.DisplayName;
        }

        private static readonly RecipeTypeFormatter StaticRecipeTypeFormatter = new RecipeTypeFormatter();

        /// <summary>
        /// Uses one shared instance, which holds no state.
        /// </summary>
        public static string Format(object arg)
        {
            return StaticRecipeTypeFormatter.Format(null, arg, null);
        }
    }
}
