/*
 * Pushes selected recipes, or a whole recipe folder, to the hub and then opens the multi-colour
 * assignment for a chosen collection and product. The user first picks a collection. The product
 * template comes from the guessing service when it finds exactly one candidate, and otherwise from
 * a modal library selection. Both routes end in DispatchToAssignDialogue, which runs the push in
 * the background, reports warnings or failure through toasts, resolves the single product of the
 * template, checks that the collection has shades, and finally switches the main view to the
 * assignment tool with a path built from the collection and product ids.
 */
namespace Selratia.Ui.Hub.Services;

using Selratia.Domain;
using Selratia.Domain.Constants;
using static Selratia.Domain.Constants.ToastModel;
using Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateV2;
using Selratia.Framework.DependencyInjection;
using Selratia.Domain.Exceptions;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;
using Selratia.Domain.Tuples.ColorManager;
using Selratia.Ui.ColorHubPackageTool.ViewModels;
using Selratia.Ui.Commands;
using Selratia.Ui.ContextMenu;
using Selratia.Ui.Interfaces;
using Selratia.Ui.Toastr;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Localization.Abstractions;

public class PushAndAssignRecipeUiService
{
    private readonly ILibraryUiService libraryUiService;
    private readonly ISendRecipeToColorHubDestinationService sendRecipeService;
    private readonly IObjectFactory objectFactory;
    private readonly SelectCollectionUiService selectCollectionUiService;
    private readonly HubProductGuessingUiService hubProductGuessingUiService;
    private readonly IColibriLoggerSingleton logger;
    private readonly IHubProductService hubProductService;
    private readonly IProductTemplateRepository productTemplateRepository;
    private readonly IHubShadeService hubShadeService;

    public PushAndAssignRecipeUiService(
        ILibraryUiService libraryUiService,
        ISendRecipeToColorHubDestinationService sendRecipeService,
        IObjectFactory objectFactory,
        SelectCollectionUiService selectCollectionUiService,
        HubProductGuessingUiService hubProductGuessingUiService,
        IColibriLoggerSingleton logger,
        IHubProductService hubProductService,
        IProductTemplateRepository productTemplateRepository,
        IHubShadeService hubShadeService)
    {
        this.libraryUiService = libraryUiService;
        this.sendRecipeService = sendRecipeService;
        this.objectFactory = objectFactory;
        this.selectCollectionUiService = selectCollectionUiService;
        this.hubProductGuessingUiService = hubProductGuessingUiService;
        this.logger = logger;
        this.hubProductService = hubProductService;
        this.productTemplateRepository = productTemplateRepository;
        this.hubShadeService = hubShadeService;
    }

    /// <summary>
    /// Nothing happens until a collection is selected. All further work runs in the callback, which
    /// receives that collection.
    /// </summary>
    public async Task PushAndAssignAsync(PushAndAssignRecipesCommandParameters parameters, HubRecipePushMode mode, CancellationToken ct)
    {
        await this.selectCollectionUiService.SelectCollectionAsync(
            parameters.ToastProvider,
            parameters.ModalStackProvider,
            false,
            async (_, collection) =>
            {
                // One progress reporter is created per selection and passed through to the push
                // calls.
                IProgress<ProgressInformation> progress = await LibraryUiProgressService.CreateProgressAsync(parameters.ToastProvider);

                List<Guid> productTemplateCandidateOids = await this.hubProductGuessingUiService.TryToGuessProductTemplateOidAsync(parameters.Items, ct);

                // Zero or several candidates both lead to the manual selection. Only a unique
                // guess skips the dialog.
                if (productTemplateCandidateOids.Count == 1)
                {
                    this.logger.Debug("We were able to guess the product template and therefore the product to be used - no need to show the product template selection. Go.");
                    // The loaded template is wrapped in new selection event args, so a guessed
                    // template takes the same dispatch path as a manual choice.
                    ProductTemplate productTemplate = await this.productTemplateRepository.GetSingleAsync(productTemplateCandidateOids.Single(), ct);
                    await this.DispatchToAssignDialogue(
                        new(productTemplate),
                        parameters,
                        mode,
                        collection,
                        progress,
                        ct);
                    return;
                }

                this.logger.Debug("We could not guess the product template and therefore show the product template selection.");
                // On selection the chosen element goes to the dispatch. Cancelling the dialog does
                // nothing, so no push takes place.
                await this.libraryUiService.SelectProductTemplateFromModalLibraryAsync(
                    parameters.MainViewModel.CurrentViewModel,
                    (_, e) => this.DispatchToAssignDialogue(
                        e,
                        parameters,
                        mode,
                        collection,
                        progress,
                        ct),
                    () => { },
                    ct).ConfigureAwait(false);
            },
            ct);
    }

