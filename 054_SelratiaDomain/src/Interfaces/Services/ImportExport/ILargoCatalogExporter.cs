using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

using Selratia.Domain.DbEntities.JobAggregate;

namespace Selratia.Domain.Interfaces.Services.ImportExport
{
    /// <summary>
    /// Exports a catalog file consuming Product_xxx.txt files
    /// </summary>
    public interface ILargoCatalogExporter
    {
        /// <summary>
        /// Maps a recipe oid to its product and subproduct names, used to group recipes into
        /// catalogs. Set it before writing.
        /// </summary>
        Dictionary<Guid, Tuple<string, string>> RecipeProductSubProductDictionary { get; set; }

        /// <summary>
        /// Writes the catalog file
        /// </summary>
        /// <param name="recipes">Recipes</param>
        /// <param name="stream">Output stream</param>
        /// <param name="completeCollectionAmount">Prepared collection amount in order to  update the progress in case where *cancellationToken* based progress is used</param>
        /// <param name="progress">Progress</param>
        /// <param name="cancellationToken">CancellationToken in order to cancel the operation</param>
        /// <param name="cancellationTokenSource">ProgressViewModel CancellationTokenSource in case of an error</param>
        /// <param name="completeRecipeAmount">Prepared recipe amount in order to  update the progress in case where *cancellationToken* based progress is used</param>
        Task WriteCatalogsToStreamAsync(BlockingCollection<Result> recipes, Stream stream, int completeCollectionAmount, IProgress<ProgressInformation>? progress = null, CancellationToken cancellationToken = default, CancellationTokenSource? cancellationTokenSource = null, int completeRecipeAmount = -1);
    }
}
