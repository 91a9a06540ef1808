using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.TintingAggregate;
using Selratia.Domain.ImportExport.Largo;

using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Domain.Interfaces.Services.ImportExport
{
    /// <summary>
    /// Exports recipe.txt files.
    /// </summary>
    public interface ILargoRecipeExporter
    {
        /// <summary>
        /// Writes a recipe file.
        /// </summary>
        /// <param name="recipes">Recipes</param>
        /// <param name="enableProductCodeUpdate">If enabled the format ## ####-### will be interpreted as {productId}-{code}</param>
        /// <param name="allCans">Colorants</param>
        /// <param name="stream">Output stream</param>
        /// <param name="largoExportParameter">Export attributes</param>
        /// <param name="numberOfRecipes">Prepared recipe amount in order to update the progress in case where *cancellationToken* based progress is used</param>
        /// <param name="progress">Progress</param>
        /// <param name="cancellationToken">CancellationToken in order to cancel the operation</param>
        /// <param name="cancellationTokenSource">ProgressViewModel CancellationTokenSource in case of an error</param>
        Task WriteRecipesToStreamAsync(BlockingCollection<Result> recipes, bool enableProductCodeUpdate, ICollection<CanData> allCans, Stream stream, LargoExportParameter largoExportParameter, int numberOfRecipes, IProgress<ProgressInformation>? progress = null, CancellationToken cancellationToken = default, CancellationTokenSource? cancellationTokenSource = null);
    }
}
