using System.Linq;

namespace Selratia.Services.Legacy.ColorHubExporters.MelvatiaPaint
{
    /// <summary>
    /// Contains global settings related to exporting recipes to MELVATIA.
    /// </summary>
    public static class MelvatiaPaintExportSettings
    {

        /// <summary>
        /// Size of the collection taking the recipes loaded from the database. This collection should be big enough.
        /// </summary>
        public static int RecipeBlockingCollectionBufferSize = 100;

        /// <summary>
        /// Determines the number of consecutively loaded recipes between database requests.
        /// </summary>
        public static int RecipeLoaderChunkSize = 10;

        /// <summary>
        /// Controls, if any recipes should be randomly generated and loaded on the initial recipe query.
        /// Use <c>DemoRecipeGenerator.GenerateRandomRecipes</c> to create more recipes during runtime.
        /// Warning: The maximum number of unique key values is constraint by the key data type.
        /// When generating more random recipes then the maximum value of the key data type allows
        /// the executables may continue with undefined behavior.
        /// </summary>
        public static int NumberOfRandomRecipeToBeCreated = 0;
    }
}
