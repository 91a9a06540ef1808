/*
 * Provides the same per-condition spot color tone value chart cache as CmykTargetViewDataSource,
 * but on the correction-aware WithCorrectionTargetViewDataSource base. That base also takes a
 * substrate factory and a colorant-set cache. Calling SpotColorToneValueChartData reads
 * TargetMeasurement.Id, lazily builds one chart per job sequence for that condition and Id, and
 * returns the charts keyed by the Oid of each sequence's matching measurement. Each chart is built
 * from the sequence's spot color measurements whose FulltoneId equals the target Id, with the
 * target measurement appended. Built charts stay in instance state across calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.DataContext.DataSource.Interface;
using Selratia.Domain.DataContext.WidgetDataSource;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Services.Job;
using Selratia.Domain.Tuples;

namespace Selratia.Domain.DataContext.ColorQualityDataContext.DataSource;

/// <summary>
/// The inherited TargetMeasurement, ColorQuality, Logger and FindCorrespondingCondition drive all
/// the chart building below.
/// </summary>
public class CmykWithCorrectionTargetViewDataSource : WithCorrectionTargetViewDataSource, IHasSpotColorToneValueChartOidListAndDefaultConditionOid
{
    private readonly ISpotColorToneValueChartService spotColorToneValueChartService;

    // Nested dictionary to store tonevalue charts organized by condition and target measurement
    private IDictionary<Guid, IDictionary<int, Dictionary<Guid, SpotColorToneValueChartData>>> spotColorToneValueChartDataByCondition;

    public CmykWithCorrectionTargetViewDataSource(IColorQualityService colorQualityService, ILimitHullService limitHullService, IJobSubstrateFactory jobSubstrateFactory, ToneValueChartService toneValueChartService, IColibriLoggerSingleton logger, IColorantSetWithoutCalibrationSamplesCache colorantSetWithoutCalibrationSamplesCache, IPropertyTypeService propertyTypeService, ISpotColorToneValueChartService spotColorToneValueChartService) : base(colorQualityService, limitHullService, jobSubstrateFactory, toneValueChartService, logger, propertyTypeService, colorantSetWithoutCalibrationSamplesCache)
    {
        this.spotColorToneValueChartService = spotColorToneValueChartService;
    }

    /// <summary>
    /// The caller receives the inner dictionary created during preparation, which may be empty when
    /// every sequence was skipped.
    /// </summary>
    public Dictionary<Guid, SpotColorToneValueChartData> SpotColorToneValueChartData(Guid conditionOid)
    {
        var targetMeasurementId = TargetMeasurement.Id;
        EnsureSpotColorToneValueChartDataPrepared(conditionOid, targetMeasurementId);
        return spotColorToneValueChartDataByCondition.TryGetValue(conditionOid, out var measurementDict) 
            ? measurementDict.TryGetValue(targetMeasurementId, out var result) ? result : null
            : null;
    }

    /// <summary>
    /// Returns early when ColorQuality or its JobSequences is null, or when one chart already
    /// exists per sequence.
    /// </summary>
    private void EnsureSpotColorToneValueChartDataPrepared(Guid conditionOid, int targetMeasurementId)
    {
        // Initialize the nested dictionary structure if not exists
        spotColorToneValueChartDataByCondition ??= new Dictionary<Guid, IDictionary<int, Dictionary<Guid, SpotColorToneValueChartData>>>();

        if (!spotColorToneValueChartDataByCondition.ContainsKey(conditionOid))
        {
            spotColorToneValueChartDataByCondition[conditionOid] = new Dictionary<int, Dictionary<Guid, SpotColorToneValueChartData>>();
        }

        if (!spotColorToneValueChartDataByCondition[conditionOid].ContainsKey(targetMeasurementId))
        {
            spotColorToneValueChartDataByCondition[conditionOid][targetMeasurementId] = [];
        }

        if (spotColorToneValueChartDataByCondition[conditionOid][targetMeasurementId] == null)
        {
            spotColorToneValueChartDataByCondition[conditionOid][targetMeasurementId] = [];
        }

        // Early exit if no job sequences
        if (ColorQuality?.JobSequences == null)
            return;

        // Check if data is fully prepared
        if (spotColorToneValueChartDataByCondition.ContainsKey(conditionOid) &&
            spotColorToneValueChartDataByCondition[conditionOid].ContainsKey(targetMeasurementId) &&
            spotColorToneValueChartDataByCondition[conditionOid][targetMeasurementId].Values.Count == ColorQuality.JobSequences.Count)
            return;

        // Process each job sequence
        foreach (var jobSequence in ColorQuality.JobSequences)
        {
            // Skipped sequences leave the stored count below JobSequences.Count, so they are
            // retried on every later call. For example, 4 sequences with one null Measurements
            // list give 3 charts, and 3 != 4 forces a full rebuild.
            var spotColorMeasurements = GetTargetIdRelatedMeasurements(jobSequence);

            // A null result comes only from a null sequence or a null Measurements list. A
            // sequence with no matching breakdowns still gets a chart from the target measurement
            // alone.
            if (spotColorMeasurements == null) continue;

            // Get the condition corresponding to the given condition oid
            var currentCondition = FindCorrespondingCondition(conditionOid);

            // Find the full tone of current sequence corresponding to target id
            var fulltoneOfCurrentSequenceCorrespondingToTargetId = jobSequence.Measurements.FirstOrDefault(m => m.Id == targetMeasurementId);
            // Without a measurement whose Id equals the target Id there is no Oid to key the chart
            // by, so the sequence is logged and skipped.
            if (fulltoneOfCurrentSequenceCorrespondingToTargetId == null)
            {
                Logger.ErrorFormat(" fulltoneOfCurrentSequenceCorrespondingToTargetId not found for Id {0} curve is skipped", targetMeasurementId);
                continue;
            }

            // Indexer assignment overwrites a chart already stored under the same Oid, so repeated
            // preparation does not grow the dictionary.
            spotColorToneValueChartDataByCondition[conditionOid][targetMeasurementId][fulltoneOfCurrentSequenceCorrespondingToTargetId.Oid] =
                spotColorToneValueChartService.CreateChart(currentCondition, spotColorMeasurements, jobSequence.Sequence);
        }
    }


    /// <summary>
    /// Will inject the target Measurement if exists
    /// </summary>
    /// <param name="jobSequence"></param>
    /// <returns></returns>
    private IList<JobMeasurement> GetTargetIdRelatedMeasurements(AbstractJobSequence jobSequence)
    { 
        var result = jobSequence?.Measurements?.Where(FilterCurrentSpotColorBreakdownMeasurements).ToList();
        if (result == null) return null;
        // The target is added after filtering, which guarantees the list passed to the chart
        // service always contains the full tone.
        result.Add(TargetMeasurement);
        return result;
    }

    /// <summary>
    /// Filter for measurements that cover the current target Id.
    /// </summary>
    /// <param name="measurement"></param>
    /// <returns></returns>
    private bool FilterCurrentSpotColorBreakdownMeasurements(JobMeasurement measurement)
    {
        var measurementMetadata = measurement.GetMetaData<JobMeasurementMetaDataCmykPrint>();
        // Selects spot color measurements whose FulltoneId points at the current target's Id.
        return measurementMetadata.IsSpotColor() && measurementMetadata.FulltoneId == TargetMeasurement.Id;
    }
}
