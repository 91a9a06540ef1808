/*
 * Drives the web UI's view models inside the test process, as a browser would. Build assembles a
 * SimpleInjector container from the service and UI binding modules plus a few hand registrations,
 * and OpenMainApplication adds a measurement API without a device before asking the factory for
 * the main application model. Each test then either calls view models directly or sends commands
 * through a RamphastosController, whose RecordingViewClient queues what would go back to the
 * browser. Call packs a method call into the same command model the browser posts. Tests that use
 * the container open an AsyncScopedLifestyle scope first and dispose the controller in finally.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using ObriLin.Core;
using ObriLin.Core.Commands;
using ObriLin.Core.Notification;
using ObriLin.Core.Sync.JsonDiffPatch;
using Selratia.Domain.DbEntities.Settings;
using Selratia.Domain.Tuples;
using Selratia.Framework.Collections;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.SimpleInjector;
using Selratia.Framework.SimpleInjector.Extensions;
using Selratia.LocalApp;
using Selratia.Produce.ProductionAssessment.Client.Bindings;
using Selratia.Root.Services;
using Selratia.Services;
using Selratia.Services.Legacy;
using Selratia.Services.Legacy.Windows;
using Selratia.Ui;
using Selratia.Ui.Grid;
using Selratia.Ui.Grid.GridOptionsProviders;
using Selratia.Ui.Grid.ViewModels;
using SimpleInjector;
using SimpleInjector.Advanced;
using SimpleInjector.Lifestyles;
using Xunit;

namespace Enterprise.Tests
{
    /// <summary>
    /// The web UI's view models driven as the browser drives them: built from its UiBindings over the
    /// SimpleInjector container, run by a RamphastosController and a view client.
    /// </summary>
    [Collection("ServiceLocator")]
    public class WebUiTests
    {
        /// <summary>Takes what the controller sends to the browser.</summary>
        private sealed class RecordingViewClient : IRamphastosViewClient
        {
            /// <summary>
            /// The grid test reads Deltas while it polls, and the controller may enqueue at the
            /// same moment, so both fields are concurrent queues rather than plain lists.
            /// </summary>
            public readonly ConcurrentQueue<ChangeDeltaArgument> Deltas = new ConcurrentQueue<ChangeDeltaArgument>();
            /// <summary>
            /// Each routing URL the controller pushes is queued here in arrival order.
            /// </summary>
            public readonly ConcurrentQueue<string> Routes = new ConcurrentQueue<string>();

            /// <summary>
            /// Each delta of the batch is enqueued in list order. The returned task is already
            /// complete, so the controller never waits on this client.
            /// </summary>
            public Task UpdateViewModelProperties(List<ChangeDeltaArgument> deltaList, IRamphastosController controller)
            {
                deltaList.ForEach(Deltas.Enqueue);
                return Task.CompletedTask;
            }

            /// <summary>
            /// These callbacks complete at once and record nothing. A test that needs to see
            /// view-model, shared-object, script, locale or snapshot traffic must record it here
            /// first.
            /// </summary>
            public Task UpdateViewModel(RamphastosViewModel viewModel, IRamphastosController controller, object connectionInfo = null) => Task.CompletedTask;
            public Task UpdateSharedObject(string id, AdvancedNotifyingObject sharedObject, IRamphastosController controller, object connectionInfo) => Task.CompletedTask;
            public Task ExecuteJavaScriptCommand(string ramphastosPath, string functionName, object[] parameters, IRamphastosController controller, object connectionInfo) => Task.CompletedTask;
            public Task UpdateRoutingUrl(string routingUrl, IRamphastosController controller)
            {
                Routes.Enqueue(routingUrl);
                return Task.CompletedTask;
            }
            public Task UpdateLocale(string locale, IRamphastosController controller) => Task.CompletedTask;
            public Task RequestHtmlDomSnapshot(Guid resultGuid, IRamphastosController controller) => Task.CompletedTask;
        }

        /// <summary>
        /// The service parts' bindings as the desktop's SimpleInjectorContainerFactory binds them, and the web UI's
        /// UiBindings on top.
        /// </summary>
        internal static Container Build()
        {
            // UseSimpleInjector hands its container only to the callback below. It is captured so
            // that it can be configured after Complete and returned.
            Container container = null;
            ColibriDependencyInjection.Build()
                .UseSimpleInjector(c =>
                    {
                        // Properties and constructors are chosen through DInjectAttribute by these
                        // two behaviours. The constructor behaviour receives the container's
                        // previous behaviour as its argument.
                        c.Options.PropertySelectionBehavior =
                            new PropertySelectionBehavior<Selratia.Domain.Constants.DInjectAttribute>();
                        c.Options.ConstructorResolutionBehavior =
                            new UseInjectionAttributeConstructorResolutionBehaviour<Selratia.Domain.Constants.DInjectAttribute>(
                                c.Options.ConstructorResolutionBehavior);
                        // Lets GetInstance build concrete classes that have no explicit
                        // registration, as the tests do for view models, factories and option
                        // providers.
                        c.Options.ResolveUnregisteredConcreteTypes = true;
                        // With auto verification off, the first GetInstance does not verify every
                        // registration. Only what a test actually resolves has to be
                        // constructible.
                        c.Options.EnableAutoVerification = false;
                        // Needed because Build, OpenMainApplication and the settings test register
                        // services again after the binding modules. Without it, SimpleInjector
                        // throws on a second registration of the same service.
                        c.Options.AllowOverridingRegistrations = true;
                        // Async scopes flow across await. This is why the tests open
                        // AsyncScopedLifestyle.BeginScope and then await commands inside it while
                        // scoped services stay resolvable.
                        c.Options.DefaultScopedLifestyle = new AsyncScopedLifestyle();
                        // Set while the callback runs, so container is non-null by the time
                        // Complete returns.
                        container = c;
                    },
                    s => { s.SessionLifeStyle = Lifestyle.Scoped; })
                .Bind<Selratia.Auth.Infrastructure.IocBindings.AuthBindings>()
                .Bind<Selratia.Auth.EfCore.Infrastructure.IocBindings.AuthEfCoreBindings>()
                .Bind(new Selratia.Auth.AspNetCore.Infrastructure.DependencyInjection.AuthAspNetCoreBindings(null, null))
                .Bind<Selratia.Domain.DomainBindings>()
                .Bind<ServiceBindings>()
                .Bind<Selratia.Services.Hub.HubBindings>()
                .Bind<ServiceLegacyBindings>()
                .Bind<ServiceLegacyWindowsBindings>()
                .Bind<RootServiceBindings>()
                .Bind<Selratia.Services.Pdf.ServicePdfBindings>()
                .Bind<Selratia.Services.ReportConverter.ServiceReportConverterBindings>()
                .Bind<Selratia.Services.SpectroAbstraction.ServicesSpectroAbstractionBindings>()
                .Bind<Selratia.Biz.BizBindings>()
                .Bind<Selratia.ImportExportTools.Infrastructure.IocBindings.ImportExportBindings>()
                .Bind<LocalLicensingBindings>()
                .Bind<Selratia.Computation.ComputationBindings>()
                .Bind<Selratia.Computation.Matching.ComputationMatchingBindings>()
                .Bind<Selratia.Computation.Matching.ComputationMatchingLoggingBindings>()
                .Bind<Selratia.Persistence.PersistenceBindings>()
                .Bind<Selratia.Persistence.WinForms.Windows.PersistenceWinFormsBindings>()
                .Bind<Selratia.Root.Persistence.SimpleInjector.DiBindings.RootPersistenceBindingsForRichClient>()
                .Bind<Selratia.Library.Backend.LibraryBackendBindings>()
                .Bind<C5.C5Bindings>()
                .Bind<Selratia.C7Bindings>()
                .Bind<C15.C15Bindings>()
                .Bind<C15.Windows.C15WindowsBindings>()
                .Bind<Selratia.C1Bindings>()
                .Bind<Selratia.Services.Legacy.PowerBiBindings>()
                .Bind<Selratia.Biz.LocalSettings.BizLocalSettingsBindings>()
                .Bind<Selratia.Biz.Diagnostics.Windows.BizDiagnosticsWindowsBindings>()
                .Bind<CIELab3D.ConvexHull.CieLab3DConvexHullBindings>()
                .Bind<Selratia.Domain.WinForms.Windows.DomainWinFormsWindowsBindings>()
                .Bind<LocalAppBindings>()
                .Bind<PwiClientBindings>()
                .Bind<ConfigurationBindings>()
                .Bind<UiBindings>()
                .Complete();
            // Runs after Complete, once container has been captured and ConfigurationBindings has
            // been bound. It receives the bound configuration and the scoped lifestyle.
            RootServiceBindingsStatic.DoServiceBindingsLogger(container, ConfigurationBindings.Configuration, Lifestyle.Scoped);
            // What the desktop's ColibriMainBindings register for the desktop's app type and user state.
            container.Register<Selratia.Startup.Common.Abstractions.IAppType>(() => Selratia.Startup.Common.AppType.Colibri);
            // Singletons give one instance per container, so every scope of a test shares the same
            // application, user state and connection objects.
            container.Register<Selratia.Domain.Interfaces.Biz.AppState.IApplication, Selratia.Biz.AppState.Application.ApplicationRichClient>(Lifestyle.Singleton);
            container.Register<Selratia.Domain.Interfaces.Biz.AppState.IUserState, Selratia.Biz.AppState.UserStateLocale>(Lifestyle.Singleton);
            container.Register<Selratia.Services.SettingsServer.ISettingsServiceClientService, Selratia.Services.SettingsServer.RichClientSettingsServiceClientService>(Lifestyle.Singleton);
            container.Register<Selratia.Domain.Interfaces.Biz.AppState.IColibriClaimsPrincipalProvider, Selratia.Services.Legacy.Auth.ColibriRichClientClaimsPrincipalProvider>(Lifestyle.Singleton);
            container.Register<System.Net.Http.IHttpClientFactory, Selratia.Services.Http.StaticHttpClientFactory>(Lifestyle.Singleton);
            container.Register<Selratia.Domain.Interfaces.Persistence.IUserDbConnection, Selratia.Biz.AppState.Connection.UserDbConnectionRichClient>(Lifestyle.Singleton);
            container.Register<Selratia.Auth.Abstractions.ExternalApiV1.Interfaces.IColibriPlatformProvider, Selratia.Services.Legacy.Auth.RichClientColibriPlatformProvider>(Lifestyle.Singleton);
            // Maps to the nested class below, not to a type from the binding modules.
            container.Register<Selratia.Auth.Abstractions.ExternalApiV1.Interfaces.IDbConnectionProvider, RichClientDbConnectionProvider>(Lifestyle.Singleton);
            // The classic client's C1WindowsBindings hand out the WinForms main form's controller (it is not
            // built); the web UI's own DummyMainController takes its place where no navigation call is made.
            container.Register<Selratia.Domain.Interfaces.Ui.IMainControllerPoco, Selratia.Ui.Main.DummyMainController>();
            // This method makes no GetInstance call of its own. SimpleInjector locks a container
            // on its first resolve, so callers must do their own Register calls before resolving
            // anything, as OpenMainApplication and the settings test do.
            return container;
        }

        /// <summary>The desktop's private RichClientDbConnectionProvider, line for line: the read-only connection's string.</summary>
        private sealed class RichClientDbConnectionProvider : Selratia.Auth.Abstractions.ExternalApiV1.Interfaces.IDbConnectionProvider
        {
            /// <summary>
            /// Used only to create an IUserDbConnection on each request.
            /// </summary>
            private readonly IObjectFactory objectFactory;
            public RichClientDbConnectionProvider(IObjectFactory objectFactory) => this.objectFactory = objectFactory;
            /// <summary>
            /// A new IUserDbConnection is created on every call, and the task is already complete
            /// with its read-only connection string. Nothing here awaits I/O.
            /// </summary>
            public Task<string> GetConnectionStringAsync(CancellationToken ct = default) =>
                Task.FromResult(objectFactory.Create<Selratia.Domain.Interfaces.Persistence.IUserDbConnection>().ReadonlyColibriDbConnection.ConnectionString);
        }

        /// <summary>
        /// Builds the command the controller would receive from the browser: the target's full type
        /// name, its RamphastosPath, the method name, each argument's runtime type name and its
        /// JSON. Call(grid, "UpdateAllSelectedElementsCommand", "x;") sends the type name
        /// System.String and the JSON text "x;". A null argument throws at GetType.
        /// </summary>
        private static RamphastosCommandV2ExecuteModel Call(RamphastosViewModel target, string method, params object[] arguments) =>
            new RamphastosCommandV2ExecuteModel(target.GetType().FullName, target.RamphastosPath, method,
                arguments.Select(a => a.GetType().FullName).ToArray(),
                arguments.Select(a => JsonConvert.SerializeObject(a)).ToArray());

        /// <summary>
        /// The desktop's main application model as MainApplicationModelFactory builds it. The desktop's
        /// LocalMeasurementApiV1 (the spectrometer bridge) is not used here; the local app's measurement API
        /// without a device takes its place, as the calculation worker binds it.
        /// </summary>
        internal static Selratia.Ui.Main.App.MainApplicationModel OpenMainApplication(Container container)
        {
            // Both registrations must precede the GetInstance below, because the container locks
            // on that first resolve. Calling this method twice on one container would therefore
            // throw.
            container.Register<Selratia.Domain.SpectroAbstraction.Interfaces.IMeasurementApiV1, DummyMeasurementApiV1>(Lifestyle.Singleton);
            // Registered without a lifestyle, so it is transient: each resolve gets a new view
            // model.
            container.Register<Selratia.Ui.Interfaces.IMeasurementsViewModel, Selratia.Ui.Measurements.ViewModels.LocalMeasurementsViewModel>();
            return container.GetInstance<Selratia.Ui.Main.MainApplicationModelFactory>().CreateApplicationModel();
        }

        [Fact]
        public void MainWindowOpensItsStartPageAndSendsASessionWithoutUserToLogin()
        {
            // Each test builds its own container; the static ServiceLocator that Build sets is
            // shared, which is why the collection runs one test at a time.
            var container = Build();
            // Scoped services, including the session lifestyle chosen in Build, resolve only
            // inside this scope.
            using (AsyncScopedLifestyle.BeginScope(container))
            {
                // The application model builds the main window, which builds MainViewModel and calls Initialize(this).
                var app = OpenMainApplication(container);
                // Assert.IsType demands the exact type and returns the cast instance, so the
                // following lines use the concrete members.
                var window = Assert.IsType<Selratia.Ui.Main.MainWindowModel>(app.DefaultWindowModel);
                var main = Assert.IsType<Selratia.Ui.Main.ViewModels.MainViewModel>(window.RootViewModel);
                // The start page is the library view under the main route.
                Assert.Equal("main/library", window.DefaultRoute);
                Assert.False(main.LoggedIn);

                // Nobody is signed in, so the window asked for authentication; the browser's host
                // (RamphastosWebViewCore) answers by building the application model it is given.
                var controller = new RamphastosController<JsonDiffPatchSyncClient>(window, new RecordingViewClient());
                // The controller is disposed in finally even when an assertion fails, so its work
                // ends with the test.
                try
                {
                    // Filled by the handler below: the model that answers the request, the reason
                    // given and the identity passed.
                    RamphastosApplicationModel next = null;
                    object reason = null;
                    System.Security.Claims.ClaimsIdentity identity = null;
                    // Nothing is called between this subscription and the asserts. The asserts
                    // therefore expect a request made while the window was built to reach a
                    // handler added afterwards.
                    app.AuthenticationRequested += (claims, why, create, parameters, recreate) =>
                    {
                        identity = claims;
                        reason = why;
                        // The handler builds the next application model with the controller's
                        // token and initializes it, as the browser's host does.
                        next = create(controller.CancellationToken);
                        next.Initialize();
                        return Task.CompletedTask;
                    };

                    // The window asks for authentication with the reason "Logout" when no user is
                    // signed in.
                    Assert.Equal("Logout", reason);
                    // Even without a user, the identity carries a non-empty session id claim.
                    Assert.Contains(identity.Claims, c => c.Type == "http://obrilin.com/claims/sessionid" && c.Value.Length > 0);
                    // The answer is the login application, whose default window shows the login
                    // view model.
                    Assert.IsType<Selratia.Ui.Login.App.LoginApplicationModel>(next);
                    Assert.IsType<Selratia.Ui.Login.App.LoginWindowModel>(next.DefaultWindowModel);
                    Assert.IsType<Selratia.Ui.Login.ViewModels.LoginViewModel>(next.DefaultWindowModel.RootViewModel);
                }
                finally
                {
                    ((IDisposable)controller).Dispose();
                }
            }
        }

        [Fact]
        public async Task ColourQualityEditorAddsAToleranceAndRefusesATemplateWithoutName()
        {
            var container = Build();
            using (AsyncScopedLifestyle.BeginScope(container))
            {
                // Only the default window is needed here; the application model itself is not
                // kept.
                var window = OpenMainApplication(container).DefaultWindowModel;
                var main = (Selratia.Ui.Main.ViewModels.MainViewModel)window.RootViewModel;

                // A new single/multi-colour job with one condition, made by the business layer's factories.
                var jobs = container.GetInstance<Selratia.Domain.Interfaces.Factory.IColorQualityFactory>();
                // An empty job of the type the single/multi tab edits; CreateWildcard adds a D65,
                // 10° condition that starts with no limits.
                var job = jobs.CreateEmpty(Selratia.Domain.Constants.JobTypeEnum.SingleMultiColor);
                var condition = container.GetInstance<Selratia.Domain.Interfaces.Factory.IJobConditionFactory>().CreateWildcard(
                    Selratia.Domain.Constants.StdIlluminant.D65, Selratia.Domain.Constants.StdObserver.TenDegree, new List<Selratia.Domain.DbEntities.ColorQualityAggregate.JobLimit>());
                job.AddNewCondition(condition);

                // The editor's limit tab is the screen the main view model shows.
                var tab = container.GetInstance<Selratia.Ui.ColorQualityEditor.ViewModels.Tabs.LimitsGroupTabForSingleMultiViewModel>();
                // The tab gets its job before it is shown, so the first sync already holds the
                // job's data.
                tab.Initialize(job);
                // True means the main view model accepted the tab as its current view.
                Assert.True(await main.ForceSetCurrentViewModelAsync(tab, CancellationToken.None));

                // The controller is built over the window after the tab is current; Call addresses
                // the tab and dialog by their RamphastosPath.
                var controller = new RamphastosController<JsonDiffPatchSyncClient>(window, new RecordingViewClient());
                try
                {
                    // New limit opens the limit dialog; Add hands its limits to the job's condition and closes it.
                    await controller.ExecuteCommandV2(Call(tab, nameof(tab.NewLimitCommand)), CancellationToken.None, TaskScheduler.Default);
                    // Exactly one modal must be open. IsAssignableFrom allows any subclass of the
                    // modal wrapper, whose ModalDialogViewModel must be the limit creation dialog.
                    var modal = Assert.IsAssignableFrom<Selratia.Ui.Modal.ViewModels.AbstractModalWithSubViewModel>(Assert.Single(main.ModalStackViewModel.ModalViewModels));
                    var dialog = Assert.IsType<Selratia.Ui.LimitCreation.ViewModels.LimitCreationViewModel>(modal.ModalDialogViewModel);
                    // Before Add, the dialog has not yet written anything into the condition.
                    Assert.Empty(condition.QcColorQualityLimits);
                    await controller.ExecuteCommandV2(Call(dialog, nameof(dialog.AddCommand)), CancellationToken.None, TaskScheduler.Default);

                    // After Add, the condition holds one grouped limit for each limit view model
                    // in the dialog, and the modal stack is empty again.
                    Assert.NotEmpty(condition.QcColorQualityLimits);
                    Assert.Equal(dialog.LimitViewModels.Count, condition.GetAllAndGroupJobLimits().Count);
                    Assert.Empty(main.ModalStackViewModel.ModalViewModels);

                    // The editor's save refuses a template that has no name, and says so in a toast.
                    var template = jobs.CreateEmptyTemplate(Selratia.Domain.Constants.JobTypeEnum.SingleMultiColor);
                    // A new template has no name. The two callbacks complete at once, so only the
                    // name check decides the result.
                    var saved = await container.GetInstance<Selratia.Ui.Interfaces.IColorQualityUiService>().SaveColorQualityWithCheckAsync(tab, template,
                        Selratia.Domain.Constants.FolderType.ColorQualityTemplate, () => Task.CompletedTask, _ => Task.CompletedTask, CancellationToken.None);
                    Assert.False(saved);
                    // The refusal is reported through the main view model's toast list with the
                    // NAME_MISSING text.
                    Assert.Contains(main.ToastrViewModel.ToastrList, t => t.Message == Selratia.Localization.Abstractions.LiteralsResx.NAME_MISSING);
                }
                finally
                {
                    ((IDisposable)controller).Dispose();
                }
            }
        }

        /// <summary>The settings table held in memory (SQL Server is not here): rows by Oid.</summary>
        private sealed class InMemorySettingsRepository : Selratia.Domain.Interfaces.Persistence.Repositories.ISettingsRepository
        {
            /// <summary>
            /// Keyed by the entity's Oid, so saving an entity twice leaves one row.
            /// </summary>
            public readonly ConcurrentDictionary<Guid, Settings> Rows = new ConcurrentDictionary<Guid, Settings>();

            /// <summary>
            /// A missing Oid yields null rather than throwing. This is how the settings page finds
            /// nothing stored and shows an empty schema.
            /// </summary>
            public Settings GetSingle(Guid id, CancellationToken cancellationToken) => Rows.TryGetValue(id, out var row) ? row : null;
            public Task<Settings> GetSingleAsync(Guid id, CancellationToken cancellationToken) => Task.FromResult(GetSingle(id, cancellationToken));
            public IList<Settings> GetAll(CancellationToken cancellationToken) => Rows.Values.ToList();
            public Task<IList<Settings>> GetAllAsync(CancellationToken cancellationToken) => Task.FromResult(GetAll(cancellationToken));
            /// <summary>
            /// A Deleted entity is removed, returning 1 if its row existed and 0 otherwise. Any
            /// other state inserts or replaces the row and returns 1. Saving the same Oid twice
            /// gives 1 both times and one row.
            /// </summary>
            public int Save(Settings entity, CancellationToken cancellationToken)
            {
                if (entity.TrackingState == Selratia.Domain.Abstractions.Tracking.TrackingState.Deleted)
                    return Rows.TryRemove(entity.Oid, out _) ? 1 : 0;
                Rows[entity.Oid] = entity;
                return 1;
            }
            public Task<int> SaveAsync(Settings entity, CancellationToken cancellationToken) => Task.FromResult(Save(entity, cancellationToken));
            /// <summary>
            /// Adds up the per-entity counts: three new entities give 3, while one new entity plus
            /// two deletions of absent rows give 1.
            /// </summary>
            public int Save(IList<Settings> entities, CancellationToken cancellationToken) => entities.Sum(e => Save(e, cancellationToken));
            public Task<int> SaveAsync(IList<Settings> entities, CancellationToken cancellationToken) => Task.FromResult(Save(entities, cancellationToken));
            // The production recipe settings are one fixed row found by Oid; filtered reads are not on its path.
            public IList<Settings> GetByFilter(Selratia.Domain.EntitySearchParameters.SettingsFilterSet filterSet, CancellationToken cancellationToken) => throw new NotSupportedException();
            public Task<IList<Settings>> GetByFilterAsync(Selratia.Domain.EntitySearchParameters.SettingsFilterSet filterSet, CancellationToken cancellationToken) => throw new NotSupportedException();
            public int Count(Selratia.Domain.EntitySearchParameters.SettingsFilterSet filterSet, CancellationToken cancellationToken) => throw new NotSupportedException();
            public Task<int> CountAsync(Selratia.Domain.EntitySearchParameters.SettingsFilterSet filterSet, CancellationToken cancellationToken) => throw new NotSupportedException();
            public int Count(Selratia.Domain.EntitySearchParameters.FilterSet filterSet, CancellationToken cancellationToken) => throw new NotSupportedException();
            public Task<int> CountAsync(Selratia.Domain.EntitySearchParameters.FilterSet filterSet, CancellationToken cancellationToken) => throw new NotSupportedException();
        }

        [Fact]
        public async Task ProductionRecipeSettingsPageLoadsAndSavesThePathSchema()
        {
            var container = Build();
            var table = new InMemorySettingsRepository();
            // Registered after Build but before OpenMainApplication's first resolve, replacing any
            // repository the binding modules registered. The factory returns this one table, so
            // the test can inspect what the service wrote.
            container.Register<Selratia.Domain.Interfaces.Persistence.Repositories.ISettingsRepository>(() => table, Lifestyle.Singleton);
            using (AsyncScopedLifestyle.BeginScope(container))
            {
                var window = OpenMainApplication(container).DefaultWindowModel;
                var main = (Selratia.Ui.Main.ViewModels.MainViewModel)window.RootViewModel;

                // Nothing stored yet: the page loads the service's empty settings.
                var page = container.GetInstance<Selratia.Ui.Settings.DatabaseSettings.ViewModels.ProductionRecipeSettingsViewModel>();
                // The page must be initialized and awaited before its properties hold the loaded
                // settings.
                await page.InitializeAsync();
                // The empty table yields an empty string here, not null.
                Assert.Equal("", page.RecipeSavePathSchemaOverride);
                Assert.True(await main.ForceSetCurrentViewModelAsync(page, CancellationToken.None));

                var controller = new RamphastosController<JsonDiffPatchSyncClient>(window, new RecordingViewClient());
                try
                {
                    // The field the browser binds takes a schema; Save stores it through the settings service.
                    page.RecipeSavePathSchemaOverride = "<Date,yyyy>/<Date,MM>";
                    await controller.ExecuteCommandV2(Call(page, nameof(page.SaveSettingsCommand)), CancellationToken.None, TaskScheduler.Default);

                    // One save must leave exactly one row, and it must be typed as production
                    // recipe settings.
                    var row = Assert.Single(table.Rows.Values);
                    Assert.Equal(Selratia.Domain.Constants.SettingsType.ProductionRecipeSettings, row.SettingsType);
                    // The save reports success through a toast titled INFORMATION.
                    Assert.Contains(main.ToastrViewModel.ToastrList, t => t.Title == Selratia.Localization.Abstractions.LiteralsResx.INFORMATION);

                    // A page opened afterwards loads the saved schema.
                    var again = container.GetInstance<Selratia.Ui.Settings.DatabaseSettings.ViewModels.ProductionRecipeSettingsViewModel>();
                    await again.InitializeAsync();
                    Assert.Equal("<Date,yyyy>/<Date,MM>", again.RecipeSavePathSchemaOverride);
                }
                finally
                {
                    ((IDisposable)controller).Dispose();
                }
            }
        }

        [Fact]
        public async Task GridKeepsItsNewestRowsAndStoresTheSortTheBrowserSends()
        {
            var container = Build();
            using (AsyncScopedLifestyle.BeginScope(container))
            {
                // The measurement history grid, as MeasurementsViewModel builds it.
                var provider = container.GetInstance<MeasurementHistoryModelGridOptionsProvider>();
                // The options come from the provider, as the measurement screen builds them.
                var window = new GridWindowModel<MeasurementHistoryModel> { GridOptions = provider.GetGridOptions() };
                // The grid view model exists only after DoInitialize has set RootViewModel.
                window.DoInitialize();
                var grid = (GenericGridViewModel<MeasurementHistoryModel>)window.RootViewModel;

                // Its column settings are kept as the library's DataViewModel keeps them.
                var settings = new GridColumnDefinitions();
                // Name starts sorted ascending, so the asserts below can show that a new sort
                // replaces it.
                BaseGridViewModel.GetOrCreateColumnSettings(nameof(MeasurementHistoryModel.Name), settings).Sort = Tuple.Create("asc", 0);
                // Sort changes the browser sends are written into settings through the same
                // handler the library's view uses.
                grid.ColumnSortColumnSelectionChanged += (s, e) => BaseGridViewModel.OnSortColumnSelectionChangedHandler(
                    s, e, name => BaseGridViewModel.GetOrCreateColumnSettings(name, settings), settings);

                var viewClient = new RecordingViewClient();
                var controller = new RamphastosController<JsonDiffPatchSyncClient>(window, viewClient);
                try
                {
                    // Rows arrive one by one; the grid keeps a window of the newest (MeasurementsViewModel keeps 10).
                    var rows = Enumerable.Range(1, 3).Select(i => new MeasurementHistoryModel
                        { Oid = Guid.NewGuid(), Name = "M" + i, DateTime = new DateTime(2026, 1, i), ColorPreview = "#10203" + i }).ToList();
                    // AddData with 2 keeps the two newest rows. After M1 the grid holds [M1],
                    // after M2 [M1, M2], and after M3 [M2, M3], because M1 is dropped.
                    rows.ForEach(r => grid.AddData(r, 2));
                    Assert.Equal(new[] { "M2", "M3" }, grid.Options.data.Select(r => r.Name));

                    // The browser sorts by date, newest first, and selects a row.
                    var sort = new[] { new SortColumn { name = nameof(MeasurementHistoryModel.DateTime), sort = new Sort { direction = "desc", priority = 0 } } };
                    // The cast is needed because a SortColumn[] would otherwise bind to params
                    // object[] itself and be sent as one argument per element. Cast to object, the
                    // array travels as one argument.
                    await controller.ExecuteCommandV2(Call(grid, nameof(grid.UpdateSortCommand), (object)sort), CancellationToken.None, TaskScheduler.Default);
                    // Selected Oids are sent as one string, each followed by a semicolon.
                    await controller.ExecuteCommandV2(Call(grid, nameof(grid.UpdateAllSelectedElementsCommand), rows[2].Oid + ";"), CancellationToken.None, TaskScheduler.Default);

                    // Only the latest sort column keeps a sort: DateTime now has ("desc", 0) and
                    // Name's sort is cleared to null.
                    Assert.Equal(Tuple.Create("desc", 0), settings.ColumnSettingsByPropertyName[nameof(MeasurementHistoryModel.DateTime)].Sort);
                    Assert.Null(settings.ColumnSettingsByPropertyName[nameof(MeasurementHistoryModel.Name)].Sort);
                    Assert.Equal(rows[2].Oid, grid.FirstSelectedElementOid);

                    // Deltas reach the view client after the command has returned. The loop waits
                    // up to ten seconds in 20 ms steps for one that mentions
                    // AllSelectedElementOids, and stops early when it appears.
                    var deadline = DateTime.UtcNow.AddSeconds(10);
                    while (!viewClient.Deltas.Any(d => d.SyncDelta.Delta.Contains(nameof(grid.AllSelectedElementOids))) && DateTime.UtcNow < deadline)
                        await Task.Delay(20);
                    // Any delta for this grid's path that contains the selected Oid is accepted,
                    // which need not be the one the loop waited for.
                    Assert.Contains(viewClient.Deltas, d => d.SyncDelta.RamphastosPath == grid.RamphastosPath && d.SyncDelta.Delta.Contains(rows[2].Oid.ToString()));
                }
                finally
                {
                    ((IDisposable)controller).Dispose();
                }
            }
        }

        [Fact]
        public async Task ReportTemplateBoldToggleKeepsTheTemplatesOtherFontStyles()
        {
            var container = Build();
            using (AsyncScopedLifestyle.BeginScope(container))
            {
                var template = container.GetInstance<Selratia.Domain.Interfaces.Factory.IColorQualityReportTemplateFactory>().CreateEmpty();
                // The template starts with italic and underline, so the toggle must add bold
                // without clearing them.
                template.FontStyle = Selratia.Domain.Reporting.ColorQualityReportFontStyle.Italic | Selratia.Domain.Reporting.ColorQualityReportFontStyle.Underline;
                var information = container.GetInstance<Selratia.Ui.ColorQualityReportTemplateEditor.ViewModels.ColorQualityReportTemplateWizardInformationViewModel>();
                information.Initialize(template);

                // The command is awaited, so FontStyle is final before the assert.
                await information.BoldCommand.Execute();

                Assert.Equal(Selratia.Domain.Reporting.ColorQualityReportFontStyle.Bold
                             | Selratia.Domain.Reporting.ColorQualityReportFontStyle.Italic
                             | Selratia.Domain.Reporting.ColorQualityReportFontStyle.Underline, template.FontStyle);
            }
        }

        [Fact]
        public void CustomDatesAndTimesAreStoredInTheInvariantFormUnderAnyCulture()
        {
            var container = Build();
            using (AsyncScopedLifestyle.BeginScope(container))
            {
                // CurrentCulture is changed below and put back in finally, so other tests do not
                // run under th-TH or the dotted culture.
                var previous = System.Globalization.CultureInfo.CurrentCulture;
                try
                {
                    // A Buddhist calendar: the date is stored with its Gregorian year.
                    System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("th-TH");
                    var date = new Selratia.Domain.Search.SearchCustomProperty();
                    // Setting Date writes PropertyValue as day.month.year with two-digit day and
                    // month, whatever the current culture.
                    new Selratia.Ui.CustomProperties.ViewModels.PropertyTypes.EditDatePropertyViewModel(date).Date = new DateTime(2024, 3, 15);
                    Assert.Equal("15.03.2024", date.PropertyValue);

                    // A '.' time separator: a new date keeps the stored time, and a typed time is stored as the domain reads it.
                    var dotted = (System.Globalization.CultureInfo)System.Globalization.CultureInfo.GetCultureInfo("en-US").Clone();
                    dotted.DateTimeFormat.TimeSeparator = ".";
                    System.Globalization.CultureInfo.CurrentCulture = dotted;
                    var dateTime = new Selratia.Domain.Search.SearchCustomProperty("Due", null, "05.03.2024 14:07", false);
                    // Setting only the day keeps the stored 14:07 and writes it with a colon, not
                    // with the culture's '.' separator.
                    new Selratia.Ui.CustomProperties.ViewModels.PropertyTypes.EditDateTimePropertyViewModel(dateTime).Date = new DateTime(2024, 6, 1);
                    Assert.Equal("01.06.2024 14:07", dateTime.PropertyValue);
                    var time = new Selratia.Domain.Search.SearchCustomProperty("Shift", null, null, false);
                    // A typed time is stored as typed, with its colon.
                    new Selratia.Ui.CustomProperties.ViewModels.PropertyTypes.EditTimePropertyViewModel(time).PropertyValue = "14:05";
                    Assert.Equal("14:05", time.PropertyValue);
                }
                finally
                {
                    System.Globalization.CultureInfo.CurrentCulture = previous;
                }
            }
        }

        [Fact]
        public void ColorantDropDownEntryOfAZeroPreviewColourIsBlackWithWhiteText()
        {
            // Built without the container; the factory works on the ingredient alone.
            var entry = new Selratia.Ui.Factory.SolidRecipeSelectionDropDownUiElementFactory()
                .Create(new Selratia.Domain.DbEntities.ColorantSetAggregate.Ingredient { Name = "Clear", DisplayColorOverWhiteBlack = "0" });

            // The stored preview value "0" must give a black background and white text.
            Assert.Equal("#000000", entry.BackColor);
            Assert.Equal("#FFFFFF", entry.ForeColor);
        }

        [Fact]
        public void QuickSearchWithoutSearchSettingsTakesTextAndCategoryToggles()
        {
            var container = Build();
            using (AsyncScopedLifestyle.BeginScope(container))
            {
                var quickSearch = container.GetInstance<Selratia.Ui.Library.ViewModels.QuickSearchViewModel>();
                // Init runs with no search settings stored.
                quickSearch.Init();

                quickSearch.SearchCriteria = "blue";
                quickSearch.SearchStandards = true;
                // The text is kept, while the standards toggle reads false even after being set to
                // true.
                Assert.Equal("blue", quickSearch.SearchCriteria);
                Assert.False(quickSearch.SearchStandards);
            }
        }

        [Fact]
        public void TargetAndRecipeStepChecksOfACorrectionJobWithoutTargetAnswerInsteadOfThrowing()
        {
            var container = Build();
            using (AsyncScopedLifestyle.BeginScope(container))
            {
                var validation = container.GetInstance<Selratia.Domain.Interfaces.Services.IColorQualityUiValidationService>();
                var jobs = container.GetInstance<Selratia.Domain.Interfaces.Factory.IColorQualityFactory>();

                // A correction job with no target or substrate measured.
                var job = jobs.CreateEmpty(Selratia.Domain.Constants.JobTypeEnum.SingleMultiColorWithCorrection);
                job.Settings.TemplateData.OverBlackMeasurementMandatory = true;
                // With over-black measurement mandatory and no substrate, the step is invalid and
                // a MissingSubstrate warning is returned instead of an exception.
                Assert.False(validation.IsSingleAndMultiTargetSelectionWithAveragingStepValid(job, out var warnings));
                Assert.Contains(warnings, w => w.Description == Selratia.Localization.Abstractions.LiteralsResx.MissingSubstrate);

                var template = jobs.CreateEmptyTemplate(Selratia.Domain.Constants.JobTypeEnum.SingleMultiColorWithCorrection);
                // An empty correction template passes the recipe step check with no warnings and
                // without flagging the color-match template.
                Assert.True(validation.IsRecipeStepValid(template, out var recipeWarnings, out var colormatchTemplateNotValid));
                Assert.Empty(recipeWarnings);
                Assert.False(colormatchTemplateNotValid);
            }
        }

        [Fact]
        public void WizardJumpForwardOverDoneStepsRunsOnlyTheTargetStepsNavigation()
        {
            // Each step's NavigationAction appends its id here, so the asserts can see which
            // actions ran and in what order.
            var ran = new List<string>();
            Selratia.Ui.ProgressBar.Models.ProgressBarStep Step(string id, bool active, Selratia.Ui.ProgressBar.Models.ProgressBarStepStatus status) => new Selratia.Ui.ProgressBar.Models.ProgressBarStep
            {
                StepId = id, Title = id, IsActiveStep = active, Status = status,
                NavigationAction = () => ran.Add(id),
            };
            var bar = new Selratia.Ui.ProgressBar.ViewModels.ProgressBarViewModel(new Selratia.Framework.Logging.DummyLogger());
            // A is active and done, B is done and C is still to do.
            bar.Steps = new ImprovedObservableCollection<Selratia.Ui.ProgressBar.Models.ProgressBarStep>(new[]
            {
                Step("A", true, Selratia.Ui.ProgressBar.Models.ProgressBarStepStatus.Done),
                Step("B", false, Selratia.Ui.ProgressBar.Models.ProgressBarStepStatus.Done),
                Step("C", false, Selratia.Ui.ProgressBar.Models.ProgressBarStepStatus.Todo),
            });

            // The index is zero-based, so 2 targets C and jumps over B.
            bar.NavigationCommand(2);

            Assert.Equal("C", bar.CurrentProgressBarStep.StepId);
            // B's action does not run on the way; only the target's navigation is invoked.
            Assert.Equal(new[] { "C" }, ran);
        }

        /// <summary>
        /// A minimal measurement: one 31-value all-zero spectrum and no condition, gloss or
        /// temperatures.
        /// </summary>
        private sealed class OneReading : Selratia.Domain.Interfaces.Domain.ISingleMeasurementModel
        {
            public Guid Oid { get; } = Guid.NewGuid();
            public Selratia.Domain.Interfaces.Domain.IFactsCondition FactsCondition => null;
            /// <summary>
            /// Each call returns a new array, so a caller that changes it does not affect later
            /// calls.
            /// </summary>
            public double[] GetDefaultSpectrum() => new double[31];
            public List<double[]> GetAllSpectra() => new List<double[]> { new double[31] };
            public double? Gloss => null;
            public double? SurfaceTemperature => null;
            public double? AmbientTemperature => null;
        }

        [Fact]
        public void ReusedAveragingDialogDoesNotOfferThePreviousSessionsAverage()
        {
            var container = Build();
            using (AsyncScopedLifestyle.BeginScope(container))
            {
                var dialog = container.GetInstance<Selratia.Ui.Widgets.TargetOrSubstrateAveraging.ViewModels.TargetOrSubstrateAveragingViewModel>();
                // The over-white reading is set and the over-black one is left null; the dialog
                // still counts this as a valid average.
                dialog.AveragedMeasurement = new Selratia.Domain.Tuples.Measurements.OverWhiteAndBlackModel(new OneReading(), null);
                Assert.True(dialog.IsAveragedMeasurementValid());

                // Reset must drop the stored average, so a reused dialog no longer reports a valid
                // average.
                dialog.Reset();

                Assert.False(dialog.IsAveragedMeasurementValid());
            }
        }
    }
}
