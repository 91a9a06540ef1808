/*
 * Starts the WinForms rich client, or runs a CEF helper process when the executable is launched
 * with a Chromium subprocess switch. RealMain sets up the dependency container. It then checks in
 * order: registry access, UI mode, license, command-line tasks and culture. Next it creates the
 * login window, either a classic LoginForm or a CEF-hosted form, and runs a message loop that no
 * single form owns. The static factory is shared with the window-closing and exception handlers,
 * so they may only run after RealMain has assigned it. OnClosing decides whether closing a window
 * ends the application, and ApplicationExit releases the spectrometer drivers before the process
 * is ended with Environment.Exit(1).
 */
using System.ComponentModel;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Security.Claims;
using Selratia.Auth.Abstractions;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Biz;
using Selratia.Biz.Diagnostics.Windows;
using Selratia.Biz.LocalSettings.Windows;
using Selratia.BusinessObject;
using Selratia.Client;
using Selratia.Client.UI;
using Selratia.Domain.ColibriPaths;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.Settings;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Biz.Controller;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Domain.Tuples;
using Selratia.Domain.WinForms;
using Selratia.Domain.WinForms.Interfaces.Services;
using Selratia.Framework;
using Selratia.Framework.Architecture;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Interfaces;
using Selratia.Framework.SimpleInjector;
using Selratia.Framework.WindowsProcess;
using Selratia.Licensing.Abstractions;
using Selratia.Localization.Abstractions;
using Selratia.Permissions;
using Selratia.Services.Legacy.Windows.Login;
using Selratia.Spectrometer.Legacy.Abstractions;
using Selratia.Spectrometer.Legacy.Biz;
using Selratia.Ui.Error.App;
using Selratia.Ui.Forms;
using Selratia.Ui.Forms.FormConfig;
using Selratia.Ui.Forms.Login;
using Selratia.Ui.Forms.WinApp;
using Selratia.Ui.Interfaces;
using Selratia.Ui.Login;
using Selratia.Ui.Login.App;
using Selratia.Ui.Main;
using Selratia.Ui.Message.Windows;
using Selratia.Ui.Modal;
using Selratia.Ui.Modal.Models;
using Selratia.Ui.Modal.Services;
using Selratia.Ui.RamphConfig;
using DevExpress.Skins;
using DevExpress.UserSkins;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using ObriLin.CefGlue.Core.EmbeddedBrowser;
using ObriLin.CefGlue.Core.Platform;
using ObriLin.CefGlue.WinForms.EmbeddedBrowser;
using ObriLin.Core;
using ObriLin.Core.Threading;
using ObriLin.Core.WinForms.Threading;
using ObriLin.Web.Extensions;
using SimpleInjector;
using SimpleInjector.Lifestyles;

namespace Selratia.Startup.Main;

public class MainApplication
{
    /// <summary>
    /// Assigned once in RealMain from the SimpleInjector container. Every static handler below
    /// resolves its services through it, so it is null until RealMain has run that far.
    /// </summary>
    private static IObjectFactory factory;
    /// <summary>
    /// Folder of the executing assembly. NonClassicStartup prefixes it to the relative
    /// custom-branding package path.
    /// </summary>
    private static string AssemblyDirectory => Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

    [STAThread]
    private static void Main(string[] args)
    {
        // Runs before any window or browser is created, so every form made later in this process
        // uses the unaware DPI mode.
        WindowsDpi.SetDpiUnawareness();

        // Chromium starts its helper processes from the same executable and passes a --type
        // switch. Such a launch runs only the CEF subprocess loop and returns, skipping all client
        // setup.
        if (args.Any(x => x.Contains("--type=gpu-process") || x.Contains("--type=utility") || x.Contains("--type=renderer")))
        {
            using (CefApplicationSubProcess cefApp = new CefApplicationSubProcess())
            {
                cefApp.DoRunSubProcess(args);
            }
        }
        else
        {
            // Subscribed before RealMain, so a crash at any point during startup is logged and
            // releases the drivers through ApplicationExit.
            AppDomain.CurrentDomain.UnhandledException += UnhandledDomainExceptionHandler;

            RealMain(args);
            // Reached whenever RealMain returns: after an early return on a failed check, after
            // the outer catch, or once Application.Run ends. The process is then always ended with
            // exit code 1.
            ApplicationExitBeforeReadyState();
        }
    }

