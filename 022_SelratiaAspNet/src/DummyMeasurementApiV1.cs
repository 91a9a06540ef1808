/*
 * Simulates a measurement API with two fixed devices and no hardware. Its one piece of state, the
 * active device id, is set by SetActiveSpectroIdentifierAsync and read by
 * GetActiveSpectroIdentifier, while trigger, calibration and metadata calls report success as
 * (true, "") without doing anything. Register and unregister calls keep nothing, so callbacks
 * given to them are never invoked and no measurement or metadata event reaches a subscriber.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.SpectroAbstraction.Dto;
using Selratia.Domain.SpectroAbstraction.Interfaces;
using Selratia.Domain.SpectroAbstraction.Interfaces.V2;

namespace Selratia.AspNet {
  public class DummyMeasurementApiV1 : IMeasurementApiV1, IDisposable {

    /// <summary>
    /// Built once per instance; Devices and GetSpectroIdentifiersAsync hand out this same list, so
    /// items a caller adds or removes change later lookups.
    /// </summary>
    private readonly List<WebSpectroDevice> myDevices = new List<WebSpectroDevice> {
      new WebSpectroDevice("DummyId1", "DummyDescription1"),
      new WebSpectroDevice("DummyId2", "DummyDescription2"),
    };

    public async Task InitializeAsync(CancellationToken cancellationToken) {
      // Completes at once, but a token that is already cancelled makes Task.Delay return a
      // cancelled task, so the await throws.
      await Task.Delay(0, cancellationToken).ConfigureAwait(false);
    }

    // ReSharper disable once UnusedParameter.Global
    public void UnregisterOnMeasurementHandler(IMeasurementSubscriber viewModel)  { }

    // ReSharper disable once UnusedParameter.Global
    public void RegisterOnSelectedSpectroChanged(IMeasurementSubscriber viewModel, Action<WebSpectroDevice> callback)  { }

    // ReSharper disable once UnusedParameter.Global
    public void UnRegisterOnSelectedSpectroChanged(IMeasurementSubscriber viewModel) { }

    public void TemporaryDisable() { }

    public Task ReEnableAsync(CancellationToken ct = default) { return Task.CompletedTask; }

    public void FireNewMeasurementEvent(IReadOnlyCollection<IReadOnlySpectroMessage> readOnlySpectroMessages) { }

    public void Dispose() { }

    public Task<Tuple<bool, string>> TriggerMeasurementAsync(CancellationToken ct = default) {
      return Task.FromResult(new Tuple<bool, string>(true, ""));
    }


    public bool IsSpectroLiveViewCapable() {
      return false;
    }

    public Tuple<bool, string> TriggerConfiguration() {
      return new Tuple<bool, string>(true, "");
    }

    public Tuple<bool, string> TriggerCalibration() {
      return new Tuple<bool, string>(true, "");
    }

    // ReSharper disable once UnusedParameter.Global
    public void RegisterOnMeasurementHandler(IMeasurementSubscriber viewModel, Action<IReadOnlyCollection<IReadOnlySpectroMessage>> callback) { }

    /// <summary>
    /// Marked async with no await, so it runs synchronously and returns a completed task.
    /// </summary>
    public async Task SettingChangedAsync() {  }

    public async Task<IReadOnlyCollection<WebSpectroDevice>> GetSpectroIdentifiersAsync() {
      await Task.Delay(0).ConfigureAwait(false);
      return Devices;
    }

    public Task<string> GetLastSelectedSpectroIdentifierAsync() {
      return Task.FromResult("");
    }

    public List<WebSpectroDevice> Devices {
      get {
        return myDevices;
      }
    }

    public WebSpectroDevice GetActiveSpectroIdentifier() {
      // Returns null before any id is set, or when the stored id matches neither device; string
      // equality here is ordinal and case-sensitive.
      return myDevices.FirstOrDefault(i => i.DeviceId == activeWebSpectroDeviceId);
    }

    public Task<Tuple<bool, string>> SetActiveSpectroIdentifierAsync(string deviceIdToActivate) {
      // The id is stored before the lookup, so a failed call still replaces the active id: with
      // "DummyId3" the result is (false, "Could not find device 'DummyId3'.") and
      // GetActiveSpectroIdentifier then returns null.
      activeWebSpectroDeviceId = deviceIdToActivate;
      var d = myDevices.FirstOrDefault(i => i.DeviceId == activeWebSpectroDeviceId);
      if (d != null) {
        return Task.FromResult(new Tuple<bool, string>(true, ""));
      } else {
        return Task.FromResult(new Tuple<bool, string>(false, "Could not find device '" + activeWebSpectroDeviceId + "'."));
      }
    }

    public SpectrumCondition SpectrumConditionOfActiveSpectro {
      get {
        return null;
      }
    }

    public Tuple<bool, string> ReconnectCurrentDevice() {
      return new Tuple<bool, string>(true, "");
    }

    public MeasurementMetaData MeasurementMetaData { get; set; }

    /// <summary>
    /// The metadata argument is not stored; the MeasurementMetaData property keeps its earlier
    /// value.
    /// </summary>
    public Task<Tuple<bool, string>> TriggerSetMeasurementMetaDataAsync(MeasurementMetaData measurementMData) {
      return Task.FromResult(new Tuple<bool, string>(true, ""));
    }

    public Task<Tuple<bool, string>> LoadMeasurementMetaDataAsync() {
      return Task.FromResult(new Tuple<bool, string>(true, ""));
    }

    public void RegisterOnMeasurementMetaDataChanged(IMeasurementSubscriber viewModel, Action<MeasurementMetaData> callback) { }

    public void UnRegisterOnMeasurementMetaDataChanged(IMeasurementSubscriber viewModel) { }

    public void FireNewMeasurementMetaDataEvent(MeasurementMetaData measurementMetaData) { }

    private string activeWebSpectroDeviceId;
  }

}
