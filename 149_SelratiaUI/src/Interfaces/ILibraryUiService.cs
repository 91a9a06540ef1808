/*
 * Library UI operations: opening elements, modal library pickers, event and command-parameter
 * factories, the averaging dialog and a short loading pause. Most pickers take the calling
 * RamphastosViewModel, an open handler, a cancel action and a cancellation token, and return a
 * ModalViewModel. Generic members constrain T to IPreviewElement. Folder pickers narrow the choice
 * with a read-only collection of FolderType values.
 */
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.Events;
using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;
using Selratia.Ui.Commands;
using Selratia.Ui.ContextMenu;
using Selratia.Ui.Data.ViewModels;
using Selratia.Ui.Modal;
using Selratia.Ui.Modal.ViewModels;
using Selratia.Ui.Widgets.TargetOrSubstrateAveraging.ViewModels;
using ObriLin.Core;
using ObriLin.Core.Node;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Ui.Interfaces;

public interface ILibraryUiService
{
    #region Methods

    #region Loading
    /// <summary>
    /// An awaitable pause named for the loading animation; it takes a token and yields no value.
    /// </summary>
    Task ShortSleepForLoadingAnimationAsync(CancellationToken cancellationToken);
    #endregion

    #region OpenElement /  Select

    /// <summary>
    /// Takes the modal-stack root, the ModalViewModel to close and typed selection event arguments,
    /// and returns a command result.
    /// </summary>
    Task<ICommandResultBase> OpenElementAndCloseModalAsync<T>(IModalStackProviderAndMainViewModel parameters, ModalViewModel modalViewModel,
        ElementSelectedEventArgsGeneric<T> elementSelectedEventArgsGeneric, CancellationToken cancellationToken)
        where T : IPreviewElement;

    /// <summary>
    /// Single-sample picker for a given element; unlike SelectSubstrateAsync, it also accepts a
    /// cancellation token.
    /// </summary>
    Task<ModalViewModel> SelectSingleSampleAsync(RamphastosViewModel thisViewModel, IPreviewElement libraryDataElement,
        OpenElementEventHandlerAsync openElementEventHandlerAsync, CancellationToken cancellationToken);

    /// <summary>
    /// Has no cancellation token parameter, so callers cannot cancel it through this signature.
    /// </summary>
    Task<ModalViewModel> SelectSubstrateAsync(RamphastosViewModel thisViewModel, IPreviewElement libraryDataElement,
        OpenElementEventHandlerAsync openElementEventHandlerAsync);

    /// <summary>
    /// Starts from an IModalStackProvider and an explicit read-only collection of candidates rather
    /// than from the caller view model.
    /// </summary>
    Task<ModalViewModel> SelectSingleFromMultipleElementsAsync<T>(IModalStackProvider modalStackProvider, IReadOnlyCollection<T> samples,
        OpenElementEventHandlerAsync openElementEventHandlerAsync)
        where T : IPreviewElement;

    /// <summary>
    /// Takes the same inputs as the single-choice variant above.
    /// </summary>
    Task<ModalViewModel> SelectMultipleFromMultipleElementsAsync<T>(IModalStackProvider modalStackProvider, IReadOnlyCollection<T> samples,
        OpenElementEventHandlerAsync openElementEventHandlerAsync) where T : IPreviewElement;

    /// <summary>
    /// The only picker that takes an includeColorQuality flag.
    /// </summary>
    Task<ModalViewModel> SelectMultipleSamplesFromModalLibraryAsync(RamphastosViewModel thisViewModel,
        OpenElementEventHandlerAsync openElementEventHandlerAsync, bool includeColorQuality, System.Action cancelAction,
        CancellationToken cancellationToken);

    Task<ModalViewModel> SelectSampleForQuickJobFromModalLibraryAsync(RamphastosViewModel thisViewModel,
        OpenElementEventHandlerAsync openElementEventHandlerAsync, System.Action cancelAction, CancellationToken cancellationToken);

    Task<ModalViewModel> SelectStandardTemplateFromModalLibraryAsync(RamphastosViewModel thisViewModel,
        OpenElementEventHandlerAsync openElementEventHandlerAsync, System.Action cancelAction, CancellationToken cancellationToken);

    Task<ModalViewModel> SelectSampleFromModalLibraryAsync(RamphastosViewModel thisViewModel, OpenElementEventHandlerAsync openElementEventHandlerAsync,
        System.Action cancelAction, CancellationToken cancellationToken);

