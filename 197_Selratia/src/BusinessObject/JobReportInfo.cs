/*
 * Collects per-job data for a job report. AddSampleJob links each sample OID to the job it came
 * from. Once per job, it also snapshots the job's name, ID, memo, status name, brand name and
 * custom property display strings into a string dictionary. GetJobAttribute then resolves sample
 * to job to attribute through the two dictionaries. The remaining members are plain storage for
 * report flags, joined name/ID/brand strings and pass/fail counters that callers fill in, and the
 * percentage properties are derived from those counters and Total.
 */
using System;
using System.Collections.Generic;
using Selratia.Biz;
using Selratia.Biz.Datasets;
using Selratia.Biz.Interfaces;
using Selratia.Biz.Sample;
using Selratia.Domain.Interfaces.Biz;
using Selratia.CustomProperties;
using Selratia.Domain.Constants;
using Selratia.Framework;
using Selratia.Services.Compressors;
using Selratia.Computation.Matching;
using Selratia.Persistence;
using Selratia.Spectrometer;
using log4net;

namespace Selratia.BusinessObject;

public class JobReportInfo : IJobReportInfo
{
    /// <summary>
    /// Maps sample OID to job OID; the first job registered for a sample wins and any later job for
    /// that sample is ignored.
    /// </summary>
    private readonly Dictionary<Guid, Guid> sampleJob = new Dictionary<Guid, Guid>();
    /// <summary>
    /// Maps job OID to its attribute snapshot, shared by every sample of that job; keys are the
    /// fixed names below plus custom property type IDs.
    /// </summary>
    private readonly Dictionary<Guid, Dictionary<string, string>> jobAttributes = new Dictionary<Guid, Dictionary<string, string>>();
    private string jobNames;
    private string jobIDs;
    private string brandNames;
    private bool isMultiJobReport;
    private bool isSingleSampleJobReport;
    private bool isSingleStandardJobReport;
    private bool isSelectedSampleJobReport;
    private int passed;
    private int failed;
    private int borderline;
    private int undefined;
    private int total;

    public void AddSampleJob(Guid sampleOid, IJob job)
    {
        // Only the first call for a given sample adds anything; on this path job must be non-null
        // because job.OID is read without a guard.
        if (!sampleJob.ContainsKey(sampleOid))
        {
            sampleJob.Add(sampleOid, job.OID);
            // A job already reached through another sample keeps its first snapshot, so its
            // attributes are gathered once per job.
            if (!jobAttributes.ContainsKey(job.OID))
            {
                // Brand is null when the job has no design or the design has no brand; that null
                // is stored, and GetJobAttribute returns it just as it would for a missing key.
                var attrs = new Dictionary<string, string>{
                    { "JobName", job.Name },
                    { "JobID", job.ID },
                    { "JobMemo", job.Memo },
                    { "Status", job.Status.Name },
                    { "Brand", job.Design?.Brand?.Name }
                };

                // The logger is fetched only when a duplicate key turns up, so a job without
                // duplicates never asks LogManager for one.
                ILog omissionMultipleLogger = null;

                foreach (ICustomPropertyType customPropertyType in job.CustomPropertyTypes)
                {
                    ICustomPropertyValue customPropertyValue = job.GetCustomProperty(customPropertyType);
                    // The fixed keys are added first, so a custom property whose ID equals one of
                    // them, or repeats an earlier custom ID, is dropped and only logged.
                    if (!attrs.ContainsKey(customPropertyType.ID))
                    {
                        attrs.Add(customPropertyType.ID, customPropertyValue.DisplayString);
                    }
                    else
                    {
                        omissionMultipleLogger ??= LogManager.GetLogger(typeof(JobReportInfo));
                        omissionMultipleLogger.Info($@"omitting the adding of multiple property values for the same type: {customPropertyType.ID}; job {job.Name} {job.OID} - COL-7835");
                    }
                }

                jobAttributes.Add(job.OID, attrs);
            }
        }
        else
        {
            LogManager.GetLogger(typeof(JobReportInfo)).Info($"AddSampleJob multi job report - another job with the same sample already added -> omitting the custom properties of this further job {job?.Name} {job?.OID} - COL-7835");
        }
    }

    /// <summary>
    /// Returns null when the sample was never added, its job has no snapshot or the key is absent;
    /// for example, asking for "Brand" on a job without a design also yields null.
    /// </summary>
    public string GetJobAttribute(Guid sampleOid, string attribute)
    {
        if (sampleJob.TryGetValue(sampleOid, out var jobOid) && jobAttributes.TryGetValue(jobOid, out var attrs) && attrs.TryGetValue(attribute, out var value))
        {
            return value;
        }

        return null;
    }

    public string JobNames
    {
        get => jobNames;
        set => jobNames = value;
    }

    public string JobIDs
    {
        get => jobIDs;
        set => jobIDs = value;
    }

    public bool IsMultiJobReport
    {
        get => isMultiJobReport;
        set => isMultiJobReport = value;
    }

    public bool IsSingleSampleJobReport
    {
        get => isSingleSampleJobReport;
        set => isSingleSampleJobReport = value;
    }

    public bool IsSingleStandardJobReport
    {
        get => isSingleStandardJobReport;
        set => isSingleStandardJobReport = value;
    }

    public bool IsSelectedSampleJobReport
    {
        get => isSelectedSampleJobReport;
        set => isSelectedSampleJobReport = value;
    }

    public int Passed
    {
        get => passed;
        set => passed = value;
    }

    public int Failed
    {
        get => failed;
        set => failed = value;
    }

    public int Borderline
    {
        get => borderline;
        set => borderline = value;
    }

    public int Undefined
    {
        get => undefined;
        set => undefined = value;
    }

    /// <summary>
    /// Each percentage is its counter over Total; e.g. passed 3 and total 12 gives 3.0 / 12 * 100 =
    /// 25. The cast forces floating-point division, so a Total of 0 yields NaN for a zero count and
    /// positive infinity otherwise instead of throwing. Nothing here checks that the four counters
    /// add up to Total.
    /// </summary>
    public double PassedPercent => (double)passed / total * 100;

    public double FailedPercent => (double)failed / total * 100;

    public double BorderlinePercent => (double)borderline / total * 100;

    public double UndefinedPercent => (double)undefined / total * 100;

    public int Total
    {
        get => total;
        set => total = value;
    }

    public string BrandNames
    {
        get => brandNames;
        set => brandNames = value;
    }
}
