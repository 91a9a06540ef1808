/*
 * Command that, given the parent import/export view model, creates a Jb5ImporterViewModel through
 * the object factory, sets it as the parent's ImportExportTool and returns that same instance. Its
 * display name is the LiteralsResx Jb5Importer text.
 */
using System;
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.DependencyInjection;
using Selratia.Localization.Abstractions;
using Selratia.Ui.ImportExport.Jb5;
using Selratia.Ui.ImportExport.Parent.ViewModels;
using Selratia.Ui.Interfaces;

namespace Selratia.Ui.Commands
{
    public class Jb5ImporterViewModelCommand : BaseCommandSync<ImportExportViewModel, Jb5ImporterViewModel>, IImportExportCommand<ImportExportViewModel, Jb5ImporterViewModel>
    {
        private readonly IObjectFactory objectFactory;

        public Jb5ImporterViewModelCommand(IColibriLoggerSingleton logger, IObjectFactory objectFactory) : base(logger, objectFactory)
        {
            this.objectFactory = objectFactory;
        }
        public override ColibriCommandType ColibriCommandType => ColibriCommandType.Jb5ImporterViewModelColibriCommand;
        /// <summary>
        /// The delegate is rebuilt and invoked on every read, so nothing is cached.
        /// </summary>
        public override string DisplayName => DisplayNameDelegate().Invoke();

        public Func<string> DisplayNameDelegate()
        {
            return () =>
            {
                return LiteralsResx.Jb5Importer;
            };
        }

        protected override Jb5ImporterViewModel OnExecute(ImportExportViewModel parameters)
        {
            var jb5ImporterViewModel = objectFactory.Create<Jb5ImporterViewModel>();
            // This assignment switches the parent's active tool; the returned value is the same
            // reference.
            parameters.ImportExportTool = jb5ImporterViewModel;
            return jb5ImporterViewModel;
        }
    }
}
