/*
 * Binds one context-menu entry to a command and to the parameters captured when the menu was
 * built. The menu framework reads the label, visibility and enabled state through MenuLeaf
 * overrides. Each of these asks the command on every read rather than caching the answer. Link,
 * download and upload data are forwarded from the stored parameters.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Ui.Interfaces;
using Selratia.Ui.Main.Models;
using Selratia.Domain.Commands;

namespace Selratia.Ui.ContextMenu;

public class ContextMenuItem<T> : MenuLeaf, IContextMenuItem where T : IContextMenuParameters
{
    private readonly T currentContextMenuParameters;
    private readonly IContextMenuCommand<T> contextMenuCommand;

    public ContextMenuItem(T currentContextMenuParameters,
        IContextMenuCommand<T> contextMenuCommand,
        string itemId,
        bool isRightAligned = false,
        string imageCssClass = null,
        string fontAwesomeCssClass = null)
        : base(isRightAligned,
            imageCssClass,
            fontAwesomeCssClass, false, false)
    {
        // All three arguments are mandatory, so a null one fails here when the menu is built, not
        // later when it is shown or clicked.
        this.currentContextMenuParameters = currentContextMenuParameters ?? throw new ArgumentNullException(nameof(currentContextMenuParameters));
        this.contextMenuCommand = contextMenuCommand ?? throw new ArgumentNullException(nameof(contextMenuCommand));
        ItemId = itemId ?? throw new ArgumentNullException(nameof(itemId));
    }

    public override string ItemId { get; }

    /// <summary>
    /// Evaluated on each read, so a change in the command's DisplayName shows the next time the
    /// label is read.
    /// </summary>
    protected override Func<string> ItemNameDelegate => () => contextMenuCommand.DisplayName;

    /// <summary>
    /// Shown only if the command is enabled and also accepts the stored parameters.
    /// </summary>
    public override bool Visible => contextMenuCommand.IsEnabled && contextMenuCommand.CanExecute(currentContextMenuParameters);

    /// <summary>
    /// Because Visible already requires CanExecute, a visible item is never disabled, as long as
    /// CanExecute gives the same answer on both reads.
    /// </summary>
    public override bool Disabled => !contextMenuCommand.CanExecute(currentContextMenuParameters);

    public override bool IsSeparator => false;
    public MenuLink MenuLink => currentContextMenuParameters.MenuLink;
    public FileDownload FileDownload => currentContextMenuParameters.FileDownload;
    public FileUpload FileUpload => currentContextMenuParameters.FileUpload;

    /// <summary>
    /// Runs the command with the parameters passed in, not the ones stored at construction.
    /// </summary>
    public async Task<ICommandResultBase> Execute(T parameters, CancellationToken cancellationToken)
    {
        var commandResult = await contextMenuCommand.ExecuteAsync(parameters, cancellationToken).ConfigureAwait(false);
        return commandResult;
    }
}
