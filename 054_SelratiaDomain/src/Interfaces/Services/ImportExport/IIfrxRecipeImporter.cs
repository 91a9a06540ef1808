using Selratia.Domain.DbEntities.FolderAggregate;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.ImportExport.Ifrx;
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Domain.Interfaces.Services.ImportExport
{
    /// <summary>
    /// Service to import ifrx recipes.
    /// </summary>
    public interface IIfrxRecipeImporter
    {
        /// <summary>
        /// Imports an ifrx file as an recipe.
        /// The import status in contrast to spot colors cannot be imported as the data is not providing necessary information for it. 
        /// </summary>
        /// <param name="ifrx">Ifrx file with job tracking and recipe information</param>
        /// <param name="template">Template to insert the recipe</param>
        /// <param name="targetfolderPath">Target folder path</param>
        /// <param name="usePhysicalSampleAsStandard">Use physical sample or calibration sample</param>
        /// <param name="dryRun">In case of a dry run no data will be saved into the database</param>
        /// <param name="overwrite">Indicates if existing recipes with equal name will be overwritten</param>
        /// <param name="cancellationToken">CancellationToken</param>
        /// <param name="progress">Progress</param>
        /// <param name="currentCount">CurrentCount</param>
        /// <param name="fileCount">FileCount</param>
        /// <returns>True if it was successful else False</returns>
        Task<bool> ImportAsync( InkFormulation ifrx, Result template, string targetfolderPath, bool usePhysicalSampleAsStandard, bool dryRun, bool overwrite, CancellationToken cancellationToken = default, IProgress<ProgressInformation>? progress = null, int currentCount = 0, int fileCount = 1);

        /// <summary>
        /// Reads an ifrx file and returns an instance of type <see cref="InkFormulation"/>
        /// </summary>
        /// <param name="stream">Stream of ifrx</param>
        /// <param name="ct">Cancellation Token</param>
        /// <returns>Ifrx data model</returns>
        Task<InkFormulation?> ReadIfrxAsync(Stream stream, CancellationToken ct = default);
    }
}
