using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

using Selratia.Domain.DbEntities.ColorQualityAggregate;

namespace Selratia.Domain.Interfaces.Services.ImportExport
{
    /// <summary>
    /// Service to import Jb5 files as A15 color quality entity.
    /// </summary>
    public interface IJb5Importer
    {
        /// <summary>
        /// Imports a Jb5 file asynchronously into the database as an color quality entity.
        /// </summary>
        /// <param name="jb5Stream">Stream of jb5 data</param>
        /// <param name="jobName">Name of the job</param>
        /// <param name="targetFolderPath">Target folder where the color quality object will be imported to</param>
        /// <param name="dryRun">Indicating if the job will be stored to the database.</param>
        /// <param name="overwrite">Indicating that jobs with same target folder and job name will deleted before importing new job. False will throw an exception instead.</param>
        /// <param name="template">The color quality template to import the jb5 job into.</param>
        /// <param name="cancellationToken">Cancellation token</param>
        /// <param name="progress">Progress</param>
        /// <returns>True if the import was successful. Else will throw an exception.</returns>
        Task<bool> ImportIntoDbAsColorQualityAsync(Stream jb5Stream, string jobName, string targetFolderPath, bool dryRun, bool overwrite, ColorQuality template = null!, CancellationToken cancellationToken = default, IProgress<ProgressInformation>? progress = null);

        /// <summary>
        /// Imports a Jb5 file asynchronously as an color quality object.
        /// </summary>
        /// <param name="jb5Stream">Stream of jb5 data</param>
        /// <param name="jobName">Name of the job</param>
        /// <param name="template">The color quality template to import the jb5 job into.</param>
        /// <param name="cancellationToken">Cancellation token</param>
        /// <param name="progress">Progress</param>
        /// <returns>A filled out Jb5 template in the form of a Colorquality</returns>
        ColorQuality ImportAsColorQuality(Stream jb5Stream, string jobName, ColorQuality template = null!, CancellationToken cancellationToken = default, IProgress<ProgressInformation>? progress = null);
    }
}
