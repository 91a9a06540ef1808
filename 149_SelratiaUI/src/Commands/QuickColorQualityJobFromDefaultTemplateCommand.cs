/*
 * Context-menu command that starts a quick color-quality job from the user's default quick-job
 * template. Availability is decided entirely by PreQuickColorQualityJobFromTemplateCommand. On
 * execution the template Oid is read from the user state and the ColorQuality is loaded from the
 * repository. It is then bundled with the selected elements, the main view model and the optional
 * folder type into parameters for QuickColorQualityJobFromTemplateCommand, whose result is
 * returned unchanged.
 */
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.DependencyInjection;
using Selratia.Ui.Interfaces;
using Selratia.Localization.Abstractions;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Ui.Commands
{
    public class QuickColorQualityJobFromDefaultTemplateCommand : BaseCommandAsyncWithBaseResult<ContextMenuCommandParameters>, Interfaces.IContextMenuCommand<ContextMenuCommandParameters>
    {
        private readonly IColorQualityRepository colorQualityRepository;
        private readonly IObjectFactory objectFactory;
        private readonly QuickColorQualityJobFromTemplateCommand qualityJobFromTemplateCommand;
        private readonly PreQuickColorQualityJobFromTemplateCommand preColorQualityJobFromTemplateCommand;
        public QuickColorQualityJobFromDefaultTemplateCommand(IColibriLoggerSingleton logger,
            QuickColorQualityJobFromTemplateCommand qualityJobFromTemplateCommand,
            PreQuickColorQualityJobFromTemplateCommand preColorQualityJobFromTemplateCommand,
            IColorQualityRepository colorQualityRepository, IObjectFactory objectFactory)
            : base(logger, objectFactory)
        {
            this.qualityJobFromTemplateCommand = qualityJobFromTemplateCommand;
            this.preColorQualityJobFromTemplateCommand = preColorQualityJobFromTemplateCommand;
            this.colorQualityRepository = colorQualityRepository;
            this.objectFactory = objectFactory;
        }

        /// <summary>
        /// Delegates completely, so this command is offered exactly when the pre-command would be.
        /// </summary>
        public bool CanExecute(ContextMenuCommandParameters contextMenuParameters)
            => preColorQualityJobFromTemplateCommand.CanExecute(contextMenuParameters);

        public override ColibriCommandType ColibriCommandType => ColibriCommandType.QuickColorQualityJobFromDefaultTemplateColibriCommand;

        protected override async Task<ICommandResultBase> OnExecuteAsync(ContextMenuCommandParameters parameters, CancellationToken cancellationToken)
        {
            var userState = objectFactory.Create<IUserState>();
            var templateOidUsedForQuickJob = userState.ColorQualitySettings.TemplateOidUsedForQuickJob;
            // An empty Guid means no default quick-job template is set; the command fails with a
            // localized message and loads nothing.
            if (templateOidUsedForQuickJob.Equals(Guid.Empty))
                return new CommandResult(false, LiteralsResx.PleaseDefineDefaultQuickJobTemplate);

            // The context-menu parameters are passed where OpenPreviewElementsCommandParameters is
            // expected, so they must convert to that type for this call.
            var openCommandParameters = await GetParametersAsync(parameters, templateOidUsedForQuickJob, cancellationToken).ConfigureAwait(false);
            var result = await qualityJobFromTemplateCommand.ExecuteAsync(openCommandParameters, cancellationToken).ConfigureAwait(false);
            return result;
        }

        private async Task<QuickColorQualityJobCommandParameters> GetParametersAsync(OpenPreviewElementsCommandParameters contextMenuParameters, Guid templateOidUsedForQuickJob, CancellationToken cancellationToken)
        {
            // Loads the template by the stored Oid, honoring the cancellation token, and puts the
            // result into the new parameters as loaded.
            var qualityExport = await colorQualityRepository.GetSingleAsync(templateOidUsedForQuickJob, cancellationToken).ConfigureAwait(false);
            return new QuickColorQualityJobCommandParameters(contextMenuParameters.Elements, contextMenuParameters.MainViewModel, contextMenuParameters.OptionalFolderType, qualityExport);
        }
    }
}