    /// <summary>
    /// NoInlining keeps RealMain a separate JIT-compiled method. Assemblies referenced only inside
    /// it are therefore resolved when it is first called, not when Main is compiled for a
    /// helper-process launch.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private static void RealMain(string[] args)
    {
        Trace.WriteLine("Get object factory");

        ServiceCollection sc = new ServiceCollection();
        sc.AddLogging();
        sc.AddObriLin();

        ISimpleInjectorContainer container = SimpleInjectorContainerFactory.Create();
        // From here on the static factory is usable by the handlers and by ShowException.
        factory = container.ObjectFactory;

        // No need to await this registration, the assembly will be used in background-process not in async-code.
        factory.Create<IDevExpressDeserializationSettingsConfigurator>().RegisterTrustedAssembly();

        // CanAccessRegistry only tries to resolve ILicenseManager. Any exception, or a null
        // result, counts as denied access and ends startup with a message.
        if (!CanAccessRegistry(factory))
        {
            MessageBox.Show(LiteralsResx.NotEnoughPrivileges);
            return;
        }

        using ChildProcessRunner childProcessRunner = new ChildProcessRunner();

        try
        {
            using Scope _ = AsyncScopedLifestyle.BeginScope(container.Container);

            Trace.AutoFlush = true;
            Trace.WriteLine("Start main thread.");
            Thread.CurrentThread.Name = "main";

            Trace.WriteLine("Creating Paths.");
            ColibriPathProvider.SetUserConfigurationPath(Domain.WinForms.Services.ColibriPaths.Instance);

            IUserState userState = factory.Create<IUserState>();
            INullPrincipalFactory principalFactory = factory.Create<INullPrincipalFactory>();

            // A null principal is installed before any service runs, so StartUpAsync executes
            // without a logged-in user.
            userState.SetPrincipal(principalFactory.CreateNullPrincipal());

            IColibriClassicUi colibriClassicUi = factory.Create<IColibriClassicUi>() ?? throw new Exception("Could not get classic UI service");
            IColibriTypeProvider licenseTypeProvider = factory.Create<IColibriTypeProvider>();

            // Both classic and classic-hybrid set the license type to Classic. Only pure classic
            // mode later takes the ClassicStartup path; hybrid uses the CEF form like Mosaic.
            if (colibriClassicUi.UseClassicMode())
            {
                Trace.WriteLine("Colibri Classic.");
                licenseTypeProvider.ColibriType = ColibriType.Classic;
            }
            else if (colibriClassicUi.UseClassicHybridMode())
            {
                Trace.WriteLine("Colibri Classic Hybrid.");
                licenseTypeProvider.ColibriType = ColibriType.Classic;
            }
            else
            {
                Trace.WriteLine("Colibri Mosaic.");
                licenseTypeProvider.ColibriType = ColibriType.Mosaic;
            }

            ILicenseUiManager licenseUiManager = factory.Create<ILicenseUiManager>();
            ILicenseManager licenseManager = factory.Create<ILicenseManager>();

            Trace.WriteLine("Creating IApplicationRichClient.");
            IApplicationRichClient application = factory.Create<IApplicationRichClient>();

            Trace.WriteLine("Run StartUpAsync.");
            // Task.Run moves the async start-up onto the thread pool, and Wait blocks this STA
            // thread until it finishes. A failure surfaces as an AggregateException in the outer
            // catch.
            Task.Run(() => application.StartUpAsync(CancellationToken.None)).Wait();

            Trace.WriteLine("Reset Principal.");
            // The principal is set to an empty ClaimsPrincipal and then to a freshly created null
            // principal. Anything StartUpAsync set is dropped before login.
            userState.SetPrincipal(new ClaimsPrincipal());
            ClaimsPrincipal nullPrincipal = principalFactory.CreateNullPrincipal();
            userState.SetPrincipal(nullPrincipal);

            Trace.WriteLine("CreateDirectoryWithFullPermissionToEverybody");
            factory.Create<IFileService>()
                .CreateDirectoryWithFullPermissionToEverybody(Domain.WinForms.Services.ColibriPaths.Instance.UserConfigurationPath);

            Trace.WriteLine("Create Logger");
            IColibriLogger log = factory.CreateLogger(typeof(MainApplication));
            log.Debug("Starting up MainApplication.");

            // Both handlers are attached only here. An exception thrown earlier in RealMain is
            // handled solely by the outer catch, which calls ShowException.
            Application.ThreadException += Application_ThreadException;
            System.Windows.Threading.Dispatcher.CurrentDispatcher.UnhandledException += UnhandledDispatcherExceptionHandler;

            RamphastosLoggerConfiguration logConfig = factory.Create<RamphastosLoggerConfiguration>();
            logConfig.SetLogger();

            log.Debug("Registered RamphastosConfig.LoggerProvider to RamphastosLoggerProvider.");
            log.Debug("Created ILoginStateController.");

            log.InfoFormat("User config path: '{0}", ColibriPathProvider.Paths.UserConfigurationPath);
            log.InfoFormat("Config path: '{0}", ColibriPathProvider.Paths.ConfigurationPath);
            log.InfoFormat("Application path: '{0}", ColibriPathProvider.Paths.ApplicationPath);
            // Checked after logging is configured, so the missing runtime is written to the log as
            // well as shown. Returning here ends RealMain, and Main then exits the process.
            if (!VcRedistChecker.IsInstalled())
            {
                string shortMessage = LiteralsResx.NO_VCREDIST;
                log.Error(shortMessage);
                MessageBox.Show(shortMessage);
                return;
            }

            ILoginStateController loginStateController = factory.Create<ILoginStateController>();
            // The local is replaced with whatever the factory returns now. The Require flags and
            // the API key below are set on this instance, not on the one that ran StartUpAsync.
            application = factory.Create<IApplicationRichClient>();

            log.Debug("Created ILoginStateController.");

            // The three checks run in order: license found, license file OK, license status OK.
            // Each failure moves the login state to the license error state, shows the reason with
            // LicenseType.All, and stops startup.
            if (!licenseManager.TryGetLicense(out ISelratiaDeviceLicense license))
            {
                log.Error("Could not find a license at all.");

                Task.Run(() => loginStateController.ToLicenseErrorStateAsync(CancellationToken.None)).Wait();
                log.Error($"Error in LicenseStatus: Not successful. Current license status:{license.LicenseStatus}");
                licenseUiManager.ShowLicenseCheckFailureReason(license.LicenseStatus, LicenseType.All, true);
                return;
            }

            if (license.LicenseFileStatus != LicenseFileStatus.Ok)
            {
                log.ErrorFormat("The license file is not valid: '{0}'", license.LicenseFileStatus);

                Task.Run(() => loginStateController.ToLicenseErrorStateAsync(CancellationToken.None)).Wait();

                licenseUiManager.ShowLicenseCheckFailureReason(license.LicenseStatus, LicenseType.All, true);
                return;
            }

            if (license.LicenseStatus != LicenseStatus.Ok)
            {
                log.ErrorFormat("The license is not valid: '{0}'", license.LicenseStatus);

                Task.Run(() => loginStateController.ToLicenseErrorStateAsync(CancellationToken.None)).Wait();

                licenseUiManager.ShowLicenseCheckFailureReason(license.LicenseStatus, LicenseType.All, true);
                return;
            }

            // Every argument is followed by a tab and a space. For example, ["-a", "x"] is logged
            // as "-a\t x\t ".
            log.InfoFormat("Processing command line arguments: '{0}'", string.Concat(args.Select(i => i + "\t ")));

            ICmdLineArgsController cmdLineArgsController = factory.Create<ICmdLineArgsController>();
            cmdLineArgsController.Init(args);

            // When the command-line tasks ask to stop, ApplicationExit receives null args. It
            // therefore only runs OnBeforeApplicationExit and releases the drivers, not
            // DoApplicationExit.
            if (CmdLineController.RunCmdLineTasks())
            {
                log.Info("CmdLineController result -> 'Stop further exec'");
                ApplicationExit(null, null);
                return;
            }

            application.RequireBrandAndDesign = license.HasPermission(Permission.BrandView);
            application.RequireColorHub = license.HasPermission(Permission.ColorHubUsageAllowed);
            application.RequireMatching = false;
            application.RequireEvaluation = license.HasPermission(Permission.EvaluationUsageAllowed);
            // Either scientific-engine permission is enough to require the engine, while
            // RequireMatching is always false.
            application.RequirescientificEngine =
                license.HasPermission(Permission.ScientificEngineOpticalData) ||
                license.HasPermission(Permission.ScientificEngineCombinatorics);


            string localSettingsServerApiKey = factory.Create<IConfigurationManager>()
                .GetSetting("LocalSettingsServerApiKey");

            // The configured key is only applied when it is non-empty; otherwise the application
            // keeps its own value.
            if (!string.IsNullOrEmpty(localSettingsServerApiKey))
            {
                application.ApiKeyLocalSettingsServer = localSettingsServerApiKey;
            }

            // Triggers start of all children processes
            factory.Create<SubProcessRunner>().TriggerChildProcessesStart(childProcessRunner, CancellationToken.None);

            ILanguageService19 languageService = factory.Create<ILanguageService19>();

            try
            {
                // The language saved in the user settings wins. If the settings instance or its
                // language is null, the culture from ICultureInfoProvider is used instead.
                System.Globalization.CultureInfo cultureInfo =
                    UserSettings.Instance?.GetColibriLanguage()?.GetCultureInfo() ??
                    factory.Create<ICultureInfoProvider>().CultureInfo;

                log.InfoFormat("Current culture: {0} {1}",
                    System.Globalization.CultureInfo.CurrentCulture,
                    System.Globalization.CultureInfo.CurrentUICulture);
                log.InfoFormat("SetUserLanguage from UserSettings: {0}", cultureInfo);

                // The culture name, for example "de-DE", is mapped to a ColibriLanguage for the
                // language service.
                ColibriLanguage colibriLanguage = ColibriLanguage.FromCodeOrDefault(cultureInfo.Name);
                languageService.SetUserLanguage(colibriLanguage);

                // The DefaultThread properties apply to threads created later, and the Current
                // properties to this UI thread. Both are set so every thread formats and
                // translates alike.
                System.Globalization.CultureInfo.DefaultThreadCurrentUICulture = cultureInfo;
                System.Globalization.CultureInfo.DefaultThreadCurrentCulture = cultureInfo;
                System.Globalization.CultureInfo.CurrentUICulture = cultureInfo;
                System.Globalization.CultureInfo.CurrentCulture = cultureInfo;
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex);
                log.WarnFormat("SetUserLanguage UserSettings.Instance?.LanguageCode failed: {0} inner: {1} -> will use DefaultCultureInfo", ex.Message, ex.InnerException?.Message);

                // Changing language to default.
                ColibriLanguage colibriLanguage =
                    languageService
                        .SetUserLanguage(ColibriLanguage.Default());
                UserSettings.Instance?.SetLanguageCodeAndSave(colibriLanguage);
            }

            LoginApplicationModelFactory loginWindowModelFactory = factory.Create<LoginApplicationModelFactory>();
            log.Debug("Created LoginWindowModelFactory.");

            LoginApplicationModel loginApplicationModel = loginWindowModelFactory.CreateLoginApplicationModel();
            log.Debug("Created LoginWindowModel.");

            // This root window model backs the CEF form created below, which is built in both
            // modes but shown only by NonClassicStartup.
            RamphastosWindowModel rootWindowModel = loginApplicationModel.DefaultWindowModel;

            InitializeDevExpress(cmdLineArgsController);

            // Creating this first WinForms control installs the WinForms synchronization context
            // on this thread. FromCurrentSynchronizationContext below throws if the thread has no
            // context.
            Form form = CefGlueWinFormsFactory.CreateForm(rootWindowModel);

            RamphastosDispatcher.EnsureGlobalUiThreadDispatcherInitialized(TaskScheduler.FromCurrentSynchronizationContext());
            RamphastosDispatcher.EnsureGlobalUiThreadDispatcherInitialized(new RamphastosWinFormDispatcher());

            SelratiaThreading.InitForWinFormApp(factory.Create<IDispatcher>());

            // UseClassicMode is asked again here. Hybrid mode therefore goes to NonClassicStartup
            // despite its Classic license type.
            if (colibriClassicUi.UseClassicMode())
            {
                ClassicStartup(log, loginApplicationModel);
            }
            else
            {
                NonClassicStartup(factory, log, application, form);
            }

            // From here on the message loop runs, so ShowException only shows the error window
            // instead of starting its own nested Application.Run.
            useApplicationRun = false;
            // Run without a main form keeps the loop alive after individual windows close. The
            // loop ends only when the application or this thread is told to exit.
            Application.Run();
        }
        catch (Exception e)
        {
            Trace.WriteLine("Exception in Main:");
            Trace.WriteLine(e);
            ShowException(e);
        }
    }

    private static bool CanAccessRegistry(IObjectFactory objectFactory)
    {
        try
        {
            Trace.WriteLine("Check registry access");
            if (objectFactory.Create<ILicenseManager>() != null)
            {
                return true;
            }
        }
        catch (Exception e)
        {
            Trace.WriteLine(e);
        }

        Trace.WriteLine("Windows registry access is denied.");
        return false;
    }

    /// <summary>
    /// Shows the CEF form for non-classic modes. It first applies at most one of custom branding or
    /// live edit, then wires the closing handlers and the exit hook.
    /// </summary>
    private static void NonClassicStartup(
        IObjectFactory aFactory,
        IColibriLogger log,
        IApplicationRichClient applicationRichClient,
        Form form)
    {
        Icon icon = GetIcon();
        log.Debug("Extracted associated icon.");
        if (icon == null)
        {
            log.Debug("associated icon was null.");
        }

        bool useCustomBranding = applicationRichClient is IApplicationCustomBranding { UseCustomBranding: true };
        bool useLiveEdit = (applicationRichClient as IApplicationLiveEdit)?.LiveEditModeEnabled ?? false;

        // Both modes at once throws. The exception reaches the catch in RealMain, which shows the
        // error window.
        if (useCustomBranding && useLiveEdit)
        {
            throw new InvalidOperationException(
                "Invalid combination, please decide between 'LiveEditMode' and 'UseCustomBranding'.");
        }

        if (useCustomBranding)
        {
            ICustomStylingService customStylingService = aFactory.Create<ICustomStylingService>();

            string path = (applicationRichClient as IApplicationCustomBranding)?.CustomBrandingPackagePath ?? "";
            // The package path is taken as relative to the assembly folder. For example,
            // "Branding\pkg" becomes "<assembly folder>\Branding\pkg".
            string fullBrandingPath = $@"{AssemblyDirectory}\{path}";
            if (!customStylingService.TryEnableCustomStyling(fullBrandingPath))
            {
                log.Error("Could not apply custom styling!");
            }
        }
        else if (useLiveEdit)
        {
            ILiveEditService liveEditService = aFactory.Create<ILiveEditService>();
            string path = (applicationRichClient as IApplicationLiveEdit)?.LiveEditPath ?? "";
            if (!liveEditService.TryStartLiveEditCustomBranding(path))
            {
                log.Error("Could not use live-edit!");
            }
        }

        // Only OnClosing and OnClosed stay attached to the form, so the force-closing logic is not
        // used for this window.
        form.FormClosing -= OnForceClosing;

        form.FormClosing += OnClosing;
        form.FormClosed += OnClosed;
        log.Debug("Created form.");

        if (icon != null)
        {
            // Try asserting a dedicated icon here...
            form.Icon = icon;
        }

        Application.ApplicationExit += aFactory.Create<ColibriWindowsApplication>().OnBeforeApplicationExit;

        // The form opens at a fixed 1400 by 950 size, centered on the screen.
        form.Size = new Size(1400, 950);
        form.StartPosition = FormStartPosition.CenterScreen;
        form.Show();
    }

    private static void ClassicStartup(IColibriLogger log, LoginApplicationModel loginApplicationModel)
    {
        // The default window model must be a LoginWindowModel whose root view model is a
        // RichClientLoginViewModel. Otherwise the classic login form cannot be built and startup
        // fails into the outer catch.
        if ((loginApplicationModel.DefaultWindowModel as LoginWindowModel)?.RootViewModel is not RichClientLoginViewModel loginViewModel)
        {
            throw new Exception("The Login view model could not be cast to RichClientLoginViewModel. Cannot create LoginForm");
        }

        log.Info("Start of 'ColibriMainTask'");

        LegacyLoginService.StartSelratiaClassic();

        LoginForm loginForm = new LoginForm(loginViewModel);
        loginForm.Initialize(null, null);
        loginForm.Show();
    }

    private static void OnClosed(object sender, EventArgs e)
    {
        DebugHelper.FlushDebugBuffer();
    }

    /// <summary>
    /// A logged-out user without exit permission is sent through the normal OnClosing checks. In
    /// every other case the user is logged out and the application exits at once.
    /// </summary>
    private static void OnForceClosing(object sender, CancelEventArgs cancelEventArgs)
    {
        ILoginStateController loginStateController = factory.Create<ILoginStateController>();

        // Let the user exit the Login-Screen by clicking the 'X' if he's logged out and doesn't have the permission.
        if (loginStateController.IsInState(AppStates.LoggedOut) && !factory.Create<IUserState>()
                .Principal
                .HasColibriPermission(Permission.ExitApplicationAllowed))
        {
            OnClosing(sender, cancelEventArgs);
            return;
        }

        LogOutAndCloseApplication(loginStateController, cancelEventArgs);
    }

    /// <summary>
    /// Decides what closing one window means. The app exits with the last counted form, other CEF
    /// windows are left alone during an exit call, and users without exit permission are blocked.
    /// When the settings ask for it, a confirmation dialog appears on the main window before
    /// logging out and exiting.
    /// </summary>
    private static void OnClosing(object sender, CancelEventArgs cancelEventArgs)
    {
        // An earlier handler has already cancelled the close, and this is not an application-wide
        // exit, so that decision is left unchanged.
        if (cancelEventArgs.Cancel && cancelEventArgs is FormClosingEventArgs args &&
            args.CloseReason != CloseReason.ApplicationExitCall)
        {
            return;
        }

        int count = 0;
        int embeddedBrowserFormsCount = 0;
        Form? senderForm = null;

        foreach (Form form in Application.OpenForms)
        {
            // Each form is unsubscribed and, unless skipped, subscribed again, so it ends up with
            // exactly one OnClosing and one OnClosed. Forms opened later thereby also get the
            // closing logic.
            form.FormClosing -= OnClosing;
            form.FormClosed -= OnClosed;

            // We want to close the LiveViewForm if all other forms are closed!
            if (form.GetType() == typeof(Emeas.Ui.Forms.LiveViewForm))
            {
                continue;
            }

            // closing the trigger form is against the concept of separation of concerns!
            if (form.GetType() == typeof(Simulator.LocalTriggerForm))
            {
                continue;
            }

            form.FormClosing += OnClosing;
            form.FormClosed += OnClosed;

            // The count covers the sender and every other form except the two skipped kinds. A
            // count of 1 means the sender is the only remaining window.
            count += 1;

            // We only want to know if there are RamphastosCefForm-Windows (the main windows),
            // not the other forms, such as the message box which uses CefGlue but does not embed
            // the cef browser.
            if (form is RamphastosCefForm)
            {
                // The closing CEF window is kept as senderForm for the dialog below. Only the
                // other CEF windows add to embeddedBrowserFormsCount.
                if (form == sender)
                {
                    senderForm = form;
                }
                else
                {
                    embeddedBrowserFormsCount += 1;
                }
            }
        }

        // We want to avoid inconsistent states in other opened windows.
        // -> The least invasive solution would be to allow the closing of the main window
        // for the CEF embedded browser (e.g. login- or main-window).
        // The perfect concept would be if this state would be resistant to such inconsistent states.
        // If the main window is the last window, the application is quitted.
        if (embeddedBrowserFormsCount > 0 && cancelEventArgs is FormClosingEventArgs formClosingEventArgs && formClosingEventArgs.CloseReason == CloseReason.ApplicationExitCall)
        {
            return;
        }

        // check whether we have permission to exit the application
        if (!factory.Create<IColibriClaimsPrincipalProvider>().ClaimsPrincipal.HasColibriPermission(Permission.ExitApplicationAllowed))
        {
            cancelEventArgs.Cancel = true;
            return;
        }

        ILoginStateController loginStateController = factory.Create<ILoginStateController>();

        // Clearing Cancel lets this last window close. The FormClosingEventArgs also makes
        // ApplicationExit run DoApplicationExit.
        if (count == 1)
        {
            // only one form left
            cancelEventArgs.Cancel = false;
            ApplicationExit(sender, cancelEventArgs);
            return;
        }

        bool? showCloseOption = factory.Create<IUserState>()?.UiSettings?.GetConfirmCloseOrDefault();

        // A null result, because there is no user state or no UI settings, is handled like false:
        // the user is logged out and the app exits without asking.
        if (showCloseOption != true)
        {
            LogOutAndCloseApplication(loginStateController, cancelEventArgs);
            return;
        }

        // A sender that is not a CEF main window returns with Cancel unchanged, so only that
        // window closes.
        if (senderForm is not RamphastosCefForm mainForm)
        {
            return;
        }

        if (mainForm.WindowModel is not MainWindowModel windowModel ||
            windowModel.RootViewModel is not IModalStackProviderAndMainViewModel rootViewModel)
        {
            // LoginView is not yet ready.
            return;
        }

        // Note: Only when we have more windows than the main window we're asking the user, if he really wants
        // to close the application.
        // Note: We want to confirm the closing of the last tab, even if its has loaded the Dashboard and not yet
        // shown (and hooked-up) the main view model!
        CustomDialogSettings confirmCloseDialogSettings = CustomDialogUiService.YesNo(
            LiteralsResx.QUESTION,
            LiteralsResx.CLOSE_COLIBRI,
            result =>
            {
                // Any answer other than Yes keeps the window open. The handlers are removed and
                // re-added, so the sender still holds exactly one of each for the next close
                // attempt.
                if (result.MyResponse != YesNoDialogSettings.Yes)
                {
                    if (senderForm != null)
                    {
                        senderForm.FormClosing -= OnClosing;
                        senderForm.FormClosed -= OnClosed;
                        senderForm.FormClosing += OnClosing;
                        senderForm.FormClosed += OnClosed;
                    }

                    return;
                }

                if (result.RememberMyResponse)
                {
                    // With Remember ticked, ConfirmClose is cleared. Later closes then take the
                    // no-confirmation path above.
                    UiSettings? currentUiSettings = factory.Create<IUserState>().UiSettings;
                    if (currentUiSettings != null)
                    {
                        currentUiSettings.ConfirmClose = false;
                    }
                }

                LogOutAndCloseApplication(loginStateController, cancelEventArgs);
            }, true, ColibriModule.General);

        rootViewModel.ModalStackViewModel.PushCustomModalViewModel(confirmCloseDialogSettings);
        // The close is cancelled while the modal dialog waits. The dialog callback later logs out
        // and exits if the user confirms.
        cancelEventArgs.Cancel = true;
    }

    /// <summary>
    /// ApplicationExit runs from finally, so a failed logout is only logged and never stops the
    /// exit.
    /// </summary>
    private static void LogOutAndCloseApplication(
        ILoginStateController loginStateController1,
        CancelEventArgs cancelEventArgs)
    {
        try
        {
            Task.Run(() => loginStateController1.ToLogoutStateAsync(CancellationToken.None)).Wait();
        }
        catch (Exception ex)
        {
            LogException(ex);
        }
        finally
        {
            ApplicationExit(null, cancelEventArgs);
        }
    }

    private static Icon? GetIcon()
    {
        // Returns the icon associated with the running executable. Both the main form and the
        // error window use it.
        return Icon.ExtractAssociatedIcon(Application.ExecutablePath);
    }

    /// <summary>
    /// Serializes ShowException, so exceptions raised on several threads show their error windows
    /// one after another.
    /// </summary>
    private static readonly object ShowingErrorWindowLock = new object();

    /// <summary>
    /// Logs the exception and then shows it. User-friendly exceptions only get a warning box with
    /// their reason; all others get a CEF error window with the exception text followed by the
    /// diagnostics data. If showing fails, a plain message box with the failure message appears.
    /// </summary>
    private static void ShowException(Exception e)
    {
        lock (ShowingErrorWindowLock)
        {
            Trace.WriteLine("Error: " + e);
            try
            {
                LogException(e);

                if (e is IUserFriendlyException userFriendlyException)
                {
                    MessageBoxHelper.Instance.Warning(userFriendlyException.Reason);
                    return;
                }

                if (factory == null)
                {
                    Trace.TraceError("No factory available!");
                    return;
                }

                ErrorWindowModelFactory wmFactory = factory.Create<ErrorWindowModelFactory>();
                ErrorWindowModel WindowModel = wmFactory.CreateWindowModel();

                WindowModel.BaseViewModel.Message = LiteralsResx.ERROR;
                string fromData = e.ToString();

                string diagnosticData;
                try
                {
                    DiagnosticsData.GatherData();
                    diagnosticData = new DiagnosticsData().GetClipboardData(true);
                }
                catch (Exception ex)
                {
                    LogException(ex);
                    diagnosticData = "Could not retrieve diagnostics data" + ex;
                }

                WindowModel.BaseViewModel.SetErrorDetails(fromData + diagnosticData);
                Form errorWindow = CefGlueWinFormsFactory.CreateForm(WindowModel);
                errorWindow.Size = new Size(800, 600);

                Icon? icon = GetIcon();

                if (icon != null) errorWindow.Icon = icon;
                errorWindow.Show();

                // Before the main message loop runs, Application.Run keeps the error window alive
                // and blocks until it closes. Afterwards the window is only shown.
                if (useApplicationRun)
                {
                    Application.Run(errorWindow);
                }
            }
            catch (Exception e1)
            {
                MessageBox.Show(e1.Message);
            }
        }
    }

    /// <summary>
    /// True until RealMain reaches its message loop. It tells ShowException whether it has to start
    /// a message loop for the error window.
    /// </summary>
    private static bool useApplicationRun = true;

    private static void LogException(Exception e)
    {
        // A logger is created on every call through the static factory, so this needs the factory
        // to be assigned.
        IColibriLogger logger = factory.CreateLogger(typeof(MainApplication));
        logger.ErrorFormat("Error during startup: {0}.", e);
    }

    private static void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
    {
        ShowException(e.Exception);
    }

    private static void UnhandledDispatcherExceptionHandler(object sender,
        System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e)
    {
        ShowException(e.Exception);
        // Marking the exception handled stops the WPF dispatcher from rethrowing it after the
        // error window is shown.
        e.Handled = true;
    }

    private static void UnhandledDomainExceptionHandler(object sender, UnhandledExceptionEventArgs e)
    {
        // ExceptionObject is not always an Exception. In that case a new Exception naming its
        // runtime type is built, so logging always gets an Exception.
        Exception exception = e.ExceptionObject as Exception ?? new Exception(
            $"The exception was not of type 'Exception' but of type: {e.ExceptionObject.GetType()}. This can " +
            "happen if the exception was thrown in other CLR languages than C# or vb.net!");

        Trace.WriteLine("UnhandledDomainExceptionHandler:");
        Trace.WriteLine(exception);

        LogException(exception);
        // UnhandledExceptionEventArgs are not FormClosingEventArgs, so this path only runs
        // OnBeforeApplicationExit and releases the drivers.
        ApplicationExit(sender, e);
    }

    /// <summary>
    /// If the skin assembly registers, the ColibriSkin skin is applied; otherwise the Windows XP
    /// theme is used.
    /// </summary>
    private static void InitializeDevExpress(ICmdLineArgsController cmdLineArgsController)
    {
        if (SkinManager.Default.RegisterAssembly(typeof(ColibriSkin).Assembly))
        {
            Skins.SetSkinTo("ColibriSkin");
        }
        else
        {
            Skins.SetToWindowsXPTheme();
        }
    }

    /// <summary>
    /// Runs OnBeforeApplicationExit, then closes the current spectrometer driver and unloads all
    /// loaded drivers through SelratiaThreading.CorrectDispatcher.
    /// </summary>
    private static void ApplicationExit(object sender, EventArgs eventArgs)
    {
        ColibriWindowsApplication colibriWindowsApplication = factory.Create<ColibriWindowsApplication>();
        colibriWindowsApplication.OnBeforeApplicationExit(sender, eventArgs);

        // We can't use connection.Disconnect() here, because then the use has to accept.
        SelratiaThreading.CorrectDispatcher.Invoke(CurrentSpectroDriverHelperClass.CloseCurrentDriver);

        ISpectroDriverLoader spectroDriverLoader = factory.Create<ISpectroDriverLoader>();
        SelratiaThreading.CorrectDispatcher.Invoke(spectroDriverLoader.UnloadAllLoadedDrivers);

        // The general exit work runs for every form close, whatever its reason. The other
        // callers only release the drivers here.
        if (eventArgs is FormClosingEventArgs)
        {
            colibriWindowsApplication.DoApplicationExit(sender, eventArgs);
        }
    }

    private static void ApplicationExitBeforeReadyState()
    {
        // This is necessary since the Tobii-Eye Tracking driver prevents
        // the application from closing otherwise.
        Environment.Exit(1);
    }
}
