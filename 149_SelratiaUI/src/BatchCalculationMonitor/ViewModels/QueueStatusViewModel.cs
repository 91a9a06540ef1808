/*
 * Shows the state of the request and answer queues and of the calculation servers, polling
 * whichever services match the task type currently selected in the parent view model. Initialize
 * starts two System.Timers timers: a one-shot timer that fires after 1.5 seconds for the first
 * update, and a repeating timer for every 30 seconds after that. Both call UpdateStatusAsync on
 * thread-pool threads. Each update reads both queues and the server status, copies them into
 * nullable bindable properties and converts sizes to megabytes. Dispose stops the timers and
 * cancels the token passed to every read.
 */
using System;
using Selratia.Domain.Interfaces.Services;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using static Selratia.Domain.Constants.TaskType;
using Selratia.Domain.Tuples;
using Selratia.Framework.Interfaces;
using ObriLin.Core;
using Timer = System.Timers.Timer;

namespace Selratia.Ui.BatchCalculationMonitor.ViewModels;

public class QueueStatusViewModel : RamphastosViewModel, IDisposable
{
    private readonly IColibriLogger log; 
    private readonly IRemoteQueueStatusService remoteQueueStatusService;
    private readonly ILocalQueueStatusService localQueueStatusService;
    private readonly IRemoteServerStatusService remoteServerStatusService;
    private readonly ILocalServerStatusService localServerStatusService;
    
    /// <summary>
    /// Parent view model, read on each update to decide between remote and local services.
    /// </summary>
    private readonly BatchCalculationMonitorBaseViewModel batchCalculationMonitorBaseViewModel;
    
    private Timer updateTimer;              // Timer for periodic updates each 30s
    private Timer initialUpdateTimer;       // Timer for delayed initial update after a block of 1.5s
    
    /// <summary>
    /// All status fields stay null until the first update that completes without an error.
    /// </summary>
    private long? numMsgInRequestQueue;
    private long? numMsgInAnswerQueue;
    private long? numActiveMessageCountInAnswerQueue;
    private long? numActiveMessageCountInRequestQueue;
    private long? numDeadLetterMessagesInAnswerQueue;
    private long? numDeadLetterMessagesInRequestQueue;
    private long? numScheduledMessageCountInAnswerQueue;
    private long? numScheduledMessageCountInRequestQueue;
    private double? answerQueueSizeInMegaBytes;
    private double? requestQueueSizeInMegaBytes;
    private DateTime? answerQueueUpdatedAt;
    private DateTime? requestQueueUpdatedAt;
    private int? estimatedNumCalcNodes;
    private int? estimatedNumCalcThreads;
    private DateTime? lastServerUpdate;
    
    /// <summary>
    /// With these two values the first update lands about 1.5 s after Initialize, instead of
    /// waiting the full 30 s for the first tick of the repeating timer.
    /// </summary>
    private readonly TimeSpan updateInterval = TimeSpan.FromSeconds(30);
    private readonly TimeSpan initialUpdateStartTime = TimeSpan.FromMilliseconds(1500);
    /// <summary>
    /// One token source serves every read for the lifetime of this view model; once Dispose cancels
    /// it, it is not recreated.
    /// </summary>
    private readonly CancellationTokenSource cancellationTokenSource = new CancellationTokenSource();

    #region Property
    
    public long? NumMsgInRequestQueue
    {
        get => numMsgInRequestQueue;
        set => SetValue(ref numMsgInRequestQueue, value);
    }
    
    public long? NumMsgInAnswerQueue
    {
        get => numMsgInAnswerQueue;
        set => SetValue(ref numMsgInAnswerQueue, value);
    }
    
    public long? NumActiveMessageCountInAnswerQueue
    {
        get => numActiveMessageCountInAnswerQueue;
        set => SetValue(ref numActiveMessageCountInAnswerQueue, value);
    }
    
    public long? NumActiveMessageCountInRequestQueue
    {
        get => numActiveMessageCountInRequestQueue;
        set => SetValue(ref numActiveMessageCountInRequestQueue, value);
    }
    
    public long? NumDeadLetterMessagesInAnswerQueue
    {
        get => numDeadLetterMessagesInAnswerQueue;
        set => SetValue(ref numDeadLetterMessagesInAnswerQueue, value);
    }
    
    public long? NumDeadLetterMessagesInRequestQueue
    {
        get => numDeadLetterMessagesInRequestQueue;
        set => SetValue(ref numDeadLetterMessagesInRequestQueue, value);
    }
    
    public long? NumScheduledMessageCountInAnswerQueue
    {
        get => numScheduledMessageCountInAnswerQueue;
        set => SetValue(ref numScheduledMessageCountInAnswerQueue, value);
    }
    
    public long? NumScheduledMessageCountInRequestQueue
    {
        get => numScheduledMessageCountInRequestQueue;
        set => SetValue(ref numScheduledMessageCountInRequestQueue, value);
    }
    
    public double? AnswerQueueSizeInMegaBytes
    {
        get => answerQueueSizeInMegaBytes;
        set => SetValue(ref answerQueueSizeInMegaBytes, value);
    }
    
