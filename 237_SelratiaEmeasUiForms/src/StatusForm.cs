/*
 * Shows the registered spectrometer devices in a grid with configure, connect and delete buttons
 * on each row, and lets the user re-check connections or open the logs folder. UpdateUiAsync
 * fetches the descriptor list from ISpectroDeviceService, checks every device's connection
 * concurrently, then rebuilds the grid. The refresh button only re-runs the checks on the list
 * already held. Rows are rebuilt from deviceDescriptors in list order, so a row index is also a
 * list index. After ConfigureAwait(false), work may continue off the UI thread, which is why each
 * control update goes through SelratiaThreading.CorrectDispatcher.Invoke.
 */
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using Selratia.Emeas.Localization.Abstractions;
using Selratia.Emeas.Ui.Forms.Interfaces;
using Selratia.Framework.Architecture;
using Microsoft.Extensions.Logging;

namespace Selratia.Emeas.Ui.Forms;

/// <summary>Main Window</summary>
public class StatusForm : Form
{
    private readonly ILogger<StatusForm> logger;
    /// <summary>
    /// Shared by UpdateUiAsync and OnRefreshClick; each one replaces it and cancels whatever the
    /// previous source was still running.
    /// </summary>
    private CancellationTokenSource? cancellationTokenGetDevices;
    private readonly ISpectroDeviceService spectroDeviceService;
    private readonly IEmeasLogFilePathProvider eMeasLogFilePathProvider;
    private readonly IEmeasWindowsExplorerService emeasWindowsExplorerService;
    /// <summary>
    /// Null until the first fetch; row i of deviceGridView shows element i, and the click handler
    /// relies on that.
    /// </summary>
    private List<IDeviceDescriptor>? deviceDescriptors;
    private readonly Image onlineImage;
    private readonly Image offlineImage;

    #pragma warning disable CS8618
    public StatusForm(
        ILogger<StatusForm> aLogger,
        ISpectroDeviceService aSpectroDeviceService,
        IEmeasLogFilePathProvider anEmeasLogFilePathProvider,
        IEmeasWindowsExplorerService emeasWindowsExplorerService)
    {
        logger = aLogger;
        spectroDeviceService = aSpectroDeviceService;
        eMeasLogFilePathProvider = anEmeasLogFilePathProvider;
        this.emeasWindowsExplorerService = emeasWindowsExplorerService;
        // InitializeComponent must run first, because the layout step and Initialize use the
        // controls it creates.
        InitializeComponent();
        AdjustLayoutForLocalizedLabels();
        onlineImage = LocalImageLoader.GetEmbeddedImage("circle-online.png");
        offlineImage = LocalImageLoader.GetEmbeddedImage("circle-offline.png");
    }

    /// <summary>
    /// Call once after construction: null or empty text throws, and each call appends another six
    /// grid columns.
    /// </summary>
    public void Initialize(string userPlatformLabelText)
    {
        ArgumentException.ThrowIfNullOrEmpty(userPlatformLabelText);
        userPlatformLabel.Text = userPlatformLabelText;
        InitializeDeviceGridViewColumns();
    }

    private void AdjustLayoutForLocalizedLabels()
    {
        LocalizedLayoutHelper.PlaceAfterLabel(registeredSpectrometerLabel, refreshButton, 12);
        LocalizedLayoutHelper.GrowToFitText(refreshButton);
    }

    public async Task UpdateUiAsync()
    {
        CancelAndDisposeCancellationTokenSource();
        cancellationTokenGetDevices = new CancellationTokenSource();

        SelratiaThreading.CorrectDispatcher.Invoke(ShowLoadingAnimation);
        // ConfigureAwait(false) lets the rest of this method run off the UI thread, so the UI
        // updates below go through the dispatcher.
        await UpdateSpectroDevicesFromSpectroServerAsync(cancellationTokenGetDevices.Token).ConfigureAwait(false);
        await CheckConnectionAndUpdateSpectroDevicesAsync(cancellationTokenGetDevices.Token);
        SelratiaThreading.CorrectDispatcher.Invoke(() =>
        {
            UpdateDeviceGridViewRows();
            HideLoadingAnimation();
        });
    }

