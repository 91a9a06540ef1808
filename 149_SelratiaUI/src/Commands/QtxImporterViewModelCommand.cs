/*
 * Command that builds a QtxImporterViewModel through the object factory, calls its Init, and sets
 * it as the ImportExportTool of the given ImportExportViewModel before returning it. DisplayName
 * and the interface's DisplayNameDelegate share one delegate, so both show the same localized
 * text.
 */
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.DependencyInjection;
using Selratia.Localization.Abstractions;
using Selratia.Ui.ImportExport.Parent.ViewModels;
using Selratia.Ui.ImportExport.Qtx;
using Selratia.Ui.Interfaces;

namespace Selratia.Ui.Commands
{
    public class QtxImporterViewModelCommand : BaseCommandSync<ImportExportViewModel, QtxImporterViewModel>, IImportExportCommand<ImportExportViewModel, QtxImporterViewModel>
    {
        private readonly IObjectFactory objectFactory;

        public QtxImporterViewModelCommand(IColibriLoggerSingleton logger, IObjectFactory objectFactory)
            : base(logger, objectFactory) => this.objectFactory = objectFactory;

        public override ColibriCommandType ColibriCommandType => ColibriCommandType.QtxImporterViewModelColibriCommand;
        /// <summary>
        /// The delegate is invoked on every read, so the localized text is looked up each time
        /// rather than cached.
        /// </summary>
        public override string DisplayName => DisplayNameDelegate().Invoke();

        public System.Func<string> DisplayNameDelegate() => () => LiteralsResx.QTXImport;

        protected override QtxImporterViewModel OnExecute(ImportExportViewModel parameters)
        {
            var vm = objectFactory.Create<QtxImporterViewModel>();
            vm.Init();
            parameters.ImportExportTool = vm;
            return vm;
        }
    }
}