    public double? RequestQueueSizeInMegaBytes
    {
        get => requestQueueSizeInMegaBytes;
        set => SetValue(ref requestQueueSizeInMegaBytes, value);
    }
    
    public DateTime? AnswerQueueUpdatedAt
    {
        get => answerQueueUpdatedAt;
        set => SetValue(ref answerQueueUpdatedAt, value);
    }
    
    public DateTime? RequestQueueUpdatedAt
    {
        get => requestQueueUpdatedAt;
        set => SetValue(ref requestQueueUpdatedAt, value);
    }
    
    public int? EstimatedNumCalcNodes
    {
        get => estimatedNumCalcNodes;
        set => SetValue(ref estimatedNumCalcNodes, value);
    }
    
    public int? EstimatedNumCalcThreads
    {
        get => estimatedNumCalcThreads;
        set => SetValue(ref estimatedNumCalcThreads, value);
    }

    public DateTime? LastServerUpdate
    {
        get => lastServerUpdate;
        set => SetValue(ref lastServerUpdate, value);
    }
    
    #endregion

    public QueueStatusViewModel(BatchCalculationMonitorBaseViewModel batchCalculationMonitorBaseViewModel,
        IColibriLogger log, IRemoteQueueStatusService remoteQueueStatusService,
        ILocalQueueStatusService localQueueStatusService, IRemoteServerStatusService remoteServerStatusService,
        ILocalServerStatusService localServerStatusService)
    {
        this.log = log;
        this.remoteQueueStatusService = remoteQueueStatusService;
        this.localQueueStatusService = localQueueStatusService;
        this.remoteServerStatusService = remoteServerStatusService;
        this.localServerStatusService = localServerStatusService;

        this.batchCalculationMonitorBaseViewModel = batchCalculationMonitorBaseViewModel;
    }
    
    /// <summary>
    /// Called by the parent's Initialize; calling it again replaces both timers with new ones.
    /// </summary>
    public void Initialize()
    {
        InitializeUpdateTimer();
        TriggerInitialUpdate();
    }
    
    private void CancelAndDisposeCancellationTokenSource()
    {
        try
        {
            // Comparing with false skips Cancel both when cancellation was already requested and
            // when the source is null, since a null result is not equal to false.
            if (false == cancellationTokenSource?.IsCancellationRequested)
            {
                cancellationTokenSource?.Cancel();
            }
            
            cancellationTokenSource?.Dispose();
        }
        catch (Exception e)
        {        
            // Exceptions are logged rather than rethrown, so Dispose completes even if cancelling
            // or disposing fails.
            log.Error(e);
        }
    }

    public void Dispose()
    {
        // The timers are stopped first, and then the token is cancelled so that reads still in
        // flight receive a cancelled token.
        DisposeUpdateTimer();
        DisposeInitialTimer();
        CancelAndDisposeCancellationTokenSource();
    }
    
    /// <summary>
    /// Initializes a timer for the periodic update of the queue and server status. The update is performed 
    /// every 30 seconds. If the timer is already initialized, the existing timer is disposed before a 
    /// new one is created.
    /// </summary>
    private void InitializeUpdateTimer()
    {
        if (updateTimer != null)
        {
            DisposeUpdateTimer();
        }
        
        updateTimer = new Timer();
        updateTimer.Interval = updateInterval.TotalMilliseconds; 
        // Elapsed fires on a thread-pool thread, and AutoReset keeps its default of true, so this
        // handler runs every 30 s. UpdateStatusAsync wraps its whole body in a try, so the async
        // lambda does not throw.
        updateTimer.Elapsed += async (_, _) => await UpdateStatusAsync().ConfigureAwait(false);
        updateTimer.Start();
    }
    
    /// <summary>
    /// Triggers an initial aggregated update of the queue and server status asynchronously. 
    /// The update is executed after a delay of ~1.5 seconds to ensure sufficient time for 
    /// data retrieval. This method is usually called shortly after the service is started.
    /// The timer's AutoReset is disabled, so the update is performed only once.
    /// </summary>
    private void TriggerInitialUpdate()
    {
        if (initialUpdateTimer != null)
        {
            DisposeInitialTimer();
        }

        initialUpdateTimer = new Timer();
        initialUpdateTimer.Interval = initialUpdateStartTime.TotalMilliseconds;
        initialUpdateTimer.AutoReset = false;
        // Same handler as the periodic timer, but with AutoReset off it fires only once, 1500 ms
        // after Start.
        initialUpdateTimer.Elapsed += async (_, _) => await UpdateStatusAsync().ConfigureAwait(false);
        initialUpdateTimer.Start();
    }
    
