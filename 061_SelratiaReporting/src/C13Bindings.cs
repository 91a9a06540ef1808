/*
 * Maps the reporting interfaces to their implementations, all with scoped lifestyle:
 * ReportServiceCheck serves the creation check, and WebReportService is registered for the report
 * service, viewer and maker interfaces.
 */
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.DependencyInjection;

namespace Selratia.Reporting;

public class C13Bindings : ColibriDiBindings
{
    public override void Register(IContainer container)
    {
        container.Register<IReportServiceCheck, ReportServiceCheck>(LifeStyle.Scoped);
        container.Register<IReportService, WebReportService>(LifeStyle.Scoped);
        container.Register<IReportViewer, WebReportService>(LifeStyle.Scoped);
        container.Register<IReportMaker, WebReportService>(LifeStyle.Scoped);
    }
}
