/*
 * Contract for a measuring device service: set it up, trigger measurement, configuration or
 * calibration, choose the active device, and read or push measurement metadata. Many operations
 * return a tuple of a flag and a text instead of a plain value. Subscribers register callbacks for
 * new measurements, for a change of the selected device and for changed metadata, and the Fire
 * methods hand data to those callbacks. Instances are disposable.
 */
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.SpectroAbstraction.Dto;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Domain.SpectroAbstraction.Interfaces
{
    public interface IMeasurementApiV1 : IDisposable
    {
        Task InitializeAsync(CancellationToken cancellationToken);
        Task<Tuple<bool, string>> TriggerMeasurementAsync(CancellationToken ct = default);
        bool IsSpectroLiveViewCapable();
        Tuple<bool, string> TriggerConfiguration();
        Tuple<bool, string> TriggerCalibration();
        /// <summary>
        /// Unregister takes only the subscriber, so a callback is identified by the subscriber
        /// object it was registered with, not by the delegate.
        /// </summary>
        void RegisterOnMeasurementHandler(IMeasurementSubscriber viewModel, Action<IReadOnlyCollection<global::Selratia.Domain.SpectroAbstraction.Interfaces.V2.IReadOnlySpectroMessage>> callback);
        void UnregisterOnMeasurementHandler(IMeasurementSubscriber viewModel);
        void FireNewMeasurementEvent(IReadOnlyCollection<global::Selratia.Domain.SpectroAbstraction.Interfaces.V2.IReadOnlySpectroMessage> readOnlySpectroMessages);
        void RegisterOnSelectedSpectroChanged(IMeasurementSubscriber viewModel, Action<WebSpectroDevice> callback);
        void UnRegisterOnSelectedSpectroChanged(IMeasurementSubscriber viewModel);

        /// <summary>
        /// Disabling is synchronous, while ReEnableAsync returns a task and accepts a cancellation
        /// token.
        /// </summary>
        void TemporaryDisable();

        Task ReEnableAsync(CancellationToken ct = default);
        Task SettingChangedAsync();
        Task<IReadOnlyCollection<WebSpectroDevice>> GetSpectroIdentifiersAsync();
        Task<string> GetLastSelectedSpectroIdentifierAsync();
        WebSpectroDevice GetActiveSpectroIdentifier();

        Task<Tuple<bool, string>> SetActiveSpectroIdentifierAsync(string deviceIdToActivate);


        SpectrumCondition SpectrumConditionOfActiveSpectro { get; }

        Tuple<bool, string> ReconnectCurrentDevice();

        MeasurementMetaData MeasurementMetaData { get; set; }

        /// <summary>
        /// This method is asynchronous and reports a flag and a text. The settable
        /// MeasurementMetaData property returns nothing.
        /// </summary>
        Task<Tuple<bool, string>> TriggerSetMeasurementMetaDataAsync(MeasurementMetaData measurementMData);
        Task<Tuple<bool, string>> LoadMeasurementMetaDataAsync();
        void RegisterOnMeasurementMetaDataChanged(IMeasurementSubscriber viewModel, Action<MeasurementMetaData> callback);
        void UnRegisterOnMeasurementMetaDataChanged(IMeasurementSubscriber viewModel);
        void FireNewMeasurementMetaDataEvent(MeasurementMetaData measurementMetaData);
    }
}
