/*
 * Command that, given the parent import/export view model, creates an
 * IfsxColorantSetImporterViewModel through the object factory, makes it the parent's
 * ImportExportTool and initializes it with a spectrum condition before returning it. The display
 * name is read from LiteralsResx on every access.
 */
using System;
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.DependencyInjection;
using Selratia.Localization.Abstractions;
using Selratia.Ui.ImportExport.Ifsx;
using Selratia.Ui.ImportExport.Parent.ViewModels;
using Selratia.Ui.Interfaces;

namespace Selratia.Ui.Commands
{
    public class IfsxImporterViewModelCommand : BaseCommandSync<ImportExportViewModel, IfsxColorantSetImporterViewModel>, IImportExportCommand<ImportExportViewModel, IfsxColorantSetImporterViewModel>
    {
        private readonly IObjectFactory objectFactory;

        public IfsxImporterViewModelCommand(IColibriLoggerSingleton logger, IObjectFactory objectFactory) : base(logger, objectFactory)
        {
            this.objectFactory = objectFactory;
        }
        public override ColibriCommandType ColibriCommandType => ColibriCommandType.IfsxImporterViewModelColibriCommand;
        /// <summary>
        /// Building and invoking the delegate on each read means no text is cached in the command.
        /// </summary>
        public override string DisplayName => DisplayNameDelegate().Invoke();

        public Func<string> DisplayNameDelegate()
        {
            return () =>
            {
                return LiteralsResx.IfsxColorantSetImporter;
            };
        }

        protected override IfsxColorantSetImporterViewModel OnExecute(ImportExportViewModel parameters)
        {
            var ifsxColorantSetImporterViewModel = objectFactory.Create<IfsxColorantSetImporterViewModel>();
            parameters.ImportExportTool = ifsxColorantSetImporterViewModel;
            // Order matters: the assignment above runs first, so this reads the spectrum condition
            // back from the new tool itself through the parent; swapping the two lines would query
            // whatever tool the parent held before.
            ifsxColorantSetImporterViewModel.Init(parameters.ImportExportTool.GetSpectrumConditionOfActiveSpectro());
            return ifsxColorantSetImporterViewModel;
        }
    }
}
