/*
 * Builds the job objects that reports print from: a copy narrowed to one standard, to one sample,
 * or to selected grid rows, or one job merging several jobs. Each builder starts from a clone of
 * the source job or from a new job made from the default template. It adds each dependent standard
 * before the physical samples placed under it, saves the job, and marks its JobReportInfo with the
 * kind of report. GetJobForResultGridData picks among the narrowing builders from the selected
 * rows. The GetMultiEntityJob overloads all lead into one method that also gathers names and pass
 * counts.
 */
using Selratia.Biz.Datasets;
using Selratia.Biz.Interfaces;
using Selratia.BusinessObject;
using Selratia.Domain.Constants;
using Selratia.QC.Model;
using System;
using System.Collections.Generic;

namespace Selratia.Reporting.Reports
{
    public class JobCreator
    {
        /// <summary>
        /// resultGridData must not be null, since Count is read first. One row together with a job
        /// selects a single-standard or single-sample copy; a null job, zero rows or several rows
        /// go to GetSelectedSampleJob.
        /// </summary>
        public static IJob GetJobForResultGridData(IJob job, IList<ResultGridData> resultGridData)
        {
            if (job == null || resultGridData.Count != 1)
            {
                return GetSelectedSampleJob(job, resultGridData);
            }
            IDependentStandard standard = resultGridData[0].ResultSequenceLine.DependentStandard;
            ISample sample = resultGridData[0].ResultSequenceLine.PhysicalSample;
            // A row without a physical sample stands for the standard itself.
            if (sample == null)
            {
                return GetSingleStandardJob(job, standard);
            }

            return GetSingleSampleJob(job, sample, standard);
        }

        /// <summary>
        /// Copies every sequence of the standard's result that has a physical sample and keeps each
        /// one's Sequence number.
        /// </summary>
        public static IJob GetSingleStandardJob(IJob job, IDependentStandard standard)
        {
            IJob singleStandardJob = job.Clone(false, false);
            IResult result = job.GetResult(standard);

            var swappedResultSequence = result.Swapped;

            IResultSequence newSwappedResultSequence = null;
            var resultSequences = result.GetResultSequenceEnum();

            singleStandardJob.AddDependentStandard(standard, false);
            while (resultSequences.MoveNext())
            {
                var resultSequence = resultSequences.Current;

                var physicalSample = resultSequence.PhysicalSample;
                if (physicalSample != null)
                {

                    IResultSequence newResultSequence = singleStandardJob.AddPhysicalSample(true, physicalSample, standard, false, true,
                        resultSequence.Sequence);
                    // Reference comparison maps the source's swapped sequence to its copy, so the
                    // copy records the same swap; if nothing matched, the clone's Swapped is left
                    // untouched.
                    if (resultSequence == swappedResultSequence)
                    {
                        newSwappedResultSequence = newResultSequence;
                    }
                }
            }

            if (newSwappedResultSequence != null)
            {
                singleStandardJob.GetResult(standard).Swapped = newSwappedResultSequence;
            }

            singleStandardJob.Save();
            // Identity and status fields are copied after Save, so the returned object shows the
            // source job's ID, name, user, dates and pass state.
            singleStandardJob.ID = job.ID;
            singleStandardJob.Name = job.Name;
            singleStandardJob.UserName = job.UserName;
            singleStandardJob.Status = job.Status;
            singleStandardJob.CreationDateLocal = job.CreationDateLocal;
            singleStandardJob.ModificationDateLocal = job.ModificationDateLocal;
            singleStandardJob.PassedAttribute = job.PassedAttribute;
            singleStandardJob.JobReportInfo = new JobReportInfo
            {
                IsSingleStandardJobReport = true
            };
            return singleStandardJob;
        }

