using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.TintingAggregate;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Domain.Interfaces.Services.ImportExport
{
    /// <summary>
    /// Writes recipes to an Excel file for the Hero format.
    /// </summary>
    public interface IHeroExporter
    {
        /// <summary>
        /// Maps a recipe oid to its product and subproduct names. Set it before writing.
        /// </summary>
        Dictionary<Guid, Tuple<string, string>> RecipeProductSubProductDictionary { get; set; }

        /// <summary>
        /// Wrties recipes in an Excel file
        /// </summary>
        /// <param name="recipes">Recipes</param>
        /// <param name="enableProductCodeUpdate">If enabled the format ## ####-### will be interpreted as {productId}-{code}</param>
        /// <param name="cans">Colorants</param>
        /// <param name="isWeight">IsWeight</param>
        /// <param name="path">Path to write the recipes to</param>
        /// <param name="progress">Progress</param>
        /// <param name="cancellationToken">CancellationToken in order to cancel the operation</param>
        /// <param name="completeRecipeAmount">Prepared recipe amount in order to update the progress</param>
        Task WriteRecipesToExcelFileAsync(BlockingCollection<Result> recipes, bool enableProductCodeUpdate, ICollection<CanData> cans, bool isWeight, string path, IProgress<ProgressInformation>? progress = null, int completeRecipeAmount = -1, CancellationToken cancellationToken = default);
    }
}
