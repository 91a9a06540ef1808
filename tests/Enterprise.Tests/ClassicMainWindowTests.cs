using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Claims;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevExpress.XtraBars;
using Microsoft.Extensions.DependencyInjection;
using ObriLin.Core.Threading;
using ObriLin.Web.Extensions;
using Selratia.Client;
using Selratia.Domain.ColibriPaths;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Framework.Architecture;
using Selratia.Permissions;
using Selratia.Services.Legacy.Windows.Login;
using Xunit;

namespace Enterprise.Tests;

/// <summary>
/// The jobs that run through the desktop's UIP task configuration, in an application domain based on its
/// output folder with its Selratia.Startup.Main.exe.config (in the classic mode), so the UIP stand-in
/// reads the program's own tasks. The container is the one the desktop's SimpleInjectorContainerFactory builds.
/// The licence check is not passed: these jobs start after it, from the container.
/// </summary>
[Collection("ServiceLocator")]
public class ClassicMainWindowTests : IClassFixture<ClassicMainWindowTests.DesktopDomain>
{
    /// <summary>
    /// The application domain based on the program's folder, made once for the class. It is not unloaded:
    /// under Mono 6.8 a second domain that builds the container after an unloaded one aborted the runtime
    /// (assertion in mono_class_from_mono_type_internal while SimpleInjector registered a generic).
    /// </summary>
    public sealed class DesktopDomain : IDisposable
    {
        private readonly string configFile;

        public DesktopDomain()
        {
            var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (dir != null && !File.Exists(Path.Combine(dir.FullName, "Enterprise.sln"))) dir = dir.Parent;
            var desktopFolder = Path.Combine(dir?.FullName ?? "/work/main", "242_SelratiaStartupMain", "bin", "Debug", "net48");
            // The program's configuration in the classic mode (appSettings UseClassicMode), the mode in which
            // the program starts the SelratiaMainTask.
            var config = System.Xml.Linq.XDocument.Load(Path.Combine(desktopFolder, "Selratia.Startup.Main.exe.config"));
            config.Root.Add(new System.Xml.Linq.XElement("appSettings",
                new System.Xml.Linq.XElement("add", new System.Xml.Linq.XAttribute("key", "UseClassicMode"), new System.Xml.Linq.XAttribute("value", "true"))));
            configFile = Path.Combine(Path.GetTempPath(), "classic-" + Guid.NewGuid().ToString("N") + ".config");
            config.Save(configFile);
            var domain = AppDomain.CreateDomain("desktop", null, new AppDomainSetup { ApplicationBase = desktopFolder, ConfigurationFile = configFile });
            Jobs = (DesktopDomainClassicJobs)domain.CreateInstanceFromAndUnwrap(
                Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Enterprise.Tests.dll"), typeof(DesktopDomainClassicJobs).FullName);
        }

        public DesktopDomainClassicJobs Jobs { get; }

        public void Dispose()
        {
            Jobs.Shutdown();
            File.Delete(configFile);
        }
    }

    private readonly DesktopDomain desktop;

    public ClassicMainWindowTests(DesktopDomain desktop)
    {
        this.desktop = desktop;
    }

    private DesktopJobResult InDesktopDomain(string job) => desktop.Jobs.Run(AppDomain.CurrentDomain.BaseDirectory, job);

    /// <summary>
    /// The classic main window: LegacyLoginService starts the SelratiaMainTask, whose state
    /// (MainStatePersistence) holds the menu commands; the window opens with its main menu.
    /// </summary>
    [Fact]
    public void MainTaskOpensTheClassicMainWindowWithItsMenus()
    {
        var result = InDesktopDomain(nameof(DesktopDomainClassicJobs.MainWindow));
        Assert.True(result.Failure == null, result.Failure);
        Assert.True(result.Boxes.Length == 0, string.Join(Environment.NewLine, result.Boxes));
        Assert.Equal(new[] { "ColibriMainForm" }, result.Opened);
        Assert.True(result.Menus.Length > 0, string.Join("|", result.Menus));
        Assert.All(result.Menus, caption => Assert.False(string.IsNullOrEmpty(caption)));
    }

