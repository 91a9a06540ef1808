using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.TintingAggregate;

namespace Selratia.Domain.Interfaces.Services.ImportExport
{
    /// <summary>
    /// Writes recipes as voXap3 XML packed in a zip. The properties configure the export and must
    /// be set before writing starts.
    /// </summary>
    public interface IBelvitoShopExporter
    {
        /// <summary>
        /// Unit used when writing recipe amounts.
        /// </summary>
        decimal Unit { get; set; }
        /// <summary>
        /// Fraction applied to written amounts together with Unit.
        /// </summary>
        decimal Fraction { get; set; }
        /// <summary>
        /// Maps a recipe oid to its product and subproduct names.
        /// </summary>
        Dictionary<Guid, Tuple<string, string>> RecipeProductSubProductDictionary { get; set; }
        /// <summary>
        /// Smallest dosage written for a colorant.
        /// </summary>
        double MinimalDosageAmount { get; set; }

        /// <summary>
        /// Converts recipes to voXap3 xml and writes it as a zip file into the output stream
        /// </summary>
        /// <param name="recipes">Recipes</param>
        /// <param name="cans">Colorants</param>
        /// <param name="stream">Output stream</param>
        /// <param name="enableProductCodeUpdate">If enabled the format ## ####-### will be interpreted as {productId}-{code}</param>
        /// <param name="progress">Progress</param>
        /// <param name="cancellationToken">CancellationToken in order to cancel the operation</param>
        /// <param name="cancellationTokenSource">ProgressViewModel CancellationTokenSource in case of an error*</param>
        /// <param name="completeRecipeAmount">Prepared recipe amount in order to  update the progress in case where *cancellationToken* based progress is used</param>
        /// <returns>Task</returns>
        Task WriteRecipesToStreamAsync(BlockingCollection<Result> recipes, ICollection<CanData> cans, Stream stream, bool enableProductCodeUpdate, IProgress<ProgressInformation>? progress = null, CancellationToken cancellationToken = default, CancellationTokenSource? cancellationTokenSource = null, int completeRecipeAmount = -1);
    }
}
