/*
 * Lets the user copy a brand under a new name or into another folder. It loads the clicked folder,
 * takes a suggested name and the source brand's Oid from the previewed item, and opens the
 * library's folder-and-name picker. The picker gets three callbacks: a handler that runs
 * BrandSaveAsCommand with the chosen name and folder, a duplicate-name check against brands in the
 * chosen folder, and a cancel callback. The save itself happens in that handler. Its failures
 * appear as a toast rather than in this command's result, and on success the data view moves to
 * the target folder.
 */
using System.Diagnostics.CodeAnalysis;
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.FolderAggregate;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;
using Selratia.Domain.Search;
using Selratia.Domain.Tuples.BrandAndDesign;
using Selratia.Framework.DependencyInjection;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Interfaces;
using Selratia.Ui.Toastr;
using ObriLin.Core;

namespace Selratia.Ui.Commands;

/// <summary>
/// This command is used to save a brand under a different name or a different folder.
/// It displays a dialog to select the new folder and the new name.
/// </summary>
public class PreBrandSaveAsCommand : BaseCommandAsyncWithBaseResult<PreBrandSaveAsCommand.PreBrandSaveAsCommandParameters>,
    IContextMenuCommand<PreBrandSaveAsCommand.PreBrandSaveAsCommandParameters>
{
    private readonly ILibraryUiService libraryUiService;
    private readonly IBrandAndDesignService brandAndDesignService;
    private readonly BrandSaveAsCommand brandSaveAsCommand;
    private readonly IFolderRepository folderRepository;

    public PreBrandSaveAsCommand(IColibriLoggerSingleton logger,
        ILibraryUiService libraryUiService,
        IBrandAndDesignService brandAndDesignService,
        BrandSaveAsCommand brandSaveAsCommand,
        IFolderRepository folderRepository, IObjectFactory objectFactory)
        : base(logger, objectFactory)
    {
        this.libraryUiService = libraryUiService;
        this.brandAndDesignService = brandAndDesignService;
        this.brandSaveAsCommand = brandSaveAsCommand;
        this.folderRepository = folderRepository;
    }

    /// <summary>
    /// Carries the item the context menu was opened on, plus the UI objects the save-as flow needs
    /// later: the view model the picker opens on, the data view to navigate after saving, and the
    /// toast provider for errors.
    /// </summary>
    public class PreBrandSaveAsCommandParameters : ContextMenuParameters
    {
        public PreBrandSaveAsCommandParameters(IPreviewElement brand, Guid currentFolderOid, RamphastosViewModel ramphastosViewModel,
            IDataViewModel dataViewModel, IToastProvider toastProvider)
        {
            this.Brand = brand;
            CurrentFolderOid = currentFolderOid;
            this.RamphastosViewModel = ramphastosViewModel;
            this.DataViewModel = dataViewModel;
            this.ToastProvider = toastProvider;
        }

        public IPreviewElement Brand { get; }
        public Guid CurrentFolderOid { get; }
        public RamphastosViewModel RamphastosViewModel { get; }
        public IDataViewModel DataViewModel { get; }
        public IToastProvider ToastProvider { get; }

    }

    public override ColibriCommandType ColibriCommandType => ColibriCommandType.PreBrandAndDesignSaveAsCommand;

    protected override async Task<ICommandResultBase> OnExecuteAsync(PreBrandSaveAsCommandParameters parameters,
        CancellationToken cancellationToken)
    {
        // Holds the folder entity loaded for the clicked folder's Oid; only its Oid is used below,
        // as the folder the picker starts in.
        var currentFolderOid = await this.folderRepository.GetSingleAsync(parameters.CurrentFolderOid, cancellationToken)
            .ConfigureAwait(false);

        //The brand Domain model doesn't have a name. So we need to get the name from the brand objects.
        string suggestedElementName = string.Empty;
        Guid originalBrandOid = Guid.Empty;
        (suggestedElementName, originalBrandOid) = GetNameAndOidFromBrand(parameters.Brand);

        // The suggestion is the source name plus " (2)", e.g. "Spring" becomes "Spring (2)"; an
        // unrecognised brand object yields just " (2)".
        suggestedElementName += " (2)";

        // originalBrandOid and the token are captured in the handler, so the save-as copies the
        // brand that was clicked while the new name and folder come from the picker's event args.
        // Only Brand folders are offered.
        await this.libraryUiService.SelectFolderAndNameForItemFromModalLibraryAsync(parameters.RamphastosViewModel,
            (_, a) =>
                OpenFolderEventHandlerAsync(parameters.ToastProvider, parameters.DataViewModel, originalBrandOid, a, cancellationToken),
            [FolderType.Brand],
            ColibriModule.ColorSpec,
            currentFolderOid.Oid,
            suggestedElementName,
            CancelAction,
            DoesItemWithThisNameAlreadyExistInFolderAsyncDelegate,
            cancellationToken);

        // Success here means only that the picker call completed; the outcome of the save is
        // reported by OpenFolderEventHandlerAsync.
        return CommandResult.CreateSuccessCommandResult();
    }

    /// <summary>
    /// Search results are tested first, so an object of both kinds takes its name and Oid from the
    /// search result; anything else gives an empty name and Guid.Empty.
    /// </summary>
    private (string, Guid) GetNameAndOidFromBrand(object brand)
    {
        if (brand is IPreviewSearchResult searchResult)
        {
            return (searchResult.Name, searchResult.ItemOid);
        }

        if (brand is BrandUiModel brandUiModel)
        {
            return (brandUiModel.Name, brandUiModel.Oid);
        }

        return (string.Empty, Guid.Empty);
    }

    private async Task<bool> DoesItemWithThisNameAlreadyExistInFolderAsyncDelegate(string name, string folderOid,
        CancellationToken ct)
    {
        // Guid.Parse throws FormatException if the folder id passed in is not a GUID string.
        var existingElements = await this.brandAndDesignService.GetBrandUiModelsByFolderIdAsync(Guid.Parse(folderOid), ct)
            .ConfigureAwait(false);
        // Exact, case-sensitive comparison: "Logo" and "logo" count as different names.
        return existingElements.Count(i => i.Name == name) > 0;
    }

    /// <summary>
    /// Cancelling needs no cleanup, since nothing is saved until the folder handler runs.
    /// </summary>
    void CancelAction()
    {
    }

    private async Task OpenFolderEventHandlerAsync(IToastProvider toastProvider,
        IDataViewModel dataViewModel,
        Guid originalBrandOid,
        Domain.Events.FolderSelectedEventArgs folderSelectedEventArgs,
        CancellationToken ct)
    {
        // Both guards run before Folder.Oid is read for the save and for the later folder load.
        Framework.Architecture.Check.ArgumentNullCheck(folderSelectedEventArgs, nameof(folderSelectedEventArgs),
            nameof(OpenFolderEventHandlerAsync));
        Framework.Architecture.Check.NullCheck(folderSelectedEventArgs.Folder, nameof(folderSelectedEventArgs.Folder),
            nameof(OpenFolderEventHandlerAsync));

        var result = await this.brandSaveAsCommand.ExecuteAsync(new BrandSaveAsCommand.BrandSaveAsCommandParameters(
                originalBrandOid,
                folderSelectedEventArgs.ElementName,
                folderSelectedEventArgs.Folder.Oid),
            ct).ConfigureAwait(false);

        // On failure the command's message is shown as a red error toast; with no toast provider
        // the failure is silent, and the data view is left unchanged either way.
        if (result.Success == false)
        {
            toastProvider?.CreateToastr(result.Message, LiteralsResx.ERROR, ToastModel.ToastrTypeEnum.Red, ToastModel.ToastrMessageTypeEnum.ToastError);
            return;
        }

        // The brand is already saved here; without a data view there is only nothing to navigate.
        if (dataViewModel == null)
        {
            return;
        }

        // The target folder is reloaded from the repository and wrapped as a LibraryFolder, and
        // the data view switches to it so the new copy is visible.
        var folder = await this.folderRepository.GetSingleAsync(folderSelectedEventArgs.Folder.Oid, ct).ConfigureAwait(false);
        await dataViewModel.SetFolderAsync(Domain.DbModelFragments.Folder.LibraryFolder.Create(folder), true).ConfigureAwait(false);
    }

    /// <summary>
    /// Only brands qualify: a BrandUiModel always does, a search result only if its
    /// SearchDataTypeSafe is Brand, and any other item, including a null Brand, is rejected.
    /// </summary>
    public bool CanExecute(PreBrandSaveAsCommandParameters contextMenuParameters)
    {
        Framework.Architecture.Check.ArgumentNullCheck(contextMenuParameters, nameof(contextMenuParameters), nameof(CanExecute));

        if (contextMenuParameters.Brand is IPreviewSearchResult searchResult && searchResult.SearchDataTypeSafe != SearchDataType.Brand)
        {
            return false;
        }

        return contextMenuParameters.Brand is BrandUiModel || contextMenuParameters.Brand is IPreviewSearchResult;
    }

}
