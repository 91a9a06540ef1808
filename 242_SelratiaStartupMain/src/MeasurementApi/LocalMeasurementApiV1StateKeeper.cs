/*
 * Holds mutable shared state as internal fields: a one-slot semaphore, the current driver,
 * listener and subscriber, two callbacks and two flags.
 */
using System;
using System.Threading;
using Selratia.Domain.SpectroAbstraction.Dto;
using Selratia.Domain.SpectroAbstraction.Interfaces;
using Selratia.Spectrometer.Legacy.Abstractions;

namespace Selratia.Startup.Main.MeasurementApi;

public class LocalMeasurementApiV1StateKeeper
{
    /// <summary>
    /// Initial and maximum count are both 1, so at most one caller holds it at once.
    /// </summary>
    internal readonly SemaphoreSlim Semaphore = new(SemaphoreCount, SemaphoreCount);
    internal ISpectroDriver? CurrentDriver;
    internal IMeasurementSubscriber? ActiveSelectedSpectroViewModel;
    internal Action<WebSpectroDevice>? OnNewSpectroCallback;
    private const int SemaphoreCount = 1;
    internal bool IsInitialized;
    internal Action<MeasurementMetaData>? OnMeasurementMetaDataCallback;
    internal IMeasurementApiV1Dot1Listener? CurrentListener;
    internal bool TemporarilyDisabled;
}