    /// <summary>
    /// Starts the work with Task.Run and returns a completed task at once, so callers do not wait
    /// for the push or navigation. Exceptions never reach the caller; they are caught inside and
    /// shown through the main view model. If the token is already cancelled when Task.Run is
    /// called, the delegate does not run.
    /// </summary>
    private Task DispatchToAssignDialogue(
        Domain.Events.ElementSelectedEventArgsGeneric<IPreviewElement> elementSelectedEventArgsGeneric,
        PushAndAssignRecipesCommandParameters parameters,
        HubRecipePushMode mode,
        CollectionPreview collection,
        IProgress<ProgressInformation> progress,
        CancellationToken cancellationToken)
    {
        _ = Task.Run(
            async () =>
            {
                IMainViewModel mainViewModel = parameters.MainViewModel;
                // Toasts appear only when the main view model is also a toast provider and are
                // skipped otherwise. The catch block uses the main view model directly.
                IToastProvider? toastrProvider = parameters.MainViewModel as IToastProvider;
                try
                {
                    Guid collectionOid = collection.Oid;

                    // Only the first selected element is used as the product template.
                    IPreviewElement? selectedProductTemplate = elementSelectedEventArgsGeneric.Elements.FirstOrDefault();

                    if (selectedProductTemplate == null)
                    {
                        throw new NoElementSelectedException();
                    }

                    Tuple<bool, string, CreatedColorHubRecipesAfterPushResponseDto> pushResult;
                    // A non-empty folder oid takes precedence, and the selected items are then
                    // ignored.
                    if (parameters.FolderOid != Guid.Empty)
                    {
                        pushResult = await this.sendRecipeService.PushRecipeFolderToColorHubAsync(parameters.FolderOid, mode, progress, cancellationToken);
                    }
                    else
                    {
                        List<Guid> recipeOids = parameters.Items.Select(i => i.Oid).ToList();
                        // An empty item list with no folder ends in the generic error message
                        // through the catch block.
                        if (recipeOids.Count == 0)
                        {
                            throw new Exception(LiteralsResx.NoRecipesSelected);
                        }

                        pushResult = await this.sendRecipeService.PushRecipesToColorHubAsync(recipeOids, mode, progress, cancellationToken);
                    }

                    (bool isSuccess, string? mainContent, CreatedColorHubRecipesAfterPushResponseDto createdColorHubRecipesAfterPushResponseDto) = pushResult;

                    if (isSuccess)
                    {
                        // A successful push can still carry error messages. Each becomes its own
                        // warning toast, and the assignment is not opened.
                        if ((createdColorHubRecipesAfterPushResponseDto.ErrorMessages?.Count ?? 0) > 0)
                        {
                            foreach (string errorMessage in createdColorHubRecipesAfterPushResponseDto.ErrorMessages!)
                            {
                                toastrProvider?.CreateToastr(
                                    errorMessage,
                                    LiteralsResx.WARNING,
                                    ToastrTypeEnum.Warning,
                                    ToastrMessageTypeEnum.Toast);
                            }

                            this.logger.Error("Error during push and assign. Stop.");
                            return;
                        }

                        toastrProvider?.CreateToastr(
                            LiteralsResx.PushSuccessful,
                            LiteralsResx.Success,
                            ToastrTypeEnum.Warning,
                            ToastrMessageTypeEnum.Toast);

                        // The product is resolved only after the push. A failure here or in the
                        // shade check therefore leaves the recipes already pushed.
                        ProductPreview product = await this.GetProduct(selectedProductTemplate.Oid, cancellationToken);

                        // A collection without shades raises EmptyCollectionException, which the
                        // catch turns into the generic error message.
                        if (await this.hubShadeService.GetShadeCountForCollectionAsync(collectionOid, cancellationToken) == 0)
                        {
                            throw new EmptyCollectionException(collection.Name);
                        }

                        this.objectFactory.Create<IUserState>().ExternalUrlLastPath = "";

                        ColorHubPackageToolViewModel assignColorHubPackageViewModel = this.objectFactory.Create<ColorHubPackageToolViewModel>();
                        // The tool receives a relative path, e.g. collection/<collection
                        // oid>/multicolorassignment/step1?productId=<product id>.
                        assignColorHubPackageViewModel.SelectedElements = $"collection/{collectionOid}/multicolorassignment/step1?productId={product.ProductId}";
                        await parameters.MainViewModel.SetCurrentViewModelAsync(assignColorHubPackageViewModel, cancellationToken, loadingUpdateDelay: 0).ConfigureAwait(false);
                        return;
                    }

                    // A failed push reports its reason only in the log. The user sees a generic
                    // failure toast.
                    this.logger.ErrorFormat("Push failed - reason: '{0}'.", mainContent);

                    toastrProvider?.CreateToastr(
                        LiteralsResx.PushFailed,
                        LiteralsResx.ERROR,
                        ToastrTypeEnum.Error,
                        ToastrMessageTypeEnum.Result);
                }
                catch (Exception exception)
                {
                    mainViewModel.ShowMessage(
                        LiteralsResx.SomethingWentWrongPleaseContactSupport,
                        LiteralsResx.ERROR,
                        ToastrTypeEnum.Error,
                        ToastrMessageTypeEnum.Result,
                        exception);
                }
            }, cancellationToken);

        return Task.CompletedTask;
    }

    /// <summary>
    /// Each product template must map to exactly one hub product. With 0 or 2 products the
    /// InvalidOperationException names the count, e.g. 'Unexpected number of products: 2', and
    /// DispatchToAssignDialogue's catch shows the generic error.
    /// </summary>
    private async Task<ProductPreview> GetProduct(Guid productTemplateOid, CancellationToken ct)
    {
        IReadOnlyCollection<ProductPreview> sameProductPreviews = await this.hubProductService.GetProductsByProductTemplateOidAsync(productTemplateOid, ct);
        return sameProductPreviews.Count != 1 ? throw new InvalidOperationException($"Unexpected number of products: {sameProductPreviews.Count}") : sameProductPreviews.Single();
    }
}
