/*
 * Drives a local calculation server and a local calculation node from commands, each on its own
 * thread-pool task with its own cancellation source. A start command reuses the current source
 * unless it was already cancelled, takes its token and runs StartUp. A stop command cancels and
 * disposes the source, and the status texts follow each step. Dispose stops both and then blocks
 * for a second. The close command closes the owning window off the UI thread.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Interfaces;
using ObriLin.Core;
using ObriLin.Core.Commands;

namespace Selratia.Ui.CalcServerNodeControl.ViewModels;

public class CalcServerNodeControlBaseViewModel : RamphastosViewModel, IDisposable
{
    private readonly IColibriLogger log;
    private readonly ICalculationNode calculationNode;
    private readonly ICalculationServer calculationServer;
    private readonly CalcServerNodeControlWindowModel calcServerNodeControlWindowModel;

    /// <summary>
    /// Each source belongs to this view model; once cancelled and disposed, the matching start
    /// command replaces it with a new source.
    /// </summary>
    private CancellationTokenSource cancellationTokenSourceServer = new();
    private CancellationTokenSource cancellationTokenSourceNode = new();
    /// <summary>
    /// Token taken from the current source at start. The background run and its StartUp call read
    /// it, so it stays tied to the source that was current when that run began.
    /// </summary>
    private CancellationToken cancellationTokenServer;
    private CancellationToken cancellationTokenNode;
    private string currentServerStatus;
    private string currentNodeStatus;

    public CalcServerNodeControlBaseViewModel(
        CalcServerNodeControlWindowModel calcServerNodeControlWindowModel,
        IColibriLogger log,
        ICalculationServer calculationServer,
        ICalculationNode calculationNode)
    {
        this.log = log;
        this.calculationNode = calculationNode;
        this.calculationServer = calculationServer;
        this.calcServerNodeControlWindowModel = calcServerNodeControlWindowModel;
        CurrentServerStatus = "off";
        CurrentNodeStatus = "off";
    }

    private string CurrentServerStatus
    {
        set => SetValue(ref currentServerStatus, value);
    }

    private string CurrentNodeStatus
    {
        set => SetValue(ref currentNodeStatus, value);
    }

    private RamphastosCommand closeCommand;

    public RamphastosCommand CloseCommand => CreateCommand(ref closeCommand, async () =>
    {
        try
        {
            // Close runs on a thread-pool task and ConfigureAwait(true) resumes on the captured
            // context; any exception is only logged.
            await Task.Run(() => { calcServerNodeControlWindowModel.Close(); })
                .ConfigureAwait(true);
        }
        catch (Exception ex)
        {
            log.Error(ex);
        }
    });

    private RamphastosCommand startServerCommand;

    public RamphastosCommand StartServerCommand => CreateCommand(ref startServerCommand, StartServer);

    private RamphastosCommand startNodeCommand;

    public RamphastosCommand StartNodeCommand => CreateCommand(ref startNodeCommand, StartNode);

    private RamphastosCommand stopServerCommand;

    public RamphastosCommand StopServerCommand => CreateCommand(ref stopServerCommand, StopServer);

    private RamphastosCommand stopNodeCommand;

    public RamphastosCommand StopNodeCommand => CreateCommand(ref stopNodeCommand, StopNode);

    public void Dispose()
    {
        log.Debug("Dispose CalcServerNodeControlBaseViewModel");
        // Set before stopping; StopServer and StopNode then overwrite it with their own cancel
        // texts.
        CurrentServerStatus = "Stop on close!";
        CurrentNodeStatus = "Stop on close!";
        StopServer();
        StopNode();
        // Add a delay to ensure all tasks are completed.
        Thread.Sleep(1000);
    }

    private void StartServer()
    {
        log.Debug("Starting local CalculationServer.");
        // A cancelled source cannot be reused, so a start after a stop gets a fresh source, while
        // a source that was never stopped is reused as is.
        if (cancellationTokenSourceServer.IsCancellationRequested)
        {
            cancellationTokenSourceServer = new CancellationTokenSource();
        }
        cancellationTokenServer = cancellationTokenSourceServer.Token;
        // Because the token is passed to Task.Run, the run is not scheduled at all if the token is
        // already cancelled. The task is not awaited, so StartServer returns at once.
        Task.Run(StartServerAsync, cancellationTokenServer);
    }

    private async Task StartServerAsync()
    {
        CurrentServerStatus = "Starting up CalculationServer...";
        try
        {
            var tasks = calculationServer.StartUp(cancellationTokenServer);
            // Set as soon as StartUp hands back its tasks, not when they finish.
            CurrentServerStatus = "CalculationServer is running.";
            // The first task to end ends the wait; its cancellation ends it quietly, its fault is
            // logged and shown.
            await (await Task.WhenAny(tasks).ConfigureAwait(false)).ConfigureAwait(false);
        }
        catch (OperationCanceledException)
        {
        }
        catch (Exception ex)
        {
            log.Error(ex);
            CurrentServerStatus = "CalculationServer failed.";
            // Returning keeps the failed text instead of falling through to the stopped text.
            return;
        }

        // Reached after a cancellation or when the first task ends normally.
        CurrentServerStatus = "CalculationServer stopped.";
    }

    private void StartNode()
    {
        log.Debug("Starting local CalculationNode.");
        if (cancellationTokenSourceNode.IsCancellationRequested)
        {
            cancellationTokenSourceNode = new CancellationTokenSource();
        }
        cancellationTokenNode = cancellationTokenSourceNode.Token;
        Task.Run(StartNodeAsync, cancellationTokenNode);
    }

    private async Task StartNodeAsync()
    {
        CurrentNodeStatus = "Starting up CalculationNode...";
        try
        {
            var tasks = calculationNode.StartUp(cancellationTokenNode);
            CurrentNodeStatus = "CalculationNode is running.";
            // Same first-to-end wait as the server: a cancellation ends in the stopped text, a
            // fault in the failed text.
            await (await Task.WhenAny(tasks).ConfigureAwait(false)).ConfigureAwait(false);
        }
        catch (OperationCanceledException)
        {
        }
        catch (Exception ex)
        {
            log.Error(ex);
            CurrentNodeStatus = "CalculationNode failed.";
            return;
        }

        CurrentNodeStatus = "CalculationNode stopped.";
    }

    private void StopServer()
    {
        log.Debug("Cancelling local CalculationServer.");
        // The guard makes a second stop harmless: once cancelled, the disposed source is not
        // touched again and only the status text is set.
        if (!cancellationTokenSourceServer.IsCancellationRequested)
        {
            cancellationTokenSourceServer.Cancel();
            cancellationTokenSourceServer.Dispose();
        }
        // Overwrites whatever status the background run has set so far; if that run is still
        // going, it may set the stopped text later.
        CurrentServerStatus = "Cancel Server";
    }

    private void StopNode()
    {
        log.Debug("Cancelling local CalculationNode.");
        if (!cancellationTokenSourceNode.IsCancellationRequested)
        {
            cancellationTokenSourceNode.Cancel();
            // Disposed right after cancelling; StartNode replaces it on the next start because
            // IsCancellationRequested stays true.
            cancellationTokenSourceNode.Dispose();
        }
        CurrentNodeStatus = "Cancel Node";
    }
}
