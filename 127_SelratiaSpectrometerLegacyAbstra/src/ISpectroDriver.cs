/*
 * Core spectrometer driver contract covering identification strings, the current spectrum and
 * configuration dataset, local-trigger control, measurement, calibration, conditions data and a
 * measurement-status event. It extends IDisposable, so whoever owns a driver must dispose it.
 */
using System;
using System.Data;
using Selratia.Biz.Datasets;
using Selratia.BusinessObject;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Events;

namespace Selratia.Spectrometer.Legacy.Abstractions;

public interface ISpectroDriver : IDisposable
{
    // The shared retry count (NumberOfCommunicationTries) lives on DriverBase: net48 has no
    // constants in interfaces.

    string DriverDisplayName { get; }
    string InstrumentDriverId { get; }
    string SupplierName { get; }

    SpectrumBO Spectrum { get; set; }
    DataSet ConfigurationDS { get; set; }

    void SaveConfiguration();
    bool InitLocalTrigger();
    void StopLocalTrigger();
    bool IsLocalTrigger();
    bool Measure();
    void Calibrate();

    SpectrumConditionsDS SpectrumConditions { get; }
    /// <summary>
    /// Subscribers receive measurement status updates through the delegate type from the events
    /// namespace.
    /// </summary>
    event MeasureStatusEventHandler MeasureStatus;
    string SerialNumber { get; }
}
