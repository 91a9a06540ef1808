/*
 * Command that, given the parent import/export view model, builds a new
 * IfrxRecipeImporterViewModel through the object factory, installs it as that parent's
 * ImportExportTool and returns the same instance as its result. Its display name comes from the
 * LiteralsResx IfrxRecipeImporter entry.
 */
using System;
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.DependencyInjection;
using Selratia.Localization.Abstractions;
using Selratia.Ui.ImportExport.Ifrx;
using Selratia.Ui.ImportExport.Parent.ViewModels;
using Selratia.Ui.Interfaces;

namespace Selratia.Ui.Commands
{
    public class IfrxImporterViewModelCommand : BaseCommandSync<ImportExportViewModel, IfrxRecipeImporterViewModel>, IImportExportCommand<ImportExportViewModel, IfrxRecipeImporterViewModel>
    {
        private readonly IObjectFactory objectFactory;

        public IfrxImporterViewModelCommand(IColibriLoggerSingleton logger, IObjectFactory objectFactory) : base(logger, objectFactory)
        {
            this.objectFactory = objectFactory;
        }
        public override ColibriCommandType ColibriCommandType => ColibriCommandType.IfrxImporterViewModelColibriCommand;
        /// <summary>
        /// A new delegate is built and invoked on every read, so the text is whatever LiteralsResx
        /// returns at that moment.
        /// </summary>
        public override string DisplayName => DisplayNameDelegate().Invoke();

        public Func<string> DisplayNameDelegate()
        {
            return () =>
            {
                return LiteralsResx.IfrxRecipeImporter;
            };
        }

        protected override IfrxRecipeImporterViewModel OnExecute(ImportExportViewModel parameters)
        {
            var ifrxRecipeImporterViewModel = objectFactory.Create<IfrxRecipeImporterViewModel>();
            // The parent keeps this instance as its active tool, and the return value is the same
            // reference.
            parameters.ImportExportTool = ifrxRecipeImporterViewModel;
            return ifrxRecipeImporterViewModel;
        }
    }
}