    Task<ModalViewModel> SelectSubstrateFromModalLibraryAsync(RamphastosViewModel thisViewModel, OpenElementEventHandlerAsync openElementEventHandlerAsync,
        System.Action cancelAction, CancellationToken cancellationToken);

    Task<ModalViewModel> SelectCanDataFromModalLibraryAsync(RamphastosViewModel thisViewModel, OpenElementEventHandlerAsync openElementEventHandlerAsync,
        System.Action cancelAction, CancellationToken cancellationToken);

    /// <summary>
    /// This method and the next have identical parameter lists, including a nullable cancel action,
    /// so callers choose between them only by name.
    /// </summary>
    Task<ModalViewModel> SelectFolderFromModalLibraryWithElementAsync(RamphastosViewModel thisViewModel,
        OpenElementEventHandlerGenericAsync<IPreviewElement> openResultEventHandler, IReadOnlyCollection<FolderType> folderTypes, System.Action? cancelAction,
        CancellationToken cancellationToken);

    Task<ModalViewModel> SelectFolderFromModalLibraryWithSingleElementAsync(RamphastosViewModel thisViewModel,
        OpenElementEventHandlerGenericAsync<IPreviewElement> openResultEventHandler, IReadOnlyCollection<FolderType> folderTypes, System.Action? cancelAction,
        CancellationToken cancellationToken);

    /// <summary>
    /// The cancel action is nullable here, while most other pickers require one.
    /// </summary>
    Task<ModalViewModel> SelectRecipeAsync(RamphastosViewModel thisViewModel, OpenElementEventHandlerGenericAsync<IPreviewElement> openResultEventHandler,
        System.Action? cancelAction, CancellationToken cancellationToken);

    /// <summary>
    /// This method and the multiple-template picker below share the same parameter list.
    /// </summary>
    Task<ModalViewModel> SelectColormatchTemplateAsync(RamphastosViewModel thisViewModel,
        OpenElementEventHandlerGenericAsync<IPreviewElement> openColormatchTemplateEventHandler, System.Action cancelAction,
        CancellationToken cancellationToken);

    Task<ModalViewModel> SelectMultipleColormatchTemplatesAsync(RamphastosViewModel thisViewModel,
        OpenElementEventHandlerGenericAsync<IPreviewElement> openColormatchTemplateEventHandler, System.Action cancelAction,
        CancellationToken cancellationToken);

    Task<ModalViewModel> SelectColorantSetAsync(RamphastosViewModel thisViewModel,
        OpenElementEventHandlerGenericAsync<IPreviewElement> openColorantSetEventHandler, System.Action cancelAction, CancellationToken cancellationToken);

    /// <summary>
    /// The three color quality pickers that follow share the same parameter list and differ only by
    /// name.
    /// </summary>
    Task<ModalViewModel> SelectColorQualityFromModalLibraryAsync(RamphastosViewModel thisViewModel,
        OpenElementEventHandlerGenericAsync<IPreviewElement> openElementEventHandlerColorQuality, System.Action cancelAction,
        CancellationToken cancellationToken);
    Task<ModalViewModel> SelectColorQualityTemplateFromModalLibraryAsync(RamphastosViewModel thisViewModel,
        OpenElementEventHandlerGenericAsync<IPreviewElement> openElementEventHandlerColorQuality, System.Action cancelAction,
        CancellationToken cancellationToken);

    Task<ModalViewModel> SelectColorQualityOrTemplateFromModalLibraryAsync(RamphastosViewModel thisViewModel,
        OpenElementEventHandlerGenericAsync<IPreviewElement> openElementEventHandlerColorQuality, System.Action cancelAction,
        CancellationToken cancellationToken);

    /// <summary>
    /// The three optional trailing parameters come after the token and default to null: a factory
    /// that maps a list of Guids to a MenuLink, a link-creation expression and a link target.
    /// </summary>
    Task<ModalViewModel> SelectColorQualityReportTemplateFromModalLibraryAsync(RamphastosViewModel thisViewModel,
        OpenElementEventHandlerGenericAsync<IPreviewElement> openElementEventHandlerColorQualityReportTemplate, System.Action cancelAction,
        CancellationToken cancellationToken, Func<IList<Guid>, MenuLink>? actionLinkCreator = null,
        string? libraryLinkCreationExpression = null, string? libraryLinkTarget = null);

