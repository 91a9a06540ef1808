/*
 * Abstract base that pushes view-model state and changes to a view client and handles requests
 * coming back from it. Init must run first. It stores the controller and view client, which every
 * concrete member here reads. Subclasses implement the delta transport: UpdateViewModel, both
 * PropagateChange overloads, DoApplyClientChange, UpdateSharedObject and the DOM snapshot request.
 * The base forwards JavaScript calls, routing URLs and locale to ViewClient, and passes resync,
 * focus, routing and snapshot chunks from the client to Controller or the routing handler.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using ObriLin.Core.Logging;
using ObriLin.Core.Notification;
using ObriLin.Core.Node;
using ObriLin.Core.Routing;

namespace ObriLin.Core.Sync;

public abstract class RamphastosSyncClient : IDisposable
{
    /// <summary>
    /// Assigned only in Init and unset before it, so calling other members earlier dereferences an
    /// unset controller.
    /// </summary>
    protected IRamphastosController Controller;
    protected IRamphastosLocalViewClient LocalViewClient;

    private readonly IRamphastosLogger logger =
        RamphastosLogging.GetLogger(typeof(RamphastosSyncClient));

    public IRamphastosViewClient ViewClient { get; protected set; }

    internal void Init(IRamphastosController controller, IRamphastosViewClient ramphastosViewClient)
    {
        Controller = controller;
        ViewClient = ramphastosViewClient;
        // The as cast leaves LocalViewClient null when the view client does not implement
        // IRamphastosLocalViewClient.
        LocalViewClient = ramphastosViewClient as IRamphastosLocalViewClient;
    }

    public abstract void UpdateViewModel(RamphastosViewModel viewModel);

    public abstract void PropagateChange(string ramphastosPath, string objectHash,
        AdvancedPropertyChangedEventArgs args, IConnectionInfo connectionInfo,
        ISyncDataFromClient syncDataFromClient);

    public abstract void PropagateChange(string ramphastosPath, object sender, string objectHash,
        PropertyChangedEventArgs e, IConnectionInfo connectionInfo,
        ISyncDataFromClient syncData);

    public abstract void UpdateSharedObject(string id, AdvancedNotifyingObject sharedObject);

    public abstract void DoApplyClientChange(RamphastosViewModel viewModel,
        ISyncDataFromClient syncDataFromClient, IConnectionInfo? connectionInfo = null);

    internal virtual void ExecuteJavaScriptCommand(string ramphastosPath, string functionName,
        object[] parameters)
    {
        ViewClient.ExecuteJavaScriptCommand(ramphastosPath, functionName, parameters, Controller, null);
    }

    internal virtual void ExecuteCachedJavaScriptFunctionCalls(RamphastosViewModel viewModel)
    {
        // Depth-first traversal: a view model flushes its own cached JavaScript calls before
        // descending, so parent calls are triggered before child calls.
        viewModel.TriggerExecutionOfJavaScriptFunctionCache();

        foreach (INodeObject? node in NodeObject.GetChildNodes(viewModel))
        {
            if (node is RamphastosViewModel childViewModel)
                ExecuteCachedJavaScriptFunctionCalls(childViewModel);

            // A collection node is not itself flushed; only those of its items that are view
            // models are visited.
            if (node is CollectionNode collectionNode)
                foreach (
                    KeyValuePair<string, INodeObject?> pair in NodeObject.GetChildNodesKeyValuePairs(
                        collectionNode))
                    if (pair.Value is RamphastosViewModel itemViewModel)
                        ExecuteCachedJavaScriptFunctionCalls(itemViewModel);
        }
    }

    internal virtual void UpdateRoutingUrl(string routingUrl)
    {
        ViewClient.UpdateRoutingUrl(routingUrl, Controller);
    }

    internal virtual void UpdateLocale(string locale)
    {
        ViewClient.UpdateLocale(locale, Controller);
    }

    public abstract Task RequestHtmlDomSnapshotAsync(Guid resultGuid);

    public void UpdateRoutingUrlFromClient(string routingUrl)
    {
        // The URL received from the client is routed against the controller's whole window model.
        RoutingHandler.Route(Controller.WindowModel, routingUrl);
    }

    public void ResyncViewModel(string ramphastosPath)
    {
        if (logger.IsDebugEnabled())
            logger.Debug(
                $"Resync requested for view-model '{ramphastosPath}'");

        // Failures are logged and swallowed, so a failed resync never reaches the caller.
        try
        {
            // GetViewModel's result may be null and is handed to UpdateViewModel unchanged; any
            // exception from either call is caught below.
            RamphastosViewModel? viewModel = Controller.GetViewModel(ramphastosPath);
            UpdateViewModel(viewModel);
        }
        catch (Exception e)
        {
            logger.Error($"Failed to resync view-model '{ramphastosPath}'",
                e);
        }
    }

    public void ReturnHtmlDomSnapshot(Guid resultGuid, int junkNumber, int totalNumJunks,
        string html)
    {
        // Each chunk is forwarded with its index and the total count, tagged by the request's
        // Guid.
        Controller.ReturnHtmlDomSnapShot(resultGuid, junkNumber, totalNumJunks, html);
    }

    public void SetHasFocus(bool hasFocus)
    {
        Controller.SetHasFocus(hasFocus);
    }

    /// <summary>
    /// The base holds nothing to release; subclasses override this when they do.
    /// </summary>
    public virtual void Dispose()
    {
    }
}
