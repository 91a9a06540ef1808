/*
 * Builds the report data contexts for a color quality job, choosing the kind of context from a job
 * layout tab type identifier. Both public entry points go through one dispatcher, which sends each
 * tab type to one of four private builders. Each builder gets a data source from the object
 * factory and initializes it first. It then wraps that source in a JobDataContext, so a context
 * never sees an uninitialized source unless template mode has no measurement to use. Template mode
 * asks for at most one context for the report designer; otherwise target tabs get one context per
 * page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selratia.Domain.Constants;
using Selratia.Domain.DataContext;
using Selratia.Domain.DataContext.ColorQualityDataContext;
using Selratia.Domain.DataContext.ColorQualityDataContext.DataSource;
using Selratia.Domain.DataContext.DataSource.Interface;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.DependencyInjection;

namespace Selratia.Biz.Factories.ColorQualityAggregate
{
    public class ColorQualityDataContextFactory: IColorQualityDataContextFactory
    {
        /// <summary>
        /// Every data source and JobDataContext is obtained through this factory by type, never
        /// constructed directly.
        /// </summary>
        private readonly IObjectFactory factory;
        /// <summary>
        /// Used only to record missing targets or inconsistent metadata; those cases are logged and
        /// handled, not thrown.
        /// </summary>
        private readonly IColibriLoggerSingleton log;
        public ColorQualityDataContextFactory(IObjectFactory factory, IColibriLoggerSingleton log)
        {
            this.factory = factory;
            this.log = log;
        }
        /// <summary>
        /// Generate Data context for a Job
        /// </summary>
        private IList<IColibriDataContext> CreateJobDataContext(ColorQuality aColorQuality, bool isReportView)
        {
            // isReportView reaches only this data source. The result is always a one-element list,
            // whether or not template mode is on.
            var dataSource = factory.Create<JobOverviewDataSource>();
            dataSource.Initialize(aColorQuality, isReportView);
            var jobContext = factory.Create<JobDataContext>();
            jobContext.Initialize(dataSource);
            return new List<IColibriDataContext>{jobContext};
        }
        /// <summary>
        /// Generate Data context for the CMYK and SpotColor Measurements of a Job
        /// </summary>
        private IList<IColibriDataContext> CreateCmykAndSpotMeasurementDataContexts(ColorQuality aColorQuality)
        {
            var dataSource = factory.Create<CmykAndSpotJobMeasurementDataSource>();
            dataSource.Initialize(aColorQuality);
            var jobContext = factory.Create<JobDataContext>();
            jobContext.Initialize(dataSource);
            return new List<IColibriDataContext>{jobContext};
        }
        /// <summary>
        /// Generate Data context for DataSource that use the Target sequence.
        /// Pagination is by target.
        /// </summary>
        /// <param name="aTemplateModeOn">true if we only need one template context.</param>
        private IList<IColibriDataContext> CreateGenericSingleMultiColorTargetDataContexts<TSource>(
            ColorQuality aColorQuality, bool aTemplateModeOn) where TSource : TargetViewDataSource
        {
            var dataContexts = new List<IColibriDataContext>();
            // A null Target makes the lifted Count null, and the comparison is then false. So a
            // null target and an empty measurement list both take the else branch, and the
            // null-forgiving access below relies on this check.
            if (0 < aColorQuality.Target?.Measurements.Count)
            {
                // Ordering by Id fixes the page order, so measurements with Ids 7, 3 and 5 produce
                // pages 3, 5 and 7.
                var sortedMeasurements = aColorQuality.Target!.Measurements.OrderBy(m => m.Id);
                foreach (var target in sortedMeasurements)
                {
                    var dataSource = factory.Create<TSource>();
                    dataSource.Initialize(target, aColorQuality);
                    var jobContext = factory.Create<JobDataContext>();
                    jobContext.Initialize(dataSource);
                    dataContexts.Add(jobContext);

                    // In template mode only the measurement with the lowest Id yields a context.
                    if (aTemplateModeOn) //Just break after first element...
                    {
                        break;
                    }
                }
            }
            else
            {
                log.ErrorFormat("{0} no target to initialize a JobTargetDataContext context", GetType());
                // The designer still needs a template, so one context is returned over a data
                // source that is created but never initialized. Outside template mode the result
                // is an empty list.
                if (aTemplateModeOn)
                {
                    var dataSource = factory.Create<TSource>();
                    var jobContext = factory.Create<JobDataContext>();
                    jobContext.Initialize(dataSource);
                    dataContexts.Add(jobContext);
                }
            }
            return dataContexts;
        }
        /// <summary>
        /// Generate Data context for DataSource that use the Target sequence.
        /// Pagination is only for CMYK and SpotColor Measurements.
        /// </summary>
        /// <param name="aTemplateModeOn">true if we only need one template context.</param>
        private IList<IColibriDataContext> CreateGenericCmykAndSpotDataContexts<TSource>(ColorQuality aColorQuality,
            bool aTemplateModeOn) where TSource : TargetViewDataSource
        {
            var dataContexts = new List<IColibriDataContext>();
            // The same null and empty check as in the single/multi color builder; here failing it
            // only skips the loop, and the empty-result case is handled after it.
            if (0 < aColorQuality.Target?.Measurements.Count)
            {
                var sortedMeasurements = aColorQuality.Target!.Measurements.OrderBy(m => m.Id);
                foreach (var target in sortedMeasurements)
                {
                    //We only paginate the FullTone SpotColors.
                    var metaDataPrint = target.GetMetaDataAs<JobMeasurementMetaDataCmykPrint>();
                    // Measurements whose metadata is not the CmykPrint type produce no context;
                    // they are only logged.
                    if (metaDataPrint != null)
                    {
                        // Measurements that are not full-tone spot colors are skipped without
                        // logging, so a job with no full-tone spot can end up with no contexts.
                        if (!metaDataPrint.IsFullToneSpotColor())
                        {
                            continue;
                        }
                        var dataSource = factory.Create<TSource>();
                        dataSource.Initialize(target, aColorQuality);
                        var jobContext = factory.Create<JobDataContext>();
                        jobContext.Initialize(dataSource);
                        dataContexts.Add(jobContext);
                        if (aTemplateModeOn)
                        {
                            break; //Add only one element...
                        }
                    }
                    else
                    {
                        log.ErrorFormat("Not consistent! MetaData was not of type {0} event though job type was CmykPrint.", nameof(JobMeasurementMetaDataCmykPrint));
                    }
                }
            }

            // Reached whenever the loop added nothing: a null target, no measurements, or no
            // full-tone spot color among them.
            if(1>dataContexts.Count)
            {
                log.ErrorFormat("{0} no target to initialize a JobTargetDataContext context", GetType());
                if (aTemplateModeOn)
                {
                    var dataSource = factory.Create<TSource>();
                    // The fallback takes the first measurement by list position, not the lowest
                    // Id, and it need not be a full-tone spot. With no measurements at all, the
                    // data source stays uninitialized.
                    if (0 < aColorQuality.Target?.Measurements.Count)
                    {
                        //Patch the data source to make sure there is a valid measurement. This is just used for UI
                        //and will just generated exceptions in this case.
                        dataSource.Initialize(aColorQuality.Target!.Measurements[0], aColorQuality);
                    }
                    var jobContext = factory.Create<JobDataContext>();
                    jobContext.Initialize(dataSource);
                    dataContexts.Add(jobContext);
                }
            }
            return dataContexts;
        }

        /// <summary>
        /// This method return the optional configuration that is used by the
        /// report designer.
        /// </summary>
        public IColibriDataContext CreateDataContextTemplatesFromOids(Guid aJobLayoutTabTypeOid,
            ColorQuality aColorQuality)
        {
            // isReportView is fixed to false here. In template mode every builder returns at least
            // one context, so FirstOrDefault yields null only if a builder's list is empty.
            var result = CreateDataContextsFromOidsInternal(aJobLayoutTabTypeOid, aColorQuality, true, false);
            return result.FirstOrDefault();
        }

        /// <summary>
        /// Used after initialising for pagination. Returns all data contexts of the given job layout tab.
        /// </summary>
        public IList<IColibriDataContext> CreateDataContextsFromOids(Guid aJobLayoutTabTypeOid,
            ColorQuality aColorQuality, bool isReportView)
        {
            // With template mode off, the target-view builders can return an empty list when there
            // is no target, no measurement or no full-tone spot color.
            return CreateDataContextsFromOidsInternal(aJobLayoutTabTypeOid, aColorQuality, false, isReportView);
        }

        private IList<IColibriDataContext> CreateDataContextsFromOidsInternal(Guid aJobLayoutTabTypeOid,
            ColorQuality aColorQuality, bool aTemplateModeOn, bool isReportView)
        {
            // A guid that matches no tab type throws here, before any factory call.
            var jobLayoutTabType = JobLayoutTabType.TryGetFromGuid(aJobLayoutTabTypeOid);
            if (jobLayoutTabType == null)
            {
                throw new InvalidOperationException($"Unknown job layout tab '{aJobLayoutTabTypeOid}'");
            }
            // The six overview tabs share one builder and ignore template mode, always giving
            // exactly one context.
            if (jobLayoutTabType == JobLayoutTabType.SingleMultiColorJobOverview
                || jobLayoutTabType == JobLayoutTabType.SingleMultiColorWithCorrectionJobOverview
                || jobLayoutTabType == JobLayoutTabType.CmykAndSpotJobOverview
                || jobLayoutTabType == JobLayoutTabType.CmykAndSpotWithCorrectionJobOverview
                || jobLayoutTabType == JobLayoutTabType.IndustrialJobOverview
                || jobLayoutTabType == JobLayoutTabType.IndustrialWithCorrectionJobOverview)
            {
                return CreateJobDataContext(aColorQuality, isReportView);
            }
            // Measurement tabs also give one context; neither template mode nor isReportView
            // reaches this builder.
            if (jobLayoutTabType == JobLayoutTabType.CmykAndSpotJobMeasurement
                || jobLayoutTabType == JobLayoutTabType.CmykAndSpotWithCorrectionJobMeasurement)
            {
                return CreateCmykAndSpotMeasurementDataContexts(aColorQuality);
            }
            
            if (jobLayoutTabType == JobLayoutTabType.SingleMultiColorJobTargetView
                || jobLayoutTabType == JobLayoutTabType.IndustrialJobTargetView)
            {
                // The type argument only selects which data source is created; the generic
                // constraint requires it to derive from TargetViewDataSource.
                return CreateGenericSingleMultiColorTargetDataContexts<TargetViewDataSource>(aColorQuality, aTemplateModeOn);
            }
            
            if (jobLayoutTabType == JobLayoutTabType.SingleMultiColorWithCorrectionJobTargetView
                || jobLayoutTabType == JobLayoutTabType.IndustrialWithCorrectionJobTargetView)
            {
                // The with-correction tabs use the same per-target pagination, with the correction
                // data source.
                return CreateGenericSingleMultiColorTargetDataContexts<WithCorrectionTargetViewDataSource>(aColorQuality, aTemplateModeOn);
            }

            // Spot color tabs paginate only the full-tone spot colors rather than every target.
            if (jobLayoutTabType == JobLayoutTabType.CmykAndSpotJobSpotColorView)
            {
                return CreateGenericCmykAndSpotDataContexts<CmykTargetViewDataSource>(aColorQuality, aTemplateModeOn);
            }

            if (jobLayoutTabType == JobLayoutTabType.CmykAndSpotWithCorrectionJobSpotColorView)

            {
                return CreateGenericCmykAndSpotDataContexts<CmykWithCorrectionTargetViewDataSource>(aColorQuality, aTemplateModeOn);
            }
            // Reached by tab types that TryGetFromGuid recognizes but that none of the branches
            // above handle.
            throw new ArgumentOutOfRangeException($"Unknown DataContext TypeOid ({aJobLayoutTabTypeOid}).");
        }
    }
}
