/*
 * Creates ReportSettings entities with a new Oid and the Added state, then sets the given name and
 * report type. The name is stored without any null or length check.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.Reporting;
using Selratia.Domain.Interfaces.Factory;

namespace Selratia.Biz.Factories
{
    public class ReportSettingsFactory : EntityFactoryBase<ReportSettings>, IReportSettingsFactory
    {
        #region IReportSettingsFactory
        public ReportSettings CreateReportSettings(string name, ReportTypeEnum reportTypeEnum)
        {
            ReportSettings rs = Create();
            rs.Name = name;
            rs.ReportType = reportTypeEnum;
            return rs;
        }

        #endregion
    }
}
