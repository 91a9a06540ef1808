namespace Selratia.Emeas.Ui.Forms.Interfaces;

/// <summary>
/// Spectro device service for talking to the Spectro service.
/// </summary>
public interface ISpectroDeviceService
{
    /// <summary>Get available spectro drivers.</summary>
    /// <returns>list of available spectro drivers</returns>
    IList<string> GetAvailableSpectrometerDriverNames(CancellationToken ct = default);

    /// <summary>Register a new spectrometer device.</summary>
    /// <param name="spectrometerName">name of the spectrometer</param>
    /// <param name="spectroDriverDescription">description of the spectrometer</param>
    /// <param name="ct">cancellation token</param>
    /// <returns>Tuple with a boolean and a string. True if the action was successfully. The string is a description for printing</returns>
    Task<Tuple<bool, string>> RegisterSpectrometerAsync(string spectrometerName, string spectroDriverDescription, CancellationToken ct = default);

    /// <summary>Configures the local spectrometer.</summary>
    /// <param name="spectrometerName">name of the spectrometer</param>
    /// <param name="ct">cancellation token</param>
    /// <returns>Tuple with a boolean and a string. True if the action was successfully. The string is a description for printing</returns>
    Tuple<bool, string> ConfigureSpectrometer(string spectrometerName, CancellationToken ct = default);

    #region async

    /// <summary>
    /// Gets the devices registered at the server. The form catches every exception this throws.
    /// </summary>
    Task<List<IDeviceDescriptor>> GetDevicesDescriptorsFromSpectroServerAsync(CancellationToken ct = default);
    /// <summary>
    /// Reports the result by setting IsConnected on the given descriptor instead of returning it.
    /// </summary>
    Task CheckConnectionAsync(IDeviceDescriptor deviceDescriptor, CancellationToken ct = default);
    /// <summary>
    /// Returns the text the form shows as the response message.
    /// </summary>
    Task<string> ConfigureAsync(IDeviceDescriptor deviceDescriptor, CancellationToken ct = default);
    Task DeleteSpectroDeviceAsync(IDeviceDescriptor deviceDescriptor, CancellationToken ct = default);
    /// <summary>
    /// The form calls this only after a check has found the device connected.
    /// </summary>
    void InitDeviceClient(IDeviceDescriptor deviceDescriptor, CancellationToken ct = default);

    #endregion
}