        public static IJob GetSingleSampleJob(IJob job, ISample sample, IDependentStandard standard)
        {
            IJob singleSampleJob = job.Clone(false, false);
            IResult result = job.GetResult(standard);
            var swappedResultSequence = result.Swapped;
            var newStandard = standard;
            bool isStandardSwapped = false;
            // If the swapped sequence holds the requested sample, the swap is recreated on that
            // sample's new sequence. If it holds another sample, that sample is cast to
            // IDependentStandard and used as the standard in place of the one passed in.
            if (swappedResultSequence != null)
            {
                var physicalSample = swappedResultSequence.PhysicalSample;
                if (Equals(physicalSample, sample))
                {
                    isStandardSwapped = true;
                }
                else
                {
                    newStandard = (IDependentStandard)physicalSample;
                }
            }
            
            var resultSequences = result.GetResultSequenceEnum();
            // Sequence of the requested sample, matched by OID. The last match wins, and -1
            // remains when the sample is not under this result; e.g. sequences 1, 2, 3 with the
            // sample at 2 give 2.
            int newSequence = -1;
            while (resultSequences.MoveNext())
            {
                if (resultSequences.Current.PhysicalSample != null && resultSequences.Current.PhysicalSample.OID == sample.OID)
                {
                    newSequence = resultSequences.Current.Sequence;
                }
            }
            
            singleSampleJob.AddDependentStandard(newStandard, false);
            var sampleResultSequence = singleSampleJob.AddPhysicalSample(true, sample, newStandard, false, true, newSequence);
            if (isStandardSwapped)
            {
                singleSampleJob.GetResult(newStandard).Swapped = sampleResultSequence;
            }

            singleSampleJob.Save();
            singleSampleJob.ID = job.ID;
            singleSampleJob.Name = job.Name;
            singleSampleJob.UserName = job.UserName;
            singleSampleJob.Status = job.Status;
            singleSampleJob.CreationDateLocal = job.CreationDateLocal;
            singleSampleJob.ModificationDateLocal = job.ModificationDateLocal;
            singleSampleJob.PassedAttribute = job.PassedAttribute;
            singleSampleJob.JobReportInfo = new JobReportInfo
            {
                IsSingleSampleJobReport = true
            };
            return singleSampleJob;
        }

        /// <summary>
        /// Loads the job and stops scanning results after the one that holds the sample OID, taking
        /// that sequence's standard and sample. When nothing matches, both stay null and are passed
        /// on as null.
        /// </summary>
        public static IJob GetSingleSampleJob(Guid jobOid, Guid sampleOid)
        {
            IJob job = ColibriBusinessObjectFactory.GetJob(jobOid);
            IDependentStandard standard = null;
            ISample sample = null;
            var results = job.AllResultEnum;
            bool found = false;
            while (results.MoveNext() && !found)
            {
                var resultSequences = results.Current.GetResultSequenceEnum(true, null);
                while(resultSequences.MoveNext())
                {
                    if (resultSequences.Current.PhysicalSample != null && resultSequences.Current.PhysicalSample.OID == sampleOid)
                    {
                        standard = resultSequences.Current.DependentStandard;
                        sample = resultSequences.Current.PhysicalSample;
                        found = true;
                    }
                }
            }
            return GetSingleSampleJob(job, sample, standard);
        }
        
        /// <summary>
        /// Folders whose OID has no job are skipped, so the merged job can cover fewer jobs than
        /// there are rows.
        /// </summary>
        public static IJob GetMultiEntityJob(FolderDS folderDs)
        {
            List<IJob> jobs = new List<IJob>();
            foreach (var folderRow in folderDs.Folder)
            {
                IJob job = ColibriBusinessObjectFactory.GetJobIfExists(folderRow.Folder_OID);
                if (job != null)
                {
                    jobs.Add(job);
                }
            }
            return GetMultiEntityJob(jobs);
        }

        /// <summary>
        /// MinValue and MaxValue as bounds switch the date filter off.
        /// </summary>
        public static IJob GetMultiEntityJob(List<IJob> jobs)
        {
            return GetMultiEntityJob(jobs, DateTime.MinValue, DateTime.MaxValue);
        }

        public static IJob GetMultiEntityJob(List<IJob> jobs, DateTime start, DateTime end)
        {
            return GetMultiEntityJob(jobs, start, end, null);
        }