    /// <summary>
    /// Colorant set editing: the main window's command starts the ColibriDataAdministrationTask, which opens
    /// the colorant set editor.
    /// </summary>
    [Fact]
    public void EditColorantSetCommandOpensTheColorantSetEditor()
    {
        var result = InDesktopDomain(nameof(DesktopDomainClassicJobs.EditColorantSet));
        Assert.True(result.Failure == null, result.Failure);
        Assert.True(result.Boxes.Length == 0, string.Join(Environment.NewLine, result.Boxes));
        Assert.True(result.Opened.Contains("ColorantSetEditorForm"), string.Join(", ", result.Opened));
        // In the edit mode the editor first asks which colorant set to open (its list comes from the database,
        // SQL Server, so it is empty here); the test cancels that choice, and the editor closes again.
        Assert.Equal(new[] { "OpenColorantSetForm" }, result.Dialogs);
        Assert.True(result.ClosedAgain);
    }

    /// <summary>
    /// Search recipe: the main window's command builds the extended search form, whose ingredient lookup loads its
    /// list once the designer has initialized it; that list is read from the database (SQL Server): only that stops
    /// it here.
    /// </summary>
    [Fact]
    public void SearchRecipeCommandStopsOnlyAtTheDatabase()
    {
        var result = InDesktopDomain(nameof(DesktopDomainClassicJobs.SearchRecipe));
        Assert.True(result.Failure == null, result.Failure);
        Assert.Equal(new[] { "FatalErrorForm: ClassicRepositoryDirectAccess.GetConnectionString" }, result.Dialogs);
    }

    /// <summary>
    /// New recipe from default: with the active illuminants the login's status load sets when the database
    /// stores none (all of them), the command opens the recipe calculation form; what its steps read from
    /// the database (SQL Server) then fails in their own windows.
    /// </summary>
    [Fact]
    public void NewRecipeFromDefaultCommandOpensTheRecipeCalculation()
    {
        var result = InDesktopDomain(nameof(DesktopDomainClassicJobs.NewRecipe));
        Assert.True(result.Opened.Contains("RecipeCalculationForm"), string.Join(", ", result.Opened) + Environment.NewLine + result.Failure);
    }

    /// <summary>
    /// The web UI's mode (the desktop's shipped configuration: no UseClassicMode): before login LegacyLoginService
    /// starts the SelratiaStartupMainTask ("StartClassicHidden"). The main window is made, hidden: no window shows,
    /// its Load (commands, startup connect) waits (after login InitializeAfterLogin calls ToStartupConnect itself),
    /// the container's main controller is the hidden window's, and outside the classic mode its memory timer stops.
    /// </summary>
    [Fact]
    public void StartupMainTaskMakesTheMainWindowHiddenBeforeLogin()
    {
        var result = InDesktopDomain(nameof(DesktopDomainClassicJobs.HiddenStart));
        Assert.True(result.Failure == null, result.Failure);
        Assert.True(result.Boxes.Length == 0, string.Join(Environment.NewLine, result.Boxes));
        Assert.Empty(result.Opened);
        Assert.True(result.MainWindowHidden);
        Assert.False(result.MainWindowLoaded);
        Assert.True(result.ControllerOfMainWindow);
    }
}

/// <summary>What a job in the program's domain saw.</summary>
[Serializable]
public sealed class DesktopJobResult
{
    public string Failure;
    public string[] Opened = new string[0];
    public string[] Menus = new string[0];
    public string[] Boxes = new string[0];
    public string[] Dialogs = new string[0];
    public bool ClosedAgain;
    public bool MainWindowHidden;
    public bool MainWindowLoaded;
    public bool ControllerOfMainWindow;
}

/// <summary>
/// The program's side of <see cref="ClassicMainWindowTests"/>, created in the domain based on the
/// program's folder. An assembly that folder does not hold is taken from the test's folder. As in the
/// program, one UI thread builds the container, holds its scope and runs the main task's window; each job
/// runs on that thread.
/// </summary>
public sealed class DesktopDomainClassicJobs : MarshalByRefObject
{
    public const string MainWindow = nameof(MainWindow);
    public const string EditColorantSet = nameof(EditColorantSet);
    public const string HiddenStart = nameof(HiddenStart);
    public const string SearchRecipe = nameof(SearchRecipe);
    public const string NewRecipe = nameof(NewRecipe);