    /// <summary>
    /// Asynchronously updates the queue and server status by calling the remote/local queue and server status services. 
    /// If an error occurs during the retrieval of the queue or server status, an error message is logged. 
    /// Otherwise, the properties of the corresponding queue and the properties related to the server status are updated.
    /// </summary>
    private async Task UpdateStatusAsync()
    {
        try
        {
            QueueStatusTuple requestQueueStatus;
            QueueStatusTuple answerQueueStatus;
            ServerStatusTuple serverStatus;
            
            // The selection is read again for each branch test; the final else is reached only for
            // an enum value other than Remote and Local.
            if (batchCalculationMonitorBaseViewModel.SelectedTaskTypeEnum == TaskTypeEnum.Remote)
            {
                // The three reads are awaited one after another, not in parallel, and each gets
                // the shared token so that Dispose can cancel it.
                requestQueueStatus = await remoteQueueStatusService.ReadRequestQueueStatusAsync(cancellationTokenSource.Token).ConfigureAwait(false);
                answerQueueStatus = await remoteQueueStatusService.ReadAnswerQueueStatusAsync(cancellationTokenSource.Token).ConfigureAwait(false);
                serverStatus = await remoteServerStatusService.ReadServerStatusAsync(cancellationTokenSource.Token).ConfigureAwait(false);
            }
            else if (batchCalculationMonitorBaseViewModel.SelectedTaskTypeEnum == TaskTypeEnum.Local)
            {
                requestQueueStatus = await localQueueStatusService.ReadRequestQueueStatusAsync(cancellationTokenSource.Token).ConfigureAwait(false); 
                answerQueueStatus = await localQueueStatusService.ReadAnswerQueueStatusAsync(cancellationTokenSource.Token).ConfigureAwait(false);
                serverStatus = await localServerStatusService.ReadServerStatusAsync(cancellationTokenSource.Token).ConfigureAwait(false);
            }
            else 
            {
                log.Warn("No TaskType set.");
                return;
            }
            
            // Properties are assigned only after all three reads succeed, so a failing read leaves
            // every property at its previous value rather than a mix of old and new.
            SetRequestQueueProperties(requestQueueStatus);
            SetAnswerQueueProperties(answerQueueStatus);
            
            // These setters run on a thread-pool thread, since ConfigureAwait(false) does not
            // return to a captured context.
            EstimatedNumCalcNodes = serverStatus.EstimatedNumCalcNodes;
            EstimatedNumCalcThreads = serverStatus.EstimatedNumCalcThreads;
            LastServerUpdate = serverStatus.LastServerUpdate;
        }
        catch (Exception e)
        {
            // The exception is passed as the format argument that fills the quoted placeholder.
            log.ErrorFormat("Error while updating status of Queue: '{0}'.", e);
        }
    }
    
    private void SetAnswerQueueProperties(QueueStatusTuple answerQueueStatus)
    {
        // Counts are copied as they arrive, null included; only the byte size is converted.
        NumMsgInAnswerQueue = answerQueueStatus.NumMsg;
        
        NumActiveMessageCountInAnswerQueue = answerQueueStatus.NumActiveMessageCount;
        NumDeadLetterMessagesInAnswerQueue = answerQueueStatus.NumDeadLetterMessages;
        NumScheduledMessageCountInAnswerQueue = answerQueueStatus.NumScheduledMessageCount;
        
        AnswerQueueSizeInMegaBytes = GetMegaByteFromBytes(answerQueueStatus.QueueSizeInBytes);
        AnswerQueueUpdatedAt = answerQueueStatus.UpdatedAt;
    }
    
    private void SetRequestQueueProperties(QueueStatusTuple requestQueueStatus)
    {
        // Same mapping as SetAnswerQueueProperties, but into the request queue properties.
        NumMsgInRequestQueue = requestQueueStatus.NumMsg;
        
        NumActiveMessageCountInRequestQueue = requestQueueStatus.NumActiveMessageCount;
        NumDeadLetterMessagesInRequestQueue = requestQueueStatus.NumDeadLetterMessages;
        NumScheduledMessageCountInRequestQueue = requestQueueStatus.NumScheduledMessageCount;
        
        RequestQueueSizeInMegaBytes = GetMegaByteFromBytes(requestQueueStatus.QueueSizeInBytes);
        RequestQueueUpdatedAt = requestQueueStatus.UpdatedAt;
    }
    
    private void DisposeUpdateTimer()
    {
        // Returns at once when no timer has been created yet.
        if (updateTimer == null) return;
        
        updateTimer.Stop();
        updateTimer.Dispose();
    }
    
    private void DisposeInitialTimer()
    {
        if (initialUpdateTimer == null) return;
        
        initialUpdateTimer.Stop();
        initialUpdateTimer.Dispose();
    }
    
    /// <summary>
    /// Divides by 1024 twice, giving binary megabytes: 5,242,880 bytes gives 5.0 and 1,572,864
    /// bytes gives 1.5, while null stays null.
    /// </summary>
    protected double? GetMegaByteFromBytes(long? bytes)
    {
        if (bytes == null) return null;
        
        try
        {
            return bytes.Value / 1024d / 1024d;
        }
        catch (Exception e)
        {
            // On failure the problem is logged at debug level and the size is reported as null,
            // the same as a missing size.
            log.Debug("Could not read MegaByte from Status.", e);
            return null;
        }
    }
}
