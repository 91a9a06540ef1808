/*
 * Stands in for a measurement API with no device hardware behind it, offering a fixed list of two
 * devices. Every trigger, configuration, calibration, reconnect and metadata call reports success
 * with an empty message. The subscription and event methods do nothing, so this class never
 * invokes a registered callback. Besides the settable MeasurementMetaData property, the only state
 * is the selected device id: SetActiveSpectroIdentifierAsync stores it, and
 * GetActiveSpectroIdentifier looks it up in the same list that Devices and
 * GetSpectroIdentifiersAsync expose.
 */
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.SpectroAbstraction.Dto;
using Selratia.Domain.SpectroAbstraction.Interfaces;
using Selratia.Domain.SpectroAbstraction.Interfaces.V2;

namespace Selratia.Spectrometer.Legacy.Biz.Spectro;

public class DummyMeasurementApiV1 : IMeasurementApiV1, IDisposable
{
    /// <summary>
    /// Holds whatever id was last passed to SetActiveSpectroIdentifierAsync, even one not in the
    /// list; null until then.
    /// </summary>
    private string activeWebSpectroDeviceId;

    /// <summary>
    /// Devices and GetSpectroIdentifiersAsync return this same list object, so changes made through
    /// them affect the lookups below.
    /// </summary>
    private readonly List<WebSpectroDevice> myDevices = new()
    {
        new WebSpectroDevice("DummyId1", "DummyDescription1"),
        new WebSpectroDevice("DummyId2", "DummyDescription2")
    };

    public async Task InitializeAsync(CancellationToken cancellationToken)
    {
        // A zero delay completes at once, but an already cancelled token makes the returned task
        // cancelled.
        await Task.Delay(0, cancellationToken).ConfigureAwait(false);
    }

    public void UnregisterOnMeasurementHandler(IMeasurementSubscriber viewModel)
    {
    }

    public void RegisterOnSelectedSpectroChanged(IMeasurementSubscriber viewModel, Action<WebSpectroDevice> callback)
    {
    }

    public void UnRegisterOnSelectedSpectroChanged(IMeasurementSubscriber viewModel)
    {
    }

    public void TemporaryDisable()
    {
    }

    public Task ReEnableAsync(CancellationToken ct = default)
    {
        return Task.CompletedTask;
    }

    public void FireNewMeasurementEvent(IReadOnlyCollection<IReadOnlySpectroMessage> readOnlySpectroMessages)
    {
    }

    public void Dispose()
    {
    }

    public Task<Tuple<bool, string>> TriggerMeasurementAsync(CancellationToken ct = default)
    {
        return Task.FromResult(new Tuple<bool, string>(true, ""));
    }

    public bool IsSpectroLiveViewCapable()
    {
        return false;
    }

    public Tuple<bool, string> TriggerConfiguration()
    {
        return new Tuple<bool, string>(true, "");
    }

    public Tuple<bool, string> TriggerCalibration()
    {
        return new Tuple<bool, string>(true, "");
    }

    public void RegisterOnMeasurementHandler(IMeasurementSubscriber viewModel,
        Action<IReadOnlyCollection<IReadOnlySpectroMessage>> callback)
    {
    }

    public async Task SettingChangedAsync()
    {
    }

    public async Task<IReadOnlyCollection<WebSpectroDevice>> GetSpectroIdentifiersAsync()
    {
        await Task.Delay(0).ConfigureAwait(false);
        return Devices;
    }

    public List<WebSpectroDevice> Devices => myDevices;

    public WebSpectroDevice GetActiveSpectroIdentifier()
    {
        // Returns the first device whose DeviceId equals the stored id, or null when nothing has
        // been selected or the id is unknown.
        return myDevices.FirstOrDefault(i => i.DeviceId == activeWebSpectroDeviceId);
    }

    public Task<Tuple<bool, string>> SetActiveSpectroIdentifierAsync(string deviceIdToActivate)
    {
        // The id is stored before it is checked, so an unknown id still replaces the previous
        // selection.
        activeWebSpectroDeviceId = deviceIdToActivate;
        if (myDevices.FirstOrDefault(i => i.DeviceId == activeWebSpectroDeviceId) is not null)
        {
            return Task.FromResult(new Tuple<bool, string>(true, ""));
        }

        // For example, "X" yields (false, "Could not find device 'X'.") and
        // GetActiveSpectroIdentifier then returns null.
        return Task.FromResult(new Tuple<bool, string>(false, "Could not find device '" + activeWebSpectroDeviceId + "'."));
    }

    public Task<string> GetLastSelectedSpectroIdentifierAsync()
    {
        // Returns an empty string rather than the stored active id.
        return Task.FromResult("");
    }

    public SpectrumCondition SpectrumConditionOfActiveSpectro => null;

    public Tuple<bool, string> ReconnectCurrentDevice()
    {
        return new Tuple<bool, string>(true, "");
    }

    public MeasurementMetaData MeasurementMetaData { get; set; }

    public Task<Tuple<bool, string>> TriggerSetMeasurementMetaDataAsync(MeasurementMetaData measurementMData)
    {
        return Task.FromResult(new Tuple<bool, string>(true, ""));
    }

    public Task<Tuple<bool, string>> LoadMeasurementMetaDataAsync()
    {
        return Task.FromResult(new Tuple<bool, string>(true, ""));
    }

    public void RegisterOnMeasurementMetaDataChanged(IMeasurementSubscriber viewModel, Action<MeasurementMetaData> callback)
    {
    }

    public void UnRegisterOnMeasurementMetaDataChanged(IMeasurementSubscriber viewModel)
    {
    }

    public void FireNewMeasurementMetaDataEvent(MeasurementMetaData measurementMetaData)
    {
    }
}
