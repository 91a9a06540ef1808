/*
 * Decides whether a single selected preview element may be opened, then opens it through the
 * opening service. CanExecute runs a fixed chain of checks: selection size, brand-edit permission,
 * color-quality-template permission, job-type rules for color-quality previews, and the presence
 * of a main view model. OnExecuteAsync does not repeat these checks. It takes the first element
 * and passes it, together with the main view model, folder type and cancellation token, to
 * IOpeningService.OpenElementAsync, and it returns that call's result unchanged.
 */
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.Exceptions;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;
using Selratia.Domain.Tuples.BrandAndDesign;
using Selratia.Framework.DependencyInjection;
using Selratia.Ui.Interfaces;
using Selratia.Ui.Utilities;
using Selratia.Framework.Attributes;

namespace Selratia.Ui.Commands;

/// <summary>
///     Open Element.
/// </summary>
[MaterializingOnConfigurationPipeline(treatAsColibriThread: false)]
public class OpenElementCommand
    : BaseCommandAsyncWithBaseResult<OpenPreviewElementsCommandParameters>,
        IContextMenuCommand<OpenPreviewElementsCommandParameters>
{
    /// <summary>
    /// Kept in addition to the base class so CanExecute can create a fresh IUserState and
    /// PermissionCheck on every evaluation.
    /// </summary>
    private readonly IObjectFactory objectFactory;

    /// <summary>
    /// Service that performs the actual open; its result becomes this command's result.
    /// </summary>
    private readonly IOpeningService openingService;

    /// <summary>
    ///     Initializes a new instance of the <see cref="OpenElementCommand" /> class.
    /// </summary>
    public OpenElementCommand(
        IColibriLoggerSingleton logger,
        IOpeningService openingService,
        IObjectFactory objectFactory)
        : base(logger, objectFactory)
    {
        this.openingService = openingService;
        this.objectFactory = objectFactory;
    }

    /// <inheritdoc />
    public override ColibriCommandType ColibriCommandType
        => ColibriCommandType.OpenElementColibriCommand;

    /// <inheritdoc />
    public bool CanExecute(OpenPreviewElementsCommandParameters contextMenuParameters)
    {
        // A null parameter object throws, whereas a null or empty element list only returns false.
        if (contextMenuParameters == null)
        {
            throw new ArgumentNullException(nameof(contextMenuParameters));
        }

        if (contextMenuParameters.Elements == null || contextMenuParameters.Elements.Count == 0)
        {
            Logger.Debug("No element selected.");
            return false;
        }

        // A selection of two elements, for example, logs the count 2 and returns false; only one
        // element at a time passes.
        if (contextMenuParameters.Elements.Count != 1)
        {
            Logger.DebugFormat(
                "Currently only one element can be opened at once, but found {0}.",
                contextMenuParameters.Elements.Count);
            return false;
        }

        // The brand check reuses the permissions of the edit-brand command, so opening a brand
        // requires edit rights.
        if (contextMenuParameters.Elements.First() is BrandUiModel &&
            !objectFactory.Create<IUserState>().Principal.HasColibriPermissions(
                ColibriCommandType.EditBrandAndDesignCommand.Permissions))
        {
            Logger.Debug("No permission to edit brand.");
            return false;
        }

        // This check depends on the folder type, not on the element type, so it applies to any
        // element opened from a color-quality-template folder.
        if (contextMenuParameters.OptionalFolderType == FolderType.ColorQualityTemplate &&
            !objectFactory.Create<IUserState>().Principal.HasColibriPermissions(
                ColibriCommandType.EditColorQualityTemplateColibriCommand.Permissions))
        {
            Logger.Debug("No permission to open color quality template.");
            return false;
        }

        // A color-quality preview returns here with the job-type result, so the MainViewModel
        // check below applies only to other element types.
        if (contextMenuParameters.Elements.First() is IPreviewColorQuality previewColorQuality)
        {
            return objectFactory.Create<PermissionCheck>().JobTypeCanBeStarted(previewColorQuality);
        }

        // Reached only for elements that are not color-quality previews and have passed the
        // permission checks.
        if (contextMenuParameters.MainViewModel == null)
        {
            Logger.Debug("No MainViewModel available.");
            return false;
        }

        return true;
    }

    /// <inheritdoc />
    protected override async Task<ICommandResultBase> OnExecuteAsync(
        OpenPreviewElementsCommandParameters parameters,
        CancellationToken cancellationToken)
    {
        // An empty list throws NoElementSelectedException, and so does a list whose first entry is
        // null; any entries after the first are ignored.
        var el = parameters.Elements.FirstOrDefault() ?? throw new NoElementSelectedException();
        // ConfigureAwait(true) keeps the continuation on the invoking context before the service
        // result is returned.
        return await openingService.OpenElementAsync(
                parameters.MainViewModel,
                el,
                parameters.OptionalFolderType,
                cancellationToken)
            .ConfigureAwait(true);
    }
}
