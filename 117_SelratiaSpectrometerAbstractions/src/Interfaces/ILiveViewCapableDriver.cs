namespace Selratia.Spectrometer.Abstractions.OnTheWayOut.Interfaces;

/// <summary>
/// Live view capable drivers provide methods to acquire images in
/// a frequent manner, e.g. to drive a scan process refreshing a
/// application managed matrix viewer.
/// </summary>
/// <remarks>
/// >The design is quite similar to the LiveViewService interface in
/// Colibri. This eases the call to scans and similar live measure
/// operations.
/// </remarks>
public interface ILiveViewCapableDriver
{
    /// <summary>
    /// The amount of ms the client must wait at least before
    /// requesting new images.
    /// </summary>
    int MaxLiveViewAcquisitionRefreshPeriodInMs { get; }

    /// <summary>
    /// The image resolution (width in px) of the live view image acquired
    /// with <see cref="AcquireNewLiveViewImage"/>.
    /// </summary>
    /// <remarks>
    /// For cameras the provided image might be cropped or reduced
    /// on DPI to fit into a certain target image resolution. The
    /// value of the property shall provide the available info on
    /// the returned image size.
    /// </remarks>
    int LiveViewImageWidth { get; }

    /// <summary>
    /// The image resolution (height in px) of the live view image acquired
    /// with <see cref="AcquireNewLiveViewImage"/>.
    /// </summary>
    int LiveViewImageHeight { get; }

    /// <summary>
    /// Method opens a live processing mode, where measurements
    /// are repeated in very short intervals defined by
    /// <see cref="MaxLiveViewAcquisitionRefreshPeriodInMs"/>.
    /// </summary>
    /// <param name="errorMessage">
    /// The error message if the method returns false.
    /// </param>
    /// <returns>Returns true if all went well, false otherwise.</returns>
    bool StartLiveView(out string errorMessage);

    /// <summary>
    /// Method stops the live processing mode.
    /// </summary>
    /// <param name="errorMessage">
    /// The error message if the method returns false.
    /// </param>
    /// <returns>Returns true if all went well, false otherwise.</returns>
    bool StopLiveView(out string errorMessage);

    /// <summary>
    /// Method acquires a new image (wait until the instrument is
    /// ready again to get the next image).
    /// </summary>
    /// <param name="errorMessage">
    /// The error message if the method returns null.
    /// </param>
    /// <returns>
    /// The actual image as a byte array or null in case of an error. For
    /// taking the RGBA values a conversion needs to be done and is specific to
    /// the instrument.
    /// </returns>
    /// <remarks>
    /// If the instruments are not operated in a scan process but continuously
    /// measuring a live view image, they must block until the
    /// instrument has acquired an image in its internal queue, no matter
    /// of the call frequence.
    ///
    /// If the instrument is not in a live view mode, the starts the mode and
    /// will stop it at the end be calling the <see cref="StopLiveView"/> method.
    /// </remarks>
    string AcquireNewLiveViewImage(out string errorMessage);
}
