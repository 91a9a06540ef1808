/*
 * Builds a named ReportSettings entity of a given ReportTypeEnum.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.Reporting;

namespace Selratia.Domain.Interfaces.Factory;

public interface IReportSettingsFactory : IEntityFactoryBase<ReportSettings>
{
    ReportSettings CreateReportSettings(
        string name,
        ReportTypeEnum reportTypeEnum);
}
