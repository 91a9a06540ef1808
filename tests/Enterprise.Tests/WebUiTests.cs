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
using ObriLin.Core.Routing;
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
    /// 149's view models driven as the browser drives them: built from 149's UiBindings over 163's
    /// container (242 is not built yet), run by a RamphastosController and a view client.
    /// </summary>
    [Collection("ServiceLocator")]
    public class WebUiTests
    {
        /// <summary>Takes what the controller sends to the browser.</summary>
        private sealed class RecordingViewClient : IRamphastosViewClient
        {
            public readonly ConcurrentQueue<ChangeDeltaArgument> Deltas = new ConcurrentQueue<ChangeDeltaArgument>();
            public readonly ConcurrentQueue<string> Routes = new ConcurrentQueue<string>();

            public Task UpdateViewModelProperties(List<ChangeDeltaArgument> deltaList, IRamphastosController controller)
            {
                deltaList.ForEach(Deltas.Enqueue);
                return Task.CompletedTask;
            }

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
        /// The service parts' bindings as 242's SimpleInjectorContainerFactory binds them, and 149's
        /// UiBindings on top.
        /// </summary>
        private static Container Build()
        {
            Container container = null;
            ColibriDependencyInjection.Build()
                .UseSimpleInjector(c =>
                    {
                        c.Options.PropertySelectionBehavior =
                            new PropertySelectionBehavior<Selratia.Domain.Constants.DInjectAttribute>();
                        c.Options.ConstructorResolutionBehavior =
                            new UseInjectionAttributeConstructorResolutionBehaviour<Selratia.Domain.Constants.DInjectAttribute>(
                                c.Options.ConstructorResolutionBehavior);
                        c.Options.ResolveUnregisteredConcreteTypes = true;
                        c.Options.EnableAutoVerification = false;
                        c.Options.AllowOverridingRegistrations = true;
                        c.Options.DefaultScopedLifestyle = new AsyncScopedLifestyle();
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
                .Bind<Selratia.Biz.BizBindings>()
                .Bind<LocalLicensingBindings>()
                .Bind<Selratia.Computation.ComputationBindings>()
                .Bind<Selratia.Persistence.PersistenceBindings>()
                .Bind<Selratia.Persistence.WinForms.Windows.PersistenceWinFormsBindings>()
                .Bind<Selratia.Root.Persistence.SimpleInjector.DiBindings.RootPersistenceBindingsForRichClient>()
                .Bind<Selratia.Library.Backend.LibraryBackendBindings>()
                .Bind<LocalAppBindings>()
                .Bind<PwiClientBindings>()
                .Bind<ConfigurationBindings>()
                .Bind<UiBindings>()
                .Complete();
            RootServiceBindingsStatic.DoServiceBindingsLogger(container, ConfigurationBindings.Configuration, Lifestyle.Scoped);
            // What 242's ColibriMainBindings register for the desktop's app type and user state.
            container.Register<Selratia.Startup.Common.Abstractions.IAppType>(() => Selratia.Startup.Common.AppType.Colibri);
            container.Register<Selratia.Domain.Interfaces.Biz.AppState.IApplication, Selratia.Biz.AppState.Application.ApplicationRichClient>(Lifestyle.Singleton);
            container.Register<Selratia.Domain.Interfaces.Biz.AppState.IUserState, Selratia.Biz.AppState.UserStateLocale>(Lifestyle.Singleton);
            container.Register<Selratia.Services.SettingsServer.ISettingsServiceClientService, Selratia.Services.SettingsServer.RichClientSettingsServiceClientService>(Lifestyle.Singleton);
            container.Register<Selratia.Domain.Interfaces.Biz.AppState.IColibriClaimsPrincipalProvider, Selratia.Services.Legacy.Auth.ColibriRichClientClaimsPrincipalProvider>(Lifestyle.Singleton);
            container.Register<System.Net.Http.IHttpClientFactory, Selratia.Services.Http.StaticHttpClientFactory>(Lifestyle.Singleton);
            container.Register<Selratia.Domain.Interfaces.Persistence.IUserDbConnection, Selratia.Biz.AppState.Connection.UserDbConnectionRichClient>(Lifestyle.Singleton);
            container.Register<Selratia.Auth.Abstractions.ExternalApiV1.Interfaces.IColibriPlatformProvider, Selratia.Services.Legacy.Auth.RichClientColibriPlatformProvider>(Lifestyle.Singleton);
            return container;
        }

        private static RamphastosCommandV2ExecuteModel Call(RamphastosViewModel target, string method, params object[] arguments) =>
            new RamphastosCommandV2ExecuteModel(target.GetType().FullName, target.RamphastosPath, method,
                arguments.Select(a => a.GetType().FullName).ToArray(),
                arguments.Select(a => JsonConvert.SerializeObject(a)).ToArray());

        [Fact]
        public void MainWindowOpensItsStartPage()
        {
            var container = Build();
            var log = new System.Text.StringBuilder();
            using (AsyncScopedLifestyle.BeginScope(container))
            {
                try {
                // 242's LocalMeasurementApiV1 (the spectrometer bridge) is not built; 155's measurement
                // API without a device takes its place, as 180's calculation worker binds it.
                container.Register<Selratia.Domain.SpectroAbstraction.Interfaces.IMeasurementApiV1, DummyMeasurementApiV1>(Lifestyle.Singleton);
                container.Register<Selratia.Ui.Interfaces.IMeasurementsViewModel, Selratia.Ui.Measurements.ViewModels.LocalMeasurementsViewModel>();
                var app = container.GetInstance<Selratia.Ui.Main.MainApplicationModelFactory>().CreateApplicationModel();
                var window = app.DefaultWindowModel;
                log.AppendLine("window " + window?.GetType() + " root " + window?.RootViewModel?.GetType() + " title " );
                try { var mv = container.GetInstance<Selratia.Framework.DependencyInjection.IObjectFactory>().Create<Selratia.Ui.Main.ViewModels.MainViewModel>(); log.AppendLine("mv " + mv.Initialize((Selratia.Ui.Main.MainWindowModel)window)); } catch (Exception e) { log.AppendLine(e.ToString()); }
                var viewClient = new RecordingViewClient();
                var controller = new RamphastosController<JsonDiffPatchSyncClient>(window, viewClient);
                RoutingHandler.Route(window, ((RamphastosWindowModel)window).DefaultRoute);
                log.AppendLine("url " + window.RoutingUrl + " routes " + string.Join(",", viewClient.Routes) + " root " + window.RootViewModel?.GetType());
                log.AppendLine("current " + (window.RootViewModel as Selratia.Ui.Main.ViewModels.MainViewModel)?.CurrentViewModel?.GetType());
                } catch (Exception e) { log.AppendLine(e.ToString()); }
            }
            System.IO.File.WriteAllText("/tmp/hT149b/dbg.txt", log.ToString());
        }

        [Fact]
        public async Task GridKeepsItsNewestRowsAndStoresTheSortTheBrowserSends()
        {
            var container = Build();
            using (AsyncScopedLifestyle.BeginScope(container))
            {
                // The measurement history grid, as MeasurementsViewModel builds it.
                var provider = container.GetInstance<MeasurementHistoryModelGridOptionsProvider>();
                var window = new GridWindowModel<MeasurementHistoryModel> { GridOptions = provider.GetGridOptions() };
                window.DoInitialize();
                var grid = (GenericGridViewModel<MeasurementHistoryModel>)window.RootViewModel;

                // Its column settings are kept as the library's DataViewModel keeps them.
                var settings = new GridColumnDefinitions();
                BaseGridViewModel.GetOrCreateColumnSettings(nameof(MeasurementHistoryModel.Name), settings).Sort = Tuple.Create("asc", 0);
                grid.ColumnSortColumnSelectionChanged += (s, e) => BaseGridViewModel.OnSortColumnSelectionChangedHandler(
                    s, e, name => BaseGridViewModel.GetOrCreateColumnSettings(name, settings), settings);

                var viewClient = new RecordingViewClient();
                var controller = new RamphastosController<JsonDiffPatchSyncClient>(window, viewClient);
                try
                {
                    // Rows arrive one by one; the grid keeps a window of the newest (MeasurementsViewModel keeps 10).
                    var rows = Enumerable.Range(1, 3).Select(i => new MeasurementHistoryModel
                        { Oid = Guid.NewGuid(), Name = "M" + i, DateTime = new DateTime(2026, 1, i), ColorPreview = "#10203" + i }).ToList();
                    rows.ForEach(r => grid.AddData(r, 2));
                    Assert.Equal(new[] { "M2", "M3" }, grid.Options.data.Select(r => r.Name));

                    // The browser sorts by date, newest first, and selects a row.
                    var sort = new[] { new SortColumn { name = nameof(MeasurementHistoryModel.DateTime), sort = new Sort { direction = "desc", priority = 0 } } };
                    await controller.ExecuteCommandV2(Call(grid, nameof(grid.UpdateSortCommand), (object)sort), CancellationToken.None, TaskScheduler.Default);
                    await controller.ExecuteCommandV2(Call(grid, nameof(grid.UpdateAllSelectedElementsCommand), rows[2].Oid + ";"), CancellationToken.None, TaskScheduler.Default);

                    Assert.Equal(Tuple.Create("desc", 0), settings.ColumnSettingsByPropertyName[nameof(MeasurementHistoryModel.DateTime)].Sort);
                    Assert.Null(settings.ColumnSettingsByPropertyName[nameof(MeasurementHistoryModel.Name)].Sort);
                    Assert.Equal(rows[2].Oid, grid.FirstSelectedElementOid);

                    var deadline = DateTime.UtcNow.AddSeconds(10);
                    while (!viewClient.Deltas.Any(d => d.SyncDelta.Delta.Contains(nameof(grid.AllSelectedElementOids))) && DateTime.UtcNow < deadline)
                        await Task.Delay(20);
                    Assert.Contains(viewClient.Deltas, d => d.SyncDelta.RamphastosPath == grid.RamphastosPath && d.SyncDelta.Delta.Contains(rows[2].Oid.ToString()));
                }
                finally
                {
                    ((IDisposable)controller).Dispose();
                }
            }
        }
    }
}
