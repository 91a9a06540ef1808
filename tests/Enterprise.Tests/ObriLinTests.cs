/*
 * Unit tests of the ObriLin UI library. A view model's command runs through the controller, and
 * the resulting property delta reaches a recording client. Further tests cover chained
 * configuration readers where the environment wins, the session claim lookup, DI registration,
 * JSON diff-patch deltas applied to plain objects, parsing of large integers, queued application
 * model events, session serialization of resources, a web view forwarding commands, and overload
 * lookup in the method cache. The two controller tests change the static RamphastosConfig and then
 * restore its factory, and each disposes its controller in finally.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Security;
using System.Security.Claims;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using ObriLin.Core;
using ObriLin.Core.Commands;
using ObriLin.Core.Configuration.Reader;
using ObriLin.Core.Files;
using ObriLin.Core.JSON;
using ObriLin.Core.Notification;
using ObriLin.Core.Reflection;
using ObriLin.Core.Serialization;
using ObriLin.Core.Sync.JsonDiffPatch;
using ObriLin.Web;
using ObriLin.Web.Extensions;
using ObriLin.Web.Helpers;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace Enterprise.Tests;

public class ObriLinTests
{
    /// <summary>
    /// A minimal view model. Count is set through SetValue, and the controller test expects a delta
    /// naming Count. AddCommand adds its integer argument to Count.
    /// </summary>
    public class CounterViewModel : RamphastosViewModel
    {
        private int count;
        private RamphastosValueCommand<int> addCommand;

        public int Count
        {
            get => count;
            set => SetValue(ref count, value);
        }

        /// <summary>
        /// When addCommand is null, CreateValueCommand receives the field by ref together with the
        /// lambda that adds n to Count. Later reads return the field whenever it is non-null.
        /// </summary>
        public RamphastosValueCommand<int> AddCommand => addCommand ?? CreateValueCommand(ref addCommand, (int n) => Count += n);
    }

    public class CounterWindowModel : RamphastosWindowModel<CounterViewModel>
    {
    }

    /// <summary>
    /// Takes what the controller sends to the client.
    /// </summary>
    private class RecordingViewClient : IRamphastosViewClient
    {
        /// <summary>
        /// A concurrent queue, so the test can poll Count and read Last() while the controller's
        /// calls enqueue deltas.
        /// </summary>
        public readonly ConcurrentQueue<ChangeDeltaArgument> Deltas = new();

        public Task UpdateViewModelProperties(List<ChangeDeltaArgument> deltaList, IRamphastosController controller)
        {
            // Each delta is enqueued in list order. The other members ignore their calls and
            // complete at once.
            deltaList.ForEach(Deltas.Enqueue);
            return Task.CompletedTask;
        }

        public Task UpdateViewModel(RamphastosViewModel viewModel, IRamphastosController controller, object connectionInfo = null) => Task.CompletedTask;
        public Task UpdateSharedObject(string id, AdvancedNotifyingObject sharedObject, IRamphastosController controller, object connectionInfo) => Task.CompletedTask;
        public Task ExecuteJavaScriptCommand(string ramphastosPath, string functionName, object[] parameters, IRamphastosController controller, object connectionInfo) => Task.CompletedTask;
        public Task UpdateRoutingUrl(string routingUrl, IRamphastosController controller) => Task.CompletedTask;
        public Task UpdateLocale(string locale, IRamphastosController controller) => Task.CompletedTask;
        public Task RequestHtmlDomSnapshot(Guid resultGuid, IRamphastosController controller) => Task.CompletedTask;
    }

    [Fact]
    public async Task ControllerRunsClientCommandOnViewModelAndSendsTheChange()
    {
        // ObriLin's own settings, as in a program that sets none (a desktop test before this one may
        // have left the program's container factory, which knows no test view model).
        var previousFactory = RamphastosConfig.Factory;
        // The defaults hold only while the window model is built. The previous factory is then put
        // back, so later tests see the configuration they had before.
        RamphastosConfig.SetDefaults();
        var windowModel = new CounterWindowModel();
        RamphastosConfig.Factory = previousFactory;
        var viewModel = (CounterViewModel)windowModel.RootViewModel;
        var command = viewModel.AddCommand;
        var viewClient = new RecordingViewClient();
        var controller = new RamphastosController<JsonDiffPatchSyncClient>(windowModel, viewClient);
        try
        {
            // As the client does: the command's path and its argument as JSON.
            await controller.ExecuteCommand(command.RamphastosPath, new JValue(3), new JTokenParser(), CancellationToken.None, TaskScheduler.Default);
            await controller.ExecuteCommand(command.RamphastosPath, new JValue(4), new JTokenParser(), CancellationToken.None, TaskScheduler.Default);

            // Count is checked right after the awaits. The deltas, however, are polled for up to
            // 10 seconds in 20 ms steps, because they can reach the client later.
            Assert.Equal(7, viewModel.Count);
            var deadline = DateTime.UtcNow.AddSeconds(10);
            while (viewClient.Deltas.Count < 2 && DateTime.UtcNow < deadline)
                await Task.Delay(20);
            // In the delta's JSON, Count maps to a pair whose element 1 is the new value, 7. If no
            // delta arrived before the deadline, Last() throws.
            var last = viewClient.Deltas.Last().SyncDelta;
            Assert.Equal(viewModel.RamphastosPath, last.RamphastosPath);
            Assert.Equal(7, (int)JObject.Parse(last.Delta)["Count"][1]);
        }
        finally
        {
            ((IDisposable)controller).Dispose();
        }
    }

    [Fact]
    public void ConfigurationReadersChainAndEnvironmentWins()
    {
        // The variable carries the Belvano_ prefix before the key; the assertion expects the value
        // to appear under ObriLinTestKey.
        Environment.SetEnvironmentVariable("Belvano_ObriLinTestKey", "fromEnvironment");
        try
        {
            var settings = new NameValueCollection { { "ObriLinTestKey", "fromAzure" }, { "Other", "kept" } };
            // Next chains the environment reader after the settings reader. ObriLinTestKey takes
            // the environment value, while Other, which has no variable, keeps its settings value.
            var config = new AzureConfigurationReader(settings).Next(new EnvironmentVariableConfigurationReader()).ReadConfiguration();

            Assert.Equal("fromEnvironment", config["ObriLinTestKey"]);
            Assert.Equal("kept", config["Other"]);
        }
        finally
        {
            // Setting the variable to null removes it from the process, so later tests do not see
            // it.
            Environment.SetEnvironmentVariable("Belvano_ObriLinTestKey", null);
        }
    }

    [Fact]
    public void SessionClaimIsTheClaimOfTheConfiguredTypeAndRequired()
    {
        // The identity holds an unrelated name claim and one claim of the configured session type,
        // and the lookup must pick the latter.
        var identity = new ClaimsIdentity(new[] { new Claim("name", "x"), new Claim(RamphastosConfig.SessionClaimType, "session-1") });

        Assert.Equal("session-1", SessionClaimHelper.GetSessionClaim(identity).Value);
        // With no claim of that type, GetSessionClaim throws SecurityException rather than
        // returning null.
        Assert.Throws<SecurityException>(() => SessionClaimHelper.GetSessionClaim(new ClaimsIdentity(new[] { new Claim("name", "x") })));
    }

    [Fact]
    public void AddObriLinRegistersTheRemoteViewClientAsTheDesktopDoes()
    {
        var services = new ServiceCollection();
        services.AddLogging();
        services.AddObriLin();

        using var provider = services.BuildServiceProvider();
        Assert.IsType<RamphastosWebViewClient>(provider.GetService<IBelvanoViewClientRemote>());
    }

    /// <summary>
    /// Target of the diff-patch tests. Labels has no setter, so a delta must change an entry in the
    /// existing dictionary.
    /// </summary>
    public class DeltaTarget
    {
        public string Command { get; set; }
        public Dictionary<string, string> Labels { get; } = new() { { "a", "old" } };
    }

    [Fact]
    public void ClientDeltaWithOneElementArraySetsTheProperty()
    {
        var target = new DeltaTarget();
        // In the JSON diff-patch format a one-element array marks an added value, so Command
        // becomes Open.
        new JsonDiffPatchDelta("{\"Command\":[\"Open\"]}").Apply(target);

        Assert.Equal("Open", target.Command);
    }

    [Fact]
    public void ClientDeltaChangesAStringKeyedDictionaryEntryToTheNewValue()
    {
        var target = new DeltaTarget();
        // A two-element array [old, new] marks a modification: only entry a changes, inside the
        // dictionary the getter returns.
        new JsonDiffPatchDelta("{\"Labels\":{\"a\":[\"old\",\"new\"]}}").Apply(target);

        Assert.Equal("new", target.Labels["a"]);
    }

    [Fact]
    public void IntegerBeyondIntRangeIsReadAsStringWithItsDigits()
    {
        // 3000000000 exceeds int.MaxValue (2147483647), and asking for a string must still give
        // its digits unchanged.
        Assert.Equal("3000000000", new JTokenParser().Parse(JToken.Parse("3000000000"), typeof(string)));
    }

    private class QueueingApplicationModel : RamphastosApplicationModel
    {
        public void RequestWithoutListener()
        {
            // Both requests are raised while no handler is attached.
            OnApplicationModelTransitionRequested(this, null);
            OnAuthenticationRequested(new ClaimsIdentity());
        }
    }

    [Fact]
    public void DrainingQueuedRequestsWithoutListenerEndsAndKeepsThem()
    {
        var model = new QueueingApplicationModel();
        model.RequestWithoutListener();

        // The drain runs on a worker thread under a 10-second wait, so a drain that blocks fails
        // the test instead of hanging it.
        var drain = Task.Run(() =>
        {
            model.ExecuteCachedApplicationModelTransitionEvents();
            model.ExecuteCachedAuthenticationRegisteredEvents();
        });

        Assert.True(drain.Wait(TimeSpan.FromSeconds(10)));
        var replayed = 0;
        // Draining without a listener kept the request, so attaching a handler afterwards replays
        // it exactly once, counted synchronously before the assertion.
        model.AuthenticationRequested += (identity, reason, creator, parameters, recreate) => { replayed++; return Task.CompletedTask; };
        Assert.Equal(1, replayed);
    }

    [Fact]
    public void ResourceKeepsItsNamespaceThroughTheSessionSerializer()
    {
        var resource = new RamphastosResource("App", "App.Web", "x.js");

        // The resource goes through the session serializer's string form and back, and the link
        // must still hold both name parts and the file name.
        var read = RamphastosSerializer.DeserializeForSession<RamphastosResource>(RamphastosSerializer.SerializeForSession(resource));

        Assert.Equal("ramphastos/File/App/App.Web/x.js", read.GetLink());
    }

    private class CommandWebView : RamphastosWebViewCore
    {
        /// <summary>
        /// The base receives null and the controller is set afterwards. The two overrides do
        /// nothing, so no browser is needed.
        /// </summary>
        public CommandWebView(IRamphastosController controller) : base(null) => RamphastosController = controller;
        public void Send(string commandId, object parameters) => ExecuteCommand(commandId, parameters, new JTokenParser());
        protected override void OnApplicationModelChanged() { }
        protected override void WebViewExecuteJavaScript(string javaScript) { }
    }

    [Fact]
    public async Task WebViewRunsTheViewsCommandWithItsArgument()
    {
        var previousFactory = RamphastosConfig.Factory;
        RamphastosConfig.SetDefaults();
        var windowModel = new CounterWindowModel();
        RamphastosConfig.Factory = previousFactory;
        var viewModel = (CounterViewModel)windowModel.RootViewModel;
        var controller = new RamphastosController<JsonDiffPatchSyncClient>(windowModel, new RecordingViewClient());
        try
        {
            // Send returns no task, so Count is polled until it reaches 3 or 10 seconds pass.
            new CommandWebView(controller).Send(viewModel.AddCommand.RamphastosPath, new JValue(3));

            var deadline = DateTime.UtcNow.AddSeconds(10);
            while (viewModel.Count != 3 && DateTime.UtcNow < deadline)
                await Task.Delay(20);
            Assert.Equal(3, viewModel.Count);
        }
        finally
        {
            ((IDisposable)controller).Dispose();
        }
    }

    public class Overloads
    {
        public void Set(int value) { }
        public void Set(string value) { }
    }

    [Fact]
    public void MethodCacheFindsTheOverloadOfEachParameterList()
    {
        // The lookup takes a name plus parameter types, so each Set overload is returned for its
        // own type.
        Assert.Equal(typeof(int), MethodInfoCache.GetMethodInfo(typeof(Overloads), "Set", typeof(int)).GetParameters()[0].ParameterType);
        Assert.Equal(typeof(string), MethodInfoCache.GetMethodInfo(typeof(Overloads), "Set", typeof(string)).GetParameters()[0].ParameterType);
    }
}
