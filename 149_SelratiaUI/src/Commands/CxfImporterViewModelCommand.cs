/*
 * Synchronous import/export command that creates and initializes a CxF3 importer view model. It
 * installs that view model as the active tool on the given ImportExportViewModel and also returns
 * it to the caller.
 */
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Interfaces;
using Selratia.Localization.Abstractions;
using Selratia.Ui.ImportExport.CxF3;
using Selratia.Ui.ImportExport.Parent.ViewModels;
using Selratia.Ui.Interfaces;
using System;

namespace Selratia.Ui.Commands
{
    public class CxfImporterViewModelCommand : BaseCommandSync<ImportExportViewModel, CxF3ImporterViewModel>, IImportExportCommand<ImportExportViewModel, CxF3ImporterViewModel>
    {
        private readonly IObjectFactory objectFactory;

        public CxfImporterViewModelCommand(IColibriLoggerSingleton logger,
            IObjectFactory objectFactory) : base(logger, objectFactory)
        {
            this.objectFactory = objectFactory;
        }

        protected override CxF3ImporterViewModel OnExecute(ImportExportViewModel parameters)
        {
            var cxF3ViewModel = objectFactory.Create<CxF3ImporterViewModel>();
            cxF3ViewModel.Init();

            // This changes the caller's view model directly. The parameters value is not checked
            // for null.
            parameters.ImportExportTool = cxF3ViewModel;
            return cxF3ViewModel;
        }

        public override ColibriCommandType ColibriCommandType => ColibriCommandType.CxfImporterViewModelColibriCommand;

        /// <summary>
        /// Returns a delegate rather than a string, so the localized importer name is read each
        /// time the delegate is invoked.
        /// </summary>
        public Func<string> DisplayNameDelegate()
        {
            return () => LiteralsResx.CxFImporter;
        }
    }
}
