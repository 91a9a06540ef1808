/*
 * Builds strip comparison elements for one condition from job sequences, a limit template and
 * limit preference, and target measurements; a flag controls whether the result is sorted by
 * group.
 */
using System.Collections.Generic;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorQualityAggregate;

namespace Selratia.Domain.DataContext.WidgetDataSource
{
    public interface IStripComparisonService
    {
        List<StripComparisonElements> CreateChart(ColorQualityLimitPreference limitPreference, List<JobSequence> jobSequences,
            JobLimitTemplate jobLimitTemplate, JobCondition jobCondition, IList<JobMeasurement> targetJobMeasurements, bool sortByGroup);
    }
}
