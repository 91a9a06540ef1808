/*
 * Registers the reporting services with the DI container as singletons: ReportService is
 * registered for the report service, maker and viewer interfaces, alongside the service check and
 * the DevExpress deserialization settings configurator.
 */
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.DependencyInjection;

namespace Selratia.Reporting;

public class C13WindowsBindings : ColibriDiBindings
{
    public override void Register(IContainer container)
    {
        container.Register<IReportServiceCheck, ReportServiceCheck>(LifeStyle.Singleton);
        container.Register<IReportService, ReportService>(LifeStyle.Singleton);
        container.Register<IReportViewer, ReportService>(LifeStyle.Singleton);
        container.Register<IReportMaker, ReportService>(LifeStyle.Singleton);

        container.Register<IDevExpressDeserializationSettingsConfigurator, DevExpressDeserializationSettingsConfigurator>(LifeStyle.Singleton);
    }
}
