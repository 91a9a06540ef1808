using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.TintingAggregate;

namespace Selratia.Domain.Interfaces.Services.ImportExport
{
    /// <summary>
    /// Exports recipes and colorants as Italtinto or Ittaltinto 2009 file format.
    /// </summary>
    public interface IItaltintoExporter
    {
        /// <summary>
        /// Dictionary with a tuple containing product and subproduct name
        /// </summary>
        Dictionary<Guid, Tuple<string,string>> RecipeProductSubProductDictionary { get; set; }

        /// <summary>
        /// Set the minimal dosage amount
        /// </summary>
        double MinimalDosageAmount { set; }

        /// <summary>
        /// Writes recipes as Italtinto 2009 file format into a dbase file
        /// </summary>
        /// <param name="recipes">Recipes</param>
        /// <param name="enableProductCodeUpdate">If enabled the format ## ####-### will be interpreted as {productId}-{code}</param>
        /// <param name="cans">Colorants</param>
        /// <param name="path">Path to write the recipes to</param>
        /// <param name="progress">Progress</param>
        /// <param name="completeRecipeAmount">Prepared recipe amount in order to update the progress</param>
        /// <param name="cancellationToken">CancellationToken in order to cancel the operation</param>
        Task WriteRecipesToDBaseFileAsync(BlockingCollection<Result> recipes, bool enableProductCodeUpdate, ICollection<CanData> cans, string path, IProgress<ProgressInformation>? progress, int completeRecipeAmount, CancellationToken cancellationToken);

        /// <summary>
        /// Writes recipes as Italtinto 2009 file format into an excel file
        /// </summary>
        /// <param name="recipes">Recipes</param>
        /// <param name="enableProductCodeUpdate">If enabled the format ## ####-### will be interpreted as {productId}-{code}</param>
        /// <param name="cans">Colorants</param>
        /// <param name="path">Path to write the recipes to</param>
        /// <param name="progress">Progress</param>
        /// <param name="completeRecipeAmount">Prepared recipe amount in order to update the progress</param>
        /// <param name="cancellationToken">CancellationToken in order to cancel the operation</param>
        Task WriteRecipesToExcelFileAsync(BlockingCollection<Result> recipes, bool enableProductCodeUpdate, ICollection<CanData> cans, string path, IProgress<ProgressInformation>? progress, int completeRecipeAmount, CancellationToken cancellationToken);
    }
}
