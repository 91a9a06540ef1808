/*
 * Builds the chart data for spot color tone values from an evaluation, a list of job measurements
 * and a job sequence number.
 */
using System.Collections.Generic;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Tuples;

namespace Selratia.Domain.Interfaces.Domain;

public interface ISpotColorToneValueChartService
{
    SpotColorToneValueChartData CreateChart(IEvaluation evaluationCondition, IList<JobMeasurement> measurements, int jobSequence);
}
