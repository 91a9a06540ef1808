using Selratia.Spectrometer.Abstractions.OnTheWayOut.Interfaces;
using Microsoft.Extensions.Logging;

namespace Selratia.Emeas.Ui.Forms;

/// <summary>
/// Represents a form that displays live image data and manages image acquisition from a connected spectrometer device.
/// </summary>
public class LiveViewForm : Form
{
    private readonly ILogger<LiveViewForm> logger;
    private readonly object liveViewLock = new();
    private ILiveViewCapableDriver? liveViewCapableDriver;
    private bool silentStop;
    private bool acquiring;
    private System.Timers.Timer? acquisitionTimer;

    private static readonly TimeSpan MonitorTimeout = TimeSpan.FromMilliseconds(500);
    private readonly Image videoSlashImage;
    private readonly Interfaces.IErrorMessageDisplayer errorMessageDisplayer;

    private System.ComponentModel.IContainer? components = null;
    private PictureBox liveViewImage;
    private ToolTip toolTip1;

    /// <summary>
    /// Initializes a new instance of the LiveViewForm class with the specified logger and components.
    /// </summary>
    /// <param name="aLogger">The logger used to record diagnostic information for the form.</param>
    public LiveViewForm(ILogger<LiveViewForm> aLogger, Interfaces.IErrorMessageDisplayer anErrorMessageDisplayer)
    {
        logger = aLogger;
        videoSlashImage = LocalImageLoader.GetEmbeddedImage("video-slash.png");
        errorMessageDisplayer = anErrorMessageDisplayer;
        InitializeComponent();
    }

    /// <summary>
    /// Sets the driver used for live view operations.
    /// </summary>
    public void SetDriver(ILiveViewCapableDriver driver)
    {
        liveViewCapableDriver = driver;
    }

    /// <summary>
    /// Sizing and starting the acquisition wait for Load because the driver is set after
    /// construction, so SetDriver must be called before the form is shown.
    /// </summary>
    private void LiveViewForm_Load(object sender, EventArgs e)
    {
        liveViewImage.ErrorImage = videoSlashImage;
        liveViewImage.InitialImage = videoSlashImage;
        liveViewImage.SizeMode = PictureBoxSizeMode.CenterImage;
        // The extra 40 and 60 pixels leave room for the border and title bar; with a 640 x 480
        // image the form becomes 680 x 540. Without a driver both sizes fall back to 0.
        Size = new Size(OptimalWidth() + 40, OptimalHeight() + 60);
        TopMost = true; //so that form is always above main window.
        StartAcquisition();
    }

    /// <summary>
    /// Closing always stops the live view so the timer cannot fire against a disposed picture box.
    /// </summary>
    private void LiveViewForm_FormClosing(object sender, FormClosingEventArgs e)
    {
        StopAcquisition();
    }

    /// <summary>
    /// Starts a new acquisition of the Live View.
    /// Controlled by the acquisitionTimer.
    /// </summary>
    public void StartAcquisition()
    {
        // The same lock guards the timer callback, so start, stop and image acquisition never
        // overlap.
        lock (liveViewLock)
        {
            ArgumentNullException.ThrowIfNull(liveViewCapableDriver);
            if (liveViewCapableDriver.StartLiveView(out var errorMessage))
            {
                logger.LogDebug("live view started successfully");
                silentStop = false;
                acquiring = true;
                CreateAcquisitionTimer();
                acquisitionTimer!.Start();
            }
            else
            {
                // After a failed start the later stop error is suppressed, so the user sees only
                // one message for the same failure.
                silentStop = true;
                errorMessageDisplayer.ShowError(errorMessage);
            }
        }
    }

    /// <summary>
    /// Stops the acquisition of the Live View.
    /// Controlled by the acquisitionTimer.
    /// </summary>
    public void StopAcquisition()
    {
        lock (liveViewLock)
        {
            // Repeated calls, or a close after a failed start, return here without touching the
            // driver.
            if (!acquiring)
            {
                return;
            }

            ArgumentNullException.ThrowIfNull(liveViewCapableDriver);
            acquiring = false;
            // The timer is removed before the driver is stopped so no further acquisition tick can
            // reach the stopped device.
            DeleteAcquisitionTimer();

            if (liveViewCapableDriver.StopLiveView(out var errorMessage))
            {
                logger.LogDebug("live view stopped successfully");
            }
            else
            {
                if (!silentStop)
                {
                    errorMessageDisplayer.ShowError(errorMessage);
                }
            }
        }
    }

    /// <summary>
    /// Gets the optimal width for live view image.
    /// </summary>
    /// <returns>Optimal width.</returns>
    private int OptimalWidth()
    {
        return liveViewCapableDriver?.LiveViewImageWidth ?? 0;
    }

    /// <summary>
    /// Gets the optimal height for live view image.
    /// </summary>
    /// <returns>Optimal height.</returns>
    private int OptimalHeight()
    {
        return liveViewCapableDriver?.LiveViewImageHeight ?? 0;
    }

