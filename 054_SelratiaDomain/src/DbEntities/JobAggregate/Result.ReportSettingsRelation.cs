using Selratia.Domain.Abstractions;
using Selratia.Domain.DbEntities.Reporting;
using Selratia.Domain.Interfaces.Domain;

namespace Selratia.Domain.DbEntities.JobAggregate;

/// <summary>
/// The report settings a recipe step is linked to, as jobs and samples have; the recipe factories
/// carry it over from the template or the previous step.
/// </summary>
public partial class Result : IHasReportSettingsRelation
{
    private ReportSettingsRelation reportSettingsRelation;

    [InterAggregateProperty(PropertyAlias = "ReSeRe")]
    public virtual ReportSettingsRelation ReportSettingsRelation
    {
        get => reportSettingsRelation;
        set { SetValue(ref reportSettingsRelation, value, nameof(ReportSettingsRelation)); }
    }
}
