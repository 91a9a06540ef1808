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
    /// Exports product.txt files.
    /// </summary>
    public interface ILargoProductExporter
    {
        /// <summary>
        /// Writes a product file.
        /// </summary>
        /// <param name="recipes">Recipes</param>
        /// <param name="allCans">Colorants</param>
        /// <param name="stream">Output stream</param>
        /// <param name="largoExportParameter">Export attributes</param>
        /// <param name="completeNumberOfProducts">Prepared product amount in order to update the progress in case where *cancellationToken* based progress is used</param>
        /// <param name="progress">Progress</param>
        /// <param name="cancellationToken">CancellationToken in order to cancel the operation</param>
        /// <param name="cancellationTokenSource">ProgressViewModel CancellationTokenSource in case of an error</param>
        Task WriteProductsToStreamAsync(BlockingCollection<Result> recipes, ICollection<CanData> allCans, Stream stream, LargoExportParameter largoExportParameter, int completeNumberOfProducts, IProgress<ProgressInformation>? progress = null, CancellationToken cancellationToken = default, CancellationTokenSource? cancellationTokenSource = null);
    }
}
