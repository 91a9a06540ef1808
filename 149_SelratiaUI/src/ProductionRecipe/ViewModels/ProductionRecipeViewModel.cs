/*
 * View model for the production recipe screen. The user searches recipes by name or SKU and picks
 * one by setting SelectedRecipeOid. That loads the recipe, its product template and a colormatch
 * template Result, then copies the recipe's property values into the template's custom properties
 * for editing. CreateProductionRecipeCommand validates those properties, builds a new sequence
 * from the template and recipe, sets every amount to TargetAmount or 100, saves and opens it, then
 * clears the screen. Search, selection and creation each wait on one shared semaphore and release
 * it afterwards. Errors are logged, and some are shown as toasts rather than rethrown.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Selratia.ColorHub.Abstractions.Dtos;
using Selratia.Domain.Constants;
using static Selratia.Domain.Constants.ToastModel;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob;
using Selratia.Domain.Interfaces.Services.ProductionRecipe;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Domain.Search;
using Selratia.Domain.Tracking;
using Selratia.Framework.Architecture;
using Selratia.Framework.Collections;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Extensions;
using Selratia.Framework.Interfaces;
using Selratia.Framework.Synchronization;
using Selratia.Localization.Abstractions;
using ObriLin.Core;
using ObriLin.Core.Commands;
using ObriLin.Core.Node;
using ObriLin.Core.Serialization;
using Selratia.Ui.CustomProperties.ViewModels;
using Selratia.Ui.Interfaces;
using Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateV2;

namespace Selratia.Ui.ProductionRecipe.ViewModels
{
    public class ProductionRecipeViewModel : ColibriViewModel
    {
        /// <summary>
        /// Shared by SearchAsync, OnRecipeSelectionCommand and CreateProductionRecipeAsync. Loading
        /// and SearchLoading both report CurrentCount == 0, meaning no slot is free.
        /// </summary>
        private readonly SemaphoreSlimExtended semaphoreSlim = new SemaphoreSlimExtended();
        private readonly IColibriLogger logger;
        private readonly IProductionRecipeContainerService productionRecipeContainerService;
        private readonly IWhiteLabelService whiteLabelService;
        private readonly IProductionRecipeService productionRecipeService;
        private readonly IPropertyTypeService propertyTypeService;
        private readonly IObjectFactory objectFactory;
        private readonly IOpeningService openingService;

        /// <summary>
        /// Set by LoadProductTemplateAsync and read by LoadColormatchTemplateAsync during the same
        /// selection; ResetSearchResultsAndSelection clears it.
        /// </summary>
        private ProductTemplate productTemplate;
        /// <summary>
        /// Kept from the last completed selection for CreateNewRecipeFromColormatchTemplateAsync;
        /// ResetSearchResultsAndSelection clears it.
        /// </summary>
        private Result colormatchTemplate;
        private PosProductionRecipeDto selectedProductionRecipe;
        private Guid selectedRecipeOid;
        /// <summary>
        /// Null means 100 when the recipe is created.
        /// </summary>
        private double? targetAmount;
        private PosProductionRecipeSearchDto selectedProductionRecipeResult;
        private ImprovedObservableCollection<PosProductionRecipeSearchDto> productionRecipeSearchResults;
        private CustomPropertiesViewModel customPropertiesViewModel;
        public ProductionRecipeViewModel(IColibriLogger logger, IObjectFactory objectFactory, IProductionRecipeContainerService productionRecipeContainerService, IWhiteLabelService whiteLabelService, IProductionRecipeService productionRecipeService, IPropertyTypeService propertyTypeService, IOpeningService openingService)
        {
            this.logger = logger;
            this.objectFactory = objectFactory;
            this.productionRecipeContainerService = productionRecipeContainerService;
            this.whiteLabelService = whiteLabelService;
            this.productionRecipeService = productionRecipeService;
            this.propertyTypeService = propertyTypeService;
            this.openingService = openingService;

            Initialize();
        }

        private void Initialize()
        {
            WatchPropertyChanges = false;
            ProductionRecipeSearchResults = new ImprovedObservableCollection<PosProductionRecipeSearchDto>();
            // Gives HasCustomProperties and the validation in CreateProductionRecipeAsync an
            // object to work on before any recipe has been selected.
            CustomPropertiesViewModel = objectFactory.Create<CustomPropertiesViewModel>();
        }

        public PosProductionRecipeDto SelectedProductionRecipe
        {
            get => selectedProductionRecipe;
            set => SetValue(ref selectedProductionRecipe, value);
        }

        [RamphastosWatchOnClient]
        public Guid SelectedRecipeOid
        {
            get => selectedRecipeOid;
            // Stores the new id and finds the search result with that RecipeId. An id missing from
            // the current results gives null, and the selection then does nothing beyond
            // refreshing SearchLoading.
            set
            {
                SetValue(ref selectedRecipeOid, value);

                var found = productionRecipeSearchResults.FirstOrDefault(i => i.RecipeId == SelectedRecipeOid);

                // The selection runs on a thread-pool task and is not awaited, so the setter
                // returns before loading ends. Exceptions inside the try are logged there.
                Task.Run(() => OnRecipeSelectionCommand(found));
            }
        }

        [RamphastosWatchOnClient]
        public double? TargetAmount
        {
            get => targetAmount;
            set => SetValue(ref targetAmount, value);
        }

        public PosProductionRecipeSearchDto SelectedProductionRecipeResult
        {
            get => selectedProductionRecipeResult;
            set => SetValue(ref selectedProductionRecipeResult, value);
        }

        public ImprovedObservableCollection<PosProductionRecipeSearchDto> ProductionRecipeSearchResults
        {
            get => productionRecipeSearchResults;
            set => SetValue(ref productionRecipeSearchResults, value);
        }

        public CustomPropertiesViewModel CustomPropertiesViewModel
        {
            get => customPropertiesViewModel;
            // The outgoing instance is disposed before the new one is stored, so each replacement
            // releases the previous child.
            private set
            {
                customPropertiesViewModel?.Dispose();
                SetValue(ref customPropertiesViewModel, value);
            }
        }

        /// <summary>
        /// Any null link in the chain gives a null count, and the lifted comparison then yields
        /// false, so this is true only for a non-empty list.
        /// </summary>
        public bool HasCustomProperties =>
            CustomPropertiesViewModel?.CustomPropertiesContainer?.Properties?.Count > 0;


        /// <summary>
        /// Same test as Loading, but notified separately: SearchAsync and StopSearching raise
        /// SearchLoading, while selection and creation raise Loading.
        /// </summary>
        public bool SearchLoading =>
            semaphoreSlim.CurrentCount == 0;

        public bool Loading =>
            semaphoreSlim.CurrentCount == 0;

        /// <summary>
        /// Turns true once a selection has bound its recipe, and false again after a create or a
        /// new search resets the screen.
        /// </summary>
        public bool Ready =>
            SelectedProductionRecipe != null;

        [RamphastosCommand]
        public Task SearchCommand(string searchQuery)
            => SearchAsync(searchQuery);

        /// <summary>
        /// The steps run in a fixed order. The product template must be loaded before the
        /// colormatch template because LoadColormatchTemplateAsync reads the productTemplate field.
        /// The custom property definitions are applied before WriteCustomPropertiesToRecipe matches
        /// recipe values by name.
        /// </summary>
        private async Task OnRecipeSelectionCommand(PosProductionRecipeSearchDto productionRecipeSearchResult)
        {
            // When an item is selected, we no longer caring about the search execution
            StopSearching();

            // Nothing was found for the chosen id, so there is nothing to load and the semaphore
            // is never taken.
            if (productionRecipeSearchResult == null) 
            {
                return;
            }

            var waitSuccess = false;
            try
            {

                // waitSuccess becomes true only when the wait completes, so a cancelled wait skips
                // the release in finally.
                waitSuccess = await semaphoreSlim
                    .WaitAsync(-1, RamphastosCancellationToken)
                    .ConfigureAwait(false);
                OnPropertyChanged(nameof(Loading));

                var ct = RamphastosCancellationToken;
                var productionRecipe = await LoadProductionRecipeAsync(productionRecipeSearchResult.RecipeId, ct)
                    .ConfigureAwait(false);

                await LoadProductTemplateAsync(productionRecipe)
                    .ConfigureAwait(false);

                var loadedColormatchTemplate = await LoadColormatchTemplateAsync(productionRecipe, ct)
                    .ConfigureAwait(false);

                await InitializeCustomPropertyViewModel(loadedColormatchTemplate, ct)
                  .ConfigureAwait(false);

                WriteCustomPropertiesToRecipe(loadedColormatchTemplate, productionRecipe);

                // Stored only after every load step has finished, so a failed load leaves this
                // field with its earlier value.
                colormatchTemplate = loadedColormatchTemplate;

                // Bind data
                SelectedProductionRecipeResult = productionRecipeSearchResult;
                // The recipe is bound first, and then its components are replaced by a copy
                // ordered by Sequence, so sequences 3, 1, 2 become 1, 2, 3.
                SelectedProductionRecipe = productionRecipe;
                // Sort recipe components
                SelectedProductionRecipe.RecipeComponents = SelectedProductionRecipe.RecipeComponents.OrderBy(i => i.Sequence).ToList();
            }
            catch (Exception ex)
            {
                // Failures here are only logged and no toast is raised. The finally block still
                // refreshes the bound properties.
                logger.LogException(ex);
            }
            finally
            {

                // Release only what this call acquired.
                if (waitSuccess)
                {
                    semaphoreSlim.Release();
                }

                // Raised on success and failure alike, after the release, so Loading already reads
                // false when listeners check it.
                OnPropertyChanged(nameof(SelectedProductionRecipe));
                OnPropertyChanged(nameof(SelectedProductionRecipeResult));
                OnPropertyChanged(nameof(Ready));
                OnPropertyChanged(nameof(Loading));
            }
        }

        [RamphastosCommand]
        public Task CreateProductionRecipeCommand()
            => CreateProductionRecipeAsync();

        /// <summary>
        /// The selection check sits outside the try, so anything Check.NullCheck throws is not
        /// caught or toasted by the handler below.
        /// </summary>
        private async Task CreateProductionRecipeAsync()
        {
            Check.NullCheck(SelectedProductionRecipe, nameof(SelectedProductionRecipe));

            // When validation fails, the bound custom properties are refreshed and the method
            // returns before taking the semaphore, so nothing is created or saved.
            if (!CustomPropertiesViewModel.IsValid(true))
            {
                OnPropertyChanged(nameof(CustomPropertiesViewModel));
                return;
            }

            bool waitSuccess = false;
            try
            {
                waitSuccess = await semaphoreSlim.WaitAsync(-1, RamphastosCancellationToken)
                    .ConfigureAwait(false);
                OnPropertyChanged(nameof(Loading));

                // Builds the new Result from the colormatchTemplate and SelectedProductionRecipe
                // stored by the last selection.
                var recipe = await CreateNewRecipeFromColormatchTemplateAsync()
                    .ConfigureAwait(false);

                // Update amount, default 100%
                recipe.FormulationParameters.SetAllAmounts(TargetAmount ?? 100);

                // Saving comes after the amounts are set, so the stored Result carries
                // TargetAmount or 100.
                await productionRecipeContainerService.SaveAsync(recipe, RamphastosCancellationToken)
                    .ConfigureAwait(false);
                OnPropertyChanged(nameof(Loading));

                CreateToastr(LiteralsResx.SavedProductionRecipe, whiteLabelService.ModuleName(ColibriModule.ColorQualityAndCorrect),
                    ToastrTypeEnum.Toastr_Small, ToastrMessageTypeEnum.ToastSuccess);

                // Opens the saved Result as a result element, passing Root cast to
                // IModalStackProviderAndMainViewModel.
                await openingService.OpenElementAsync(Root as IModalStackProviderAndMainViewModel, recipe, FolderType.Result, RamphastosCancellationToken);

                // Clears the form only after a successful save. Assigning
                // CustomPropertiesViewModel through its setter disposes the old instance.
                SelectedProductionRecipe = null;
                ProductionRecipeSearchResults = new ImprovedObservableCollection<PosProductionRecipeSearchDto>();
                TargetAmount = null;
                CustomPropertiesViewModel = objectFactory.Create<CustomPropertiesViewModel>();
            }
            catch (Exception ex)
            {
                // The error toast includes the exception. The form fields are not cleared here,
                // but the finally block still resets the selection and search results.
                logger.LogException(ex);
                CreateToastr(LiteralsResx.ErrorSavingProductionRecipe, whiteLabelService.ModuleName(ColibriModule.ColorQualityAndCorrect),
                    ToastrTypeEnum.Toastr_Small, ToastrMessageTypeEnum.ToastError, ex);
            }
            finally
            {

                // Release only what this call acquired.
                if (waitSuccess)
                {
                    semaphoreSlim.Release();
                }

                OnPropertyChanged(nameof(Loading));
                OnPropertyChanged(nameof(Ready));

                // Runs after both success and failure, so a failed save also discards the selected
                // recipe, the templates and the search results.
                ResetSearchResultsAndSelection();
            }
            OnPropertyChanged(nameof(CustomPropertiesViewModel));
        }

        private async Task<Result> CreateNewRecipeFromColormatchTemplateAsync()
        { 
            return await productionRecipeContainerService.CreateNewSequenceFromColormatchTemplateAsync(colormatchTemplate, SelectedProductionRecipe, RamphastosCancellationToken)
                .ConfigureAwait(false);
        }

        /// <summary>
        /// A null template from LoadColormatchTemplateAsync reaches this check. Anything it throws
        /// ends the selection in OnRecipeSelectionCommand's catch before the recipe is bound.
        /// </summary>
        private async Task InitializeCustomPropertyViewModel(Result newResult, CancellationToken ct)
        {
            Check.ArgumentNullCheck(newResult, nameof(newResult));

            await LoadCustomPropertiesAsync(newResult, ct)
                    .ConfigureAwait(false);
        }

        /// <summary>
        /// Values are copied by property name, and recipe names the template lacks are skipped. For
        /// example, recipe properties Batch=7 and Foo=x over template properties Batch and Lot set
        /// Batch to 7, drop Foo and leave Lot as it was. The editor then lists every template
        /// property, set or not.
        /// </summary>
        private void WriteCustomPropertiesToRecipe(Result newResult, PosProductionRecipeDto recipeDto)
        {
            // With no recipe or no recipe properties, this returns early and the current
            // CustomPropertiesViewModel stays in place.
            if (recipeDto?.Properties == null)
            {
                return;
            }

            foreach (var prop in recipeDto.Properties)
            {
                if (newResult.CustomProperties.TryGetValue(prop.Name, out var found))
                {
                    found.PropertyValue = prop.Value;
                }
            }

            // A new editor is built in ColorMatch module and edit mode, holding the template's
            // full property list.
            var ccp = objectFactory.Create<CustomPropertiesViewModel>();
            CustomPropertiesContainer container = new CustomPropertiesContainer
            {
                Properties = newResult.CustomProperties.Select(c => (SearchCustomProperty)c.Value).ToList()
            };

            ccp.ColibriModule = ColibriModule.ColorMatch;
            ccp.EditMode = true;
            ccp.CustomPropertiesContainer = container;
            // Replacing through the setter disposes the editor shown for the previous selection.
            CustomPropertiesViewModel = ccp;
            OnPropertyChanged(nameof(CustomPropertiesViewModel));
            OnPropertyChanged(nameof(HasCustomProperties));
        }


        /// <summary>
        /// Fetches the RESULT custom property definitions and passes them with the template to
        /// AddMissingCustomProperties. It runs before WriteCustomPropertiesToRecipe, so those
        /// changes are in place when values are matched.
        /// </summary>
        private async Task LoadCustomPropertiesAsync(Result loadedColormatchTemplate, CancellationToken ct)
        {
            var type = CustomPropertiesType.RESULT;
            var properties = await propertyTypeService.GetCustomPropertiesAsync(type, ct);

            propertyTypeService.AddMissingCustomProperties(loadedColormatchTemplate, type, properties);
        }

        private async Task<PosProductionRecipeDto> LoadProductionRecipeAsync(Guid productionRecipeId, CancellationToken ct)
        { 
            return await productionRecipeService.LoadProductionRecipeAsync(productionRecipeId, ct);
        }

        /// <summary>
        /// A missing template is logged and toasted but does not stop the selection; the field is
        /// set to null and later steps see that.
        /// </summary>
        private async Task LoadProductTemplateAsync(PosProductionRecipeDto productionRecipeDto)
        {
            var loadedProductTemplate = await productionRecipeContainerService.LoadProductTemplateAsync(productionRecipeDto, RamphastosCancellationToken);

            if (loadedProductTemplate == null)
            {
                logger.DebugFormat("No product template {ProductTemplateOid} found", productionRecipeDto.Product.ProductTemplateOid);
                CreateToastr(LiteralsResx.NoProductTemplateFound, whiteLabelService.ModuleName(ColibriModule.ColorQualityAndCorrect),
                    ToastrTypeEnum.Toastr_Small, ToastrMessageTypeEnum.ToastError);
            }

            productTemplate = loadedProductTemplate;
        }

        /// <summary>
        /// Depends on productTemplate from the previous step. A null result is toasted with the
        /// same message as a missing product template and then returned to the caller.
        /// </summary>
        private async Task<Result> LoadColormatchTemplateAsync(PosProductionRecipeDto productionRecipeDto, CancellationToken ct)
        {
            var loadedResult = await productionRecipeContainerService.LoadColormatchTemplateAsync(productionRecipeDto, productTemplate, ct);

            if (loadedResult == null)
            {
                logger.DebugFormat("No colormatch template for product {ProductTemplateOid} found", productTemplate.Id);
                CreateToastr(LiteralsResx.NoProductTemplateFound, whiteLabelService.ModuleName(ColibriModule.ColorQualityAndCorrect),
                    ToastrTypeEnum.Toastr_Small, ToastrMessageTypeEnum.ToastError);
            }

            return loadedResult;
        }

        /// <summary>
        /// Empties the existing results collection in place instead of replacing it, and drops both
        /// cached templates so a later create cannot reuse them.
        /// </summary>
        private void ResetSearchResultsAndSelection()
        {
            SelectedProductionRecipe = null;
            SelectedProductionRecipeResult = null;
            colormatchTemplate = null;
            productTemplate = null;
            TargetAmount = null;
            productionRecipeSearchResults.Clear();

            OnPropertyChanged(nameof(SelectedProductionRecipe));
            OnPropertyChanged(nameof(ProductionRecipeSearchResults));
            OnPropertyChanged(nameof(SelectedProductionRecipeResult));
        }

        /// <summary>
        /// An empty or null query only logs, and the current results and selection stay. Any other
        /// query resets the screen before waiting on the semaphore.
        /// </summary>
        private async Task SearchAsync(string searchQuery)
        {
            if (string.IsNullOrEmpty(searchQuery))
            {
                logger.Debug("No search input defined");
                return;

            }
            ResetSearchResultsAndSelection();

            var waitSuccess = false;
            try
            {
                waitSuccess = await semaphoreSlim
                       .WaitAsync(-1, RamphastosCancellationToken)
                       .ConfigureAwait(false);

                OnPropertyChanged(nameof(SearchLoading));

                // Passes 20 to GetRecipesByNameOrSku together with the query and the view model's
                // cancellation token.
                var results = await productionRecipeService.GetRecipesByNameOrSku(searchQuery, 20, RamphastosCancellationToken)
                    .ConfigureAwait(false);

                // The results go into a new collection instance, replacing the one that
                // ResetSearchResultsAndSelection just cleared.
                ProductionRecipeSearchResults = new ImprovedObservableCollection<PosProductionRecipeSearchDto>(results);
                OnPropertyChanged(nameof(ProductionRecipeSearchResults));
            }
            catch (Exception ex)
            {
                logger.LogException(ex);
                // The toast shows the raw exception message.
                CreateToastr(ex.Message, whiteLabelService.ModuleName(ColibriModule.ColorQualityAndCorrect),
                        ToastrTypeEnum.Toastr_Small, ToastrMessageTypeEnum.ToastError);
            }
            finally
            {
                if (waitSuccess)
                {
                    semaphoreSlim.Release();
                }

                // Refreshes SearchLoading after the release, so listeners see it false once the
                // search ends, whether it succeeded or failed.
                StopSearching();
            }
        }

        /// <summary>
        /// Only raises the SearchLoading notification; it neither cancels a running search nor
        /// touches the semaphore.
        /// </summary>
        private void StopSearching()
        {
            OnPropertyChanged(nameof(SearchLoading));
        }
    }
}