    /// <summary>
    /// Creates timer for switching on/off the acquisition cycles.
    /// Called when the acquisition starts.
    /// </summary>
    private void CreateAcquisitionTimer()
    {
        // Any earlier timer is released first so a restart never leaves two timers raising
        // Elapsed.
        DeleteAcquisitionTimer();

        ArgumentNullException.ThrowIfNull(liveViewCapableDriver);

        acquisitionTimer = new System.Timers.Timer();
        acquisitionTimer.Elapsed += OnAcquisitionTimer;
        // The interval comes from the driver in milliseconds and sets the gap between the end of
        // one acquisition and the next tick.
        acquisitionTimer.Interval = liveViewCapableDriver.MaxLiveViewAcquisitionRefreshPeriodInMs;
    }

    /// <summary>
    /// Deletes acquisition timer.
    /// Called when the acquisition stops.
    /// </summary>
    private void DeleteAcquisitionTimer()
    {
        if (acquisitionTimer == null)
        {
            return;
        }

        acquisitionTimer.Stop();
        acquisitionTimer.Elapsed -= OnAcquisitionTimer;
        acquisitionTimer.Dispose();
        acquisitionTimer = null;
    }

    /// <summary>
    /// Event handler for acquisitionTimer.
    /// </summary>
    /// <param name="sender">Event handler object.</param>
    /// <param name="e">Event args.</param>
    private void OnAcquisitionTimer(object? sender, System.Timers.ElapsedEventArgs e)
    {
        logger.LogDebug("live view OnAcquisitionTimer");
        // Elapsed runs on a thread-pool thread; if start or stop holds the lock for more than 500
        // ms this tick is skipped instead of blocking.
        if (!Monitor.TryEnter(liveViewLock, MonitorTimeout))
        {
            return;
        }

        try
        {
            // Stop may have deleted the timer between the tick being queued and the lock being
            // taken.
            if (acquisitionTimer == null)
            {
                logger.LogError("acquisitionTimer is null");
                return;
            }

            // The timer is paused during acquisition so a slow frame cannot queue overlapping
            // ticks.
            acquisitionTimer.Stop();

            try
            {
                AcquireNewLiveViewImage();
            }
            finally
            {
                acquisitionTimer.Start();
            }
        }
        catch (Exception exception)
        {
            // Exceptions are logged here because an exception escaping an Elapsed handler would
            // otherwise be lost on the pool thread.
            logger.LogError(exception, "Exception");
        }
        finally
        {
            Monitor.Exit(liveViewLock);
        }
    }

    /// <summary>
    /// Acquires a new Image View picture and displays it in the online live view screen.
    /// </summary>
    private void AcquireNewLiveViewImage()
    {
        var imageBase64 = liveViewCapableDriver!.AcquireNewLiveViewImage(out var errorMessage);
        // A null image or any error text counts as a failure, and the previous frame stays on
        // screen.
        if (!string.IsNullOrEmpty(errorMessage) || imageBase64 == null)
        {
            logger.LogError("{ErrorMessage}", errorMessage);
            return;
        }

        // An empty string with no error means there is no picture, so the placeholder icon is
        // shown.
        if (string.IsNullOrEmpty(imageBase64))
        {
            ShowLiveViewImage(videoSlashImage);
        }
        else
        {
            using MemoryStream mStream = new(Convert.FromBase64String(imageBase64));
            using var streamImage = System.Drawing.Image.FromStream(mStream);

            ShowLiveViewImage(new Bitmap(streamImage));
        }
    }

    /// <summary>
    /// Sets the frame on the UI thread and disposes the frame it replaces, never the placeholder.
    /// </summary>
    private void ShowLiveViewImage(Image image)
    {
        BeginInvoke(new Action(() =>
        {
            var previousImage = liveViewImage.Image;
            liveViewImage.Image = image;
            if (previousImage != null && previousImage != videoSlashImage)
            {
                previousImage.Dispose();
            }
        }));
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }

        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        components = new System.ComponentModel.Container();
        var resources = new System.ComponentModel.ComponentResourceManager(typeof(LiveViewForm));
        liveViewImage = new PictureBox();
        toolTip1 = new ToolTip(components);
        ((System.ComponentModel.ISupportInitialize)liveViewImage).BeginInit();
        SuspendLayout();
        // 
        // liveViewImage
        // 
        resources.ApplyResources(liveViewImage, "liveViewImage");
        liveViewImage.BackColor = Color.Transparent;
        liveViewImage.Name = "liveViewImage";
        liveViewImage.TabStop = false;
        // 
        // LiveViewForm
        // 
        resources.ApplyResources(this, "$this");
        AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        AutoValidate = System.Windows.Forms.AutoValidate.EnablePreventFocusChange;
        BackColor = Color.Black;
        Controls.Add(liveViewImage);
        FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
        MaximizeBox = false;
        MinimizeBox = false;
        Name = "LiveViewForm";
        FormClosing += LiveViewForm_FormClosing;
        Load += LiveViewForm_Load;
        ((System.ComponentModel.ISupportInitialize)liveViewImage).EndInit();
        ResumeLayout(false);
    }
}