    private async Task UpdateSpectroDevicesFromSpectroServerAsync(CancellationToken cancellationToken)
    {
        logger.LogInformation("Get Devices from Spectro Server");
        // Reset to empty first, so a failed or cancelled fetch leaves an empty list, not the
        // previous one; errors are logged, not rethrown.
        deviceDescriptors = new List<IDeviceDescriptor>();
        try
        {
            deviceDescriptors = await spectroDeviceService.GetDevicesDescriptorsFromSpectroServerAsync(cancellationToken).ConfigureAwait(false);
        }
        catch (OperationCanceledException ct)
        {
            logger.LogDebug(ct, "OperationCanceledException");
        }
        catch (Exception exception)
        {
            logger.LogError(exception, "Exception");
        }
    }

    /// <summary>
    /// Any exception, including cancellation, is logged and swallowed, so callers never see this
    /// fail.
    /// </summary>
    public async Task CheckConnectionAndUpdateSpectroDevicesAsync(CancellationToken ct = default)
    {
        try
        {
            // Every check is started before any is awaited, so they run concurrently, and WhenAll
            // waits for all of them.
            var tasks = new ConcurrentQueue<Task>();
            foreach (var deviceDescriptor in deviceDescriptors ?? new List<IDeviceDescriptor>())
            {
                // Cancellation mid-loop jumps to the catch below; checks already started are not
                // awaited, and the grid is not rebuilt.
                ct.ThrowIfCancellationRequested();
                var task = spectroDeviceService.CheckConnectionAsync(deviceDescriptor, ct);
                tasks.Enqueue(task);
            }

            // If any check faults, WhenAll throws once all have finished, and the rows are not
            // rebuilt.
            await Task.WhenAll(tasks).ConfigureAwait(false);
            UpdateDeviceGridViewRows();
        }
        catch (Exception exception)
        {
            logger.LogError(exception, "Exception");
        }
    }

    private void InitializeDeviceGridViewColumns()
    {
        // Column order is what the click handler's indexes depend on: 0 status, 1 id, 2
        // description, 3 configure, 4 connect, 5 delete. Action columns show a fixed image, so
        // Rows.Add fills only the first three.
        var imageColumn = new DataGridViewImageColumn
        {
            Width = 30
        };
        var textBoxDeviceIdColumn = new DataGridViewTextBoxColumn
        {
            HeaderText = EmeasLiteralsResx.DeviceId,
            Name = "Device Id",
            Width = 150
        };
        var textBoxDescriptionColumn = new DataGridViewTextBoxColumn
        {
            HeaderText = EmeasLiteralsResx.Description,
            Name = "Description",
            Width = 150
        };
        var settingsButtonColumn = new DataGridViewImageColumn
        {
            Image = LocalImageLoader.GetEmbeddedImage("cog.png"),
            Name = "Configure",
            ToolTipText = EmeasLiteralsResx.Configure,
            Width = 30
        };
        var connectButtonColumn = new DataGridViewImageColumn
        {
            Image = LocalImageLoader.GetEmbeddedImage("plug.png"),
            Name = "Connect",
            ToolTipText = EmeasLiteralsResx.Connect,
            Width = 30
        };
        var deleteButtonColumn = new DataGridViewImageColumn
        {
            Image = LocalImageLoader.GetEmbeddedImage("trash.png"),
            Name = "Delete",
            ToolTipText = EmeasLiteralsResx.Delete,
            Width = 30
        };
        deviceGridView.Columns.Add(imageColumn);
        deviceGridView.Columns.Add(textBoxDeviceIdColumn);
        deviceGridView.Columns.Add(textBoxDescriptionColumn);
        deviceGridView.Columns.Add(settingsButtonColumn);
        deviceGridView.Columns.Add(connectButtonColumn);
        deviceGridView.Columns.Add(deleteButtonColumn);
    }