    private static readonly System.Collections.Concurrent.BlockingCollection<Action> work = new System.Collections.Concurrent.BlockingCollection<Action>();
    private static Thread uiThread;
    private static volatile bool stopped;
    private static Selratia.Framework.DependencyInjection.IObjectFactory factory;
    private static Exception startFailure;

    public DesktopJobResult Run(string assemblyFolder, string job)
    {
        if (uiThread == null)
        {
            AppDomain.CurrentDomain.AssemblyResolve += (sender, e) =>
            {
                var file = Path.Combine(assemblyFolder, new AssemblyName(e.Name).Name + ".dll");
                return File.Exists(file) ? Assembly.LoadFrom(file) : null;
            };
            uiThread = new Thread(UiThread) { IsBackground = true, Name = "main" };
            uiThread.SetApartmentState(ApartmentState.STA);
            uiThread.Start();
        }
        var result = new DesktopJobResult();
        using var done = new ManualResetEventSlim();
        work.Add(() =>
        {
            try
            {
                if (startFailure != null) throw new InvalidOperationException("The program's start failed.", startFailure);
                RunJob(job, result);
            }
            catch (Exception ex)
            {
                result.Failure = ex.ToString();
            }
            finally
            {
                done.Set();
            }
        });
        done.Wait();
        return result;
    }

    /// <summary>Closes what the jobs left open (the main window), on the UI thread.</summary>
    public void Shutdown()
    {
        if (uiThread == null) return;
        using var done = new ManualResetEventSlim();
        work.Add(() =>
        {
            foreach (var form in Application.OpenForms.Cast<Form>().ToList()) form.Dispose();
            // The UI thread then ends, so that no thread is left inside Windows Forms when the domain unloads.
            stopped = true;
            done.Set();
        });
        done.Wait(TimeSpan.FromSeconds(30));
    }

    private static void UiThread()
    {
        try
        {
            Start();
        }
        catch (Exception ex)
        {
            startFailure = ex;
        }
        while (!stopped)
        {
            if (work.TryTake(out var job, 20)) job();
            else Application.DoEvents();
        }
    }

