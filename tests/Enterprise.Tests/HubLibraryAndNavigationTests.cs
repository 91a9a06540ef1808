/*
 * Drives three parts of the web UI through the container and main application that WebUiTests
 * builds: marking a command in the main window's menu, the library's brand advanced search, and
 * the classic send of a recipe to the hub. Each test builds its own container and makes any extra
 * registrations before it resolves anything. It then resolves or opens its view models inside an
 * async scope, so scoped services are created and disposed within that scope. The nested classes
 * answer the few calls these paths make with empty results and throw NotSupportedException from
 * every other member. The ServiceLocator collection keeps xUnit from running these tests in
 * parallel with other tests in that collection.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Selratia.ColorHub.Abstractions.Enums;
using Selratia.CustomProperties.Abstractions.PublishedLanguage;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateV2;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;
using Selratia.Domain.Search;
using Selratia.Domain.Search.SpecificAdvancedSearch;
using Selratia.Domain.Tuples.ColorManager;
using Selratia.Framework.DependencyInjection;
using Selratia.ImportExportTools.Infrastructure.Cxf;
using Selratia.Framework.SimpleInjector;
using Selratia.Framework.SimpleInjector.Extensions;
using Selratia.Library.Backend.Abstractions.Enums;
using Selratia.LocalApp;
using Selratia.Produce.ProductionAssessment.Client.Bindings;
using Selratia.Root.Services;
using Selratia.Services;
using Selratia.Services.Legacy;
using Selratia.Services.Legacy.Windows;
using Selratia.Ui;
using Selratia.Ui.Hub.Services;
using Selratia.Ui.Library.ViewModels.SpecificAdvancedSearch;
using Selratia.Ui.Main.ViewModels;
using SimpleInjector;
using SimpleInjector.Advanced;
using SimpleInjector.Lifestyles;
using Xunit;

namespace Enterprise.Tests
{
    /// <summary>
    /// The hub push, the library's brand search and the main window's navigation and info messages, built as
    /// WebUiTests builds the web UI (its container and main application).
    /// </summary>
    [Collection("ServiceLocator")]
    public class HubLibraryAndNavigationTests
    {

        /// <summary>
        /// Marks the editor's command active on a menu that was built without permissions, then
        /// looks the entry up again. The test passes only if marking neither throws nor adds the
        /// hidden entry to the menu.
        /// </summary>
        [Fact]
        public void MarkingACommandWhoseMenuEntryIsHiddenLeavesTheMenuAlone()
        {
            var container = WebUiTests.Build();
            // The main application and everything it resolves as scoped live in this scope and are
            // disposed when the using block ends.
            using (AsyncScopedLifestyle.BeginScope(container))
            {
                // The default window's root view model is cast to MainViewModel; the cast throws
                // InvalidCastException if the web UI opens with a different root.
                var main = (MainViewModel)WebUiTests.OpenMainApplication(container).DefaultWindowModel.RootViewModel;
                // Nobody is signed in: the menu is built without permissions, so the editor's entry is hidden.
                main.NavigationBarViewModel.InitMainMenu(main);
                // The menu loads the user's shortcuts in the background; let them finish (or fail) first.
                var deadline = DateTime.UtcNow.AddSeconds(10);
                // Polls every 20 ms until the shortcuts are set or 10 seconds pass, which is at
                // most about 500 sleeps. If the load never sets them, the test goes on after the
                // deadline instead of hanging.
                while (main.NavigationBarViewModel.KeyboardShortcuts == null && DateTime.UtcNow < deadline)
                    Thread.Sleep(20);

                // The command marked is the one whose entry the menu left out, so the lookup below
                // uses its HumanReadableName as the item id.
                main.MarkUiElementActive(ColibriCommandType.EditColorQualityColibriCommand);

                // Null means the menu holds no item under that id, so marking did not bring the
                // hidden entry back.
                Assert.Null(main.NavigationBarViewModel.TryGetMenuItemById(ColibriCommandType.EditColorQualityColibriCommand.HumanReadableName));
            }
        }

        /// <summary>
        /// Gives the brand search an empty map of custom properties, so no custom property is
        /// offered. Reinitializing with given values throws, so the test fails if the search takes
        /// that path.
        /// </summary>
        private sealed class NoCustomProperties : ISearchBizService
        {
            public Task<Dictionary<CustomPropertyEntityTypeEnum, IReadOnlyCollection<SearchCustomProperty>>> GetSearchCustomPropertiesAsync(CancellationToken cancellationToken) =>
                Task.FromResult(new Dictionary<CustomPropertyEntityTypeEnum, IReadOnlyCollection<SearchCustomProperty>>());
            public Task<Dictionary<CustomPropertyEntityTypeEnum, IReadOnlyCollection<SearchCustomProperty>>> ReinitializeCustomPropertiesWithGivenValuesAsync(SearchFilter searchFilter, CancellationToken cancellationToken) =>
                throw new NotSupportedException();
        }

        /// <summary>
        /// Chooses the CMC delta E type in the picker, enters 2.5 and runs the search. It then
        /// checks that the model handed to the search callback carries 2.5 as its DeltaECmc.
        /// </summary>
        [Fact]
        public void BrandSearchTakesTheCmcToleranceEnteredInThePicker()
        {
            var container = WebUiTests.Build();
            // Both registrations must come before the first GetInstance, because SimpleInjector
            // locks the container at its first resolve and rejects later registrations.
            container.Register<ISearchBizService>(() => new NoCustomProperties(), Lifestyle.Singleton);
            // The desktop's ColibriMainBindings give the picker's CxF3 reader a logger; a null one stands in here.
            container.Register<Microsoft.Extensions.Logging.ILogger<CxF3Reader>>(() => Microsoft.Extensions.Logging.Abstractions.NullLogger<CxF3Reader>.Instance, Lifestyle.Singleton);
            using (AsyncScopedLifestyle.BeginScope(container))
            {
                // Resolved inside the scope so that its scoped dependencies can be created.
                var brandSearch = container.GetInstance<BrandAdvancedSearchViewModel>();
                BrandAdvancedSearchModel searched = null;
                // Initialize takes the model to fill and the callback the search invokes. The
                // callback stores the model it receives in searched and reports success with a
                // completed true task. If the search never calls back, searched stays null and the
                // assertion below throws NullReferenceException.
                brandSearch.Initialize(new BrandAdvancedSearchModel(), model => { searched = model; return Task.FromResult(true); });

                // The CMC type is chosen before the value is entered; the assertion reads only
                // DeltaECmc, so the test covers the CMC tolerance alone.
                brandSearch.SpecificColorPickerViewModel.SetDeltaEType(Selratia.Ui.Library.Models.DeltaESearchUiType.DeltaECmc);
                brandSearch.SpecificColorPickerViewModel.DeltaECmc = 2.5;
                // Called directly rather than through a binding; searched is read as soon as this
                // call returns.
                brandSearch.SearchCommand();

                // The 2.5 entered must reach the model unchanged.
                Assert.Equal(2.5, searched.DeltaECmc);
            }
        }

        /// <summary>A hub with no products, and no product property set in its settings.</summary>
        private sealed class EmptyHub : IHubSettingService, IHubProductService
        {
            /// <summary>
            /// This member and GetAllProducts are the only ones that answer. Null means no recipe
            /// product property type id is set, and the product list is empty.
            /// </summary>
            public Task<string> GetRecipeProductPropertyTypeIdIfSetAsync(CancellationToken ct = default) => Task.FromResult<string>(null);
            public Task<IReadOnlyCollection<ProductPreview>> GetAllProducts(CancellationToken ct = default) => Task.FromResult<IReadOnlyCollection<ProductPreview>>(new ProductPreview[0]);
            /// <summary>
            /// Each remaining member throws NotSupportedException, so a call into one of them
            /// surfaces as an exception unless its caller catches it.
            /// </summary>
            public Task<MeasurementGeometryDtoEnum?> GetDefaultSpectrumConditionSettingsValueAsync(CancellationToken ct = default) => throw new NotSupportedException();
            public Task<Guid> GetClosedAssignmentCollectionOidAsync(CancellationToken ct = default) => throw new NotSupportedException();
            public Task<string> GetShadeSkuPropertyTypeIdIfSetAsync(CancellationToken ct = default) => throw new NotSupportedException();
            public Task<IList<IlluminantObserverDtoEnum>> GetIlluminantObserversForColorCoordinates(CancellationToken ct = default) => throw new NotSupportedException();
            public Task<IlluminantObserverDtoEnum> GetRgbIlluminantObserverAsync(CancellationToken ct = default) => throw new NotSupportedException();
            public Task<string> GetRecipeSkuPropertyTypeIdIfSetAsync(CancellationToken ct = default) => throw new NotSupportedException();
            public Task<HubPhysicalOrPredictedMode> GetHubPhysicalOrPredictedModeAsync(CancellationToken ct = default) => throw new NotSupportedException();
            public Task<bool> PushProductToHubAsync(Guid productTemplateOid, string name, CancellationToken ct = default) => throw new NotSupportedException();
            public Task<bool> ProductNameExistsInHubAsync(string name, CancellationToken ct = default) => throw new NotSupportedException();
            public Task<bool> ProductTemplateExistsInHubAsync(Guid name, CancellationToken ct = default) => throw new NotSupportedException();
            public Task<IReadOnlyCollection<ProductPreview>> GetProductsByProductTemplateOidAsync(Guid sourceProductTemplateOid, CancellationToken ct = default) => throw new NotSupportedException();
        }

        /// <summary>A database without product templates, whose recipes load as nothing (SQL Server is not here).</summary>
        private sealed class EmptyDatabase : IProductTemplateRepository, IDataBrowserBizService
        {
            /// <summary>
            /// A filter finds no product template, whatever it asks for.
            /// </summary>
            public Task<IList<ProductTemplate>> GetByFilterAsync(ProductTemplateFilterSet filter, CancellationToken cancellationToken) => Task.FromResult<IList<ProductTemplate>>(new List<ProductTemplate>());
            /// <summary>
            /// Navigation loads by type and oids return an empty collection for any oids, including
            /// ones that were never stored.
            /// </summary>
            public Task<IReadOnlyCollection<ModelBase>> LoadElementsForNavigationAsync(Type elementType, ICollection<Guid> oids, CancellationToken ct) => Task.FromResult<IReadOnlyCollection<ModelBase>>(new ModelBase[0]);
            /// <summary>
            /// The other repository and data browser members throw NotSupportedException.
            /// </summary>
            public IList<ProductTemplate> GetByFilter(ProductTemplateFilterSet filter, CancellationToken cancellationToken) => throw new NotSupportedException();
            public int Count(ProductTemplateFilterSet filterSet, CancellationToken cancellationToken) => throw new NotSupportedException();
            public Task<int> CountAsync(ProductTemplateFilterSet filterSet, CancellationToken cancellationToken) => throw new NotSupportedException();
            public Task<ProductTemplate> GetSingleAsync(Guid id, CancellationToken cancellationToken) => throw new NotSupportedException();
            public ProductTemplate GetSingle(Guid id, CancellationToken cancellationToken) => throw new NotSupportedException();
            public Task<IList<ProductTemplate>> GetAllAsync(CancellationToken cancellationToken) => throw new NotSupportedException();
            public IList<ProductTemplate> GetAll(CancellationToken cancellationToken) => throw new NotSupportedException();
            public Task<int> SaveAsync(ProductTemplate entity, CancellationToken cancellationToken) => throw new NotSupportedException();
            public int Save(ProductTemplate entity, CancellationToken cancellationToken) => throw new NotSupportedException();
            public Task<int> SaveAsync(IList<ProductTemplate> entities, CancellationToken cancellationToken) => throw new NotSupportedException();
            public int Save(IList<ProductTemplate> entities, CancellationToken cancellationToken) => throw new NotSupportedException();
            public Task<int> CountAsync(FilterSet filterSet, CancellationToken cancellationToken) => throw new NotSupportedException();
            public int Count(FilterSet filterSet, CancellationToken cancellationToken) => throw new NotSupportedException();
            public Task<ModelBase> LoadElementAsync(IPreviewElement element, CancellationToken ct) => throw new NotSupportedException();
            public Task<IReadOnlyCollection<ModelBase>> LoadElementsAsync(IReadOnlyCollection<IPreviewElement> elements, CancellationToken ct) => throw new NotSupportedException();
            public Task<ModelBase> LoadElementForNavigationAsync(IPreviewElement element, CancellationToken ct) => throw new NotSupportedException();
            public Task<IReadOnlyCollection<ModelBase>> LoadElementsForNavigationAsync(IReadOnlyCollection<IPreviewElement> elements, CancellationToken ct) => throw new NotSupportedException();
            public Task<ModelBase> LoadElementAsync(Type elementType, Guid oid, CancellationToken ct) => throw new NotSupportedException();
            public Task<IReadOnlyCollection<ModelBase>> LoadElementsAsync(Type elementType, ICollection<Guid> oids, CancellationToken ct) => throw new NotSupportedException();
            public Task<ModelBase> LoadElementForNavigationAsync(Type elementType, Guid oid, CancellationToken ct) => throw new NotSupportedException();
            public string GetNameFromModelBase(ModelBase modelBase) => throw new NotSupportedException();
            public Task<ModelBase> LoadSearchedElementAsync(IPreviewSearchResult searchResult, CancellationToken ct) => throw new NotSupportedException();
            public Task<IPreviewElement> LoadSearchedPreviewElementAsync(IPreviewSearchResult searchResult, CancellationToken ct) => throw new NotSupportedException();
            public Task<IReadOnlyCollection<ModelBase>> LoadSearchedElementsAsync(IReadOnlyCollection<IPreviewSearchResult> searchResult, CancellationToken ct) => throw new NotSupportedException();
            public Task<IReadOnlyCollection<IPreviewElement>> LoadSearchedPreviewElementsAsync(IReadOnlyCollection<IPreviewSearchResult> searchResult, CancellationToken ct) => throw new NotSupportedException();
            public Task<IReadOnlyCollection<ProductionData>> LoadProductionDataAsync(IReadOnlyCollection<Guid> oids, CancellationToken ct) => throw new NotSupportedException();
            public Task<ProductionData> LoadProductionDataAsync(Guid oid, CancellationToken ct) => throw new NotSupportedException();
            public LibraryElementTypeEnum GetLibraryElementType(object firstElement, Type elementType) => throw new NotSupportedException();
            public Task<IReadOnlyCollection<ModelBase>> LoadDbElementsAsync(LibraryElementTypeEnum previewElementType, IEnumerable<Guid> oids, IReadOnlyCollection<IPreviewSearchResult> searchResults, bool forNavigation = true, CancellationToken ct = default) => throw new NotSupportedException();
        }

        /// <summary>
        /// Sends a recipe from the classic entry point through a hub with no products and a
        /// database with no templates. The test passes as long as the awaited call completes
        /// without an exception.
        /// </summary>
        [Fact]
        public async Task ClassicSendOfARecipeWhoseProductCannotBeGuessedDoesNotThrow()
        {
            var container = WebUiTests.Build();
            using (AsyncScopedLifestyle.BeginScope(container))
            {
                var logger = container.GetInstance<IColibriLoggerSingleton>();
                // One EmptyHub fills two of the guessing service's parameters, as both the
                // settings service and the product service.
                var hub = new EmptyHub();
                // The same EmptyDatabase is given to both the guessing service and the push
                // service, so both see no templates and load nothing.
                var database = new EmptyDatabase();
                // No product to guess from, so the template would have to be chosen; the classic entry has no window to ask in.
                var push = new PushRecipeAndDirectlyAssignUiService(container.GetInstance<Selratia.Ui.Interfaces.ILibraryUiService>(), null, logger,
                    new HubProductGuessingUiService(hub, logger, null, database, hub), null, database);

                // The first argument is null, and the Guid is new and therefore matches nothing.
                // CancellationToken.None never cancels, so the call runs to its own end.
                await push.SendToPosAsyncFromClassic(null, Guid.NewGuid(), CancellationToken.None);
            }
        }
    }
}