    private void InitializeDeviceGridViewRows()
    {
        // Rows are added in list order, one dispatcher call each, which keeps the row index equal
        // to the list index.
        foreach (var deviceDescriptor in deviceDescriptors!)
            SelratiaThreading.CorrectDispatcher.Invoke(() => deviceGridView.Rows.Add(
                deviceDescriptor.IsConnected ? onlineImage : offlineImage,
                deviceDescriptor.DeviceId,
                deviceDescriptor.Description));
    }

    private void UpdateDeviceGridViewRows()
    {
        // Clearing and re-adding makes the grid mirror deviceDescriptors, including after a
        // delete.
        SelratiaThreading.CorrectDispatcher.Invoke(() => deviceGridView.Rows.Clear());
        InitializeDeviceGridViewRows();
    }

    /// <summary>
    /// Clearing the selection on each change keeps rows from being highlighted; the grid only acts
    /// through its image cells.
    /// </summary>
    private void OnDeviceGridViewSelectionChanged(object? sender, EventArgs e) => deviceGridView.ClearSelection();

    /// <summary>
    /// An async void event handler has no caller to receive an exception, so everything runs inside
    /// try/catch.
    /// </summary>
    private async void OnRefreshClick(object? sender, EventArgs e)
    {
        try
        {
            SelratiaThreading.CorrectDispatcher.Invoke(ShowLoadingAnimation);
            CancelAndDisposeCancellationTokenSource();
            cancellationTokenGetDevices = new CancellationTokenSource();

            // Re-checks connections for the list already held; nothing is fetched from the server
            // again.
            await CheckConnectionAndUpdateSpectroDevicesAsync(cancellationTokenGetDevices.Token);
            SelratiaThreading.CorrectDispatcher.Invoke(HideLoadingAnimation);
        }
        catch (Exception exception)
        {
            logger.LogError(exception, "Error");
        }
    }

    private async void OnDeviceGridViewCellContentClick(object? sender, DataGridViewCellEventArgs e)
    {
        // A negative RowIndex is the header row; clicks in columns 0 to 2 fall through the switch.
        if (e.RowIndex < 0)
            return;

        // Example: clicking the trash image in the third row gives RowIndex 2 and ColumnIndex 5,
        // which deletes deviceDescriptors[2].
        switch (e.ColumnIndex)
        {
        case 3:
            await ConfigureDeviceAsync(deviceDescriptors![e.RowIndex]);
            break;
        case 4:
            await ConnectDeviceAsync(deviceDescriptors![e.RowIndex]);
            break;
        case 5:
            await DeleteDeviceAsync(deviceDescriptors![e.RowIndex]);
            break;
        }
    }

    private async Task ConfigureDeviceAsync(IDeviceDescriptor deviceDescriptor)
    {
        try
        {
            logger.LogInformation("Configure Device with ID: '{DeviceId}'", deviceDescriptor.DeviceId);
            // No token is passed, so refresh or disposal does not cancel this call.
            var message = await spectroDeviceService.ConfigureAsync(deviceDescriptor);
            SelratiaThreading.CorrectDispatcher.Invoke(() => responseMessage.Text = message);
            UpdateDeviceGridViewRows();
        }
        catch (OperationCanceledException ct)
        {
            logger.LogDebug(ct, "Could not configure device.");
        }
        catch (Exception exception)
        {
            logger.LogError(exception, "Could not configure device.");
        }
    }

