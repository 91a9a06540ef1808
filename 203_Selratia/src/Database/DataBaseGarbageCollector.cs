/*
 * Schedules a database cleanup that runs at most once per 24-hour interval on a background thread
 * and records its progress in a single status row. The constructor loads that row once into
 * statusDs, and MustRunGc reads its in-memory value to decide whether DoWork starts a worker. The
 * worker marks the row as running, runs the cleanup steps in a fixed order, then rewrites the row
 * with the finish time. A run that throws leaves the row marked as running, so another run is
 * allowed only after the two-hour timeout.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Threading;
using Selratia.BusinessLayer;
using Selratia.Biz.Datasets;
using Selratia.DataLayer;
using Selratia.Domain;
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
using Selratia.Domain.Interfaces.Biz;
using log4net;
using Constants = Selratia.Domain.Constants;

namespace Selratia.Database;

public class DataBaseGarbageCollector
{
    /// <summary>
    /// Created on first use and shared by every instance, since the property and the field are
    /// static.
    /// </summary>
    private static IOrphanCollector orphanCollector;
    /// <summary>
    /// Hours that must pass after the last recorded finish before MustRunGc returns true again.
    /// </summary>
    private const int GcInterval = 24;
    /// <summary>
    /// Hours after a recorded start when a run that is still marked as running is treated as
    /// stalled and may be started again.
    /// </summary>
    private const int GcTimeout = 2;
    /// <summary>
    /// Splits the status value: "end;start" while a run is in progress, and only "end" once it has
    /// finished.
    /// </summary>
    private const char GcInfoSeparator = ';';

    private BackgroundWorker? bgWorker;
    private string? error;
    private static readonly ILog Log = LogManager.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);
    /// <summary>
    /// Holds at most the one status row that is read here, and is saved back through StatusDO after
    /// each change.
    /// </summary>
    private readonly StatusDS statusDs = new();

    private static IOrphanCollector OrphanCollector
    {
        get { return orphanCollector ??= ObjectFactory.Create<IOrphanCollector>(); }
    }

    public DataBaseGarbageCollector()
    {
        // The row is read only here, so later checks see this snapshot plus this instance's own
        // edits.
        using var statusDO = new StatusDO();
        statusDO.GetStatusByKey(statusDs, Constants.STATUS.LAST_DB_GARBAGE_COLLECT);
    }

    public void DoWork()
    {
        // Returns without doing anything when no run is due, so DoWork can be called freely.
        if (MustRunGc)
        {
            bgWorker = new BackgroundWorker();
            bgWorker.DoWork += BGWorker_DoWork;
            bgWorker.RunWorkerAsync();
        }
    }

    private void BGWorker_DoWork(object sender, DoWorkEventArgs e)
    {
        // The name is set only if the thread has none, so a thread that already has a name keeps
        // it.
        if (Thread.CurrentThread.Name == null) Thread.CurrentThread.Name = "DataBaseGarbageCollector";
        Log.Debug("DataBaseGarbageCollector start working");
        Thread.CurrentThread.Priority = ThreadPriority.Lowest;
        try
        {
            // The start time is saved before any deletion, so a second instance sees this run as
            // in progress.
            SetGarbageCollectorRunning();

            DeleteOldTemporaryResults(); // temporary results must come first!
            DeleteOrphanSamples(); // orphan samples can introduce orphan properties further down
            DeleteOrphanProperties();
            DeleteUnusedSharedBlobs();
            DeleteImagesWithNoData();
            DeleteGarbageSampleLimits();

            // It is reached only if every step above succeeded; otherwise the row keeps its start
            // time until Timeout.
            UpdateLastRunTimeStamp();
        }
        catch (Exception exc)
        {
            error = exc.Message;
            Log.Error(exc.Message, exc);
        }
        finally
        {
            Log.Debug("DataBaseGarbageCollector finished!");
        }
    }

    private static void DeleteImagesWithNoData()
    {
        // Failures here are swallowed, so the steps after it and the timestamp update still run.
        try
        {
            using var imageDo = new ImageDO();
            imageDo.DeleteImagesWithNoData();
        }
        catch
        {
            // ignored
        }
    }

    private void DeleteGarbageSampleLimits()
    {
        ColibriDatabase.ExecuteStoredProcedure("usp_Delete_Garbage_Sample_Limits");
    }

    internal static int DeleteUnusedSharedBlobs()
    {
        return OrphanCollector.DeleteUnusedSharedBlobs();
    }

    private void SetGarbageCollectorRunning()
    {
        // When there is no row, the recorded finish is set 25 hours back, which is already past
        // GcInterval, so the next completed or timed-out check behaves as if a run was due.
        if (statusDs.Status.Count == 0 || !LastRunEnd.HasValue)
        {
            statusDs.Status.AddStatusRow(Constants.STATUS.LAST_DB_GARBAGE_COLLECT,
                DateTime.UtcNow.Subtract(new TimeSpan(0, 25, 0, 0))
                    .ToString(DateTimeFormatInfo.InvariantInfo) + GcInfoSeparator +
                DateTime.UtcNow.ToString(DateTimeFormatInfo.InvariantInfo));
        }
        else
        {
            // The previous finish time is kept ahead of the separator, so LastRunEnd still works
            // while this run is marked as running.
            statusDs.Status[0].StatusValue = LastRunEnd.Value.ToString(DateTimeFormatInfo.InvariantInfo) +
                                             GcInfoSeparator +
                                             DateTime.UtcNow.ToString(DateTimeFormatInfo.InvariantInfo);
        }

        using var statusDo = new StatusDO();
        statusDo.SaveStatus(statusDs);
    }

    private DateTime? LastRunStart
    {
        get
        {
            if (statusDs.Status.Count == 0)
                return null;

            var runInfo = statusDs.Status[0].StatusValue.Split(GcInfoSeparator);
            // A value with one part has no start time, which means the last run finished.
            if (runInfo.Length == 2)
                return DateTime.Parse(runInfo[1], DateTimeFormatInfo.InvariantInfo);

            return null;
        }
    }

    private DateTime? LastRunEnd
    {
        get
        {
            if (statusDs.Status.Count == 0)
                return null;

            return DateTime.Parse(statusDs.Status[0].StatusValue.Split(GcInfoSeparator)[0],
                DateTimeFormatInfo.InvariantInfo);
        }
    }

    public bool Running
    {
        get { return LastRunStart.HasValue; }
    }

    private bool Timeout
    {
        get
        {
            // For example, a run that starts at 10:00 and is still marked at 12:00 has reached 2
            // hours, so it counts as timed out.
            return LastRunStart.HasValue && DateTime.UtcNow.Subtract(LastRunStart.Value).TotalHours >= GcTimeout;
        }
    }

    public bool MustRunGc
    {
        get
        {
            // While a run is marked, a new one is allowed only after the timeout, so a run that
            // crashed does not block cleanup forever.
            if (Running)
                return Timeout;

            // For example, if the last finish was 10:00 on one day, a check at 09:00 the next day
            // gives 23 hours and returns false, and a check at 10:00 returns true.
            if (LastRunEnd.HasValue)
                return DateTime.UtcNow.Subtract(LastRunEnd.Value).TotalHours >= GcInterval;

            return true;
        }
    }

    private void UpdateLastRunTimeStamp()
    {
        if (statusDs.Status.Count == 0)
            statusDs.Status.AddStatusRow(Constants.STATUS.LAST_DB_GARBAGE_COLLECT,
                DateTime.UtcNow.ToString(DateTimeFormatInfo.InvariantInfo));
        else
            statusDs.Status[0].StatusValue = DateTime.UtcNow.ToString(DateTimeFormatInfo.InvariantInfo);

        using var statusDo = new StatusDO();
        statusDo.SaveStatus(statusDs);
    }

    internal static int DeleteOrphanSamples()
    {
        return OrphanCollector.DeleteOrphanSamples();
    }

    internal static int DeleteOrphanProperties()
    {
        return OrphanCollector.DeleteOrphanProperties();
    }

    private static void DeleteOldTemporaryResults()
    {
        // Delete temporary Results that are at least 25hrs old
        var secondsOld = DateTime.UtcNow.AddHours(-25);
        var resultDS = new ResultDS();

        using (var resultDO = new ResultDO())
        {
            resultDO.GetResultByType(resultDS, Constants.RESULT_TYPE.TEMPORARY);
        }

        Log.Debug("There are " + resultDS.Result.Count + " temporary Results in the database!");

        // Going backwards keeps the lower indexes valid if a deleted row leaves the collection.
        for (var i = resultDS.Result.Count - 1; i >= 0; i--)
        {
            var resultRow = resultDS.Result[i];

            // Only rows created more than 25 hours ago are deleted.
            if (resultRow.CreationDate >= secondsOld)
                continue;

            try
            {
                Log.Debug("Deleting Result " + resultRow.Name + ", " + resultRow.Result_OID);
                resultRow.Delete();
                // Each deletion is saved on its own, so one failing row does not undo the others.
                Results.SaveResults(resultDS);
            }
            catch (Exception e)
            {
                resultDS.AcceptChanges();
                Log.Error(e.Message, e);
            }
        }

        resultDS.AcceptChanges();

        Log.Debug("After the clean up there are now " + resultDS.Result.Count + " temporary Results in the database!");
    }

    #region CLEAN Header

    public string? Error
    {
        // Holds the message of the exception that stopped the worker, and stays null after a run
        // that did not throw.
        get { return error; }
    }

    #endregion
}
