/*
 * Starts the calculation worker: the constructor builds the container, opens one long-lived async
 * scope and resolves the services it needs, and StartAsync then brings them up in a fixed order.
 * It sets the platform id, starts the application, puts the command-line credentials on the
 * current user database connection, goes to the logout state, checks the license, logs in to the
 * online database and sets the lifetime id. Only then are the calculation server and node resolved
 * and started, and their tasks are returned together. Each required command-line value is the
 * argument after a marker such as --platform, and a missing value stops start-up with an
 * exception.
 */
using Selratia.Auth.Abstractions.ExternalApiV1.Interfaces;
using Selratia.Domain;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Interfaces;
using Selratia.Licensing.Abstractions;
using Selratia.Services.Legacy.CalcWorker;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Startup.Common.Abstractions;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Auth.Abstractions.InternalApiV1.Interfaces;
using SimpleInjector.Lifestyles;

namespace Selratia.Startup.CalculationWorker;

internal class CalculationWorkerMain
{
    private readonly IObjectFactory factory;
    private readonly IColibriLogger log;

    /// <summary>
    /// Null until the end of StartAsync.
    /// </summary>
    private ICalculationServer? server;
    private ICalculationNode? node;

    private readonly IApplication application;
    private readonly ILoginStateController loginStateController;
    private readonly IApplicationLifetimeIdProvider applicationLifetimeIdProvider;
    private readonly ILicenseManager licenseManager;
    private readonly IColibriPlatformProvider colibriPlatformProvider;
    private readonly IUserState userState;

    public CalculationWorkerMain(string[] args)
    {
        var container = SimpleInjectorContainerFactory.Create(args);
        this.factory = container.ObjectFactory;
        // One scope for the worker's whole life (as the desktop opens one for its main thread): the server's
        // and node's singletons hold the persistence's scoped repositories. It flows into StartAsync's tasks.
        AsyncScopedLifestyle.BeginScope(container.Container);
        // Paths and log file names are set before the first service is resolved below, so services
        // that read them while being built already get the worker's values.
        Selratia.Domain.ColibriPaths.ColibriPathProvider.SetUserConfigurationPath(Domain.WinForms.Services.ColibriPaths.Instance);
        Selratia.Domain.ColibriPaths.ColibriLogFileNameProvider.SetLogFileNames(new WorkerLogFileNames());
        application = factory.Create<IApplication>();
        loginStateController = factory.Create<ILoginStateController>();
        log = factory.CreateLogger(typeof(CalculationWorkerMain));
        applicationLifetimeIdProvider = factory.Create<IApplicationLifetimeIdProvider>();
        licenseManager = factory.Create<ILicenseManager>();
        colibriPlatformProvider = factory.Create<IColibriPlatformProvider>();
        userState = factory.Create<IUserState>();
    }

    public async Task<Task[]> StartAsync(string[] args, CancellationToken cancellationToken)
    {
        log.InfoFormat("Starting worker main.");
        // Set before StartUpAsync, so the platform id is in place before anything in application
        // start-up can read it.
        SetPlatformFromArgs(args);
        await application.StartUpAsync(cancellationToken);
        // Needs a current user database connection in the user state after start-up; without one
        // this throws.
        SetUserCredentialsFromArgs(args);
        await loginStateController.ToLogoutStateAsync(cancellationToken);
        // The license is checked after logout and before login, so a missing license stops
        // start-up before any login attempt.
        if (!licenseManager.TryGetLicense(out var license, LicenseType.All))
            throw new Exception("License is missing.");
        await loginStateController.LoginToOnlineDbAsync(cancellationToken);
        // Success of the login is judged by the controller's state after the call; any state other
        // than LoggedIn ends start-up.
        if (!loginStateController.IsInState(AppStates.LoggedIn))
            throw new Exception("Login failed - please check the command line arguments.");
        log.InfoFormat("Logging in for worker main.");
        var oid = GetLifeTimeOidFromArgs(args);
        // The lifetime id setter exists only on the concrete class, so any other binding for this
        // interface ends start-up here.
        if (applicationLifetimeIdProvider is not CalcWorkerApplicationLifetimeIdProvider provider)
            throw new Exception("Wrong binding for life time provider.");
        provider.SetAppLifeTimeId(oid);
        log.InfoFormat("Application life time set.");
        // The server and node are resolved only now, after login and the lifetime id, not in the
        // constructor.
        server = factory.Create<ICalculationServer>();
        log.Info("Starting calculation server.");
        var taskSr = server.StartUp(cancellationToken);
        log.Info("calculation server running.");
        node = factory.Create<ICalculationNode>();
        log.Info("Starting calculation node.");
        var taskNr = node.StartUp(cancellationToken);
        log.InfoFormat("Worker main is ready.");
        // Server tasks come first, then node tasks; for example two tasks from the server and one
        // from the node give an array of three.
        var list = new List<Task>(taskSr);
        list.AddRange(taskNr);
        return list.ToArray();
    }

    private void SetUserCredentialsFromArgs(string[] args)
    {
        var user = GetUsernameFromArgs(args);
        var pass = GetEncryptedPasswordFromArgs(args); 
        var dbConnection = userState.GetCurrentUserDbConnection() ?? throw new Exception("No current user db connection");
        dbConnection.SetColibriUserCredentials(user, pass);
    }

    private void SetPlatformFromArgs(string[] args)
    {
        var platform = GetPlatformFromArgs(args);
        colibriPlatformProvider.SetPlatformId(platform);
    }

    private static Guid GetLifeTimeOidFromArgs(string[] args)
    {
        // Guid.TryParse fails on null, so a missing marker and an unparsable value end in the same
        // exception.
        if (Guid.TryParse(GetValueFromArgs("--lifetimeid", args), out var guid))
            return guid;
        throw new Exception("Could not parse life time ID.");
    }

    /// <summary>
    /// Returns the argument right after the first exact, case-sensitive match of marker, or null
    /// when the marker is absent or is the last argument; for ["--platform", "x"] it returns "x",
    /// for ["--platform"] it returns null.
    /// </summary>
    private static string? GetValueFromArgs(string marker, string[] args)
    {
        var ind = Array.IndexOf(args, marker);
        if (ind < 0 || ind + 1 >= args.Length)
            return null;
        return args[ind + 1];
    }

    private static string GetPlatformFromArgs(string[] args)
    {
        var value = GetValueFromArgs("--platform", args);
        // Empty and whitespace-only values count as missing.
        if (!string.IsNullOrWhiteSpace(value))
            return value;
        throw new Exception("Could not find platform ID.");
    }

    private static string GetUsernameFromArgs(string[] args)
    {
        var value = GetValueFromArgs("--username", args);
        if (!string.IsNullOrWhiteSpace(value))
            return value;
        throw new Exception("Could not find username.");
    }

    private static string GetEncryptedPasswordFromArgs(string[] args)
    {
        var value = GetValueFromArgs("--password", args);
        // The value is passed on as given; nothing here decrypts it.
        if (!string.IsNullOrWhiteSpace(value))
            return value;
        throw new Exception("Could not get credentials.");
    }

    /// <summary>
    /// Supplies the worker's own application log file name.
    /// </summary>
    private class WorkerLogFileNames : IColibriLogFileNames
    {
        public string Application {
            get => "colibri-calculation-worker_log.txt";
        }
    }
}