    /// <summary>
    /// Exceptions from the check or the client init are logged here and reported as a failed
    /// connection.
    /// </summary>
    private async Task ConnectDeviceAsync(IDeviceDescriptor deviceDescriptor)
    {
        logger.LogInformation("Connect to Device with ID: {DeviceId}", deviceDescriptor.DeviceId);
        SelratiaThreading.CorrectDispatcher.Invoke(ShowLoadingAnimation);
        try
        {
            // The check runs first, and the grid shows its outcome; the client is initialized only
            // if the descriptor then reports connected.
            await spectroDeviceService.CheckConnectionAsync(deviceDescriptor);
            UpdateDeviceGridViewRows();

            if (deviceDescriptor.IsConnected)
            {
                spectroDeviceService.InitDeviceClient(deviceDescriptor);
                logger.LogInformation("Successfully connected to Device with ID: {DeviceId}", deviceDescriptor.DeviceId);
                SelratiaThreading.CorrectDispatcher.Invoke(() =>
                {
                    responseMessage.Text = string.Format(EmeasLiteralsResx.DeviceConnectionSuccessful, deviceDescriptor.DeviceId);
                    HideLoadingAnimation();
                });
                return;
            }

            logger.LogError("Cannot connect to Device with ID: {DeviceId}", deviceDescriptor.DeviceId);
            ShowConnectionFailed();
        }
        catch (Exception exception)
        {
            logger.LogError(exception, "Cannot connect to Device with ID: {DeviceId}", deviceDescriptor.DeviceId);
            ShowConnectionFailed();
        }

        void ShowConnectionFailed() => SelratiaThreading.CorrectDispatcher.Invoke(() =>
        {
            responseMessage.Text = string.Format(EmeasLiteralsResx.DeviceConnectionFailed, deviceDescriptor.DeviceId);
            HideLoadingAnimation();
        });
    }

    private async Task DeleteDeviceAsync(IDeviceDescriptor deviceDescriptorToDelete)
    {
        logger.LogInformation("Delete Device with ID: {DeviceId}", deviceDescriptorToDelete.DeviceId);
        SelratiaThreading.CorrectDispatcher.Invoke(ShowLoadingAnimation);
        try
        {
            // The descriptor is removed from the list only after the service call succeeds, so on
            // failure the list and the grid stay unchanged and aligned.
            await spectroDeviceService.DeleteSpectroDeviceAsync(deviceDescriptorToDelete);
            // Remove matches by reference, since the descriptor class does not override Equals.
            deviceDescriptors!.Remove(deviceDescriptorToDelete);
            UpdateDeviceGridViewRows();

            logger.LogInformation("Device ({DeviceId}) successfully deleted.", deviceDescriptorToDelete.DeviceId);
            SelratiaThreading.CorrectDispatcher.Invoke(() =>
            {
                responseMessage.Text = string.Format(EmeasLiteralsResx.DeviceDeletionSuccessful, deviceDescriptorToDelete.DeviceId);
                HideLoadingAnimation();
            });
        }
        catch (Exception exception)
        {
            logger.LogError(exception, "Delete Device ({Device Id}) failed", deviceDescriptorToDelete.DeviceId);
            SelratiaThreading.CorrectDispatcher.Invoke(() =>
            {
                responseMessage.Text = string.Format(EmeasLiteralsResx.DeviceDeletionFailed, deviceDescriptorToDelete.DeviceId);
                HideLoadingAnimation();
            });
        }
    }

    /// <summary>
    /// Disabling refresh while loading keeps the user from starting an overlapping refresh; callers
    /// run this through the dispatcher.
    /// </summary>
    private void ShowLoadingAnimation()
    {
        progressBar.Visible = true;
        refreshButton.Enabled = false;
    }

    private void HideLoadingAnimation()
    {
        progressBar.Visible = false;
        refreshButton.Enabled = true;
    }

    private void CancelAndDisposeCancellationTokenSource()
    {
        // With no source this returns at once, so repeated calls do nothing.
        if (cancellationTokenGetDevices == null)
            return;

        try
        {
            // Cancel comes before Dispose so holders of the token observe cancellation; if Cancel
            // throws from a callback, the field keeps the old source.
            if (!cancellationTokenGetDevices.IsCancellationRequested)
                cancellationTokenGetDevices.Cancel();

            cancellationTokenGetDevices.Dispose();
            cancellationTokenGetDevices = null;
        }
        catch (Exception exception)
        {
            logger.LogError(exception, "exception");
        }
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            // Signals cancellation to any pending load or refresh before the controls are
            // disposed.
            CancelAndDisposeCancellationTokenSource();
            components?.Dispose();
        }

