/*
 * Walks a directory tree for .ifrx files, parsing each and forwarding it with the shared template
 * and options to the recipe importer, whose boolean result callers OR into LogViewModel.HasErrors.
 * Files of a directory are handled before its subdirectories, and each subdirectory's target path
 * is the parent path plus "/" and its name. CountIfrxFiles walks the same tree to give the total
 * the per-file counter runs up to.
 */
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.ImportExport.Ifrx;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Services.ImportExport;
using Selratia.Ui.ImportExport.Parent.ViewModels;
using Selratia.Domain;
using System.IO;
using System;
using System.Threading.Tasks;
using System.Threading;

namespace Selratia.Ui.ImportExport.Ifrx;

public class IfrxSubFileService
{
    private readonly IColibriLoggerSingleton log;
    private readonly IIfrxRecipeImporter ifrxRecipeImporter;

    public IfrxSubFileService(IColibriLoggerSingleton log, IIfrxRecipeImporter ifrxRecipeImporter)
    {
        this.ifrxRecipeImporter = ifrxRecipeImporter;
        this.log = log;
    }
    public async Task ProcessSubDirectoriesAsync(
        DirectoryInfo root,
        Result template,
        string colibriTargetFolderPath,
        bool usePhysicalSampleAsStandard,
        bool dryRunActive,
        bool overwrite,
        LogViewModel logViewModel,
        IProgress<ProgressInformation> progress,
        CancellationToken cancellationToken)
    {
        // Only files directly in this directory; subdirectories are reached by the recursion
        // below.
        var files = root.GetFiles("*.ifrx");

        foreach (var file in files)
        {
            // Opened read-only and disposed once the file's import has finished; CurrentItem rises
            // before reading, and an exception while reading propagates and ends the whole walk.
            using (FileStream ifrxStream = new FileStream(file.FullName, FileMode.Open, FileAccess.Read))
            {
                logViewModel.CurrentItem++;
                var ifrx = await ifrxRecipeImporter.ReadIfrxAsync(ifrxStream, cancellationToken).ConfigureAwait(false);
                // | rather than || keeps processing after an earlier error, while an error from
                // any file keeps HasErrors true.
                logViewModel.HasErrors = logViewModel.HasErrors | await ProcessFileAsync(ifrx,
                                 template,
                                colibriTargetFolderPath,
                                usePhysicalSampleAsStandard,
                                dryRunActive,
                                overwrite,
                                logViewModel,
                                progress,
                                cancellationToken, logViewModel.CurrentItem).ConfigureAwait(false);
            }
        }

        DirectoryInfo[] subDirs = root.GetDirectories();

        foreach (DirectoryInfo dirInfo in subDirs)
        {
            // A target of "Recipes/Lab" and subdirectory "Batch1" give "Recipes/Lab/Batch1".
            string newPath = colibriTargetFolderPath + "/" + dirInfo.Name;
            log.DebugFormat("Current directory: '{0}'", newPath);
            await ProcessSubDirectoriesAsync(
                                     dirInfo,
                                     template,
                                     newPath,
                                     usePhysicalSampleAsStandard,
                                     dryRunActive,
                                     overwrite,
                                     logViewModel,
                                     progress,
                                     cancellationToken).ConfigureAwait(false);
        }
    }

    /// <summary>
    /// Recursive total over the same directories ProcessSubDirectoriesAsync visits; a root with 2
    /// files, a child with 1 and a grandchild with 4 gives 7.
    /// </summary>
    public int CountIfrxFiles(DirectoryInfo root)
    {
        var max = root.GetFiles("*.ifrx").Length;

        var subDirs = root.GetDirectories();

        foreach (var dirInfo in subDirs)
        {
            max += CountIfrxFiles(dirInfo);
        }

        return max;
    }

    public async Task<bool> ProcessFileAsync(
        InkFormulation ifrx,
        Result template,
        string colibriTargetFolderPath,
        bool usePhysicalSampleAsStandard,
        bool dryRunActive,
        bool overwrite,
        LogViewModel logViewModel,
        IProgress<ProgressInformation> progress,
        CancellationToken cancellationToken,
        int currentCount = 0)
    {
        // Forwards the arguments unchanged, adding currentCount and logViewModel.MaxNumItems as
        // position and total; the importer's result is returned as is, and callers treat true as
        // an error.
        return await ifrxRecipeImporter.ImportAsync(
                    ifrx,
                    template,
                    colibriTargetFolderPath,
                    usePhysicalSampleAsStandard,
                    dryRunActive,
                    overwrite,
                    cancellationToken, progress, currentCount, logViewModel.MaxNumItems).ConfigureAwait(false);
    }
}
