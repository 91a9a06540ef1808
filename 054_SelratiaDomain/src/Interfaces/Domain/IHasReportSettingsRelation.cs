/*
 * Entity that holds a settable relation to its report settings.
 */
using Selratia.Domain.DbEntities.Reporting;

namespace Selratia.Domain.Interfaces.Domain
{
    public interface IHasReportSettingsRelation
    {
        ReportSettingsRelation ReportSettingsRelation { get; set; }
    }
}
