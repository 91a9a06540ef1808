/*
 * Drives Windows Forms windows over a container built from the desktop's bindings, and checks one
 * culture round trip of the edit-sample number list. Build chains every binding module, then
 * registers the desktop's app type, user state, connection and auth services after the chain so
 * they replace whatever the modules bound. The window test resolves the calculation server/node
 * form through the static service locator inside an async scope and shows it as an MDI child. It
 * then runs the root view model's close command through a controller on a pool thread while the
 * test thread pumps messages until the form closes.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using ObriLin.CefGlue.WinForms.EmbeddedBrowser;
using ObriLin.Core;
using ObriLin.Core.Commands;
using ObriLin.Core.Notification;
using ObriLin.Core.Sync.JsonDiffPatch;
using Selratia.Domain.WinForms.Interfaces.Ui;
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
using Selratia.Ui.CalcServerNodeControl;
using Selratia.Ui.CalcServerNodeControl.ViewModels;
using Selratia.Ui.Forms;
using SimpleInjector;
using SimpleInjector.Advanced;
using SimpleInjector.Lifestyles;
using Xunit;

namespace Enterprise.Tests
{
    /// <summary>
    /// The UI forms' Windows Forms windows, run under Xvfb over the container the desktop builds (its
    /// bindings with ColibriUiFormsBindings after the web UI's UiBindings). The browser inside the
    /// window is the CefGlue stand-in and stays empty; the window model behind it is driven as the
    /// browser drives it, by a RamphastosController.
    /// </summary>
    [Collection("ServiceLocator")]
    public class UiFormsTests
    {
        /// <summary>Takes what the controller sends to the browser.</summary>
        private sealed class RecordingViewClient : IRamphastosViewClient
        {
            /// <summary>
            /// Every push from the controller is accepted with a completed task and nothing is
            /// kept, since the window test only watches the form itself.
            /// </summary>
            public Task UpdateViewModelProperties(List<ChangeDeltaArgument> deltaList, IRamphastosController controller) => Task.CompletedTask;
            public Task UpdateViewModel(RamphastosViewModel viewModel, IRamphastosController controller, object connectionInfo = null) => Task.CompletedTask;
            public Task UpdateSharedObject(string id, AdvancedNotifyingObject sharedObject, IRamphastosController controller, object connectionInfo) => Task.CompletedTask;
            public Task ExecuteJavaScriptCommand(string ramphastosPath, string functionName, object[] parameters, IRamphastosController controller, object connectionInfo) => Task.CompletedTask;
            public Task UpdateRoutingUrl(string routingUrl, IRamphastosController controller) => Task.CompletedTask;
            public Task UpdateLocale(string locale, IRamphastosController controller) => Task.CompletedTask;
            public Task RequestHtmlDomSnapshot(Guid resultGuid, IRamphastosController controller) => Task.CompletedTask;
        }

        /// <summary>
        /// The service parts' bindings as the desktop's SimpleInjectorContainerFactory binds them (as
        /// WebUiTests builds them), with ColibriUiFormsBindings after the web UI's UiBindings.
        /// </summary>
        private static Container Build()
        {
            // Set inside the configuration callback and read once Complete returns; the test keeps
            // the container from the callback rather than from the chain's result.
            Container container = null;
            ColibriDependencyInjection.Build()
                .UseSimpleInjector(c =>
                    {
                        // Property selection and constructor choice both go by DInjectAttribute,
                        // the constructor rule wrapping the container's previous behaviour.
                        c.Options.PropertySelectionBehavior =
                            new PropertySelectionBehavior<Selratia.Domain.Constants.DInjectAttribute>();
                        c.Options.ConstructorResolutionBehavior =
                            new UseInjectionAttributeConstructorResolutionBehaviour<Selratia.Domain.Constants.DInjectAttribute>(
                                c.Options.ConstructorResolutionBehavior);
                        // Concrete types are built without registration; auto-verification, which
                        // would check every registration on the first resolve, is off; overriding
                        // lets the Register calls after Complete replace what a module bound.
                        c.Options.ResolveUnregisteredConcreteTypes = true;
                        c.Options.EnableAutoVerification = false;
                        c.Options.AllowOverridingRegistrations = true;
                        // Scoped services then exist only inside an AsyncScopedLifestyle scope,
                        // which is why the test opens one before resolving anything.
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
                .Bind<UiBindings>()
                .Bind<ColibriUiFormsBindings>()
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
                .Complete();
            // Adds the service logger registrations, scoped, from the configuration that
            // ConfigurationBindings exposes.
            RootServiceBindingsStatic.DoServiceBindingsLogger(container, ConfigurationBindings.Configuration, Lifestyle.Scoped);
            // What the desktop's ColibriMainBindings register for the desktop's app type and user state.
            container.Register<Selratia.Startup.Common.Abstractions.IAppType>(() => Selratia.Startup.Common.AppType.Colibri);
            // All these Register calls must come before the first GetInstance, because
            // SimpleInjector locks the container once it has resolved something.
            container.Register<Selratia.Domain.Interfaces.Biz.AppState.IApplication, Selratia.Biz.AppState.Application.ApplicationRichClient>(Lifestyle.Singleton);
            container.Register<Selratia.Domain.Interfaces.Biz.AppState.IUserState, Selratia.Biz.AppState.UserStateLocale>(Lifestyle.Singleton);
            container.Register<Selratia.Services.SettingsServer.ISettingsServiceClientService, Selratia.Services.SettingsServer.RichClientSettingsServiceClientService>(Lifestyle.Singleton);
            container.Register<System.Net.Http.IHttpClientFactory, Selratia.Services.Http.StaticHttpClientFactory>(Lifestyle.Singleton);
            container.Register<Selratia.Auth.Abstractions.ExternalApiV1.Interfaces.IColibriPlatformProvider, Selratia.Services.Legacy.Auth.RichClientColibriPlatformProvider>(Lifestyle.Singleton);
            container.Register<Selratia.Domain.Interfaces.Biz.AppState.IColibriClaimsPrincipalProvider, Selratia.Services.Legacy.Auth.ColibriRichClientClaimsPrincipalProvider>(Lifestyle.Singleton);
            container.Register<Selratia.Domain.Interfaces.Persistence.IUserDbConnection, Selratia.Biz.AppState.Connection.UserDbConnectionRichClient>(Lifestyle.Singleton);
            // Binds the provider class declared below in this test class.
            container.Register<Selratia.Auth.Abstractions.ExternalApiV1.Interfaces.IDbConnectionProvider, RichClientDbConnectionProvider>(Lifestyle.Singleton);
            // No lifestyle is given, so the main controller is transient: a new one per resolve.
            container.Register<Selratia.Domain.Interfaces.Ui.IMainControllerPoco, Selratia.Ui.Main.DummyMainController>();
            return container;
        }

        /// <summary>The desktop's private RichClientDbConnectionProvider, line for line: the read-only connection's string.</summary>
        private sealed class RichClientDbConnectionProvider : Selratia.Auth.Abstractions.ExternalApiV1.Interfaces.IDbConnectionProvider
        {
            private readonly IObjectFactory objectFactory;
            public RichClientDbConnectionProvider(IObjectFactory objectFactory) => this.objectFactory = objectFactory;
            /// <summary>
            /// Resolves the user connection on every call instead of holding it, and returns its
            /// read-only connection string in an already finished task.
            /// </summary>
            public Task<string> GetConnectionStringAsync(CancellationToken ct = default) =>
                Task.FromResult(objectFactory.Create<Selratia.Domain.Interfaces.Persistence.IUserDbConnection>().ReadonlyColibriDbConnection.ConnectionString);
        }

        /// <summary>
        /// The calculation server/node control window, opened as the classic main form opens it from its
        /// menu (ColibriMainForm.TestCalcNodeServer: the registered factory's CefGlue form as an MDI
        /// child of the main window, 800 x 600, shown). The window's Close command, run as the
        /// browser runs it, closes the Windows Forms window.
        /// </summary>
        [Fact]
        public void CalcServerNodeControlWindowOpensFromTheMainWindowAndClosesOnItsCloseCommand()
        {
            // A fresh container per test, so registrations made here never reach another test.
            var container = Build();
            // Anything scoped that the form or its view models resolve lives until this scope ends
            // with the test.
            using (AsyncScopedLifestyle.BeginScope(container))
            using (var mainForm = new Form { IsMdiContainer = true, Size = new Size(1200, 900) })
            {
                mainForm.Show();

                // Resolved through the static ServiceLocator rather than the local container, so
                // the test depends on shared static state; the ServiceLocator collection keeps
                // such tests from running in parallel.
                Form mf = Selratia.Domain.Abstractions.Factory.ServiceLocator.ObjectFactory
                    .Create<ICalcServerNodeControlFormFactory>().CreateCefGlueForm();
                mf.MdiParent = mainForm;
                mf.Size = new Size(800, 600);
                mf.Show();

                // Assert.IsType checks the exact type and returns the cast value, so each of these
                // lines both asserts and unwraps the next level: form, window model, root view
                // model.
                var cefForm = Assert.IsType<RamphastosCefForm>(mf);
                var window = Assert.IsType<CalcServerNodeControlWindowModel>(cefForm.WindowModel);
                var root = Assert.IsType<CalcServerNodeControlBaseViewModel>(window.RootViewModel);
                Assert.Equal("CalcServerNodeControl", mf.Text);
                Assert.Contains(mf, mainForm.MdiChildren);
                Assert.True(mf.Visible);

                var closeAsked = false;
                // The flag proves the window model raised its close request, separately from the
                // form being hidden.
                window.WindowModelCloseCalled += () => closeAsked = true;
                // The controller finds the command by its Ramphastos path in this window model;
                // the view client ignores everything sent back.
                var controller = new RamphastosController<JsonDiffPatchSyncClient>(window, new RecordingViewClient());
                try
                {
                    // The command runs off the window's thread, as the browser's CefGlue request handler
                    // runs it; the
                    // close request reaches the form through its message loop, pumped here.
                    var execution = Task.Run(() => controller.ExecuteCommand(root.CloseCommand.RamphastosPath, null, new ObriLin.CefGlue.Core.CefGlueParser(), CancellationToken.None, TaskScheduler.Default));
                    // Runs the message loop by hand every 20 ms until the command has finished and
                    // the form is disposed or hidden, giving up after 10 seconds; blocking on the
                    // task here instead would leave the posted close waiting.
                    var until = DateTime.UtcNow.AddSeconds(10);
                    while ((!execution.IsCompleted || (!mf.IsDisposed && mf.Visible)) && DateTime.UtcNow < until)
                    {
                        Application.DoEvents();
                        Thread.Sleep(20);
                    }

                    // Fails if the loop ended on the deadline; GetResult then rethrows any
                    // exception the command threw instead of letting it pass unseen.
                    Assert.True(execution.IsCompleted);
                    execution.GetAwaiter().GetResult();
                    Assert.True(closeAsked);

                    // Closing an MDI child also drops it from the parent's MdiChildren, which the
                    // second check confirms.
                    Assert.False(mf.Visible);
                    Assert.DoesNotContain(mf, mainForm.MdiChildren);
                }
                finally
                {
                    ((IDisposable)controller).Dispose();
                    // Disposed in finally after the controller, so a failed assertion still
                    // releases the view model.
                    root.Dispose();
                }
            }
        }

        /// <summary>
        /// The classic client's breakdown levels are stored as invariant text and read back the same under a
        /// decimal-comma culture.
        /// </summary>
        [Fact]
        public void DoubleListRoundTripKeepsValuesUnderADecimalCommaCulture()
        {
            // Saves the thread's culture so the finally block can put it back and later tests on
            // this thread keep their own.
            var culture = Thread.CurrentThread.CurrentCulture;
            // de-DE writes 37.25 as 37,25, so a conversion that followed the current culture would
            // not give the expected text.
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            try
            {
                // The three constructor arguments are null; the two conversion methods run without
                // them here.
                var service = new Selratia.EditSample.EditSampleService(null, null, null);
                var text = service.DoubleListToString(new List<double> { 0.5, 2, 37.25 });

                // Values are joined by ';' with '.' as decimal point, and the text parses back to
                // the same three values in the same order.
                Assert.Equal("0.5;2;37.25", text);
                Assert.Equal(new List<double> { 0.5, 2, 37.25 }, service.StringToDoubleList(text));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }
    }
}
