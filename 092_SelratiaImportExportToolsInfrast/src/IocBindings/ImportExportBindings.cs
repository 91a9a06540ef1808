/*
 * Registers the CxF3, QTX and batching-system readers, writers and exporters in the container,
 * each as a singleton, so one instance per container serves every resolution. The spectrum
 * converter is registered under its own concrete type, so it is resolved by class rather than
 * through an interface.
 */
using Selratia.Framework.DependencyInjection;
using Selratia.ImportExportTools.Abstractions.Interfaces;
using Selratia.ImportExportTools.Abstractions.Interfaces.Cxf;
using Selratia.ImportExportTools.Abstractions.Interfaces.FluidDosingSystem;
using Selratia.ImportExportTools.Abstractions.Interfaces.InkMaker;
using Selratia.ImportExportTools.Abstractions.Interfaces.Qtx;
using Selratia.ImportExportTools.Abstractions.Interfaces.UniversalBatchingSystem;
using Selratia.ImportExportTools.Infrastructure.Cxf;
using Selratia.ImportExportTools.Infrastructure.FluidDosingSystem;
using Selratia.ImportExportTools.Infrastructure.InkMaker;
using Selratia.ImportExportTools.Infrastructure.Qtx;
using Selratia.ImportExportTools.Infrastructure.Shared;
using Selratia.ImportExportTools.Infrastructure.UniversalBatchingSystem;

namespace Selratia.ImportExportTools.Infrastructure.IocBindings;

public class ImportExportBindings : ColibriDiBindings
{
    public override void Register(IContainer container)
    {
        container.Register<ICxF3StreamReader, CxF3StreamReader>(LifeStyle.Singleton);
        container.Register<ICxF3StreamWriter, CxF3StreamWriter>(LifeStyle.Singleton);
        container.Register<ICxF3Reader, CxF3Reader>(LifeStyle.Singleton);

        container.Register<IImportExportDateTimeProvider, ImportExportDateTimeProvider>(LifeStyle.Singleton);
        container.Register<CxF3SpectrumConverter, CxF3SpectrumConverter>(LifeStyle.Singleton);

        container.Register<IUniversalBatchingSystemExporter,UniversalBatchingSystemExporter >(LifeStyle.Singleton);
        // The exporters shown keep only a readonly logger and hold all export data in locals, so
        // one shared instance carries no state between calls.
        container.Register<IFluidDosingSystemExporter,FluidDosingSystemExporter >(LifeStyle.Singleton);
        container.Register<IInkMakerExporter,InkMakerExporter>(LifeStyle.Singleton);

        container.Register<IQtxStreamReader, QtxStreamReader>(LifeStyle.Singleton);
        container.Register<IQtxStreamWriter, QtxStreamWriter>(LifeStyle.Singleton);
    }
}
