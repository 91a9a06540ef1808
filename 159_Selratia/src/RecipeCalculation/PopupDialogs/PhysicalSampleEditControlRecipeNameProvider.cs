/*
 * Stores a recipe name per async flow through AsyncLocal: setting wraps the name in a record, and
 * reading with nothing set in the current flow yields an empty string.
 */
using System.Threading;

namespace Selratia.RecipeCalculation.PopupDialogs
{
    public static class PhysicalSampleEditControlRecipeNameProvider
    {
        private static readonly AsyncLocal<Recipe?> AsyncLocalRecipeName = new AsyncLocal<Recipe?>();

        public static string RecipeName
        {
            get => AsyncLocalRecipeName.Value?.Name ?? string.Empty;
            set => AsyncLocalRecipeName.Value = new Recipe(value);
        }

        private record Recipe(string Name);
    }
}
