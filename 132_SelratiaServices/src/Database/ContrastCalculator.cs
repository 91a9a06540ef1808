/*
 * Recomputes and saves the contrast of every standard in the Standard and Catalog library folders.
 * Folders run concurrently up to the configured degree of parallelism. Each folder loads its
 * standards and stores a newly calculated contrast for those that have a default measurement with
 * spectra over white. An error for a single standard is logged and the loop moves on. An error
 * escaping a folder cancels a shared token, so folders not yet started are skipped, and awaiting
 * Task.WhenAll rethrows that failure to the caller.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.DbModelFragments.Folder;
using Selratia.Domain.DomainMethods.SampleAggregate;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.RepositoryExtensions;
using Selratia.Framework.Interfaces;

namespace Selratia.Services.Database
{
    public class ContrastCalculator
    {
        private readonly IStandardRepository repository;
        private readonly ISampleService sampleService;
        private readonly IColibriLoggerSingleton logger;
        private readonly IFolderRepository folderRepository;
        private readonly IParallelOptionsProvider parallelOptionsProvider;
        private readonly IColorCoordinateCalculator colorCoordinateCalculator;
        private readonly IColorDifferenceCalculator colorDifferenceCalculator;

        public ContrastCalculator(IStandardRepository repository, ISampleService sampleService,
            IColibriLoggerSingleton logger, IFolderRepository folderRepository, IParallelOptionsProvider parallelOptionsProvider,
            IColorCoordinateCalculator colorCoordinateCalculator, IColorDifferenceCalculator colorDifferenceCalculator)
        {
            this.repository = repository;
            this.sampleService = sampleService;
            this.logger = logger;
            this.folderRepository = folderRepository;
            this.parallelOptionsProvider = parallelOptionsProvider;
            this.colorCoordinateCalculator = colorCoordinateCalculator;
            this.colorDifferenceCalculator = colorDifferenceCalculator;
        }

        public async Task<bool> CalculateContrastAsync(CancellationToken cancellationToken)
        {
            var folders = await this.folderRepository.GetAllLibraryFoldersFlatAsync(new List<FolderType>{
                FolderType.Standard, FolderType.Catalog
            }, cancellationToken);

            // The provider's value may be zero or negative; the fallback for that case is applied
            // further down.
            var parallelOptions = new ParallelOptions { MaxDegreeOfParallelism = this.parallelOptionsProvider.GetMaxDegreeOfParallelism() };

            // This body receives the internal failure token, not the caller's cancellationToken,
            // which is used only to list the folders.
            Func<LibraryFolder, CancellationToken, Task> body = async (folder, ct) =>
            {
                // Standards whose life-cycle status is in the default exclusion list are not
                // loaded.
                var standards = await this.repository.GetByFolderAsync(folder.Oid, true, true,
                        SampleLifeCycleStatus.DefaultExcludeSampleLifeCycleStatusList(), false, this.logger, false, ct)
                    .ConfigureAwait(false);
                
                foreach (var standard in standards)
                {
                    // Everything inside the loop is caught here, so only exceptions from loading a
                    // folder's standards escape the body and cancel the other folders.
                    try
                    {
                        if (standard.Measurements.Count == 0)
                        {
                            continue;
                        }

                        var defaultMeasurement = this.sampleService.GetDefaultMeasurement(standard);

                        // In this case the standard keeps its stored contrast and is not saved.
                        if (defaultMeasurement == null || defaultMeasurement.SpectraOverWhite.Count == 0)
                        {
                            continue;
                        }
                        
                        standard.Contrast = defaultMeasurement.CalculateContrast(this.colorCoordinateCalculator, this.colorDifferenceCalculator);
                        // Each standard is saved on its own, so standards saved before a later
                        // error stay updated.
                        await this.repository.SaveAsync(standard, ct).ConfigureAwait(false);
                    }
                    catch (Exception ex)
                    {
                        this.logger.Error("Error during contrast calculation of standards.", ex);
                    }
                }
            };

            // netstandard2.0 has no Parallel.ForEachAsync: the same loop, at most the given degree
            // of folders at once, and no folder started after one has failed.
            var degree = parallelOptions.MaxDegreeOfParallelism > 0 ? parallelOptions.MaxDegreeOfParallelism : Environment.ProcessorCount;
            // All folder tasks start at once, but only degree of them get past WaitAsync. For
            // example, with degree 4 and 10 folders, 6 wait until a running folder releases its
            // slot.
            using (var throttle = new SemaphoreSlim(degree))
            using (var failed = new CancellationTokenSource())
            {
                await Task.WhenAll(folders.Select(async folder =>
                {
                    // The wait takes no token, so every folder eventually gets a slot. After a
                    // failure, a folder takes its slot and gives it back at once.
                    await throttle.WaitAsync().ConfigureAwait(false);
                    try
                    {
                        if (!failed.IsCancellationRequested)
                        {
                            await body(folder, failed.Token).ConfigureAwait(false);
                        }
                    }
                    catch
                    {
                        // Cancelling stops folders that have not yet started. The rethrow faults
                        // this folder's task so that Task.WhenAll reports the error.
                        failed.Cancel();
                        throw;
                    }
                    finally
                    {
                        // Releasing in finally frees the slot even when the folder fails, so
                        // waiting folders are not blocked forever.
                        throttle.Release();
                    }
                })).ConfigureAwait(false);
            }

            // True is returned whenever no exception escapes; failures within single standards do
            // not change it.
            return true;
        }
    }
}
