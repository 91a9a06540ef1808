using System;
using System.Collections.Generic;
using System.Threading;

using Selratia.BusinessObject;
using Selratia.Biz.Interfaces;
using Selratia.Domain;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Framework.Interfaces;

namespace Selratia.Database
{
  /// <summary>
  /// Re-calculates Passed/Failed status and writes the result <b>only</b> if it differs from the
  /// stored value. Loops over a caller-supplied iterable of job OIDs and finishes with a report
  /// stating how many jobs were written.
  /// </summary>
  public static class ClassicQcJobPassedFailedReCalculatorService
  {
    private static readonly IColibriLogger Log = ServiceLocator.ObjectFactory.CreateLogger<SciSceConverter>();

    /// <summary>
    /// Re-calculates Passed/Failed status for the supplied jobs and only writes when the stored
    /// value differs from the freshly computed one.
    /// </summary>
    /// <param name="jobOids">The set of job OIDs to process.</param>
    /// <param name="progress">Optional progress reporter.</param>
    /// <param name="ct">Cancellation token.</param>
    /// <returns>The OIDs of jobs that were actually written.</returns>
    public static List<Guid> ReCalculate(
      HashSet<Guid> jobOids,
      IProgress<ProgressInformation> progress,
      CancellationToken ct)
    {
      // Counted once up front, so every progress report shows the same total even while the loop
      // advances.
      var totalCount = jobOids.Count;
      progress?.Report(new ProgressInformation($"Number of jobs to be processed: '{totalCount}'"));

      var writtenOids = new List<Guid>();
      var index = 0;

      foreach (var oid in jobOids)
      {
        ct.ThrowIfCancellationRequested();
        index++;

        // Failures are caught per job, so one bad job is reported and logged while the remaining
        // jobs still run.
        try
        {
          /* Force GC between jobs to keep memory footprint flat over very long batch runs. */
          GC.Collect();
          GC.WaitForPendingFinalizers();

          // Each iteration fetches its own job by OID; nothing carries over from the previous job.
          var job = ColibriBusinessObjectFactory.GetJob(oid, true);

          progress?.Report(new ProgressInformation(
            $"Processing '{job.Name}'",
            ProgressInfoType.Ok,
            0,
            index,
            totalCount));

          /* Drop any per-job in-memory cache so we read stored data fresh. */
          ColibriBusinessObjectFactory.RemoveFromCache(oid);

          Log.DebugFormat("Recalculating passed-failed info on job '{0}' ({1}).", job.Name, job.OID);
          var before = job.PassedInfo;
          var after = job.CalculatePassedInfo();

          // The comparison is by reference. The job is skipped only when CalculatePassedInfo
          // returns the very same instance that PassedInfo held; any other result leads to a save.
          if (ReferenceEquals(before, after))
          {
            /* No change on this job. */
            continue;
          }

          Log.DebugFormat(
            "Passed-failed info on job '{0}' ({1}) was not correct. Saving job ...",
            job.Name,
            job.OID);
          job.Save();
          Log.DebugFormat("Saved job '{0}' ({1}).", job.Name, job.OID);
          // Only jobs that reached Save are collected, so failed or unchanged jobs never appear in
          // the result.
          writtenOids.Add(job.OID);
        }
        catch (Exception e)
        {
          // Index and totals are -1 to mark an error entry rather than a step in the sequence.
          progress?.Report(new ProgressInformation(e.Message, ProgressInfoType.Error, -1, -1, -1));
          Log.ErrorFormat(
            "Could not calculated passed failed info for job ({0}). Reason: '{1}'.",
            oid,
            e);
        }
      }

      // This reports the written count, not the iterated count, so it can be lower than the
      // starting total.
      progress?.Report(new ProgressInformation($"Number of processed jobs: '{writtenOids.Count}'"));

      return writtenOids;
    }

    /// <summary>
    /// Helper for callers that want every job in the database. Returns the OIDs of all jobs.
    /// </summary>
    public static HashSet<Guid> GetAllJobOids()
    {
      var searchItemList = ColibriBusinessObjectFactory.CreateJobSearchItemList();
      searchItemList.Search();

      var result = new HashSet<Guid>();

      using (var enumerator = searchItemList.GetSearchResultEnum())
      {
        while (enumerator.MoveNext())
        {
          var searchItem = enumerator.Current;
          // A missing item or job maps to Guid.Empty, which is filtered out; the HashSet also
          // drops duplicate OIDs.
          var oid = searchItem?.Job?.OID ?? Guid.Empty;

          if (oid != Guid.Empty)
          {
            result.Add(oid);
          }
        }
      }

      return result;
    }
  }
}
