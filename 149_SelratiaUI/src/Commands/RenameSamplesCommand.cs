/*
 * Gives one or more samples a single common name through a modal dialog. The Oids in the
 * parameters are resolved against the samples-and-targets context before the dialog opens, and the
 * dialog is prefilled with the first element's name. Accepting the dialog writes the entered name
 * to the resolved elements. OnExecuteAsync returns success right after pushing the dialog, so the
 * result means the dialog was shown, not that anything was renamed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.DataContext.DataSource.Interface;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Services;
using Selratia.Localization.Abstractions;
using Selratia.Services;
using Selratia.Ui.Interfaces;
using Selratia.Ui.Library.ViewModels;
using Selratia.Ui.Modal;
using Selratia.Ui.Modal.Models;
using Selratia.Framework.DependencyInjection;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Ui.Commands;

public class RenameSamplesCommand : BaseCommandAsyncWithBaseResult<RenameSamplesCommand.Parameters>, IContextMenuCommand<RenameSamplesCommand.Parameters>
{
    private readonly IObjectFactory objectFactory;

    public RenameSamplesCommand(IColibriLoggerSingleton logger, IObjectFactory objectFactory) : base(logger, objectFactory)
    {
        this.objectFactory = objectFactory;
    }

    /// <summary>
    /// Null-safe: returns false for missing parameters, a null Oid list or an empty one. Because
    /// the method is virtual, subclasses can change this rule.
    /// </summary>
    public virtual bool CanExecute(Parameters contextMenuParameters)
    {
        return contextMenuParameters?.OidOfElementsToRename != null && contextMenuParameters.OidOfElementsToRename.Any();
    }

    public override ColibriCommandType ColibriCommandType => ColibriCommandType.RenameSamplesColibriCommand;

    protected override Task<ICommandResultBase> OnExecuteAsync(Parameters parameters, CancellationToken cancellationToken)
    {
        // OnExecuteAsync repeats the check itself, which guarantees at least one Oid and keeps the
        // elementsToRename[0] access below in range.
        if (!CanExecute(parameters))
        {
            return Task.FromResult<ICommandResultBase>(new CommandResult(false, LiteralsResx.EMPTY));
        }

        // Elements are looked up once, before the dialog opens, and the accept callback works on
        // this list.
        var elementsToRename = parameters.OidOfElementsToRename.Select(g => parameters.Context.GetElement(g)).ToList();

        ChangeNameViewModel changeNameViewModel = objectFactory.Create<ChangeNameViewModel>();
        changeNameViewModel.NameLabelText = LiteralsResx.NewName;
        changeNameViewModel.Name = elementsToRename[0].Name;

        TriggerModalDialog(() =>
        {
            // Only names that differ are assigned, compared with ordinal, case-sensitive
            // string.Equals. For example, with names "A" and "a" and the new name "a", only the
            // first element is written. An empty entry is not rejected here.
            foreach (var nameable in elementsToRename.Where(nameable => !nameable.Name.Equals(changeNameViewModel.Name)))
            {
                nameable.Name = changeNameViewModel.Name;
            }

            return Task.FromResult(true);
        }, parameters, changeNameViewModel, LiteralsResx.RENAME);

        return Task.FromResult<ICommandResultBase>(CommandResult.CreateSuccessCommandResult());
    }

    /// <summary>
    /// Throws InvalidOperationException unless the main view model is a RamphastosViewModel. When
    /// its root is not a modal stack provider, nothing is pushed.
    /// </summary>
    private static void TriggerModalDialog(Func<Task<bool>> modalAction, Parameters parameters, IModalDialogViewModel changeNameViewModel, string acceptButtonString)
    {
        if (parameters.MainViewModel is not ObriLin.Core.RamphastosViewModel mainViewModel)
        {
            throw new InvalidOperationException();
        }
        (mainViewModel.Root as IModalStackProvider)?.ModalStackViewModel.PushModalDialog(LiteralsResx.RENAME, changeNameViewModel, acceptButtonString,
                                                                                                  LiteralsResx.CANCEL, modalAction, () => true, ModalDialogSize.Small);
    }

    public class Parameters : ContextMenuParameters
    {
        /// <summary>
        /// The context that turns each Oid in OidOfElementsToRename into an element; it is exposed
        /// as a readonly public field rather than a property.
        /// </summary>
        public readonly IHasSamplesAndTargetContextsBase Context;
        public Parameters(IMainViewModel mainViewModel, IList<Guid> oidOfElementsToRename, IHasSamplesAndTargetContextsBase context)
        {
            MainViewModel = mainViewModel;
            OidOfElementsToRename = oidOfElementsToRename;
            Context = context;
        }

        public IMainViewModel MainViewModel { get; }
        public IList<Guid> OidOfElementsToRename { get; }
    }
}