        base.Dispose(disposing);
    }

    private void OnOpenLogClick(object? sender, EventArgs e)
    {
        try
        {
            logger.LogInformation("Open logs folder");
            var baseLogsPath = eMeasLogFilePathProvider.GetBaseLogsPath();
            // If the base path is not an existing folder, its parent is opened instead, so a
            // missing logs/today opens logs; a root has no parent and passes unchanged.
            var folderPath = Directory.Exists(baseLogsPath) ? baseLogsPath : Path.GetDirectoryName(baseLogsPath) ?? baseLogsPath;
            emeasWindowsExplorerService.OpenFolderInAnExplorerWindow(folderPath);
        }
        catch (Exception exception)
        {
            logger.LogError(exception, "Exception");
        }
    }

    #region staff

    private IContainer? components;
    private GroupBox spectrometerStatusGroupBox;
    private GroupBox spectrometerStatusLabelGroupBox;
    private Label spectrometerStatusLabel;
    private Button refreshButton;
    private ProgressBar progressBar;
    private Label userPlatformLabel;
    private Label registeredSpectrometerLabel;
    private DataGridView deviceGridView;
    private Panel deviceGridViewPanel;
    private Label responseMessage;
    private Button openLog;

    /// <summary>
    /// Tells nullable analysis that these controls are assigned once this returns, which lets the
    /// constructor leave them unassigned itself.
    /// </summary>
    [MemberNotNull(
        nameof(spectrometerStatusGroupBox),
        nameof(spectrometerStatusLabelGroupBox),
        nameof(spectrometerStatusLabel),
        nameof(refreshButton),
        nameof(progressBar),
        nameof(userPlatformLabel),
        nameof(registeredSpectrometerLabel),
        nameof(deviceGridView),
        nameof(deviceGridViewPanel),
        nameof(responseMessage),
        nameof(openLog)
    )]
    private void InitializeComponent()
    {
        var resources = new ComponentResourceManager(typeof(StatusForm));
        spectrometerStatusGroupBox = new GroupBox();
        responseMessage = new Label();
        openLog = new Button();
        deviceGridViewPanel = new Panel();
        deviceGridView = new DataGridView();
        registeredSpectrometerLabel = new Label();
        userPlatformLabel = new Label();
        refreshButton = new Button();
        spectrometerStatusLabelGroupBox = new GroupBox();
        spectrometerStatusLabel = new Label();
        progressBar = new ProgressBar();
        spectrometerStatusGroupBox.SuspendLayout();
        deviceGridViewPanel.SuspendLayout();
        ((ISupportInitialize)deviceGridView).BeginInit();
        spectrometerStatusLabelGroupBox.SuspendLayout();
        SuspendLayout();
        // 
        // spectrometerStatusGroupBox
        // 
        spectrometerStatusGroupBox.Controls.Add(responseMessage);
        spectrometerStatusGroupBox.Controls.Add(openLog);
        spectrometerStatusGroupBox.Controls.Add(deviceGridViewPanel);
        spectrometerStatusGroupBox.Controls.Add(registeredSpectrometerLabel);
        spectrometerStatusGroupBox.Controls.Add(userPlatformLabel);
        spectrometerStatusGroupBox.Controls.Add(refreshButton);
        spectrometerStatusGroupBox.Controls.Add(spectrometerStatusLabelGroupBox);
        resources.ApplyResources(spectrometerStatusGroupBox, "spectrometerStatusGroupBox");
        spectrometerStatusGroupBox.Name = "spectrometerStatusGroupBox";
        spectrometerStatusGroupBox.TabStop = false;
        // 
        // responseMessage
        // 
        resources.ApplyResources(responseMessage, "responseMessage");
        responseMessage.Name = "responseMessage";
        // 
        // openLog
        // 
        openLog.BackColor = Color.Black;
        openLog.ForeColor = Color.White;
        resources.ApplyResources(openLog, "openLog");
        openLog.Name = "openLog";
        openLog.UseVisualStyleBackColor = false;
        openLog.Click += OnOpenLogClick;
        // 
        // deviceGridViewPanel
        // 
        deviceGridViewPanel.Controls.Add(deviceGridView);
        resources.ApplyResources(deviceGridViewPanel, "deviceGridViewPanel");
        deviceGridViewPanel.Name = "deviceGridViewPanel";
        // 
        // deviceGridView
        // 
        deviceGridView.AllowUserToAddRows = false;
        deviceGridView.AllowUserToDeleteRows = false;
        deviceGridView.AllowUserToResizeColumns = false;
        deviceGridView.AllowUserToResizeRows = false;
        deviceGridView.BackgroundColor = Color.White;
        deviceGridView.BorderStyle = BorderStyle.None;
        deviceGridView.CellBorderStyle = DataGridViewCellBorderStyle.None;
        deviceGridView.ClipboardCopyMode = DataGridViewClipboardCopyMode.Disable;
        deviceGridView.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.None;
        deviceGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
        deviceGridView.ColumnHeadersVisible = false;
        resources.ApplyResources(deviceGridView, "deviceGridView");
        deviceGridView.GridColor = Color.White;
        deviceGridView.Name = "deviceGridView";
        deviceGridView.ReadOnly = true;
        deviceGridView.RowHeadersVisible = false;
        deviceGridView.CellContentClick += OnDeviceGridViewCellContentClick;
        deviceGridView.SelectionChanged += OnDeviceGridViewSelectionChanged;
        // 
        // registeredSpectrometerLabel
        // 
        resources.ApplyResources(registeredSpectrometerLabel, "registeredSpectrometerLabel");
        registeredSpectrometerLabel.Name = "registeredSpectrometerLabel";
        // 
        // userPlatformLabel
        // 
        resources.ApplyResources(userPlatformLabel, "userPlatformLabel");
        userPlatformLabel.Name = "userPlatformLabel";
        // 
        // refreshButton
        // 
        refreshButton.BackColor = Color.Black;
        refreshButton.ForeColor = Color.White;
        resources.ApplyResources(refreshButton, "refreshButton");
        refreshButton.Name = "refreshButton";
        refreshButton.UseVisualStyleBackColor = false;
        refreshButton.Click += OnRefreshClick;
        // 
        // spectrometerStatusLabelGroupBox
        // 
        spectrometerStatusLabelGroupBox.Controls.Add(spectrometerStatusLabel);
        spectrometerStatusLabelGroupBox.Controls.Add(progressBar);
        resources.ApplyResources(spectrometerStatusLabelGroupBox, "spectrometerStatusLabelGroupBox");
        spectrometerStatusLabelGroupBox.Name = "spectrometerStatusLabelGroupBox";
        spectrometerStatusLabelGroupBox.TabStop = false;
        // 
        // spectrometerStatusLabel
        // 
        resources.ApplyResources(spectrometerStatusLabel, "spectrometerStatusLabel");
        spectrometerStatusLabel.Name = "spectrometerStatusLabel";
        // 
        // progressBar
        // 
        resources.ApplyResources(progressBar, "progressBar");
        progressBar.Name = "progressBar";
        progressBar.Style = ProgressBarStyle.Marquee;
        // 
        // StatusForm
        // 
        resources.ApplyResources(this, "$this");
        AutoScaleMode = AutoScaleMode.Font;
        BackColor = Color.White;
        Controls.Add(spectrometerStatusGroupBox);
        FormBorderStyle = FormBorderStyle.FixedSingle;
        MaximizeBox = false;
        MinimizeBox = false;
        Name = "StatusForm";
        spectrometerStatusGroupBox.ResumeLayout(false);
        spectrometerStatusGroupBox.PerformLayout();
        deviceGridViewPanel.ResumeLayout(false);
        ((ISupportInitialize)deviceGridView).EndInit();
        spectrometerStatusLabelGroupBox.ResumeLayout(false);
        spectrometerStatusLabelGroupBox.PerformLayout();
        ResumeLayout(false);
    }

    #endregion
}