    Task<ModalViewModel> SelectProductTemplateFromModalLibraryAsync(RamphastosViewModel thisViewModel,
        OpenElementEventHandlerGenericAsync<IPreviewElement> openEventHandlerProductTemplate, System.Action cancelAction, CancellationToken cancellationToken);

    /// <summary>
    /// Takes a folder-open handler instead of an element handler.
    /// </summary>
    Task<ModalViewModel> SelectFolderFromModalLibraryAsync(RamphastosViewModel thisViewModel, OpenFolderEventHandlerAsync openFolderEventHandlerAsync,
        IReadOnlyCollection<FolderType> folderTypes, System.Action cancelAction, CancellationToken cancellationToken);

    /// <summary>
    /// Takes no handler or cancel action, only the allowed folder types and a token.
    /// </summary>
    Task<ModalViewModel> ShowModalLibraryAsync(RamphastosViewModel thisViewModel, IReadOnlyCollection<FolderType> folderTypes,
        CancellationToken cancellationToken);

    /// <summary>
    /// Takes one preview element and a token, with no handler.
    /// </summary>
    Task<ModalViewModel> ShowModalPreviewAsync(RamphastosViewModel ramphastosViewModel, IPreviewElement previewElement, CancellationToken ct);
    /// <summary>
    /// Synchronous; returns an IModalStackProvider resolved from whatever INodeObject is passed in.
    /// </summary>
    IModalStackProvider GetModalStackProviderFromRoot(INodeObject thisViewModel);
    /// <summary>
    /// Takes the module, an optional starting folder Oid, an optional name suggestion, and a
    /// delegate named for checking whether an item name already exists in a folder.
    /// </summary>
    Task<ModalViewModel> SelectFolderAndNameForItemFromModalLibraryAsync(RamphastosViewModel thisViewModel,
        OpenFolderEventHandlerAsync openFolderEventHandlerAsync, IReadOnlyCollection<FolderType> folderTypes, ColibriModule colibriModule, Guid? folderOid,
        string? nameSuggestion, System.Action cancelAction, DoesItemWithThisNameAlreadyExistInFolderAsyncDelegate doesItemWithThisNameAlreadyExistInFolderAsyncDelegate,
        CancellationToken cancellationToken);

    #endregion

    #region Create Things

    /// <summary>
    /// Both factories accept a null currently selected folder.
    /// </summary>
    ElementSelectedEventArgs CreateEvent(IPreviewElement element, IPreviewFolder? currentSelectedFolder);
    ILibraryFolderElement CreateLibraryFolderElement(IPreviewFolder? currentSelectedFolder);

    /// <summary>
    /// Builds command parameters for opening a read-only collection of preview elements under the
    /// given root and folder type.
    /// </summary>
    OpenPreviewElementsCommandParameters CreateOpenPreviewElementsCommandParameters(IReadOnlyCollection<IPreviewElement> previewElements,
        IModalStackProviderAndMainViewModel root, FolderType colorQuality);
    /// <summary>
    /// Takes the Oids of a folder and of an item in it; the token defaults to an uncancellable one.
    /// </summary>
    Task SelectFolderAndItemAsync(IModalStackProviderAndMainViewModel mainViewModel, Guid folderOid, Guid itemOid, CancellationToken ct = default);

    #endregion

    #region TargetOrSubstrateAveragingDialog

    /// <summary>
    /// Synchronous, and it returns the ModalViewModel directly; the OK and cancel callbacks are
    /// asynchronous functions that yield a bool.
    /// </summary>
    ModalViewModel OpenAveragingDialog(RamphastosViewModel thisViewModel, TargetOrSubstrateAveragingViewModel targetOrSubstrateAveragingViewModel,
        Func<Task<bool>> okOpenAveragingDialogAction, Func<Task<bool>> cancelOpenAveragingDialogAction);

    #endregion

    #region ShowInFolderCommand

    /// <summary>
    /// Needs the concrete DataViewModel in addition to the selected elements, the root and the
    /// folder type.
    /// </summary>
    ShowInFolderCommandParameters CreateShowInFolderCommandParameters(IReadOnlyCollection<IPreviewElement> selectedElementsForPreview,
        IModalStackProviderAndMainViewModel root, FolderType folderTypeClass, DataViewModel dataViewModel);

    #endregion

    #endregion
}
