/*
 * Registers the data-browser copy, paste, export, import and delete commands and the import
 * helpers with the dependency-injection container. Each interface is mapped to the class that
 * serves it. Helper classes with no interface are registered under their own type, most of them as
 * singletons.
 */
using Selratia.Framework.DependencyInjection;
using Selratia.Library.Backend.Abstractions.Interfaces;
using Selratia.DataBrowser.DataBrowserCommands;
using Selratia.DataBrowser.DataBrowserCommands.FolderDsExport;

namespace Selratia;

public class C1Bindings : ColibriDiBindings
{
    public override void Register(IContainer container)
    {
        container.Register<IColorantSetDsExportToClipboard, ColorantSetDsExportToClipboard>();
        container.Register<IColorantSetDsPaste, ColorantSetDsPaste>();
        container.Register<IColorantSetDsExportToStream, ColorantSetDsExportToStream>();
        container.Register<IColorantSetDsImportFromStream, ColorantSetDsImportFromStream>();
        // With the Singleton lifestyle every consumer shares one instance;
        // ColorantSetDsExportToClipboard, for example, is handed this single ColorantSetCopy.
        container.Register<ColorantSetPaste>(LifeStyle.Singleton);
        container.Register<ColorantSetCopy>(LifeStyle.Singleton);
        container.Register<IRecipeDsPaste, DummyRecipeDsPaste>();
        container.Register<IRecipeDsExportToClipboard, DummyRecipeDsExportToClipboard>(LifeStyle.Transient);
        container.Register<IFolderDsExportToFile, FolderDsExportToFile>();
        container.Register<IFolderDsExportToClipboard, FolderDsExportToClipboard>();
        container.Register<IFolderDsPaste, FolderDsPaste>();
        container.Register<IFolderDsDelete, FolderDsDelete>();
        container.Register<IReportTemplateDsExportToClipboard, ReportTemplateDsExportToClipboard>();
        container.Register<IReportTemplateDsPaste, ReportTemplateDsPaste>();
        container.Register<ReportTemplateCopy>(LifeStyle.Singleton);
        container.Register<ReportTemplatePaste>(LifeStyle.Singleton);
        container.Register<DatabaseInfoCreator>(LifeStyle.Singleton);
        // These three form a chain: ArtificialSpectrumForImport receives the extractor and the
        // fallback calculator, and all three are shared singletons.
        container.Register<Selratia.ImportExport.CieLabFromExportSampleDsExtractor>(LifeStyle.Singleton);
        container.Register<Selratia.ImportExport.ArtificialSpectrumForImport>(LifeStyle.Singleton);
        container.Register<Selratia.ImportExport.ArtificialSpectrumWithFallback>(LifeStyle.Singleton);
    }
}
