/*
 * Registers the report conversion services as singletons, so the whole-database converter and all
 * other users share one converter and one path provider.
 */
namespace Selratia.Services.ReportConverter
{
    using Selratia.Domain.Interfaces.Services;
    using Selratia.Framework.DependencyInjection;

    public class ServiceReportConverterBindings : ColibriDiBindings
    {
        public override void Register(IContainer diContainer)
        {
            // The converter keeps only readonly fields set in its constructor, and each
            // conversion's state stays local to the call.
            diContainer.Register<ICodeDomToXmlReportConverter, CodeDomToXmlReportConverter>(LifeStyle.Singleton);
            diContainer.Register<ICodeDomToXmlReportConverterPathProvider, CodeDomToXmlReportConverterPathProvider>(LifeStyle.Singleton);
            diContainer.Register<IWholeDatabaseCodeDomToXmlReportConverter, WholeDatabaseCodeDomToXmlReportConverter>(LifeStyle.Singleton);
        }
    }
}
