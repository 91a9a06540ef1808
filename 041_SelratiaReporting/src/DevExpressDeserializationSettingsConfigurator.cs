using Selratia.Biz.Datasets;
using Selratia.Domain.Interfaces.Services;
using Selratia.Reporting.Windows.Reports;
using DevExpress.Utils;

namespace Selratia.Reporting
{
    /// <summary>
    /// coniguro the part of the application for allowed loading of report templates
    /// </summary>
    public class DevExpressDeserializationSettingsConfigurator : IDevExpressDeserializationSettingsConfigurator
    {
        public void RegisterTrustedAssembly()
        {
            // Template deserialization accepts types only from registered assemblies, so loading a
            // stored template that references dataset or data-source types would fail without
            // these.
            DeserializationSettings.RegisterTrustedAssembly(typeof(ReportDS).Assembly);
            DeserializationSettings.RegisterTrustedAssembly(typeof(WinFormsDataSourceProvider).Assembly);
        }
    }
}
