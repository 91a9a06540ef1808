/*
 * Query helpers for JobMeasurement sequences: WithId returns the first match by Id or null, and
 * GetIds projects the Ids lazily, so they are evaluated only when enumerated.
 */
using System.Collections.Generic;
using System.Linq;

namespace Selratia.Domain.DbEntities.ColorQualityAggregate;

public static class JobMeasurementSequenceExtensions
{
    public static JobMeasurement? WithId(this IEnumerable<JobMeasurement> @this, int id)
    {
        return @this.FirstOrDefault(measurement => measurement.Id == id);
    }

    public static IEnumerable<int> GetIds(this IEnumerable<JobMeasurement> @this)
    {
        return @this.Select(measurement => measurement.Id);
    }
}
