/*
 * A context-menu command that asks a thickness-definition editor view model to run its
 * CalibrateAsync. It reports success once that finishes. CanExecute allows it only when the editor
 * has a current definition, that is, a non-empty oid. OnExecuteAsync does not repeat that check,
 * so callers are expected to consult CanExecute first.
 */
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.DependencyInjection;
using Selratia.Ui.Interfaces;
using Selratia.Ui.ThicknessDefinitionEditor.ViewModels;

namespace Selratia.Ui.Commands;

public class CalibrateThicknessDefinitionCommand : BaseCommandAsyncWithBaseResult<CalibrateThicknessDefinitionCommand.Parameters>,
                                                   IContextMenuCommand<CalibrateThicknessDefinitionCommand.Parameters>
{
    public CalibrateThicknessDefinitionCommand(IColibriLoggerSingleton logger,
                                               IObjectFactory objectFactory) : base(logger, objectFactory)
    {
    }

    protected override async Task<ICommandResultBase> OnExecuteAsync(Parameters parameters, CancellationToken cancellationToken)
    {
        // Any exception from CalibrateAsync propagates out of this method; the success result is
        // built only after calibration completes.
        await parameters.ThicknessDefinitionEditorBaseViewModel.CalibrateAsync().ConfigureAwait(false);

        return CommandResult.CreateSuccessCommandResult();
    }

    public bool CanExecute(Parameters contextMenuParameters)
    {
        // Guid.Empty means no definition is selected, which disables the menu entry. For example,
        // a freshly opened editor reporting Guid.Empty gets false.
        return contextMenuParameters.ThicknessDefinitionEditorBaseViewModel.CurrentThicknessDefinitionOid != Guid.Empty;
    }

    public override ColibriCommandType ColibriCommandType => ColibriCommandType.CalibrateThicknessDefinitionColibriCommand;

    /// <summary>
    /// Carries the editor view model so that the same command instance can serve any editor that
    /// opens a context menu.
    /// </summary>
    public class Parameters : ContextMenuParameters
    {
        public ThicknessDefinitionEditorBaseViewModel ThicknessDefinitionEditorBaseViewModel { get; }

        public Parameters(ThicknessDefinitionEditorBaseViewModel thicknessDefinitionEditorBaseViewModel)
        {
            ThicknessDefinitionEditorBaseViewModel = thicknessDefinitionEditorBaseViewModel;
        }
    }
}
