/*
 * Deletes jobs together with the recipes, samples and report settings they link to, and reports
 * progress along the way. It reloads the requested jobs by Oid and checks each loaded job
 * concurrently. Each job that may be deleted has its linked Oids collected into shared concurrent
 * bags, its links cleared, and is then marked Deleted. After that, dependent entities are loaded
 * by those Oids and deleted through their own repository extensions. Custom properties are removed
 * next, and the jobs are saved last.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.Exceptions;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Interfaces;
using Selratia.Localization.Abstractions;

namespace Selratia.Domain.RepositoryExtensions.Delete
{
  public static class JobRepositoryDeleteExtension
  {
    /// <summary>
    /// Returns true for an empty list and whenever nothing is deletable. It also returns true after
    /// a completed save, whatever row count SaveAsync reports, and whether or not the dependent
    /// deletes succeeded. Only a ColibriDbUpdateConcurrencyException turns the result into false;
    /// other exceptions propagate.
    /// </summary>
    public static async Task<bool> DeleteAsync(
      this IJobRepository jobRepository,
      IList<JobBase> jobBases,
      IColibriLogger logger,
      ISampleRepository sampleRepository,
      IStandardRepository standardRepository,
      IMasterStandardRepository masterStandardRepository,
      IRecipeRepository recipeRepository,
      IReportSettingsRepository reportSettingsRepository,
      IParallelOptionsProvider parallelOptionsProvider,
      IResultRepository resultRepository,
      IBrandRepository brandRepository,
      IPropertyRepository propertyRepository,
      CancellationToken cancellationToken,
      IProgress<ProgressInformation> progress)
    {
      ProgressInformation value = new ProgressInformation(LiteralsResx.Deleting, ProgressInfoType.Ok, 0, 1, 3);
      // Progress is optional, so every report is null-conditional.
      progress?.Report(value);

      try
      {
        if (jobBases.Count < 1)
          return true;

        // The jobs are reloaded by Oid, and the rest of the method works on these loaded
        // instances, not on the objects passed in.
        var FilterSet = new Selratia.Domain.EntitySearchParameters.JobFilterSet(
          jobBases.Select(j => j.Oid)
        );

        var loadedJobBases = await jobRepository.GetByFilterAsync(FilterSet, cancellationToken).ConfigureAwait(false);
        // Concurrent bags let the check tasks add Oids from different threads. Bags keep
        // duplicates, so a sample linked from two jobs appears twice in the Oid list.
        var resultOids = new ConcurrentBag<Guid>();
        var jobLimitHolderOids = new ConcurrentBag<Guid>();
        var reportSettingsOids = new ConcurrentBag<Guid>();
        var allJobsThatCanBeDeleted = new ConcurrentBag<JobBase>();

        var tasks = new List<Task>();
        // One task per loaded job is started before any is awaited, so the checks run concurrently
        // and Task.WhenAll waits for all of them.
        foreach (var job in loadedJobBases)
        {
          //Check if job can be deleted. Multithreaded check to reduce execution time.
          tasks.Add(CheckForDeletionAsync(cancellationToken, progress, job, resultOids, jobLimitHolderOids, reportSettingsOids, allJobsThatCanBeDeleted, logger));
        }

        //Wait for all tasks to be completed
        await Task.WhenAll(tasks).ConfigureAwait(false);

        // Because IsDeleteAllowedAsync returns true, every loaded job reaches this bag; the bag is
        // empty only when the reload found no jobs.
        if (allJobsThatCanBeDeleted.Count < 1)
          return true; //nothing to delete!

        if (resultOids.Count > 0)
        {
          // The Oids gathered from each job's Results are used to load entities from the recipe
          // repository, and these are deleted with the recipe delete extension.
          var linkedRecipesToDelete = await recipeRepository.GetByOidsAsync(resultOids.ToList(), false, cancellationToken).ConfigureAwait(false);
          if (!await recipeRepository.DeleteAsync(linkedRecipesToDelete, logger, sampleRepository, standardRepository, masterStandardRepository, parallelOptionsProvider, resultRepository, brandRepository, propertyRepository, cancellationToken, progress).ConfigureAwait(false))
            logger.WarnFormat("Could not delete Results of JobBases.");
        }

        value = new ProgressInformation(LiteralsResx.Deleting, ProgressInfoType.Ok, 0, 2, 3);
        progress?.Report(value);

        // The Oids of the samples linked through FolderSamples are loaded from the sample
        // repository and deleted there.
        if (jobLimitHolderOids.Count > 0)
        {
          var linkedJobLimitHoldersToDelete = await sampleRepository.GetByOidsAsync(jobLimitHolderOids.ToList(), false, cancellationToken).ConfigureAwait(false);
          if (!await sampleRepository.DeleteAsync(linkedJobLimitHoldersToDelete, logger, standardRepository, masterStandardRepository, parallelOptionsProvider, resultRepository, brandRepository, propertyRepository, cancellationToken, progress).ConfigureAwait(false))
            logger.WarnFormat("Could not delete Samples of JobBases.");
        }

        if (reportSettingsOids.Count > 0)
        {
          var reportSettingsToDelete = await reportSettingsRepository.GetByOidsAsync(reportSettingsOids.ToList(), false, cancellationToken).ConfigureAwait(false);
          if (!await reportSettingsRepository.DeleteAsync(reportSettingsToDelete, cancellationToken, progress).ConfigureAwait(false))
            logger.WarnFormat("Could not delete ReportSettings of JobBases.");
        }

        // The jobs' custom properties are removed before the jobs themselves are saved.
        if (!await jobRepository.DeleteCustomPropertiesAsync(propertyRepository, allJobsThatCanBeDeleted.ToList(), cancellationToken, progress).ConfigureAwait(false))
          logger.WarnFormat("Could not delete custom properties of JobBases.");

        // This persists the Deleted state set in CheckForDeletionAsync. The row count is only
        // logged.
        var affectedRows = await jobRepository.SaveAsync(allJobsThatCanBeDeleted.ToList(), cancellationToken).ConfigureAwait(false);
        logger.WarnFormat("Delete of {0} JobBase(s) affected {1} row(s).", allJobsThatCanBeDeleted.Count, affectedRows);

        return true;
      }
      catch (ColibriDbUpdateConcurrencyException ex)
      {
        logger.Error("Error during delete of Job.", ex);
        return false;
      }
    }

    /// <summary>
    /// Collects the job's linked Oids and detaches the job from them. The Oids are read before the
    /// collections are cleared, because clearing first would leave nothing for the dependent
    /// deletes.
    /// </summary>
    private static async Task CheckForDeletionAsync(CancellationToken cancellationToken, IProgress<ProgressInformation> progress, JobBase jobBase, ConcurrentBag<Guid> resultOids, ConcurrentBag<Guid> jobLimitHolderOids, ConcurrentBag<Guid> reportSettingsOids, ConcurrentBag<JobBase> allJobsThatCanBeDeleted, IColibriLogger logger)
    {
      //Check if job can be deleted. Multithreaded check to reduce execution time.
      bool canDelete = await jobBase.IsDeleteAllowedAsync(cancellationToken, progress).ConfigureAwait(false);

      if (!canDelete)
      {
        logger.WarnFormat("Delete of JobBase '{0}' ({1}) not allowed.", jobBase.Name, jobBase.Oid);
      }
      else
      {
        foreach (var item in jobBase.Results)
        {
          resultOids.Add(item.Oid);
        }

        foreach (var item in jobBase.FolderSamples)
        {
          jobLimitHolderOids.Add(item.SampleOid);
        }

        foreach (var item in jobBase.FolderReportSettings)
        {
          reportSettingsOids.Add(item.ReportSettingsOid);
        }

        //we want to prevent going upwards the tree
        jobBase.Results.ClearIKnowWhatIAmDoing();//Remove the links to results, for measured jobs this contains the actual measurement result
        jobBase.FolderSamples.ClearIKnowWhatIAmDoing();
        jobBase.FolderReportSettings.ClearIKnowWhatIAmDoing();

        // The tracking state is set only after the links are cleared, so saving the job does not
        // carry the removed links.
        jobBase.SetTrackingStateToDeleted();
        if (jobBase.ParentFolder != null)
        {
          // Detaching the parent folder keeps the parent from being part of the job's save.
          jobBase.ParentFolder = null;
        }

        // Only jobs that passed the check are added, and each is added after it has been fully
        // detached and flagged.
        allJobsThatCanBeDeleted.Add(jobBase);
      }
    }

    public static async Task<bool> DeleteAsync(
      this IJobRepository jobRepository,
      JobBase jobBase,
      IColibriLogger logger,
      ISampleRepository sampleRepository,
      IStandardRepository standardRepository,
      IMasterStandardRepository masterStandardRepository,
      IRecipeRepository recipeRepository,
      IReportSettingsRepository reportSettingsRepository,
      IParallelOptionsProvider parallelOptionsProvider,
      IResultRepository resultRepository,
      IBrandRepository brandRepository,
      IPropertyRepository propertyRepository,
      CancellationToken cancellationToken,
      IProgress<ProgressInformation> progress)
    {
      // A one-element array satisfies the IList<JobBase> parameter of the list overload.
      return await jobRepository.DeleteAsync(new JobBase[1] { jobBase }, logger, sampleRepository, standardRepository, masterStandardRepository, recipeRepository, reportSettingsRepository, parallelOptionsProvider, resultRepository, brandRepository, propertyRepository, cancellationToken, progress).ConfigureAwait(false);
    }

    /// <summary>
    /// Returns true for every job. If the token is already cancelled, Task.Run yields a cancelled
    /// task, and awaiting it throws rather than returning false.
    /// </summary>
    public static async Task<bool> IsDeleteAllowedAsync(this JobBase jobBase, CancellationToken cancellationToken, IProgress<ProgressInformation> progress)
    {
      return await Task.Run(() =>
      {
        return true;
      }, cancellationToken).ConfigureAwait(false);
    }
  }
}