        public static IJob GetMultiEntityJob(List<IJob> jobs, DateTime start, DateTime end, ISet<Guid> standardsFilter)
        {
            IJob multiEntityJob = ColibriBusinessObjectFactory.GetDefaultJobTemplate().CreateJobFromTemplate();
            ISet<Guid> alreadyAddedStandards = new HashSet<Guid>();

            JobReportInfo jobReportInfo = new JobReportInfo();

            string jobNames = "";
            string jobIds = "";
            string brandNames = "";
            // Date filtering applies only when either bound differs from its default; a null
            // standardsFilter keeps every standard.
            bool addTimeCondition = end != DateTime.MaxValue || start != DateTime.MinValue;
            bool addStandardsCondition = standardsFilter != null;

            int passed = 0;
            int failed = 0;
            int borderline = 0;
            int undefined = 0;
            int total = 0;

            foreach (IJob job in jobs)
            {
                bool standardFound = false;
                foreach (IDependentStandard standard in job.DependentStandardList)
                {
                    // A standard shared by several jobs is added once, and JobReportInfo links its
                    // OID to the first job that had it. Samples from every job still go under that
                    // single standard.
                    if (!addStandardsCondition || standardsFilter.Contains(standard.OID))
                    {
                        standardFound = true;
                        if (!alreadyAddedStandards.Contains(standard.OID))
                        {
                            multiEntityJob.AddDependentStandard(standard, false);
                            jobReportInfo.AddSampleJob(standard.OID, job);
                            alreadyAddedStandards.Add(standard.OID);
                        }

                        var resultSequences = job.GetResult(standard).GetResultSequence(true, null);
                        foreach (IResultSequence resultSequence in resultSequences)
                        {
                            ISample sample = resultSequence.PhysicalSample;
                            // Samples whose measurement date is MinValue are kept whatever the
                            // range. Other samples must fall within start and end, and CompareTo
                            // keeps dates equal to either bound.
                            if (sample != null && addTimeCondition && sample.MeasurementDate != DateTime.MinValue)
                            {
                                if (sample.MeasurementDate.CompareTo(start) < 0 ||
                                    sample.MeasurementDate.CompareTo(end) > 0)
                                {
                                    sample = null;
                                }
                            }

                            if (sample != null)
                            {
                                // Each new sample OID in the merged job is mapped back to the job
                                // it came from.
                                Guid newSampleOid = multiEntityJob.AddPhysicalSample(true, sample, standard, false, true).OID;
                                jobReportInfo.AddSampleJob(newSampleOid, job);
                            }
                        }
                    }
                }

                // A job counts toward the names and tallies once any of its standards passes the
                // filter, even if the date check dropped all of its samples.
                if (standardFound)
                {
                    jobNames += job.Name + ", ";
                    jobIds += job.ID + ", ";
                    if (!string.IsNullOrEmpty(job.Design?.Brand?.Name))
                    {
                        brandNames += job.Design?.Brand?.Name + ", ";
                    }
                    // Override results count the same as plain pass or fail; any value other than
                    // the five named here is tallied as undefined.
                    if (job.PassedAttribute == Passed.PASSED || job.PassedAttribute == Passed.OVERRIDE_PASSED)
                    {
                        passed++;
                    }
                    else if (job.PassedAttribute == Passed.FAILED || job.PassedAttribute == Passed.OVERRIDE_FAILED)
                    {
                        failed++;
                    }
                    else if (job.PassedAttribute == Passed.BORDERLINE)
                    {
                        borderline++;
                    }
                    else
                    {
                        undefined++;
                    }
                    total++;
                }
            }

            // Removes the trailing separator: "A, B, " becomes "A, B", and an empty string stays
            // empty.
            jobNames = jobNames.Trim().TrimEnd(',');
            jobIds = jobIds.Trim().TrimEnd(',');
            brandNames = brandNames.Trim().TrimEnd(',');

            jobReportInfo.JobNames = jobNames;
            jobReportInfo.JobIDs = jobIds;
            jobReportInfo.BrandNames = brandNames;
            jobReportInfo.Passed = passed;
            jobReportInfo.Failed = failed;
            jobReportInfo.Borderline = borderline;
            jobReportInfo.Undefined = undefined;
            jobReportInfo.Total = total;
            jobReportInfo.IsMultiJobReport = true;

            ((JobImpl)multiEntityJob).JobReportInfo = jobReportInfo;
            // JobReportInfo is assigned through a JobImpl cast just above, so the default template
            // must produce a JobImpl. It is set before Save here, unlike in the single-standard
            // and single-sample copies.
            multiEntityJob.Save();
            return multiEntityJob;
        }

        /// <summary>
        /// A null job yields a new job from the default template instead of a clone. Each row's
        /// standard is added once; a row with a sample adds that sample at the row's Sequence, and
        /// a row without one contributes only its standard.
        /// </summary>
        private static IJob GetSelectedSampleJob(IJob job, IEnumerable<ResultGridData> resultGridData)
        {
            IJob selectedSampleJob = job == null
                ? ColibriBusinessObjectFactory.GetDefaultJobTemplate().CreateJobFromTemplate()
                : job.Clone(false, false);

            ISet<Guid> alreadyAddedStandards = new HashSet<Guid>();
            foreach (ResultGridData resultForSample in resultGridData)
            {
                IDependentStandard standard = resultForSample.ResultSequenceLine.DependentStandard;
                if (!alreadyAddedStandards.Contains(standard.OID))
                {
                    selectedSampleJob.AddDependentStandard(standard, false);
                    alreadyAddedStandards.Add(standard.OID);
                }
                ISample sample = resultForSample.ResultSequenceLine.PhysicalSample;
                if(sample != null)
                {
                    selectedSampleJob.AddPhysicalSample(true, sample, standard, false, true, resultForSample.Sequence);
                }
            }

            selectedSampleJob.JobReportInfo = new JobReportInfo
            {
                IsSelectedSampleJobReport = true
            };
            selectedSampleJob.Save();
            return selectedSampleJob;
        }
    }
}
