/*
 * Implements the measurement API without a device: it lists two fixed devices, lets one be marked
 * active by id, and reports success with an empty message for every trigger, configuration,
 * calibration and metadata call. The only state is activeWebSpectroDeviceId, which
 * SetActiveSpectroIdentifierAsync writes and GetActiveSpectroIdentifier reads. Registration,
 * unregistration and fire methods do nothing, so subscribers never receive callbacks.
 */
namespace Selratia.LocalApp;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Domain.DbEntities.SampleAggregate;
using Domain.SpectroAbstraction.Dto;
using Domain.SpectroAbstraction.Interfaces;
using Domain.SpectroAbstraction.Interfaces.V2;

public class DummyMeasurementApiV1 : IMeasurementApiV1
{
    /// <summary>
    /// Null until SetActiveSpectroIdentifierAsync runs, and it is stored even when no device has
    /// that id.
    /// </summary>
    private string? activeWebSpectroDeviceId;

    public async Task InitializeAsync(CancellationToken cancellationToken)
    {
        // Task.Delay(0) finishes at once, but if the token is already cancelled it returns a
        // cancelled task, so the await throws.
        await Task.Delay(0, cancellationToken).ConfigureAwait(false);
    }

    public void UnregisterOnMeasurementHandler(IMeasurementSubscriber viewModel)
    {
        // do nothing
    }

    public void RegisterOnSelectedSpectroChanged(IMeasurementSubscriber viewModel, Action<WebSpectroDevice> callback)
    {
        //do nothing
    }

    public void UnRegisterOnSelectedSpectroChanged(IMeasurementSubscriber viewModel)
    {
        //do nothing
    }

    public void TemporaryDisable()
    {
        //do nothing
    }

    public Task ReEnableAsync(CancellationToken ct = default)
    {
        return Task.CompletedTask;
    }

    public void FireNewMeasurementEvent(IReadOnlyCollection<IReadOnlySpectroMessage> readOnlySpectroMessages)
    {
        // do nothing
    }

    public void Dispose()
    {
        // do nothing
    }

    /// <summary>
    /// Reports success without taking a measurement, and no registered handler is called
    /// afterwards.
    /// </summary>
    public Task<Tuple<bool, string>> TriggerMeasurementAsync(CancellationToken ct = default)
    {
        return Task.FromResult(new Tuple<bool, string>(true, ""));
    }

    /// <summary>
    /// Returning false tells callers this source has no live view.
    /// </summary>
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
        // do nothing
    }

    public async Task SettingChangedAsync()
    {
        // do nothing
    }


    /// <summary>
    /// Both the Devices property and the id lookups read this one list.
    /// </summary>
    private readonly List<WebSpectroDevice> myDevices = [
        new WebSpectroDevice("DummyId1", "DummyDescription1"),
        new WebSpectroDevice("DummyId2", "DummyDescription2")
    ];

    public async Task<IReadOnlyCollection<WebSpectroDevice>> GetSpectroIdentifiersAsync()
    {
        await Task.Delay(0).ConfigureAwait(false);
        // Returns the same list instance that Devices exposes, not a copy.
        return Devices;
    }

    /// <summary>
    /// Exposes the backing list itself, so entries a caller adds or removes change later lookups
    /// and activations.
    /// </summary>
    public List<WebSpectroDevice> Devices => myDevices;

    /// <summary>
    /// Matches by DeviceId and returns null while no set id matches; after setting "DummyId2" it
    /// returns the second device.
    /// </summary>
    public WebSpectroDevice? GetActiveSpectroIdentifier()
    {
        return myDevices.FirstOrDefault(i => i.DeviceId == this.activeWebSpectroDeviceId);
    }

    public Task<Tuple<bool, string>> SetActiveSpectroIdentifierAsync(string deviceIdToActivate)
    {
        // The id is stored before it is checked, so an unknown id still replaces the earlier
        // selection.
        this.activeWebSpectroDeviceId = deviceIdToActivate;

        // Setting "X" returns false with "Could not find device 'X'.", and
        // GetActiveSpectroIdentifier then returns null.
        return myDevices.FirstOrDefault(i => i.DeviceId == this.activeWebSpectroDeviceId) != null
            ? Task.FromResult(new Tuple<bool, string>(true, ""))
            : Task.FromResult(new Tuple<bool, string>(false, $"Could not find device '{this.activeWebSpectroDeviceId}'."));
    }

    public Task<string?> GetLastSelectedSpectroIdentifierAsync()
    {
        // No previous selection is remembered; the result is an empty string rather than null.
        return Task.FromResult<string?>("");
    }

    public SpectrumCondition? SpectrumConditionOfActiveSpectro => null;

    public Tuple<bool, string> ReconnectCurrentDevice()
    {
        return new Tuple<bool, string>(true, "");
    }

    /// <summary>
    /// Nothing in this class assigns it; the trigger and load methods leave it unchanged.
    /// </summary>
    public MeasurementMetaData? MeasurementMetaData { get; set; }
    public Task<Tuple<bool, string>> TriggerSetMeasurementMetaDataAsync(MeasurementMetaData measurementMetaData)
    {
        return Task.FromResult(new Tuple<bool, string>(true, ""));
    }

    public Task<Tuple<bool, string>> LoadMeasurementMetaDataAsync()
    {
        return Task.FromResult(new Tuple<bool, string>(true, ""));
    }

    public void RegisterOnMeasurementMetaDataChanged(IMeasurementSubscriber viewModel, Action<MeasurementMetaData> callback)
    {
        //do nothing
    }

    public void UnRegisterOnMeasurementMetaDataChanged(IMeasurementSubscriber viewModel)
    {
        //do nothing
    }

    public void FireNewMeasurementMetaDataEvent(MeasurementMetaData measurementMetaData)
    {
        // do nothing
    }
}