    /// <summary>
    /// What MainApplication.RealMain sets up before the classic start: the container from its own
    /// factory (in the program's exe), the scope it runs in, the paths and the UI thread's dispatchers.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private static void Start()
    {
        var services = new ServiceCollection();
        services.AddLogging();
        services.AddObriLin();
        var program = Assembly.Load("Selratia.Startup.Main");
        var container = (Selratia.Framework.SimpleInjector.ISimpleInjectorContainer)program
            .GetType("Selratia.Startup.Main.SimpleInjectorContainerFactory", true).GetMethod("Create").Invoke(null, null);
        // Held for the thread's life, as RealMain holds it until the program ends.
        SimpleInjector.Lifestyles.AsyncScopedLifestyle.BeginScope(container.Container);
        factory = container.ObjectFactory;
        ColibriPathProvider.SetUserConfigurationPath(Selratia.Domain.WinForms.Services.ColibriPaths.Instance);
        SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
        RamphastosDispatcher.EnsureGlobalUiThreadDispatcherInitialized(TaskScheduler.FromCurrentSynchronizationContext());
        SelratiaThreading.InitForWinFormApp(factory.Create<IDispatcher>());
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private static void RunJob(string job, DesktopJobResult result)
    {
        var failures = new List<string>();
        // As the desktop (MainApplication), exceptions of window procedures are reported, not fatal.
        ThreadExceptionEventHandler report = (s, e) => failures.Add(e.Exception.ToString());
        Application.ThreadException += report;

        // Message boxes and other modal dialogs are answered (closed) and kept: a box by its text, a dialog by its type (the fatal error window with the method that threw).
        var boxes = new List<string>();
        var dialogs = new List<string>();
        var timer = new System.Windows.Forms.Timer { Interval = 100 };
        timer.Tick += (s, e) =>
        {
            foreach (var form in Application.OpenForms.Cast<Form>().Where(f => f.Modal || f.GetType().Name.Contains("MessageBox")).ToList())
            {
                var text = form.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
                if (form.GetType().Name.Contains("MessageBox")) boxes.Add(text?.GetValue(form) as string ?? form.Text);
                else dialogs.Add(form is Selratia.Ui.Message.Windows.FatalErrorForm fatal ? "FatalErrorForm: " + System.Text.RegularExpressions.Regex.Match(fatal.Exception?.StackTrace ?? "", @"at [\w.`+]*?(\w+\.\w+) \(").Groups[1].Value : form.GetType().Name);
                form.DialogResult = DialogResult.Cancel;
                form.Close();
            }
        };
        timer.Start();
        try
        {
            switch (job)
            {
                case MainWindow:
                {
                    var main = OpenMainWindow();
                    result.Opened = Application.OpenForms.Cast<Form>().Select(f => f.GetType().Name).ToArray();
                    var mainMenu = (Bar)typeof(ColibriMainForm).GetField("barMainMenu", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(main);
                    result.Menus = mainMenu.ItemLinks.Select(l => l.Caption).ToArray();
                    break;
                }
                case EditColorantSet:
                {
                    var main = OpenMainWindow(Permission.AdminColorantsetAllowed);
                    Click(main, "menuItemEditColorantSet");
                    var editor = WaitFor<Selratia.Admin.ColorantSetEditorForm>();
                    result.Opened = Application.OpenForms.Cast<Form>().Select(f => f.GetType().Name).ToArray();
                    Pump(500);
                    result.ClosedAgain = editor.IsDisposed || !editor.Visible;
                    editor.Dispose();
                    break;
                }
                case SearchRecipe:
                    // The program's UI thread is its main thread, on which a fatal error shows its window (with the
                    // exception) rather than the background threads' plain box.
                    Thread.CurrentThread.IsBackground = false;
                    try
                    {
                        Click(OpenMainWindow(Permission.SearchRecipeAllowed), "menuItemSearchRecipe");
                    }
                    finally
                    {
                        Thread.CurrentThread.IsBackground = true;
                    }
                    break;
                case NewRecipe:
                {
                    Selratia.Domain.Computation.ColorimetryGlobals.ActiveIlluminants = Selratia.Domain.Computation.ColorimetryGlobals.AllIlluminants;
                    Click(OpenMainWindow(Permission.RecipeCalculationFromDefaultAllowed), "menuItemNewRecipeFromDefault");
                    var form = WaitFor<Selratia.RecipeCalculation.RecipeCalculationForm>();
                    result.Opened = Application.OpenForms.Cast<Form>().Select(f => f.GetType().Name).ToArray();
                    // Its steps finish loading (and failing without the database) before it goes again.
                    Pump(2000);
                    form.Dispose();
                    break;
                }
                case HiddenStart:
                {
                    var shown = Application.OpenForms.Cast<Form>().Where(f => f.Visible).ToList();
                    var previous = ColibriMainForm.Instance;
                    // The domain runs in the classic mode; for this job its appSettings are the shipped ones (no
                    // UseClassicMode). Mono keeps them in its client configuration, which cannot be reloaded.
                    var system = typeof(System.Configuration.ConfigurationManager).GetProperty("ConfigurationSystem", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
                    var appSettings = ((System.Configuration.Configuration)system.GetType().GetProperty("Configuration", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(system)).AppSettings.Settings;
                    var classicMode = appSettings["UseClassicMode"];
                    appSettings.Remove(classicMode.Key);
                    try
                    {
                        // Before login, as MainApplication.RealMain leaves it: the null principal.
                        factory.Create<IUserState>().Principal = factory.Create<Selratia.Domain.Interfaces.Services.INullPrincipalFactory>().CreateNullPrincipal();
                        factory.Create<Selratia.Domain.Interfaces.Services.ILegacyLoginService>().InitializeBeforeLogin();
                        Pump(500);
                        var main = ColibriMainForm.Instance;
                        result.Opened = Application.OpenForms.Cast<Form>().Where(f => f.Visible && !shown.Contains(f)).Select(f => f.GetType().Name).ToArray();
                        result.MainWindowHidden = main != null && !ReferenceEquals(main, previous) && !main.IsDisposed && !main.Visible;
                        var controller = (MainController)typeof(ColibriMainForm).GetProperty("TheMainController", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(main);
                        // Load makes the window its controller's parent form.
                        result.MainWindowLoaded = controller.ParentForm != null;
                        var memoryTimer = (System.Windows.Forms.Timer)typeof(ColibriMainForm).GetField("timerMemoryUpdate", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(main);
                        result.ControllerOfMainWindow = ReferenceEquals(factory.Create<Selratia.Domain.Interfaces.Ui.IMainControllerPoco>(), controller) && !memoryTimer.Enabled;
                        // The other jobs share the classic main window: the hidden one goes again.
                        main.Dispose();
                    }
                    finally
                    {
                        appSettings.Add(classicMode);
                    }
                    break;
                }
            }
            Pump(200);
        }
        finally
        {
            timer.Stop();
            timer.Dispose();
            Application.ThreadException -= report;
        }
        result.Boxes = boxes.ToArray();
        result.Dialogs = dialogs.ToArray();
        if (failures.Count > 0) result.Failure = string.Join(Environment.NewLine, failures);
    }

    /// <summary>
    /// Signs in a user with the given permissions and has the main task's window open: the first time,
    /// LegacyLoginService starts the SelratiaMainTask as the classic start does.
    /// </summary>
    private static ColibriMainForm OpenMainWindow(params Permission[] permissions)
    {
        SignIn(factory, permissions);
        var main = Application.OpenForms.OfType<ColibriMainForm>().FirstOrDefault();
        if (main != null) return main;
        LegacyLoginService.StartSelratiaClassic();
        return WaitFor<ColibriMainForm>();
    }

    /// <summary>The signed-in user, as the login leaves it in the user state.</summary>
    private static void SignIn(Selratia.Framework.DependencyInjection.IObjectFactory factory, params Permission[] permissions)
    {
        factory.Create<IUserState>().Principal = new ClaimsPrincipal(new ClaimsIdentity(permissions.Select(p => new Claim(ClaimTypes.Role, p.Id)), "Test"));
    }

    /// <summary>Clicks a menu command of the main window, as the user does.</summary>
    private static void Click(ColibriMainForm main, string item)
    {
        ((BarItem)typeof(ColibriMainForm).GetField(item, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(main)).PerformClick();
    }

    private static T WaitFor<T>() where T : Form
    {
        var until = DateTime.Now.AddSeconds(30);
        while (DateTime.Now < until)
        {
            var form = Application.OpenForms.OfType<T>().FirstOrDefault();
            if (form != null && form.Visible) return form;
            Pump(50);
        }
        throw new TimeoutException(typeof(T).Name + " did not open; open: " + string.Join(", ", Application.OpenForms.Cast<Form>().Select(f => f.GetType().Name)));
    }

    private static void Pump(int milliseconds)
    {
        var until = DateTime.Now.AddMilliseconds(milliseconds);
        do
        {
            Application.DoEvents();
            System.Threading.Thread.Sleep(10);
        } while (DateTime.Now < until);
    }
}
