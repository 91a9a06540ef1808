/*
 * Lets a user start a quick color-quality job from a context menu by first picking a color-quality
 * template. CanExecute shows the entry only when there is a selection, a main view model, and at
 * least one element that QuickColorQualityJobFromTemplateCommand.IsAllowedElement accepts.
 * OnExecuteAsync opens the modal template library and passes it a callback. When a template is
 * chosen, the callback loads it and runs the injected job command on the elements selected from
 * the menu. The selection, the view model and the cancellation token are captured in that callback
 * and travel from the menu click to the job command.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.Events;
using Selratia.Domain.Exceptions;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;
using Selratia.Framework.DependencyInjection;
using Selratia.Ui.Interfaces;

namespace Selratia.Ui.Commands
{
    public class PreQuickColorQualityJobFromTemplateCommand : BaseCommandAsyncWithBaseResult<ContextMenuCommandParameters>, IContextMenuCommand<ContextMenuCommandParameters>
    {
        /// <summary>
        /// Does the actual job creation once a template is known; this class only obtains the
        /// template.
        /// </summary>
        private readonly QuickColorQualityJobFromTemplateCommand qualityJobFromTemplateCommand;
        private readonly ILibraryUiService libraryUiService;
        private readonly IDataBrowserBizService dataBrowserBizService;

        public PreQuickColorQualityJobFromTemplateCommand(IColibriLoggerSingleton logger,
            QuickColorQualityJobFromTemplateCommand qualityJobFromTemplateCommand,
            ILibraryUiService libraryUiService,
            IDataBrowserBizService dataBrowserBizService,
            IObjectFactory objectFactory) : base(logger, objectFactory)
        {
            this.qualityJobFromTemplateCommand = qualityJobFromTemplateCommand;
            this.libraryUiService = libraryUiService;
            this.dataBrowserBizService = dataBrowserBizService;
        }

        public bool CanExecute(ContextMenuCommandParameters contextMenuParameters)
        {
            if (contextMenuParameters == null)
            {
                throw new ArgumentNullException(nameof(contextMenuParameters));
            }

            if (contextMenuParameters.Elements.Count == 0)
            {
                Logger.Debug("No element selected.");
                return false;
            }

            if (contextMenuParameters.MainViewModel == null)
            {
                Logger.Debug("No MainViewModel available.");
                return false;
            }

            // One allowed element is enough; disallowed elements in the same selection don't hide
            // the entry.
            return contextMenuParameters.Elements.FirstOrDefault(QuickColorQualityJobFromTemplateCommand.IsAllowedElement) != null;
        }

        protected override async Task<ICommandResultBase> OnExecuteAsync(ContextMenuCommandParameters parameters, CancellationToken cancellationToken)
        {
            // The main view model is passed with an as-cast, so a view model of another type
            // reaches the library service as null. Success is returned as soon as this await
            // finishes, whether or not a template was picked or the job worked. The job's outcome
            // shows only through the callback's logging and error display.
            await libraryUiService.SelectColorQualityTemplateFromModalLibraryAsync(parameters.MainViewModel as ObriLin.Core.RamphastosViewModel,
                                                                                   async (_, e) => await OpenElementEventHandlerColorQualityAsync(e,
                                                                                                                                                 parameters.Elements,
                                                                                                                                                 parameters.MainViewModel,
                                                                                                                                                 cancellationToken).ConfigureAwait(false),
                                                                                   cancelAction: null, cancellationToken: cancellationToken);
            return CommandResult.CreateSuccessCommandResult();
        }

        private async Task OpenElementEventHandlerColorQualityAsync(ElementSelectedEventArgsGeneric<IPreviewElement> e, IReadOnlyCollection<IPreviewElement> elements, IModalStackProviderAndMainViewModel mainViewModel, CancellationToken cancellationToken)
        {
            try
            {
                // The first element chosen in the library is the template. An empty choice throws,
                // and the general catch below logs that and shows it as an error.
                var preOpenEntity = e.Elements.FirstOrDefault() ?? throw new NoElementSelectedException();

                // The as-cast yields null when the loaded entity is not a ColorQuality, and that
                // null is still passed on as the template.
                var colorQualityTemplate = await dataBrowserBizService.LoadElementAsync(preOpenEntity, cancellationToken).ConfigureAwait(false)
                                           as Domain.DbEntities.ColorQualityAggregate.ColorQuality;

                // The job targets are the context-menu elements captured at execute time, not the
                // library selection.
                await qualityJobFromTemplateCommand.ExecuteAsync(new QuickColorQualityJobCommandParameters(elements, mainViewModel, FolderType.ColorQuality,
                                                                                                            colorQualityTemplate), cancellationToken).ConfigureAwait(false);
            }
            catch (OperationCanceledException exception)
            {
                // Cancellation is logged at debug level only and shows the user nothing.
                Logger.Debug(exception);
            }
            catch (Exception exception)
            {
                // Any other failure is logged and, if the view model is a ColibriViewModel, shown
                // under the Dashboard module, so no exception leaves the handler.
                Logger.Error(exception);

                (mainViewModel as ColibriViewModel)?.ShowErrorAndLogDetails(Logger, exception, Domain.Constants.ColibriModule.ColibriModuleEnum.Dashboard, nameof(OpenElementEventHandlerColorQualityAsync));
            }
        }

        public override ColibriCommandType ColibriCommandType => ColibriCommandType.PreQuickColorQualityJobFromTemplateColibriCommand;
    }
}
