/*
 * Opens modal library dialogs in which a user picks elements, a folder, or a folder plus a name,
 * and passes that choice to an async handler supplied by the caller. Most public Select* methods
 * follow the same steps: they build a fresh LibraryViewModel through
 * CreateEmptyModalLibraryViewModelAsync, which refuses when the open-library command is disabled.
 * They then limit the visible folder types through a PrepareLibraryFor* helper, build a confirm
 * delegate that checks the selection, and pass everything to ShowModalLibraryForSelection. That
 * method attaches the handler to the view model's OpenElement event and pushes the dialog on the
 * modal stack of the caller's root view model. The confirm delegates and the cancel closure detach
 * the handler again before they finish. Handlers typed on elements are wrapped twice so they fit
 * the non-generic OpenElement event. The class also opens a single element, shows a preview or
 * averaging dialog, and moves an open library to a given folder and item.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using static Selratia.Domain.Constants.ToastModel;
using Selratia.Domain.DbEntities.FolderAggregate;
using Selratia.Domain.DbModelFragments.Folder;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Events;
using Selratia.Domain.ExecutionContexts;
using Selratia.Domain.Exceptions;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Architecture;
using Selratia.Framework.Collections;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Time;
using Selratia.Localization.Abstractions;
using Selratia.Permissions;
using Selratia.Ui.Commands;
using Selratia.Ui.ContextMenu;
using Selratia.Ui.Data.ViewModels;
using Selratia.Ui.Interfaces;
using Selratia.Ui.Library.ViewModels;
using Selratia.Ui.Modal;
using Selratia.Ui.Modal.Models;
using Selratia.Ui.Modal.ViewModels;
using Selratia.Ui.Widgets.TargetOrSubstrateAveraging.ViewModels;
using ObriLin.Core;
using ObriLin.Core.Node;

namespace Selratia.Ui.Library.Services;

/// <summary>
/// Keeps no per-dialog state in fields: each dialog gets its own view model, and the handlers,
/// tokens and view models a dialog needs are captured in closures. Several dialogs can therefore be
/// built from one instance without sharing selection state.
/// </summary>
public class LibraryUiService : ILibraryUiService
{
    #region constructor with dependency injections

    /// <summary>
    /// Creates a new view model for each dialog (LibraryViewModel, DataViewModel,
    /// PreviewModalViewModel) and resolves IUserState for the permission checks made while folder
    /// types are chosen.
    /// </summary>
    private readonly IObjectFactory objectFactory;
    private readonly IColibriLoggerSingleton log;

    #region repositories to inject into the UiServices because otherwise these services become singletons (because of the injection into the service way up as singletons)

    /// <summary>
    /// Read only by the recipe branch of SelectSingleSampleAsync, which loads the standard sample
    /// of a recipe's last result.
    /// </summary>
    private readonly ISampleRepository sampleRepository;
    /// <summary>
    /// Resolved from the object factory in the constructor rather than injected; used by
    /// OpenElementAndCloseModalAsync to open the chosen element.
    /// </summary>
    private readonly IOpeningService openingService;

    #endregion

    /// <summary>
    /// Its IsEnabled flag gates both view-model factories further down; when it is false, every
    /// dialog that goes through them fails with NotEnoughPermissionsException before anything is
    /// pushed.
    /// </summary>
    private readonly OpenLibraryCommand openLibraryCommand;
    /// <summary>
    /// Loads a Folder by oid, both for preselecting a folder in the save-as dialog and for
    /// SelectFolderAndItemAsync.
    /// </summary>
    private readonly IFolderRepository folderRepository;

    public LibraryUiService(IColibriLoggerSingleton log,
        IObjectFactory objectFactory,
        ISampleRepository sampleRepository,
        IFolderRepository folderRepository
    )
    {
        this.log = log;
        // Must be assigned before the two Create calls below, because they read this field rather
        // than the constructor parameter.
        this.objectFactory = objectFactory;
        this.sampleRepository = sampleRepository;

        //required to access the library (to open an element)
        openingService = this.objectFactory.Create<IOpeningService>();
        openLibraryCommand = this.objectFactory.Create<OpenLibraryCommand>();
        this.folderRepository = folderRepository;
    }

    #endregion

    /// <summary>
    /// Waits a fixed 200 ms through SleepService and passes the caller's token on to that wait; the
    /// method does no other work.
    /// </summary>
    public async Task ShortSleepForLoadingAnimationAsync(CancellationToken cancellationToken)
    {
        await SleepService.WaitAsync(TimeSpan.FromMilliseconds(200), cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// Opens only the first element of the event arguments through the opening service and passes
    /// on the service's command result. With an empty element list it shows a warning toast and
    /// returns a failed CommandResult carrying the same message, and the opening service is not
    /// called.
    /// </summary>
    public async Task<ICommandResultBase> OpenElementAndCloseModalAsync<T>(IModalStackProviderAndMainViewModel parameters,
        ModalViewModel modalViewModel, ElementSelectedEventArgsGeneric<T> elementSelectedEventArgsGeneric,
        CancellationToken cancellationToken) where T : IPreviewElement
    {
        // With three selected elements only the first one is opened; the others are ignored.
        var element = elementSelectedEventArgsGeneric.Elements.FirstOrDefault();
        if (element == null)
        {
            parameters.ShowMessage(LiteralsResx.NoElementSelected,
                LiteralsResx.Library, ToastrTypeEnum.None, ToastrMessageTypeEnum.ToastWarning);
            return new CommandResult(false, LiteralsResx.NoElementSelected);
        }

        // When the event carries no folder, the null-conditional passes a null folder type to the
        // opening service.
        return await openingService.OpenElementAsync(parameters, element, elementSelectedEventArgsGeneric.Folder?.FolderType, cancellationToken)
            .ConfigureAwait(false);
    }

    /// <summary>
    /// Picks what to forward by the runtime type of the element: a sample or a substrate goes
    /// straight to the handler, and a recipe is replaced by the standard sample of its last result,
    /// loaded from the repository. Every path returns null, so callers learn the outcome only
    /// through the handler and the log.
    /// </summary>
    public async Task<ModalViewModel?> SelectSingleSampleAsync(RamphastosViewModel thisViewModel,
        IPreviewElement libraryDataElement, OpenElementEventHandlerAsync openElementEventHandlerAsync, CancellationToken cancellationToken)
    {
        Check.ArgumentNullCheck(thisViewModel, nameof(thisViewModel), nameof(SelectSingleSampleAsync));
        Check.ArgumentNullCheck(libraryDataElement, nameof(libraryDataElement), nameof(SelectSingleSampleAsync));
        Check.ArgumentNullCheck(openElementEventHandlerAsync, nameof(openElementEventHandlerAsync),
            nameof(SelectSingleSampleAsync));


        // The type tests run in order, so an element that matched both the sample and the
        // substrate interface would take this first branch.
        if (libraryDataElement is IPreviewSample libraryDataSample)
        {
            // The event is built without a folder (null), so handlers must not expect folder
            // information from this path.
            await openElementEventHandlerAsync(thisViewModel,
                new ElementSelectedEventArgs(libraryDataSample, null)).ConfigureAwait(false);
            return null;
        }

        if (libraryDataElement is IPreviewSubstrate libraryDataSubstrate)
        {
            await openElementEventHandlerAsync(thisViewModel,
                new ElementSelectedEventArgs(libraryDataSubstrate, null)).ConfigureAwait(false);
            return null;
        }

        if (libraryDataElement is IPreviewRecipe libraryDataRecipe)
        {
            // Both a recipe without a last result and a result without a standard sample oid give
            // null here.
            var resultOid = libraryDataRecipe.GetLastResult()?.StandardSampleOid;

            // When no oid is available, the query still runs with Guid.Empty rather than being
            // skipped; any case where the repository returns nothing ends in the warning branch
            // below.
            var filterSet = new SampleFilterSet(resultOid ?? Guid.Empty);
            filterSet.ForNavigation = true;

            var sample =
                (await sampleRepository.GetByFilterAsync(filterSet, cancellationToken).ConfigureAwait(false))
                .FirstOrDefault();

            // No sample found: only a warning is logged and the handler is not called.
            if (sample == null)
            {
                log.Warn("Could not load StandardSample for Result.");
                return null;
            }

            await openElementEventHandlerAsync(thisViewModel,
                new ElementSelectedEventArgs(sample, null)).ConfigureAwait(false);
            return null;
        }

        // Reached when the element is none of sample, substrate or recipe; the handler is not
        // called.
        log.Warn("Could not select color from given target.");
        return null;
    }

    /// <summary>
    /// Forwards a substrate to the handler with no folder in the event arguments; this method takes
    /// no cancellation token.
    /// </summary>
    public async Task<ModalViewModel?> SelectSubstrateAsync(RamphastosViewModel thisViewModel,
        IPreviewElement libraryDataElement, OpenElementEventHandlerAsync openElementEventHandlerAsync)
    {
        Check.ArgumentNullCheck(thisViewModel, nameof(thisViewModel), nameof(SelectSubstrateAsync));
        Check.ArgumentNullCheck(libraryDataElement, nameof(libraryDataElement), nameof(SelectSubstrateAsync));
        Check.ArgumentNullCheck(openElementEventHandlerAsync, nameof(openElementEventHandlerAsync),
            nameof(SelectSubstrateAsync));


        if (libraryDataElement is IPreviewSubstrate libraryDataSubstrate)
        {
            await openElementEventHandlerAsync(thisViewModel,
                new ElementSelectedEventArgs(libraryDataSubstrate, null)).ConfigureAwait(false);
            return null;
        }

        throw new NotImplementedException();
    }

    /// <summary>
    /// Single-select variant of the shared multi-element dialog: the confirm step accepts exactly
    /// one selected element.
    /// </summary>
    public async Task<ModalViewModel?> SelectSingleFromMultipleElementsAsync<T>(IModalStackProvider modalStackProvider,
        IReadOnlyCollection<T> samples,
        OpenElementEventHandlerAsync openElementEventHandlerAsync) where T : IPreviewElement
    {
        return await SelectFromMultipleElementsAsync(modalStackProvider, samples, openElementEventHandlerAsync, false)
            .ConfigureAwait(false);
    }

    /// <summary>
    /// Multi-select variant: the confirm step accepts any number of selected elements from one
    /// upwards.
    /// </summary>
    public async Task<ModalViewModel?> SelectMultipleFromMultipleElementsAsync<T>(
        IModalStackProvider modalStackProvider, IReadOnlyCollection<T> samples,
        OpenElementEventHandlerAsync openElementEventHandlerAsync) where T : IPreviewElement
    {
        return await SelectFromMultipleElementsAsync(modalStackProvider, samples, openElementEventHandlerAsync, true)
            .ConfigureAwait(false);
    }

    /// <summary>
    /// Shows the caller's own collection in a DataViewModel instead of browsing the library, so no
    /// folder types or library permission check are involved. The confirm delegate reports false
    /// with an info toast when nothing is selected. It also reports false with a toast when
    /// single-select is required but more than one element is chosen. Otherwise it detaches the
    /// handler and calls it with all selected elements and the data view's current folder. Example:
    /// allowMultiSelect false and two selections give the PleaseSelectOnlyOneElement toast and
    /// false.
    /// </summary>
    private async Task<ModalViewModel?> SelectFromMultipleElementsAsync<T>(
        IModalStackProvider modalStackProvider, IReadOnlyCollection<T> samples,
        OpenElementEventHandlerAsync openElementEventHandlerAsync,
        bool allowMultiSelect) where T : IPreviewElement
    {
        Check.ArgumentNullCheck(modalStackProvider, nameof(modalStackProvider),
            nameof(SelectFromMultipleElementsAsync));
        var modalDataViewModel = objectFactory.Create<DataViewModel>();
        await modalDataViewModel.SetDataAsync(samples, null, null).ConfigureAwait(false);
        // Attached before the dialog is pushed, so opening an element inside the grid reaches the
        // caller's handler at once. It is detached on a successful confirm and on cancel; a
        // refused confirm leaves it attached.
        modalDataViewModel.OpenElement += openElementEventHandlerAsync;

        var actionButtonName = LiteralsResx.SELECT;
        var title = LiteralsResx.SELECT;
        var cancelButtonName = LiteralsResx.CANCEL;

        // The title and the action button both use the SELECT literal; the dialog opens in the
        // large size.
        return modalStackProvider.ModalStackViewModel.PushModalDialog(actionButtonName, modalDataViewModel, title,
            cancelButtonName, async () =>
            {
                var selectedElements = modalDataViewModel.SelectedElementsForPreview;

                if (selectedElements.Count == 0)
                {
                    modalDataViewModel.CreateToastr(LiteralsResx.NoElementSelected, LiteralsResx.INFORMATION,
                        ToastrTypeEnum.None, ToastrMessageTypeEnum.None);

                    log.Debug("No Element selected");
                    return false;
                }

                // With allowMultiSelect true any non-empty selection passes; with false only a
                // count of exactly one passes.
                if (allowMultiSelect || selectedElements.Count == 1)
                {
                    // Detached before the final call so the caller's handler is no longer tied to
                    // this data view once it receives the chosen elements.
                    modalDataViewModel.OpenElement -= openElementEventHandlerAsync;
                    // The sender is this service rather than a view model. The folder is loaded
                    // with CancellationToken.None because the confirm delegate receives no token.
                    await openElementEventHandlerAsync(this, new ElementSelectedEventArgs(selectedElements,
                        new LibraryFolderElement(await modalDataViewModel.CurrentSelectedFolderLoadForNavigation(CancellationToken.None).ConfigureAwait(false)))).ConfigureAwait(false);
                    return true;
                }

                modalDataViewModel.CreateToastr(LiteralsResx.PleaseSelectOnlyOneElement,
                    LiteralsResx.INFORMATION, ToastrTypeEnum.None, ToastrMessageTypeEnum.None);

                log.Debug("Multiple elements selected - one expected!");

                return false;
            }, () =>
            {
                // Cancel only detaches the handler and reports true; the caller's handler is not
                // called.
                modalDataViewModel.OpenElement -= openElementEventHandlerAsync;
                return true;
            }, ModalDialogSize.Large);
    }

    /// <summary>
    /// Sample picker that accepts several elements: Catalog, Standard, Backing and Result folders,
    /// plus ColorQuality folders when includeColorQuality is true. Confirming with at least one
    /// selected element calls the handler with all of them.
    /// </summary>
    public async Task<ModalViewModel?> SelectMultipleSamplesFromModalLibraryAsync(RamphastosViewModel thisViewModel,
        OpenElementEventHandlerAsync openElementEventHandlerAsync, bool includeColorQuality, Action? cancelAction,
        CancellationToken cancellationToken)
    {
        Check.ArgumentNullCheck(thisViewModel, nameof(thisViewModel), nameof(SelectMultipleSamplesFromModalLibraryAsync));

        Check.ArgumentNullCheck(openElementEventHandlerAsync, nameof(openElementEventHandlerAsync),
            nameof(SelectMultipleSamplesFromModalLibraryAsync));

        // Throws NotEnoughPermissionsException from the factory when the library command is
        // disabled, before any dialog is shown.
        var modalLibraryViewModel = await CreateEmptyModalLibraryViewModelAsync(cancellationToken).ConfigureAwait(false);
        await PrepareLibraryForSampleSelectionTask(modalLibraryViewModel, includeColorQuality).ConfigureAwait(false);

        var checkSelectedElement = CheckAtLeastOneElementSelectedFunc(openElementEventHandlerAsync, modalLibraryViewModel);

        // Title and action button both use the SELECT literal; the cancel action runs when the
        // dialog is cancelled.
        return ShowModalLibraryForSelection(thisViewModel, openElementEventHandlerAsync, modalLibraryViewModel,
            checkSelectedElement, LiteralsResx.SELECT, LiteralsResx.SELECT, cancelAction, cancellationToken);
    }

    /// <summary>
    /// Sample picker for quick jobs: only Catalog and Standard folders are offered, and confirming
    /// requires exactly one selected element.
    /// </summary>
    public async Task<ModalViewModel?> SelectSampleForQuickJobFromModalLibraryAsync(RamphastosViewModel thisViewModel,
        OpenElementEventHandlerAsync openElementEventHandlerAsync, Action? cancelAction,
        CancellationToken cancellationToken)
    {
        Check.ArgumentNullCheck(thisViewModel, nameof(thisViewModel), nameof(SelectSampleForQuickJobFromModalLibraryAsync));
        Check.ArgumentNullCheck(openElementEventHandlerAsync, nameof(openElementEventHandlerAsync),
            nameof(SelectSampleForQuickJobFromModalLibraryAsync));

        var modalLibraryViewModel = await CreateEmptyModalLibraryViewModelAsync(cancellationToken).ConfigureAwait(false);
        await PrepareLibraryForSampleSelectionForQuickJobTask(modalLibraryViewModel).ConfigureAwait(false);

        var checkSelectedElement = CheckOnlyOneElementSelectedFunc(openElementEventHandlerAsync, modalLibraryViewModel, cancellationToken);

        return ShowModalLibraryForSelection(thisViewModel, openElementEventHandlerAsync, modalLibraryViewModel,
            checkSelectedElement, LiteralsResx.SELECT, LiteralsResx.SELECT, cancelAction, cancellationToken);
    }

    /// <summary>
    /// Offers only StandardTemplate folders and accepts exactly one element.
    /// </summary>
    public async Task<ModalViewModel?> SelectStandardTemplateFromModalLibraryAsync(RamphastosViewModel thisViewModel,
        OpenElementEventHandlerAsync openElementEventHandlerAsync, Action? cancelAction,
        CancellationToken cancellationToken)
    {
        Check.ArgumentNullCheck(thisViewModel, nameof(thisViewModel), nameof(SelectStandardTemplateFromModalLibraryAsync));
        Check.ArgumentNullCheck(openElementEventHandlerAsync, nameof(openElementEventHandlerAsync),
            nameof(SelectStandardTemplateFromModalLibraryAsync));

        var modalLibraryViewModel = await CreateEmptyModalLibraryViewModelAsync(cancellationToken).ConfigureAwait(false);
        await PrepareLibraryForStandardTemplateSelection(modalLibraryViewModel).ConfigureAwait(false);

        var checkSelectedElement = CheckOnlyOneElementSelectedFunc(openElementEventHandlerAsync, modalLibraryViewModel, cancellationToken);

        return ShowModalLibraryForSelection(thisViewModel, openElementEventHandlerAsync, modalLibraryViewModel,
            checkSelectedElement, LiteralsResx.SELECT, LiteralsResx.SELECT, cancelAction, cancellationToken);
    }

    /// <summary>
    /// Same four sample folder types as the multi-select picker but never ColorQuality, because
    /// false is passed for includeColorQuality; confirming requires exactly one element.
    /// </summary>
    public async Task<ModalViewModel?> SelectSampleFromModalLibraryAsync(RamphastosViewModel thisViewModel,
        OpenElementEventHandlerAsync openElementEventHandlerAsync, Action? cancelAction,
        CancellationToken cancellationToken)
    {
        Check.ArgumentNullCheck(thisViewModel, nameof(thisViewModel), nameof(SelectSampleFromModalLibraryAsync));

        Check.ArgumentNullCheck(openElementEventHandlerAsync, nameof(openElementEventHandlerAsync),
            nameof(SelectSampleFromModalLibraryAsync));

        var modalLibraryViewModel = await CreateEmptyModalLibraryViewModelAsync(cancellationToken).ConfigureAwait(false);
        await PrepareLibraryForSampleSelectionTask(modalLibraryViewModel, false).ConfigureAwait(false);

        var confirmationActionDelegate = CheckOnlyOneElementSelectedFunc(openElementEventHandlerAsync, modalLibraryViewModel, cancellationToken);

        return ShowModalLibraryForSelection(thisViewModel, openElementEventHandlerAsync, modalLibraryViewModel,
            confirmationActionDelegate, LiteralsResx.SELECT, LiteralsResx.SELECT, cancelAction, cancellationToken);
    }

    /// <summary>
    /// Substrate picker over Backing and CalibrationBacking folders; confirming requires exactly
    /// one element.
    /// </summary>
    public async Task<ModalViewModel?> SelectSubstrateFromModalLibraryAsync(RamphastosViewModel thisViewModel,
        OpenElementEventHandlerAsync openElementEventHandlerAsync, Action? cancelAction,
        CancellationToken cancellationToken)
    {
        Check.ArgumentNullCheck(thisViewModel, nameof(thisViewModel), nameof(SelectSubstrateFromModalLibraryAsync));

        Check.ArgumentNullCheck(openElementEventHandlerAsync, nameof(openElementEventHandlerAsync),
            nameof(SelectSubstrateFromModalLibraryAsync));

        var modalLibraryViewModel = await CreateEmptyModalLibraryViewModelAsync(cancellationToken).ConfigureAwait(false);
        await PrepareLibraryForSubstrateSelectionTask(modalLibraryViewModel).ConfigureAwait(false);

        var checkSelectedElement = CheckOnlyOneElementSelectedFunc(openElementEventHandlerAsync, modalLibraryViewModel, cancellationToken);

        return ShowModalLibraryForSelection(thisViewModel, openElementEventHandlerAsync, modalLibraryViewModel,
            checkSelectedElement, LiteralsResx.SELECT, LiteralsResx.SELECT, cancelAction, cancellationToken);
    }

    /// <summary>
    /// Picker over Can folders that accepts one or more elements.
    /// </summary>
    public async Task<ModalViewModel?> SelectCanDataFromModalLibraryAsync(RamphastosViewModel thisViewModel,
        OpenElementEventHandlerAsync openElementEventHandlerAsync, Action? cancelAction,
        CancellationToken cancellationToken)
    {
        Check.ArgumentNullCheck(thisViewModel, nameof(thisViewModel), nameof(SelectCanDataFromModalLibraryAsync));

        Check.ArgumentNullCheck(openElementEventHandlerAsync, nameof(openElementEventHandlerAsync),
            nameof(SelectCanDataFromModalLibraryAsync));

        var modalLibraryViewModel = await CreateEmptyModalLibraryViewModelAsync(cancellationToken).ConfigureAwait(false);
        await PrepareLibraryForCanDataSelectionTask(modalLibraryViewModel).ConfigureAwait(false);

        var checkSelectedElement = CheckAtLeastOneElementSelectedFunc(openElementEventHandlerAsync, modalLibraryViewModel);

        return ShowModalLibraryForSelection(thisViewModel, openElementEventHandlerAsync, modalLibraryViewModel,
            checkSelectedElement, LiteralsResx.SELECT, LiteralsResx.SELECT, cancelAction, cancellationToken);
    }

    /// <summary>
    /// Recipe picker over Result folders with exactly one element accepted; the caller's handler is
    /// typed on elements, so it is adapted before use.
    /// </summary>
    public async Task<ModalViewModel?> SelectRecipeAsync(RamphastosViewModel thisViewModel,
        OpenElementEventHandlerGenericAsync<IPreviewElement> openResultEventHandler, Action? cancelAction,
        CancellationToken cancellationToken)
    {
        Check.ArgumentNullCheck(thisViewModel, nameof(thisViewModel), nameof(SelectRecipeAsync));
        Check.ArgumentNullCheck(openResultEventHandler, nameof(openResultEventHandler), nameof(SelectRecipeAsync));

        var modalLibraryViewModel = await CreateEmptyModalLibraryViewModelAsync(cancellationToken).ConfigureAwait(false);
        await PrepareLibraryForRecipe(modalLibraryViewModel).ConfigureAwait(false);

        // Two adapters are stacked. The inner one rebuilds the event arguments with the element
        // collection cast to the handler's type, which is IPreviewElement in each call in this
        // class. The outer one turns that generic handler into the non-generic
        // OpenElementEventHandlerAsync that the OpenElement event and the confirm delegates
        // expect.
        var openResultEventHandlerAsync =
            GetOpenElementEventHandlerFromGeneric(CreateWrapperForEventHandlerAsync(openResultEventHandler));

        var checkSelectedElement =
            CheckOnlyOneElementSelectedFunc(openResultEventHandlerAsync, modalLibraryViewModel, cancellationToken);

        return ShowModalLibraryForSelection(thisViewModel,
            openResultEventHandlerAsync,
            modalLibraryViewModel,
            checkSelectedElement,
            LiteralsResx.SELECT, LiteralsResx.SELECT, cancelAction, cancellationToken);
    }

    /// <summary>
    /// Browses the folder types given by the caller and accepts one or more elements; the handler
    /// receives the elements together with the folder that was current on confirm.
    /// </summary>
    public async Task<ModalViewModel?> SelectFolderFromModalLibraryWithElementAsync(RamphastosViewModel thisViewModel,
        OpenElementEventHandlerGenericAsync<IPreviewElement> openResultEventHandler,
        IReadOnlyCollection<FolderType> folderTypes, Action? cancelAction, CancellationToken cancellationToken)
    {
        Check.ArgumentNullCheck(thisViewModel, nameof(thisViewModel), nameof(SelectFolderFromModalLibraryWithElementAsync));
        Check.ArgumentNullCheck(openResultEventHandler, nameof(openResultEventHandler),
            nameof(SelectFolderFromModalLibraryWithElementAsync));

        var modalLibraryViewModel = await CreateEmptyModalLibraryViewModelAsync(cancellationToken).ConfigureAwait(false);
        await PrepareLibraryForSelectionAsync(modalLibraryViewModel, folderTypes).ConfigureAwait(false);

        var openResultEventHandlerAsync =
            GetOpenElementEventHandlerFromGeneric(CreateWrapperForEventHandlerAsync(openResultEventHandler));

        var checkSelectedElement = CheckAtLeastOneElementSelectedFunc(openResultEventHandlerAsync, modalLibraryViewModel);

        return ShowModalLibraryForSelection(thisViewModel,
            openResultEventHandlerAsync,
            modalLibraryViewModel,
            checkSelectedElement,
            LiteralsResx.SELECT, LiteralsResx.SELECT, cancelAction, cancellationToken);
    }

    /// <summary>
    /// Same as the previous method except that confirming requires exactly one element.
    /// </summary>
    public async Task<ModalViewModel?> SelectFolderFromModalLibraryWithSingleElementAsync(
        RamphastosViewModel thisViewModel,
        OpenElementEventHandlerGenericAsync<IPreviewElement> openResultEventHandler,
        IReadOnlyCollection<FolderType> folderTypes, Action? cancelAction, CancellationToken cancellationToken)
    {
        Check.ArgumentNullCheck(thisViewModel, nameof(thisViewModel), nameof(SelectFolderFromModalLibraryWithSingleElementAsync));
        Check.ArgumentNullCheck(openResultEventHandler, nameof(openResultEventHandler),
            nameof(SelectFolderFromModalLibraryWithSingleElementAsync));

        var modalLibraryViewModel = await CreateEmptyModalLibraryViewModelAsync(cancellationToken).ConfigureAwait(false);
        await PrepareLibraryForSelectionAsync(modalLibraryViewModel, folderTypes).ConfigureAwait(false);

        var openResultEventHandlerAsync =
            GetOpenElementEventHandlerFromGeneric(CreateWrapperForEventHandlerAsync(openResultEventHandler));

        var checkSelectedElement =
            CheckOnlyOneElementSelectedFunc(openResultEventHandlerAsync, modalLibraryViewModel, cancellationToken);

        return ShowModalLibraryForSelection(thisViewModel,
            openResultEventHandlerAsync,
            modalLibraryViewModel,
            checkSelectedElement,
            LiteralsResx.SELECT, LiteralsResx.SELECT, cancelAction, cancellationToken);
    }

    /// <summary>
    /// Colormatch template picker with exactly one element accepted; whether Result folders are
    /// offered beside Template folders depends on a permission and a context flag (see
    /// PrepareLibraryForColormatchTemplate).
    /// </summary>
    public async Task<ModalViewModel?> SelectColormatchTemplateAsync(RamphastosViewModel thisViewModel,
        OpenElementEventHandlerGenericAsync<IPreviewElement> openColormatchTemplateEventHandler,
        Action? cancelAction, CancellationToken cancellationToken)
    {
        Check.ArgumentNullCheck(thisViewModel, nameof(thisViewModel), nameof(SelectColormatchTemplateAsync));
        Check.ArgumentNullCheck(openColormatchTemplateEventHandler,
            nameof(openColormatchTemplateEventHandler), nameof(SelectColormatchTemplateAsync));

        var modalLibraryViewModel = await CreateEmptyModalLibraryViewModelAsync(cancellationToken).ConfigureAwait(false);
        await PrepareLibraryForColormatchTemplate(modalLibraryViewModel).ConfigureAwait(false);

        var openColormatchTemplateEventHandlerAsync =
            GetOpenElementEventHandlerFromGeneric(CreateWrapperForEventHandlerAsync(openColormatchTemplateEventHandler));

        var checkSelectedElement = CheckOnlyOneElementSelectedFunc(openColormatchTemplateEventHandlerAsync,
            modalLibraryViewModel, cancellationToken);

        return ShowModalLibraryForSelection(thisViewModel,
            openColormatchTemplateEventHandlerAsync,
            modalLibraryViewModel,
            checkSelectedElement,
            LiteralsResx.SELECT, LiteralsResx.SELECT, cancelAction, cancellationToken);
    }

    /// <summary>
    /// Same folder choice as the single colormatch template picker, but any non-empty selection is
    /// accepted.
    /// </summary>
    public async Task<ModalViewModel?> SelectMultipleColormatchTemplatesAsync(RamphastosViewModel thisViewModel,
        OpenElementEventHandlerGenericAsync<IPreviewElement> openColormatchTemplateEventHandler,
        Action? cancelAction, CancellationToken cancellationToken)
    {
        Check.ArgumentNullCheck(thisViewModel, nameof(thisViewModel), nameof(SelectMultipleColormatchTemplatesAsync));
        Check.ArgumentNullCheck(openColormatchTemplateEventHandler,
            nameof(openColormatchTemplateEventHandler), nameof(SelectMultipleColormatchTemplatesAsync));

        var modalLibraryViewModel = await CreateEmptyModalLibraryViewModelAsync(cancellationToken).ConfigureAwait(false);
        await PrepareLibraryForColormatchTemplate(modalLibraryViewModel).ConfigureAwait(false);

        var openColormatchTemplateEventHandlerAsync =
            GetOpenElementEventHandlerFromGeneric(CreateWrapperForEventHandlerAsync(openColormatchTemplateEventHandler));

        var checkSelectedElement =
            CheckAtLeastOneElementSelectedFunc(openColormatchTemplateEventHandlerAsync, modalLibraryViewModel);

        return ShowModalLibraryForSelection(thisViewModel,
            openColormatchTemplateEventHandlerAsync,
            modalLibraryViewModel,
            checkSelectedElement,
            LiteralsResx.SELECT, LiteralsResx.SELECT, cancelAction, cancellationToken);
    }

    /// <summary>
    /// Offers only ColorantSet folders; exactly one element is accepted.
    /// </summary>
    public async Task<ModalViewModel?> SelectColorantSetAsync(RamphastosViewModel thisViewModel,
        OpenElementEventHandlerGenericAsync<IPreviewElement> openColorantSetEventHandler,
        Action? cancelAction, CancellationToken cancellationToken)
    {
        Check.ArgumentNullCheck(thisViewModel, nameof(thisViewModel), nameof(SelectColorantSetAsync));
        Check.ArgumentNullCheck(openColorantSetEventHandler, nameof(openColorantSetEventHandler),
            nameof(SelectColorantSetAsync));

        var modalLibraryViewModel = await CreateEmptyModalLibraryViewModelAsync(cancellationToken).ConfigureAwait(false);
        await PrepareLibraryForColorantSet(modalLibraryViewModel).ConfigureAwait(false);

        var openColorantSetEventHandlerAsync =
            GetOpenElementEventHandlerFromGeneric(CreateWrapperForEventHandlerAsync(openColorantSetEventHandler));

        var checkSelectedElement =
            CheckOnlyOneElementSelectedFunc(openColorantSetEventHandlerAsync, modalLibraryViewModel, cancellationToken);

        return ShowModalLibraryForSelection(thisViewModel,
            openColorantSetEventHandlerAsync,
            modalLibraryViewModel,
            checkSelectedElement,
            LiteralsResx.SELECT, LiteralsResx.SELECT, cancelAction, cancellationToken);
    }

    /// <summary>
    /// Offers only ColorQuality folders; exactly one element is accepted.
    /// </summary>
    public async Task<ModalViewModel?> SelectColorQualityFromModalLibraryAsync(RamphastosViewModel thisViewModel,
        OpenElementEventHandlerGenericAsync<IPreviewElement> openElementEventHandlerColorQuality,
        Action? cancelAction, CancellationToken cancellationToken)
    {
        var modalLibraryViewModel = await CreateEmptyModalLibraryViewModelAsync(cancellationToken).ConfigureAwait(false);
        await PrepareLibraryForColorQualitySelectionTask(modalLibraryViewModel).ConfigureAwait(false);

        var openElementEventHandlerColorQualityAsync =
            GetOpenElementEventHandlerFromGeneric(
                CreateWrapperForEventHandlerAsync(openElementEventHandlerColorQuality));

        var checkSelectedElement = CheckOnlyOneElementSelectedFunc(openElementEventHandlerColorQualityAsync,
            modalLibraryViewModel, cancellationToken);

        return ShowModalLibraryForSelection(thisViewModel,
            openElementEventHandlerColorQualityAsync,
            modalLibraryViewModel,
            checkSelectedElement,
            LiteralsResx.SELECT, LiteralsResx.SELECT, cancelAction, cancellationToken);
    }

    /// <summary>
    /// Offers only ColorQualityTemplate folders; exactly one element is accepted.
    /// </summary>
    public async Task<ModalViewModel?> SelectColorQualityTemplateFromModalLibraryAsync(RamphastosViewModel thisViewModel,
        OpenElementEventHandlerGenericAsync<IPreviewElement> openElementEventHandlerColorQuality,
        Action? cancelAction, CancellationToken cancellationToken)
    {
        var modalLibraryViewModel = await CreateEmptyModalLibraryViewModelAsync(cancellationToken).ConfigureAwait(false);
        await PrepareLibraryForColorQualityTemplateSelectionTask(modalLibraryViewModel).ConfigureAwait(false);

        var openElementEventHandlerColorQualityAsync =
            GetOpenElementEventHandlerFromGeneric(
                CreateWrapperForEventHandlerAsync(openElementEventHandlerColorQuality));

        var checkSelectedElement = CheckOnlyOneElementSelectedFunc(openElementEventHandlerColorQualityAsync,
            modalLibraryViewModel, cancellationToken);

        return ShowModalLibraryForSelection(thisViewModel,
            openElementEventHandlerColorQualityAsync,
            modalLibraryViewModel,
            checkSelectedElement,
            LiteralsResx.SELECT, LiteralsResx.SELECT, cancelAction, cancellationToken);
    }

    /// <summary>
    /// Offers ColorQualityTemplate folders and, depending on the template-selection context and a
    /// permission, ColorQuality folders as well; exactly one element is accepted.
    /// </summary>
    public async Task<ModalViewModel?> SelectColorQualityOrTemplateFromModalLibraryAsync(RamphastosViewModel thisViewModel,
        OpenElementEventHandlerGenericAsync<IPreviewElement> openElementEventHandlerColorQuality,
        Action? cancelAction, CancellationToken cancellationToken)
    {
        Check.ArgumentNullCheck(thisViewModel, nameof(thisViewModel), nameof(SelectColorQualityOrTemplateFromModalLibraryAsync));
        Check.ArgumentNullCheck(openElementEventHandlerColorQuality, nameof(openElementEventHandlerColorQuality),
            nameof(SelectColorQualityOrTemplateFromModalLibraryAsync));

        var modalLibraryViewModel = await CreateEmptyModalLibraryViewModelAsync(cancellationToken).ConfigureAwait(false);
        await PrepareLibraryForSelectionOfColorQualityTemplateSelectionTask(modalLibraryViewModel).ConfigureAwait(false);

        var openElementEventHandlerColorQualityAsync =
            GetOpenElementEventHandlerFromGeneric(
                CreateWrapperForEventHandlerAsync(openElementEventHandlerColorQuality));

        var checkSelectedElement = CheckOnlyOneElementSelectedFunc(openElementEventHandlerColorQualityAsync,
            modalLibraryViewModel, cancellationToken);

        return ShowModalLibraryForSelection(thisViewModel,
            openElementEventHandlerColorQualityAsync,
            modalLibraryViewModel,
            checkSelectedElement,
            LiteralsResx.SELECT, LiteralsResx.SELECT, cancelAction, cancellationToken);
    }

    /// <summary>
    /// Report-template picker that uses the full ShowModalLibraryForSelection overload. An
    /// actionLinkCreator rebuilds the dialog's action link from the selected oids on each selection
    /// change. A link expression and a link target, given together, configure links in the data
    /// view and make a double-click on such a link execute the dialog's cancel command.
    /// </summary>
    public async Task<ModalViewModel?> SelectColorQualityReportTemplateFromModalLibraryAsync(
        RamphastosViewModel thisViewModel,
        OpenElementEventHandlerGenericAsync<IPreviewElement> openElementEventHandlerColorQualityReportTemplate,
        Action? cancelAction,
        CancellationToken cancellationToken,
        Func<IList<Guid>, MenuLink>? actionLinkCreator = null,
        string? libraryLinkCreationExpression = null,
        string? libraryLinkTarget = null)
    {
        var modalLibraryViewModel = await CreateEmptyModalLibraryViewModelAsync(cancellationToken).ConfigureAwait(false);
        await PrepareLibraryForColorQualityReportTemplateSelectionTask(modalLibraryViewModel).ConfigureAwait(false);

        var openElementEventHandlerColorQualityReportTemplateAsync =
            GetOpenElementEventHandlerFromGeneric(
                CreateWrapperForEventHandlerAsync(openElementEventHandlerColorQualityReportTemplate));

        var checkSelectedElement = CheckOnlyOneElementSelectedFunc(openElementEventHandlerColorQualityReportTemplateAsync,
            modalLibraryViewModel,
            cancellationToken);

        return ShowModalLibraryForSelection(thisViewModel,
            openElementEventHandlerColorQualityReportTemplateAsync,
            modalLibraryViewModel,
            checkSelectedElement,
            LiteralsResx.SELECT, LiteralsResx.SELECT, actionLinkCreator, libraryLinkCreationExpression,
            libraryLinkTarget, cancelAction,
            cancellationToken);
    }

    /// <summary>
    /// Offers only ProductTemplate folders; exactly one element is accepted.
    /// </summary>
    public async Task<ModalViewModel?> SelectProductTemplateFromModalLibraryAsync(RamphastosViewModel thisViewModel,
        OpenElementEventHandlerGenericAsync<IPreviewElement> openEventHandlerProductTemplate, Action? cancelAction,
        CancellationToken cancellationToken)
    {
        var modalLibraryViewModel = await CreateEmptyModalLibraryViewModelAsync(cancellationToken).ConfigureAwait(false);
        await PrepareLibraryForProductTemplateSelectionTask(modalLibraryViewModel).ConfigureAwait(false);

        var openElementEventHandlerProductTemplateAsync =
            GetOpenElementEventHandlerFromGeneric(CreateWrapperForEventHandlerAsync(openEventHandlerProductTemplate));

        var checkSelectedElement = CheckOnlyOneElementSelectedFunc(openElementEventHandlerProductTemplateAsync,
            modalLibraryViewModel, cancellationToken);

        return ShowModalLibraryForSelection(thisViewModel,
            openElementEventHandlerProductTemplateAsync,
            modalLibraryViewModel,
            checkSelectedElement,
            LiteralsResx.SELECT, LiteralsResx.SELECT, cancelAction, cancellationToken);
    }

    /// <summary>
    /// Folder picker: the confirm delegate checks the selected folder rather than elements. Opening
    /// an element inside the dialog is routed through GetOpenFolderEventHandler, which turns it
    /// into a folder selection and throws when the event carries no folder or a root folder.
    /// </summary>
    public async Task<ModalViewModel?> SelectFolderFromModalLibraryAsync(RamphastosViewModel thisViewModel, OpenFolderEventHandlerAsync openFolderEventHandlerAsync, IReadOnlyCollection<FolderType> folderTypes, Action?cancelAction, CancellationToken cancellationToken)
    {
        Check.ArgumentNullCheck(thisViewModel, nameof(thisViewModel), nameof(SelectFolderFromModalLibraryAsync));
        Check.ArgumentNullCheck(openFolderEventHandlerAsync, nameof(openFolderEventHandlerAsync),
            nameof(SelectFolderFromModalLibraryAsync));

        var modalLibraryViewModel = await CreateEmptyModalLibraryViewModelAsync(cancellationToken).ConfigureAwait(false);
        modalLibraryViewModel.IsDetailViewVisible = false;
        await PrepareLibraryForSelectionAsync(modalLibraryViewModel, folderTypes).ConfigureAwait(false);

        var openElementEventHandlerAsync = GetOpenFolderEventHandler(openFolderEventHandlerAsync);

        // Refuses when no folder is selected or the selection is a root folder
        // (CheckSelectedFolderAsync shows the toast for the root case). Otherwise it detaches the
        // adapter and calls the folder handler with a null sender and the folder loaded for
        // navigation.
        var checkSelectedElement = async () =>
        {
            if (!await CheckSelectedFolderAsync(modalLibraryViewModel, cancellationToken).ConfigureAwait(false))
            {
                return false;
            }

            modalLibraryViewModel.OpenElement -= openElementEventHandlerAsync;

            //we need to await here in order to keep the modalLibraryViewModel alive and functioning
            await openFolderEventHandlerAsync(null,
                new FolderSelectedEventArgs(new LibraryFolderElement(await modalLibraryViewModel.DataViewModel.CurrentSelectedFolderLoadForNavigation(cancellationToken).ConfigureAwait(false))))
                .ConfigureAwait(false);
            return true;
        };

        // The title is SELECT_FOLDER and the action button SELECT, unlike the element pickers,
        // which use SELECT for both.
        return ShowModalLibraryForSelection(thisViewModel,
            openElementEventHandlerAsync,
            modalLibraryViewModel,
            checkSelectedElement,
            LiteralsResx.SELECT_FOLDER, LiteralsResx.SELECT,
            cancelAction,
            cancellationToken);
    }

    /// <summary>
    /// Browse-only library dialog: the OpenElement handler does nothing, confirm reports true at
    /// once, the title is empty, the action button reads OK and cancel does nothing.
    /// </summary>
    public async Task<ModalViewModel?> ShowModalLibraryAsync(RamphastosViewModel thisViewModel,
        IReadOnlyCollection<FolderType> folderTypes, CancellationToken cancellationToken)
    {
        Check.ArgumentNullCheck(thisViewModel, nameof(thisViewModel), nameof(ShowModalLibraryAsync));
        var modalLibraryViewModel = await CreateEmptyModalLibraryViewModelAsync(cancellationToken).ConfigureAwait(false);
        await PrepareLibraryForSelectionAsync(modalLibraryViewModel, folderTypes).ConfigureAwait(false);

        // Must come after the preparation call, because PrepareLibraryForSelectionAsync sets
        // IsDetailViewVisible to false; set earlier, it would be overwritten.
        modalLibraryViewModel.IsDetailViewVisible = true;

        // The empty string is the title and LiteralsResx.OK the action button; only an empty
        // action button name would be replaced by SELECT.
        return ShowModalLibraryForSelection(thisViewModel, delegate { return Task.CompletedTask; },
            modalLibraryViewModel,
            () => Task.FromResult(true), "", LiteralsResx.OK, () => { }, cancellationToken);
    }

    /// <summary>
    /// Shows one element in a PreviewModalViewModel instead of a library; it passes the same
    /// permission gate. Confirming reports true and cancel does nothing.
    /// </summary>
    public async Task<ModalViewModel?> ShowModalPreviewAsync(RamphastosViewModel thisViewModel,
        IPreviewElement previewElement, CancellationToken cancellationToken)
    {
        Check.ArgumentNullCheck(thisViewModel, nameof(thisViewModel), nameof(ShowModalPreviewAsync));
        var modalPreviewModalViewModel =
            await CreateEmptyModalStandardLibraryViewModelAsync(previewElement, cancellationToken)
                .ConfigureAwait(false);

        // The title stays empty unless the element exposes a readable name, in which case that
        // name is used.
        var title = "";
        if (previewElement is IHasReadableName hasReadableName)
        {
            title = hasReadableName.Name;
        }

        return ShowModalPreview(thisViewModel, modalPreviewModalViewModel, () => Task.FromResult(true), title,
            LiteralsResx.OK, () => { }, cancellationToken);
    }

    /// <summary>
    /// Pushes the caller's averaging view model on the root's modal stack in the large size, with
    /// the caller's confirm and cancel delegates unchanged.
    /// </summary>
    public ModalViewModel OpenAveragingDialog(RamphastosViewModel thisViewModel,
        TargetOrSubstrateAveragingViewModel targetOrSubstrateAveragingViewModel, Func<Task<bool>> okOpenAveragingDialogAction, Func<Task<bool>> cancelOpenAveragingDialogAction)
    {
        Check.ArgumentNullCheck(thisViewModel, nameof(thisViewModel), nameof(OpenAveragingDialog));

        return GetModalStackProviderFromRoot(thisViewModel).ModalStackViewModel.PushModalDialog(LiteralsResx.MEASURE,
            targetOrSubstrateAveragingViewModel, LiteralsResx.OK, LiteralsResx.CANCEL,
            okOpenAveragingDialogAction, cancelOpenAveragingDialogAction, ModalDialogSize.Large);
    }

    /// <summary>
    /// Packs the selected elements, the root view model and the data view model into
    /// ShowInFolderCommandParameters.
    /// </summary>
    public ShowInFolderCommandParameters CreateShowInFolderCommandParameters(
        IReadOnlyCollection<IPreviewElement> selectedElementsForPreview, IModalStackProviderAndMainViewModel root,
        FolderType colorQuality, DataViewModel dataViewModel)
    {
        return new ShowInFolderCommandParameters(
            selectedElementsForPreview, root, dataViewModel);
    }

    /// <summary>
    /// Convenience overload that passes null for the action-link creator, link expression and link
    /// target, so no selection-change or double-click wiring takes place.
    /// </summary>
    private ModalViewModel? ShowModalLibraryForSelection(RamphastosViewModel thisViewModel,
        OpenElementEventHandlerAsync openElementEventHandlerAsync, LibraryViewModel modalLibraryViewModel,
        Func<Task<bool>> checkSelectedElement, string title, string actionButtonName, Action? cancelAction,
        CancellationToken cancellationToken)
    {
        return ShowModalLibraryForSelection(thisViewModel, openElementEventHandlerAsync, modalLibraryViewModel,
            checkSelectedElement, title, actionButtonName, null, null, null, cancelAction, cancellationToken);
    }

    /// <summary>
    /// Attaches the handler, finds the modal stack through the root view model and substitutes
    /// SELECT for an empty action button name. It creates the modal view model first so the
    /// closures below can refer to it, then pushes it with the confirm delegate and a cleanup
    /// closure for cancel. Selection-change and double-click handlers are attached only after the
    /// push, and only when their options were given. The returned ModalViewModel is the one pushed.
    /// </summary>
    private ModalViewModel ShowModalLibraryForSelection(RamphastosViewModel thisViewModel,
        OpenElementEventHandlerAsync openElementEventHandlerAsync, LibraryViewModel modalLibraryViewModel,
        Func<Task<bool>> checkSelectedElement, string title, string actionButtonName,
        Func<IList<Guid>, MenuLink>? actionLinkCreator, string? libraryLinkCreationExpression,
        string? libraryLinkTarget,
        Action? cancelAction, CancellationToken cancellationToken)
    {
        modalLibraryViewModel.OpenElement += openElementEventHandlerAsync;
        var modalStackProvider = GetModalStackProviderFromRoot(thisViewModel);

        if (string.IsNullOrEmpty(actionButtonName))
        {
            actionButtonName = LiteralsResx.SELECT;
        }

        var cancelButtonName = LiteralsResx.CANCEL;
        // Created before the push because the selection and double-click handlers below write to
        // it or run its cancel command.
        var modalViewModel = modalStackProvider.ModalStackViewModel.CreateModalViewModel();

        SelectionChangedHandler? selectionChangedHandler = null;
        if (actionLinkCreator != null)
        {
            // Each selection change replaces ActionLink with a link built from the currently
            // selected oids.
            selectionChangedHandler = delegate(object? _, SelectionChangedEventArgs args)
            {
                modalViewModel.ActionLink = actionLinkCreator(args.SelectedItemdOids);
            };
        }

        DoubleClickOpenLinkEventHandler? doubleClickOpenLinkEventHandler = null;
        // Both values are needed; a link expression without a target, or the reverse, configures
        // nothing.
        if (libraryLinkCreationExpression != null && libraryLinkTarget != null)
        {
            modalLibraryViewModel.DataViewModel.LinkCreatorExpression = libraryLinkCreationExpression;
            modalLibraryViewModel.DataViewModel.LinkTarget = libraryLinkTarget;
            // A double-click on a link in the data view executes the dialog's cancel command.
            doubleClickOpenLinkEventHandler = delegate { modalViewModel.CancelActionCommand.Execute(); };
        }

        modalStackProvider.ModalStackViewModel.PushModalDialog(modalViewModel, title, modalLibraryViewModel, actionButtonName,
            cancelButtonName, checkSelectedElement, async () =>
            {
                await SleepService.WaitAsync(TimeSpan.FromMilliseconds(1), cancellationToken).ConfigureAwait(false);

                // On cancel the caller's handler is detached from this library view model, so a
                // later OpenElement no longer reaches it.
                modalLibraryViewModel.OpenElement -= openElementEventHandlerAsync;

                if (actionLinkCreator != null)
                {
                    // The removals follow the same conditions as the additions after the push, so
                    // only handlers that were attached are removed.
                    modalLibraryViewModel.DataViewModel.SelectionChanged -= selectionChangedHandler;
                }

                if (doubleClickOpenLinkEventHandler != null)
                {
                    modalLibraryViewModel.DataViewModel.DoubleClickOpenLink -= doubleClickOpenLinkEventHandler;
                }

                // The caller's cancel action runs last, after every handler has been detached; a
                // null action is skipped.
                cancelAction?.Invoke();

                return true;
            },
            ModalDialogSize.Large);

        if (actionLinkCreator != null)
        {
            modalLibraryViewModel.DataViewModel.SelectionChanged += selectionChangedHandler;
        }

        if (doubleClickOpenLinkEventHandler != null)
        {
            modalLibraryViewModel.DataViewModel.DoubleClickOpenLink += doubleClickOpenLinkEventHandler;
        }


        return modalViewModel;
    }

    /// <summary>
    /// Same push sequence as ShowModalLibraryForSelection without any event wiring; the dialog
    /// sizes to fit its content instead of the large size.
    /// </summary>
    private ModalViewModel ShowModalPreview(RamphastosViewModel thisViewModel,
        PreviewModalViewModel modalPreviewModalViewModel,
        Func<Task<bool>> checkSelectedElement, string title, string actionButtonName, Action? cancelAction,
        CancellationToken cancellationToken)
    {
        var modalStackProvider = GetModalStackProviderFromRoot(thisViewModel);
        if (string.IsNullOrEmpty(actionButtonName))
        {
            actionButtonName = LiteralsResx.SELECT;
        }

        var cancelButtonName = LiteralsResx.CANCEL;
        var modalViewModel = modalStackProvider.ModalStackViewModel.CreateModalViewModel();

        modalStackProvider.ModalStackViewModel.PushModalDialog(modalViewModel, title, modalPreviewModalViewModel,
            actionButtonName,
            cancelButtonName, checkSelectedElement, async () =>
            {
                await SleepService.WaitAsync(TimeSpan.FromMilliseconds(1), cancellationToken).ConfigureAwait(false);
                cancelAction?.Invoke();
                return true;
            },
            ModalDialogSize.FitContent);
        return modalViewModel;
    }

    /// <summary>
    /// Limits the library to StandardTemplate folders.
    /// </summary>
    private static async Task PrepareLibraryForStandardTemplateSelection(LibraryViewModel modalLibraryViewModel)
    {
        var folderTypes = new List<FolderType> { FolderType.StandardTemplate };
        await PrepareLibraryForSelectionAsync(modalLibraryViewModel, folderTypes).ConfigureAwait(false);
    }

    /// <summary>
    /// Sample folder types: Catalog, Standard, Backing and Result. With includeColorQuality true
    /// ColorQuality is appended, giving five types.
    /// </summary>
    private static async Task PrepareLibraryForSampleSelectionTask(LibraryViewModel modalLibraryViewModel,
        bool includeColorQuality)
    {
        var folderTypes = new List<FolderType>
        {
            FolderType.Catalog,
            FolderType.Standard,
            FolderType.Backing,
            FolderType.Result
        };

        if (includeColorQuality)
        {
            folderTypes.Add(FolderType.ColorQuality);
        }

        await PrepareLibraryForSelectionAsync(modalLibraryViewModel, folderTypes).ConfigureAwait(false);
    }

    /// <summary>
    /// Limits the library to Catalog and Standard folders.
    /// </summary>
    private static async Task PrepareLibraryForSampleSelectionForQuickJobTask(LibraryViewModel modalLibraryViewModel)
    {
        await PrepareLibraryForSelectionAsync(modalLibraryViewModel,
            new[] { FolderType.Catalog, FolderType.Standard }).ConfigureAwait(false);
    }

    /// <summary>
    /// ColorQualityTemplate folders are always offered. ColorQuality is added unless a template
    /// selection is active and the user lacks the permission: inactive context adds it, active
    /// context with the permission adds it, active context without it leaves only templates.
    /// Because of short-circuiting, IUserState is resolved only while the context is active.
    /// </summary>
    private async Task PrepareLibraryForSelectionOfColorQualityTemplateSelectionTask(
        LibraryViewModel modalLibraryViewModel)
    {
        var folderTypes = new List<FolderType>
        {
            FolderType.ColorQualityTemplate
        };

        if (TemplateSelectionContext.IsActive && !objectFactory
                .Create<IUserState>().Principal.HasColibriPermission(Permission.ShowColorQualityFoldersInTemplateSelection))
        {
            log.Debug(
                "We are in the context of selecting a template, but we don't have the required permission to also show ColorQuality jobs for this.");
        }
        else
        {
            folderTypes.Add(FolderType.ColorQuality);
        }


        await PrepareLibraryForSelectionAsync(modalLibraryViewModel, folderTypes).ConfigureAwait(false);
    }

    /// <summary>
    /// Limits the library to ColorQuality folders.
    /// </summary>
    private static async Task PrepareLibraryForColorQualitySelectionTask(LibraryViewModel modalLibraryViewModel)
    {
        await PrepareLibraryForSelectionAsync(modalLibraryViewModel, new[] { FolderType.ColorQuality })
            .ConfigureAwait(false);
    }

    /// <summary>
    /// Limits the library to ColorQualityTemplate folders.
    /// </summary>
    private static async Task PrepareLibraryForColorQualityTemplateSelectionTask(LibraryViewModel modalLibraryViewModel)
    {
        await PrepareLibraryForSelectionAsync(modalLibraryViewModel, new[] { FolderType.ColorQualityTemplate })
            .ConfigureAwait(false);
    }

    /// <summary>
    /// Limits the library to Result folders.
    /// </summary>
    private static async Task PrepareLibraryForRecipe(LibraryViewModel modalLibraryViewModel)
    {
        await PrepareLibraryForSelectionAsync(modalLibraryViewModel, new[] { FolderType.Result }).ConfigureAwait(false);
    }

    /// <summary>
    /// Template folders are always offered; Result folders are added only when the user has the
    /// recipe-folder permission and the only-colormatch-template flag is off. The permission is
    /// checked first here, so IUserState is resolved on every call.
    /// </summary>
    private async Task PrepareLibraryForColormatchTemplate(LibraryViewModel modalLibraryViewModel)
    {
        var folderTypes = new List<FolderType>
        {
            FolderType.Template
        };

        if (objectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission
                .ShowRecipeFoldersInTemplateSelection) &&
            !OnlyColormatchTemplateContext.UseOnlyColormatchTemplate)
        {
            folderTypes.Add(FolderType.Result);
        }

        await PrepareLibraryForSelectionAsync(modalLibraryViewModel, folderTypes).ConfigureAwait(false);
    }

    /// <summary>
    /// Limits the library to ColorantSet folders.
    /// </summary>
    private static async Task PrepareLibraryForColorantSet(LibraryViewModel modalLibraryViewModel)
    {
        await PrepareLibraryForSelectionAsync(modalLibraryViewModel, new[] { FolderType.ColorantSet })
            .ConfigureAwait(false);
    }

    /// <summary>
    /// Limits the library to Backing and CalibrationBacking folders.
    /// </summary>
    private static async Task PrepareLibraryForSubstrateSelectionTask(LibraryViewModel modalLibraryViewModel)
    {
        await PrepareLibraryForSelectionAsync(modalLibraryViewModel,
                new[] { FolderType.Backing, FolderType.CalibrationBacking })
            .ConfigureAwait(false);
    }

    /// <summary>
    /// Limits the library to Can folders.
    /// </summary>
    private static async Task PrepareLibraryForCanDataSelectionTask(LibraryViewModel modalLibraryViewModel)
    {
        await PrepareLibraryForSelectionAsync(modalLibraryViewModel,
                new[] { FolderType.Can })
            .ConfigureAwait(false);
    }

    /// <summary>
    /// Limits the library to ColorQualityReportTemplate folders.
    /// </summary>
    private static async Task PrepareLibraryForColorQualityReportTemplateSelectionTask(
        LibraryViewModel modalLibraryViewModel)
    {
        await PrepareLibraryForSelectionAsync(
                modalLibraryViewModel, new[] { FolderType.ColorQualityReportTemplate })
            .ConfigureAwait(false);
    }

    /// <summary>
    /// Limits the library to ProductTemplate folders.
    /// </summary>
    private static async Task PrepareLibraryForProductTemplateSelectionTask(LibraryViewModel modalLibraryViewModel)
    {
        await PrepareLibraryForSelectionAsync(modalLibraryViewModel,
                new[] { FolderType.ProductTemplate })
            .ConfigureAwait(false);
    }

    /// <summary>
    /// Every PrepareLibraryFor* helper ends here, so after any preparation the detail view is
    /// hidden and the library covers all modules with only the given folder types.
    /// </summary>
    private static async Task PrepareLibraryForSelectionAsync(LibraryViewModel modalLibraryViewModel,
        IReadOnlyCollection<FolderType> folderTypes)
    {
        modalLibraryViewModel.IsDetailViewVisible = false;
        await modalLibraryViewModel
            .SetColibriModuleAndFolderTypesAsync(ColibriModule.AllModules, folderTypes).ConfigureAwait(false);
    }

    /// <summary>
    /// Modal dialogs are pushed on the root of the caller's view-model tree, not on the caller
    /// itself. When that root is not a modal-stack provider, an InvalidOperationException naming
    /// the caller's type is thrown.
    /// </summary>
    public IModalStackProvider GetModalStackProviderFromRoot(INodeObject thisViewModel)
    {
        if (thisViewModel.Root is not IModalStackProvider root)
        {
            throw new InvalidOperationException(
                $"Root of the view-model '{thisViewModel.GetType()}' is not an {nameof(IModalStackProvider)}!");
        }

        return root;
    }

    /// <summary>
    /// Adapts a typed handler to the non-generic event shape: on each call it rebuilds the generic
    /// arguments from the same Elements and Folder and passes the original sender through.
    /// </summary>
    private static OpenElementEventHandlerAsync GetOpenElementEventHandlerFromGeneric<T>(
        OpenElementEventHandlerGenericAsync<T> openElementEventHandler) where T : IPreviewElement
    {
        return async delegate(object? sender, ElementSelectedEventArgs args)
        {
            var elementSelectedEventArgsGeneric = new ElementSelectedEventArgsGeneric<T>(args.Elements, args.Folder);
            await openElementEventHandler(sender, elementSelectedEventArgsGeneric).ConfigureAwait(false);
        };
    }

    /// <summary>
    /// Wraps a handler typed on T so it can be called with IPreviewElement-typed arguments; the
    /// element collection goes through IgnoringCast&lt;T&gt; and a cast to
    /// IReadOnlyCollection&lt;T&gt;, and the folder is passed on unchanged.
    /// </summary>
    private OpenElementEventHandlerGenericAsync<IPreviewElement> CreateWrapperForEventHandlerAsync<T>(
        OpenElementEventHandlerGenericAsync<T> openElementEventHandler) where T : class, IPreviewElement
    {
        return async delegate(object? sender, ElementSelectedEventArgsGeneric<IPreviewElement> args)
        {
            var elementSelectedEventArgsGeneric =
                new ElementSelectedEventArgsGeneric<T>((IReadOnlyCollection<T>)args.Elements.IgnoringCast<T>(), args.Folder);

            await openElementEventHandler(sender, elementSelectedEventArgsGeneric)
                .ConfigureAwait(false);
        };
    }

    /// <summary>
    /// Turns an element-open event into a folder selection: a missing folder throws
    /// NoFolderSelectedException and a root folder throws RootFolderSelectedException, so the
    /// folder handler only receives a non-root folder.
    /// </summary>
    private static OpenElementEventHandlerAsync GetOpenFolderEventHandler(
        OpenFolderEventHandlerAsync openFolderEventHandlerAsync)
    {
        return async delegate(object? sender, ElementSelectedEventArgs args)
        {
            if (args.Folder == null)
            {
                throw new NoFolderSelectedException();
            }

            if (args.Folder.IsRootFolder)
            {
                throw new RootFolderSelectedException();
            }

            await openFolderEventHandlerAsync(sender, new FolderSelectedEventArgs(args.Folder));
        };
    }

    /// <summary>
    /// Refuses a null library view model, data view or current folder with only a debug log. A root
    /// folder is refused with a warning toast, since root folders have no database entry. Any other
    /// folder passes.
    /// </summary>
    private async
#pragma warning restore AsyncFixer03
    Task<bool> CheckSelectedFolderAsync(LibraryViewModel modalLibraryViewModel, CancellationToken cancellationToken)
    {
        await SleepService.WaitAsync(TimeSpan.FromMilliseconds(1), cancellationToken).ConfigureAwait(false);

        if (modalLibraryViewModel?.DataViewModel?.CurrentSelectedFolder == null)
        {
            log.Debug("No folder selected.");
            return false;
        }

        if (modalLibraryViewModel.DataViewModel.CurrentSelectedFolder.IsRootFolder)
        {
            log.Debug(
                "The selected folder is a root folder. You may not select them because they don't exist on the database.");
            modalLibraryViewModel.ShowMessage(LiteralsResx.NOT_ROOT_FOLDER,
                LiteralsResx.Library, ToastrTypeEnum.None, ToastrMessageTypeEnum.ToastWarning);
            return false;
        }

        return true;
    }

    /// <summary>
    /// Runs the folder check first, so with no folder selected the name message is not shown; a
    /// null or empty save-as name then fails with a PleaseEnterAName toast.
    /// </summary>
    private async
#pragma warning restore AsyncFixer03
    Task<bool> CheckSelectedFolderAndNameForSaveAsAsync(
        CancellationToken cancellationToken, LibraryViewModel modalLibraryViewModel)
    {
        if (!await CheckSelectedFolderAsync(modalLibraryViewModel, cancellationToken).ConfigureAwait(false))
        {
            return false;
        }

        if (string.IsNullOrEmpty(modalLibraryViewModel.NameForSaveAs))
        {
            log.Debug("No element name");
            modalLibraryViewModel.ShowMessage(LiteralsResx.PleaseEnterAName,
                LiteralsResx.Library, ToastrTypeEnum.None, ToastrMessageTypeEnum.ToastWarning);
            return false;
        }

        return true;
    }

    /// <summary>
    /// Builds a confirm delegate that passes only with exactly one selected element. It then
    /// detaches the handler and calls it with that element and the folder loaded for navigation,
    /// using the token captured here. Zero or two or more selections give a warning toast and
    /// false.
    /// </summary>
    private Func<Task<bool>> CheckOnlyOneElementSelectedFunc(OpenElementEventHandlerAsync openElementEventHandlerAsync,
        LibraryViewModel modalLibraryViewModel, CancellationToken cancellationToken)
    {
        Check.ArgumentNullCheck(openElementEventHandlerAsync, nameof(openElementEventHandlerAsync),
            nameof(CheckOnlyOneElementSelectedFunc));

        return async delegate
        {
            await SleepService.WaitAsync(TimeSpan.FromMilliseconds(1), cancellationToken).ConfigureAwait(false);
            if (modalLibraryViewModel.DataViewModel.SelectedElementsForPreview.Count == 1)
            {
                modalLibraryViewModel.OpenElement -= openElementEventHandlerAsync;
                await openElementEventHandlerAsync(this,
                    CreateEvent(modalLibraryViewModel.DataViewModel.SelectedElementsForPreview.FirstOrDefault(),
                        await modalLibraryViewModel.DataViewModel.CurrentSelectedFolderLoadForNavigation(cancellationToken).ConfigureAwait(false))).ConfigureAwait(false);

                return true;
            }

            modalLibraryViewModel.CreateToastr(LiteralsResx.PleaseSelectOnlyOneElement,
                LiteralsResx.WARNING, ToastrTypeEnum.Warning, ToastrMessageTypeEnum.ToastWarning);

            log.Debug("Selection not equal to one element. Not allowed.");

            return false;
        };
    }


    /// <summary>
    /// Builds a confirm delegate that passes any non-empty selection on to the handler together
    /// with the current folder. The folder is loaded with CancellationToken.None because no token
    /// is captured. An empty selection is refused with only a debug log and no toast.
    /// </summary>
    private Func<Task<bool>> CheckAtLeastOneElementSelectedFunc(OpenElementEventHandlerAsync openElementEventHandlerAsync, LibraryViewModel modalLibraryViewModel)
    {
        return async delegate
        {
            var selectedElements = modalLibraryViewModel.DataViewModel.SelectedElementsForPreview;

            if (selectedElements.Count > 0)
            {
                modalLibraryViewModel.OpenElement -= openElementEventHandlerAsync;
                await openElementEventHandlerAsync(this,
                    new ElementSelectedEventArgs(selectedElements,
                        new LibraryFolderElement(await modalLibraryViewModel.DataViewModel.CurrentSelectedFolderLoadForNavigation(CancellationToken.None).ConfigureAwait(false)))).ConfigureAwait(false);
                return true;
            }

            log.Debug("No element selected. Not allowed.");

            return false;
        };
    }

    /// <summary>
    /// Checks the library permission before creating a new LibraryViewModel and awaits its
    /// initialisation, so callers receive a ready view model or an exception.
    /// </summary>
    private async Task<LibraryViewModel> CreateEmptyModalLibraryViewModelAsync(CancellationToken cancellationToken)
    {
        if (!openLibraryCommand.IsEnabled)
        {
            log.Warn("Not allowed to open library.");
            throw new NotEnoughPermissionsException();
        }

        var library = objectFactory.Create<LibraryViewModel>();
        await library.InitAsync(true, cancellationToken).ConfigureAwait(false);

        return library;
    }

    /// <summary>
    /// Same permission gate as the library factory, but it creates and initialises a
    /// PreviewModalViewModel for the given element.
    /// </summary>
    private async Task<PreviewModalViewModel> CreateEmptyModalStandardLibraryViewModelAsync(IPreviewElement previewElement,
        CancellationToken cancellationToken)
    {
        if (!openLibraryCommand.IsEnabled)
        {
            log.Warn("Not allowed to open library.");
            throw new NotEnoughPermissionsException();
        }

        var library = objectFactory.Create<PreviewModalViewModel>();

        await library.InitAsync(true, previewElement, cancellationToken);

        return library;
    }

    /// <summary>
    /// Save-as dialog: it shows the naming box, pre-fills the suggested name and can preselect a
    /// folder. Confirming needs a non-root folder, a non-empty name, and no existing item of that
    /// name in the folder according to the caller's delegate. The folder handler then receives the
    /// folder and the name. The title is SAVE_AS and the action button SAVE.
    /// </summary>
    public async Task<ModalViewModel?> SelectFolderAndNameForItemFromModalLibraryAsync(
        RamphastosViewModel thisViewModel, OpenFolderEventHandlerAsync openFolderEventHandlerAsync,
        IReadOnlyCollection<FolderType> folderTypes, ColibriModule selratiaModule, Guid? folderOid,
        string nameSuggestion, Action? cancelAction,
        DoesItemWithThisNameAlreadyExistInFolderAsyncDelegate doesItemWithThisNameAlreadyExistInFolderAsyncDelegate, CancellationToken cancellationToken)
    {
        Check.ArgumentNullCheck(thisViewModel, nameof(thisViewModel), nameof(SelectFolderAndNameForItemFromModalLibraryAsync));

        Check.ArgumentNullCheck(openFolderEventHandlerAsync, nameof(openFolderEventHandlerAsync),
            nameof(SelectFolderAndNameForItemFromModalLibraryAsync));

        var modalLibraryViewModel = await CreateEmptyModalLibraryViewModelAsync(cancellationToken).ConfigureAwait(false);
        modalLibraryViewModel.IsDetailViewVisible = false;
        modalLibraryViewModel.ShowNamingTextBoxForSaveAs = true;
        await PrepareLibraryForSelectionAsync(modalLibraryViewModel, folderTypes).ConfigureAwait(false);
        modalLibraryViewModel.NameForSaveAs = nameSuggestion;

        Folder? folder = null;
        // A null or empty oid skips the lookup, so no folder is preselected.
        if (folderOid is not null && folderOid != Guid.Empty)
        {
            folder = await folderRepository.GetSingleAsync(folderOid.Value, cancellationToken).ConfigureAwait(false);
        }

        if (folder is not null)
        {
            // The folder is set on the library before the tree navigation; if navigation throws,
            // the error is only logged and the dialog still opens with the folder set.
            await modalLibraryViewModel.SetFolderAsync(LibraryFolder.Create(folder)).ConfigureAwait(false);
            try
            {
                // The navigation view model is chosen by the folder's type class, and its select
                // command receives the folder oid as a one-item list of strings.
                await modalLibraryViewModel.LibraryNavigationViewModel.LibraryBrowseViewModel
                    .LibraryFolderNavigationViewModel.GetViewModel(folder.FolderTypeClass).SelectFolderCommand
                    .Execute(new List<string> { folder.Oid.ToString() }).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                log.Warn("Failed to navigate to folder in tree.", e);
            }
        }

        var openElementEventHandlerAsync = GetOpenFolderEventHandler(openFolderEventHandlerAsync);

        Func<Task<bool>> checkSelectedElement = async delegate
        {
            if (!await CheckSelectedFolderAndNameForSaveAsAsync(cancellationToken, modalLibraryViewModel)
                    .ConfigureAwait(false))
            {
                return false;
            }

            // Falls back to Guid.Empty when there is no data view; the oid is passed to the
            // duplicate check as a string.
            var currentSelectedFolderOid = modalLibraryViewModel.DataViewModel?.CurrentSelectedFolder.Oid ?? Guid.Empty;
            // The name cannot be empty here because the check above has already passed.
            if (await doesItemWithThisNameAlreadyExistInFolderAsyncDelegate(
                    modalLibraryViewModel.NameForSaveAs!, currentSelectedFolderOid.ToString(), cancellationToken))
            {
                log.Debug("Element already exists in selected folder");
                modalLibraryViewModel.ShowMessage(LiteralsResx.NameAlreadyExists,
                    LiteralsResx.Library, ToastrTypeEnum.None, ToastrMessageTypeEnum.ToastWarning);
                return false;
            }

            modalLibraryViewModel.OpenElement -= openElementEventHandlerAsync;
            // The sender is null and the chosen name travels in the event arguments beside the
            // folder; with no data view the folder element wraps null.
            await openFolderEventHandlerAsync(null,
                new FolderSelectedEventArgs(new LibraryFolderElement(modalLibraryViewModel.DataViewModel == null
                    ? null
                    : await modalLibraryViewModel.DataViewModel.CurrentSelectedFolderLoadForNavigation(cancellationToken).ConfigureAwait(false)), modalLibraryViewModel.NameForSaveAs))
                .ConfigureAwait(false);
            return true;
        };

        return ShowModalLibraryForSelection(thisViewModel,
            openElementEventHandlerAsync,
            modalLibraryViewModel,
            checkSelectedElement,
            LiteralsResx.SAVE_AS, LiteralsResx.SAVE,
            cancelAction,
            cancellationToken);
    }

    /// <summary>
    /// Pairs one element with a folder element; a null folder gives a folder element with
    /// Guid.Empty oid, null name and IsRootFolder false.
    /// </summary>
    public ElementSelectedEventArgs CreateEvent(IPreviewElement? element, IPreviewFolder? currentSelectedFolder)
    {
        var previewElement = element;
        var folder = CreateLibraryFolderElement(currentSelectedFolder);

        return new ElementSelectedEventArgs(previewElement, folder);
    }

    /// <summary>
    /// Packs the elements and root into command parameters, with FolderType.ColorQuality as the
    /// folder type.
    /// </summary>
    public OpenPreviewElementsCommandParameters CreateOpenPreviewElementsCommandParameters(
        IReadOnlyCollection<IPreviewElement> previewElements,
        IModalStackProviderAndMainViewModel root,
        FolderType colorQuality)
    {
        return new OpenPreviewElementsCommandParameters(previewElements, root,
            FolderType.ColorQuality);
    }

    /// <summary>
    /// Looks for a library first as the top modal dialog, then as the main view model's current
    /// view, and stops with a log entry when neither exists. It loads the folder (stopping when it
    /// is missing), sets it on the library, and selects the single item only when the data view's
    /// current view is selectable.
    /// </summary>
    public async Task SelectFolderAndItemAsync(IModalStackProviderAndMainViewModel mainViewModel, Guid folderOid, Guid itemOid, CancellationToken ct = default)
    {
        Check.ArgumentNullCheck(mainViewModel, nameof(mainViewModel), nameof(SelectFolderAndItemAsync));
        var libraryViewModel = mainViewModel.ModalStackViewModel?.GetTopModalDialogAs<LibraryViewModel>();
        if (libraryViewModel is null)
        {
            log.Debug("Could not find a library as modal dialog, so we check the current view-model.");
            libraryViewModel = mainViewModel.CurrentViewModel as LibraryViewModel;
        }
        if (libraryViewModel is null)
        {
            log.Info("Could not find any library view-model to navigate");
            return;
        }

        var folder = await folderRepository.GetSingleAsync(folderOid, ct).ConfigureAwait(false);
        if (folder is null)
        {
            log.WarnFormat("Could not load folder '{0}'", folderOid);
            return;
        }

        await libraryViewModel.SetFolderAsync(LibraryFolder.Create(folder)).ConfigureAwait(false);
        // Checked after the folder is set, so the selection is applied to whichever view is
        // current once the folder has loaded.
        if (libraryViewModel.DataViewModel is not { CurrentViewModel: ISelectableDataView selectableView })
        {
            log.InfoFormat("Could not find a selectable view.");
            return;
        }

        selectableView.SelectItems(new []{itemOid});
    }

    /// <summary>
    /// Maps each entry, null ones included, to a folder element, so the result has as many items as
    /// the input.
    /// </summary>
    public IReadOnlyCollection<ILibraryFolderElement> CreateLibraryFolderElements(
        IReadOnlyCollection<IPreviewFolder?> currentSelectedFolders)
    {
        return currentSelectedFolders.Select(f => (ILibraryFolderElement)CreateLibraryFolderElement(f))
            .ToList();
    }

    public ILibraryFolderElement CreateLibraryFolderElement(IPreviewFolder? currentSelectedFolder)
    {
        return new LibraryFolderElement(currentSelectedFolder);
    }

    /// <summary>
    /// Copies Oid, Name and IsRootFolder when constructed, while FolderType is read from the stored
    /// folder each time it is requested. For a null folder it reports Guid.Empty, a null name,
    /// false and a null folder type.
    /// </summary>
    private class LibraryFolderElement : ILibraryFolderElement
    {
        public LibraryFolderElement(IPreviewFolder? folder)
        {
            Folder = folder;
            Oid = folder?.Oid ?? Guid.Empty;
            Name = folder?.Name;
            IsRootFolder = folder?.IsRootFolder ?? false;
        }

        /// <summary>
        /// Kept private only so FolderType can be read from it after construction.
        /// </summary>
        private IPreviewFolder? Folder { get; }

        public Guid Oid { get; }
        public bool IsRootFolder { get; }

        public string? Name { get; }

        public FolderType? FolderType => Folder?.FolderTypeClass;
    }
}
