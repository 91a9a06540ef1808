/*
 * Bridges a locally loaded spectrometer driver to the measurement API: it selects the current
 * driver, wires its measure-status event, triggers calibration and measurements, and turns
 * finished spectra into spectro messages for one registered listener. Nearly all mutable state
 * (current driver, disabled flag, callbacks, listener, init semaphore) sits in the injected state
 * keeper, not in this class. SettingChangedAsync, reached through InitializeAsync, must run before
 * measurement events arrive, because it is what attaches CurrentDriverOnMeasureStatus. Driver work
 * that has no async variant is marshalled through the dispatcher. TemporaryDisable and
 * ReEnableAsync detach and reattach that handler around periods when measurements must be ignored.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Selratia.BusinessObject;
using Selratia.Biz.Datasets;
using Selratia.Biz.Factories.SampleAggregate;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Services.Spectro;
using Selratia.Domain.SpectroAbstraction.Dto;
using Selratia.Domain.SpectroAbstraction.Interfaces;
using Selratia.Domain.SpectroAbstraction.Interfaces.V2;
using Selratia.Framework.Architecture;
using Selratia.Localization.Abstractions;
using Selratia.Specify.Domain.Models.SampleAggregate;
using Selratia.Spectrometer.Abstractions;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Events;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Interfaces;
using Selratia.Spectrometer.Legacy.Abstractions;
using Selratia.Spectrometer.Legacy.Biz;
using C15.Biz.Extensions;
using DbSpectroMgnt = Selratia.Biz.Datasets.SpectrumDS;
using D8Spectrum = Selratia.Biz.Datasets.SpectrumDS.SpectrumRow;
using Selratia.Domain.Interfaces.Factory;
using Constants = Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Startup.Main.MeasurementApi
{
    /// <summary>
    /// Local implementation of the measurement API; measurement callbacks go through the
    /// single-listener IMeasurementApiV1Dot1 overload rather than the subscriber-based one.
    /// </summary>
    public class LocalMeasurementApiV1 :
        IMeasurementApiV1,
        IDisposable,
        ICanSetStandardsOnSpectroDevice,
        IMeasurementApiV1Dot1
    {
        private readonly IDispatcher dispatcher;
        private readonly ISpectrumConditionFactory spectrumConditionFactory;
        private readonly IColibriLoggerSingleton log;
        private readonly ISpectroMessageFactory spectroMessageFactory;
        private readonly ISpectrumEncrypter spectrumEncrypter;
        /// <summary>
        /// Owner of the driver, flags, callbacks, listener and semaphore that every method here
        /// reads and writes; the only field this class mutates itself is measurementMetaData.
        /// </summary>
        private readonly LocalMeasurementApiV1StateKeeper localMeasurementApiV1StateKeeper;
        private readonly ISpectroDriverLoader spectroDriverLoader;
        /// <summary>
        /// Last metadata loaded from the driver; it is attached to every WebSpectroDevice returned
        /// by the identifier methods.
        /// </summary>
        private MeasurementMetaData measurementMetaData;

        public LocalMeasurementApiV1(
            IColibriLoggerSingleton log,
            ISpectrumConditionFactory spectrumConditionFactory,
            IDispatcher dispatcher,
            ISpectroMessageFactory spectroMessageFactory,
            ISpectrumEncrypter spectrumEncrypter,
            LocalMeasurementApiV1StateKeeper localMeasurementApiV1StateKeeper,
            ISpectroDriverLoader spectroDriverLoader
        )
        {
            this.log = log;
            this.spectrumConditionFactory = spectrumConditionFactory;
            this.dispatcher = dispatcher;
            this.spectroMessageFactory = spectroMessageFactory;
            this.spectrumEncrypter = spectrumEncrypter;
            this.localMeasurementApiV1StateKeeper = localMeasurementApiV1StateKeeper;
            this.spectroDriverLoader = spectroDriverLoader;
        }

        public async Task InitializeAsync(CancellationToken cancellationToken)
        {
            // A fast exit once initialized; the flag is set only after SettingChangedAsync
            // completes without throwing, so a failed attempt leaves it false and the next call
            // tries again.
            if (localMeasurementApiV1StateKeeper.IsInitialized)
            {
                return;
            }

            bool waitSuccess = false;
            try
            {
                // Serializes initializations that use this keeper's semaphore; with an infinite
                // timeout the wait returns true once acquired, or throws if the token is
                // cancelled.
                waitSuccess = await localMeasurementApiV1StateKeeper.Semaphore
                    .WaitAsync(Timeout.Infinite, cancellationToken).ConfigureAwait(false);
                await SettingChangedAsync().ConfigureAwait(false);
                localMeasurementApiV1StateKeeper.IsInitialized = true;
            }
            catch (Exception ex)
            {
                // Cancellation and driver-setup failures both land here and are only logged, so
                // callers never see an exception from initialization.
                log.Error("Error while calling SettingChanged()", ex);
            }
            finally
            {
                // Release only if the wait actually acquired the semaphore; after a cancelled wait
                // waitSuccess is still false and nothing is released.
                if (waitSuccess)
                {
                    localMeasurementApiV1StateKeeper.Semaphore.Release();
                }
            }
        }

        public void RegisterOnMeasurementHandler(IMeasurementSubscriber viewModel,
            Action<IReadOnlyCollection<IReadOnlySpectroMessage>> callback)
        {
            // The callback-based registration is refused outright; local callers must register an
            // IMeasurementApiV1Dot1Listener instead.
            throw new Exception($"Local case has to use '{typeof(IMeasurementApiV1Dot1)}'");
        }

        public void UnregisterOnMeasurementHandler(IMeasurementSubscriber viewModel)
        {
            throw new Exception($"Local case has to use '{typeof(IMeasurementApiV1Dot1)}'");
        }

        public void FireNewMeasurementMetaDataEvent(MeasurementMetaData measurementMData)
        {
            // A null metadata (for example from a driver that cannot scan) is swallowed so
            // subscribers only ever receive real values.
            if (measurementMData == null)
            {
                return;
            }

            localMeasurementApiV1StateKeeper.OnMeasurementMetaDataCallback?.Invoke(measurementMData);
        }

        public void RegisterOnSelectedSpectroChanged(IMeasurementSubscriber viewModel,
            Action<WebSpectroDevice> callback)
        {
            // Only one view model can hold this slot; a new registration replaces both the owner
            // and the callback.
            localMeasurementApiV1StateKeeper.ActiveSelectedSpectroViewModel = viewModel;
            localMeasurementApiV1StateKeeper.OnNewSpectroCallback = callback;
        }

        public void UnRegisterOnSelectedSpectroChanged(IMeasurementSubscriber viewModel)
        {
            // Unregistering is ignored unless the caller is the current owner, so an old view
            // model cannot clear a newer one's callback.
            if (localMeasurementApiV1StateKeeper.ActiveSelectedSpectroViewModel == viewModel)
            {
                localMeasurementApiV1StateKeeper.OnNewSpectroCallback = null;
                localMeasurementApiV1StateKeeper.ActiveSelectedSpectroViewModel = null;
            }
        }

        public void TemporaryDisable()
        {
            // The flag is set even without a driver, so CurrentDriverOnMeasureStatus still
            // discards results if a driver appears before ReEnableAsync.
            localMeasurementApiV1StateKeeper.TemporarilyDisabled = true;
            if (localMeasurementApiV1StateKeeper.CurrentDriver == null)
            {
                return;
            }

            localMeasurementApiV1StateKeeper.CurrentDriver.MeasureStatus -= CurrentDriverOnMeasureStatus;
            // StopLocalTrigger runs on the dispatcher thread, as driver trigger calls elsewhere in
            // this class do.
            dispatcher.Invoke(() => { localMeasurementApiV1StateKeeper.CurrentDriver.StopLocalTrigger(); });
        }

        public async Task ReEnableAsync(CancellationToken ct = default)
        {
            localMeasurementApiV1StateKeeper.TemporarilyDisabled = false;
            if (localMeasurementApiV1StateKeeper.CurrentDriver == null)
            {
                return;
            }

            // Removing before adding keeps exactly one subscription with ordinary delegate events,
            // whether or not TemporaryDisable had removed it.
            localMeasurementApiV1StateKeeper.CurrentDriver.MeasureStatus -= CurrentDriverOnMeasureStatus;
            localMeasurementApiV1StateKeeper.CurrentDriver.MeasureStatus += CurrentDriverOnMeasureStatus;
            // Clears spectra gathered while disabled so they are not reported by the next finished
            // measurement.
            localMeasurementApiV1StateKeeper.CurrentDriver.Spectrum = new SpectrumBO();

            if (localMeasurementApiV1StateKeeper.CurrentDriver.IsLocalTrigger())
            {
                // The async trigger initialization is preferred when the driver offers it;
                // otherwise the synchronous one is called directly.
                if (localMeasurementApiV1StateKeeper.CurrentDriver is ISpectroDriverInitLocalTriggerAsync da)
                {
                    await da.InitLocalTriggerAsync(ct);
                }
                else
                {
                    localMeasurementApiV1StateKeeper.CurrentDriver.InitLocalTrigger();
                }
            }
        }

        public async Task SettingChangedAsync()
        {
            log.Debug("SettingChanged");
            // Detaches the previous driver first: its trigger is stopped and its event unhooked,
            // so it cannot report into this instance after being replaced.
            if (localMeasurementApiV1StateKeeper.CurrentDriver != null)
            {
                dispatcher.Invoke(() => { localMeasurementApiV1StateKeeper.CurrentDriver.StopLocalTrigger(); });
                localMeasurementApiV1StateKeeper.CurrentDriver.MeasureStatus -= CurrentDriverOnMeasureStatus;
            }

            // The driver is re-read from the static helper each time, so settings changes made
            // elsewhere take effect here.
            localMeasurementApiV1StateKeeper.CurrentDriver =
                Selratia.Spectrometer.Legacy.Biz.CurrentSpectroDriverHelperClass.GetCurrentDriver();

            if (localMeasurementApiV1StateKeeper.CurrentDriver != null)
            {
                localMeasurementApiV1StateKeeper.CurrentDriver.Spectrum = new SpectrumBO();
                if (localMeasurementApiV1StateKeeper.CurrentDriver.IsLocalTrigger())
                {
                    try
                    {
                        // Connection is probed through the synchronous interface first; if that
                        // interface is missing or its check returns false, the async interface is
                        // tried; a driver with neither throws into the catch below.
                        var connectionMessage = "";
                        var connectionSuccessful = false;
                        if (localMeasurementApiV1StateKeeper.CurrentDriver is ISpectroDriverConnectSync spectroDriverConnectSync &&
                            spectroDriverConnectSync.CheckConnection(out var msg))
                        {
                            log.Info(msg);
                            connectionMessage = msg;
                            connectionSuccessful = true;
                            // Local trigger is started only after a successful connection check,
                            // and on the dispatcher thread.
                            dispatcher.Invoke(() => { localMeasurementApiV1StateKeeper.CurrentDriver.InitLocalTrigger(); });
                        }
                        else
                        {
                            if (localMeasurementApiV1StateKeeper.CurrentDriver is ISpectroDriverConnectAsync spectroDriverConnectAsync)
                            {
                                // Example: an async-only driver answering Success=false with a
                                // message logs that message, skips InitLocalTrigger, yet still
                                // gets the status handler attached below.
                                ConnectionResponse response = await spectroDriverConnectAsync.CheckConnectionAsync();
                                connectionMessage = response.Message;
                                if (response.Success)
                                {
                                    connectionSuccessful = true;
                                    dispatcher.Invoke(() => { localMeasurementApiV1StateKeeper.CurrentDriver.InitLocalTrigger(); });
                                }
                            } else 
                            {
                                throw new Exception("Spectro connection issue");
                            }
                        }
                        
                        // A synchronous check that fails falls into the async branch, so this
                        // error log only carries an async response's message.
                        if (!connectionSuccessful)
                        {
                            log.Error(connectionMessage);
                        }
                    }
                    catch (Exception ex)
                    {
                        log.Error("Failed to call InitLocalTrigger on current driver", ex);
                    }
                }

                // Attached whether or not the connection check succeeded, so a driver that
                // connects later can still deliver measurements.
                localMeasurementApiV1StateKeeper.CurrentDriver.MeasureStatus += CurrentDriverOnMeasureStatus;
            }

            // Notifies the registered view model of the new selection; with no driver the display
            // name is null.
            localMeasurementApiV1StateKeeper.OnNewSpectroCallback?.Invoke(new WebSpectroDevice(
                localMeasurementApiV1StateKeeper.CurrentDriver?.DriverDisplayName, ""));
        }

        public async Task<IReadOnlyCollection<WebSpectroDevice>> GetSpectroIdentifiersAsync()
        {
            await Task.Delay(0).ConfigureAwait(false);
            // Lists every loadable driver by display name, not just the active one, each carrying
            // the cached metadata.
            return spectroDriverLoader.GetSortedSpectroDriverDisplayNames()
                .Select(displayNames =>
                    new WebSpectroDevice(displayNames, "", MeasurementMetaData)
                ).ToList();
        }

        public WebSpectroDevice GetActiveSpectroIdentifier()
        {
            // Lazily resolves the driver if SettingChangedAsync has not run yet, so this getter
            // can change the keeper's state.
            if (localMeasurementApiV1StateKeeper.CurrentDriver == null)
            {
                localMeasurementApiV1StateKeeper.CurrentDriver =
                    CurrentSpectroDriverHelperClass.GetCurrentDriver();
            }

            return new WebSpectroDevice(
                localMeasurementApiV1StateKeeper.CurrentDriver?.DriverDisplayName, "", MeasurementMetaData);
        }

        public Task<string> GetLastSelectedSpectroIdentifierAsync()
        {
            // The local case keeps no remembered selection, so an empty identifier is returned.
            return Task.FromResult("");
        }

        public Task<Tuple<bool, string>> SetActiveSpectroIdentifierAsync(string deviceIdToActivate)
        {
            throw new NotImplementedException("only called by WebMeasurementsViewModel so must be only implemented in WebMeasurementApiV1");
        }

        public SpectrumCondition SpectrumConditionOfActiveSpectro
        {
            get
            {
                // Only the first conditions row is used; null when there is no driver or the table
                // is absent or empty.
                SpectrumConditionsDS.SpectrumConditionsRow spectrumConditionsRow =
                    localMeasurementApiV1StateKeeper.CurrentDriver?.SpectrumConditions.SpectrumConditions?
                        .FirstOrDefault();

                return spectrumConditionsRow == null ? null : spectrumConditionFactory.Create(spectrumConditionsRow);
            }
        }

        public Tuple<bool, string> ReconnectCurrentDevice()
        {
            // Reports success without touching the driver.
            return new Tuple<bool, string>(true, "");
        }

        public MeasurementMetaData MeasurementMetaData
        {
            get => measurementMetaData;
            set => measurementMetaData = value;
        }

        public async Task<Tuple<bool, string>> TriggerSetMeasurementMetaDataAsync(
            MeasurementMetaData measurementMData)
        {
            // All driver property writes and the trigger restart run together on the dispatcher,
            // and the method returns only after that work completes.
            await dispatcher.BeginInvoke(() =>
            {
                if (localMeasurementApiV1StateKeeper.CurrentDriver is ITwoDimensionsScanCapableDriver twoDimDriver)
                {
                    // Only values that are present are written, so a metadata carrying just
                    // RowCount leaves PatchHeight unchanged.
                    if (measurementMData.PatchHeight.HasValue)
                    {
                        twoDimDriver.PatchHeight = measurementMData.PatchHeight.Value;
                    }

                    if (measurementMData.RowCount.HasValue)
                    {
                        twoDimDriver.RowCount = measurementMData.RowCount.Value;
                    }
                }

                // Not an else branch: a driver implementing both the one- and two-dimension
                // interfaces receives all four values.
                if (localMeasurementApiV1StateKeeper.CurrentDriver is IOneDimensionScanCapableDriver oneDimDriver)
                {
                    if (measurementMData.PatchWidth.HasValue)
                    {
                        oneDimDriver.PatchWidth = measurementMData.PatchWidth.Value;
                    }

                    if (measurementMData.PatchCount.HasValue)
                    {
                        oneDimDriver.PatchCount = measurementMData.PatchCount.Value;
                    }
                }

                if (localMeasurementApiV1StateKeeper.CurrentDriver is IScanCapableDriver)
                {
                    localMeasurementApiV1StateKeeper.CurrentDriver
                        .StopLocalTrigger(); //Required to rebuild currentSpectroconfiguration
                    localMeasurementApiV1StateKeeper.CurrentDriver
                        .InitLocalTrigger(); //Required to rebuild currentSpectroconfiguration
                }
            });
            return new Tuple<bool, string>(true, "");
        }

        public Task<Tuple<bool, string>> LoadMeasurementMetaDataAsync()
        {
            // Reads metadata from the current driver, caches it, then notifies the metadata
            // subscriber; with a non-scan or missing driver the cache becomes null and no
            // notification is sent.
            MeasurementMetaData = LoadMeasurementMetaData(localMeasurementApiV1StateKeeper.CurrentDriver);
            FireNewMeasurementMetaDataEvent(MeasurementMetaData);
            return Task.FromResult(new Tuple<bool, string>(true, ""));
        }

        private static MeasurementMetaData LoadMeasurementMetaData(ISpectroDriver currentDriver)
        {
            // Most specific interface is tested first: a driver that is both two- and
            // one-dimension capable yields the five-value form including PatchHeight and RowCount.
            if (currentDriver is ITwoDimensionsScanCapableDriver twoDimDriver)
            {
                return new MeasurementMetaData(twoDimDriver.IsScanModeActive(),
                    twoDimDriver.PatchWidth, twoDimDriver.PatchCount, twoDimDriver.PatchHeight,
                    twoDimDriver.RowCount);
            }

            if (currentDriver is IOneDimensionScanCapableDriver oneDimDriver)
            {
                return new MeasurementMetaData(oneDimDriver.IsScanModeActive(), oneDimDriver.PatchWidth,
                    oneDimDriver.PatchCount);
            }

            if (currentDriver is IScanCapableDriver scanDriver)
            {
                return new MeasurementMetaData(scanDriver.IsScanModeActive());
            }

            // Also reached when currentDriver is null, since a type test on null is false.
            return null;
        }

        public Tuple<bool, string> TriggerConfiguration()
        {
            // Reports success without touching the driver.
            return new Tuple<bool, string>(true, "");
        }

        public Tuple<bool, string> TriggerCalibration()
        {
            ISpectroDriver spectroDriver = localMeasurementApiV1StateKeeper.CurrentDriver;
            if (spectroDriver == null)
            {
                return new Tuple<bool, string>(false, LiteralsResx.NoSpectrometerSelected);
            }

            ISpectroDriverCalibrateAsync spectroDriverCalibrateAsync = spectroDriver as ISpectroDriverCalibrateAsync;
            if (spectroDriverCalibrateAsync != null)
            {
                // Async calibration is started on the thread pool and not awaited, so success is
                // returned before calibration finishes.
                _ = Task.Run(() => spectroDriverCalibrateAsync.CalibrateAsync());
            }
            else
            {
                // Synchronous calibration runs on the dispatcher and is complete when this method
                // returns.
                dispatcher.Invoke(() => { spectroDriver.Calibrate(); });
            }

            return new Tuple<bool, string>(true, "");
        }

        public async Task<Tuple<bool, string>> TriggerMeasurementAsync(CancellationToken ct = default)
        {
            if (localMeasurementApiV1StateKeeper.CurrentDriver == null)
            {
                return new Tuple<bool, string>(false, LiteralsResx.NoSpectrometerSelected);
            }

            if (localMeasurementApiV1StateKeeper.CurrentDriver is ISpectroDriverMeasureAsync spectroDriverMeasureAsync)
            {
                // The spectrum buffer is emptied before measuring so that the finished-status
                // handler reports only this measurement's spectra.
                localMeasurementApiV1StateKeeper.CurrentDriver.Spectrum = new SpectrumBO();
                await spectroDriverMeasureAsync.MeasureAsync(ct).ConfigureAwait(false);
            }
            else
            {
                // Both the reset and the measurement run inside one dispatcher call, keeping them
                // in order on the driver's thread.
                dispatcher.Invoke(() =>
                {
                    localMeasurementApiV1StateKeeper.CurrentDriver.Spectrum = new SpectrumBO();
                    localMeasurementApiV1StateKeeper.CurrentDriver.Measure();
                });
            }

            return new Tuple<bool, string>(true, "");
        }

        public bool IsSpectroLiveViewCapable()
        {
            // False when no driver is selected.
            return localMeasurementApiV1StateKeeper.CurrentDriver is ILiveViewCapableDriver;
        }

        /// <summary>
        /// Converts a finished measurement into spectro messages and hands them to the listener;
        /// other statuses, non-driver senders and the disabled state are ignored.
        /// </summary>
        private void CurrentDriverOnMeasureStatus(object sender, MeasureStatusEventArgs eventArgs)
        {
            if (eventArgs.Status != MeasureStatusEventArgs.MeasurementStatus.Finished)
            {
                return;
            }

            if (!(sender is ISpectroDriver driver))
            {
                return;
            }

            if (localMeasurementApiV1StateKeeper.TemporarilyDisabled)
            {
                return;
            }

            var messageList = new List<IReadOnlySpectroMessage>();
            for (int i = 0; i < driver.Spectrum.Spectrum.Count; i++)
            {
                DbSpectroMgnt.SpectrumRow spectrumRow = driver.Spectrum.Spectrum[i];
                // Gloss readings tied to this spectrum row by OID; null when the driver carries no
                // sample or extension table, empty when no non-null gloss matches.
                List<double> glossValues = driver.Spectrum.SampleBO
                    ?.Sample_Spectrum_Ext
                    ?.Where(s => s.Sample_SpectrumRow.Sample_OID == spectrumRow.Spectrum_OID && !s.IsGlossNull())
                    .Select(g => g.Gloss)
                    .ToList();
                double? averageGloss = null;
                // Example: matching gloss values 10 and 12 give averageGloss 11; with no matches
                // it stays null.
                if (glossValues != null && glossValues.Any())
                {
                    averageGloss = glossValues.Average();
                }

                Temperature unitTemperature = null;
                Temperature surfaceTemp = null;
                double? humidity = null;

                // Environment values come from the first sample spectrum whose OID equals this
                // row's Spectrum_OID; without one they all stay null.
                var spectrum = driver.Spectrum.SampleBO?.Sample_Spectrum
                    .FirstOrDefault(sampleSpectrum => sampleSpectrum.Sample_OID == spectrumRow.Spectrum_OID);
                if (spectrum != null)
                {
                    unitTemperature = spectrum.GetUnitTemperature();
                    surfaceTemp = spectrum.GetSurfaceTemperature();
                    humidity = spectrum.GetHumidity();
                }

                SpectrumDS.SpectrumConditionsRow spectrumConditionsRow = spectrumRow.SpectrumConditionsRow;
                var geometry = spectrumConditionsRow.GetGeometryType();
                var specular = spectrumConditionsRow.GetSpecularType();
                var sgeo =
                    Constants.SpecularGeometryType.FromSpecularAndGeometryOrDefault(geometry, specular);
                var aperture = spectrumConditionsRow.GetAperture();
                var instrType =
                    Constants.InstrumentType.FromIdOrDefault(spectrumConditionsRow.GetInstrumentTypeId());
                var intrumSerialNumber = spectrumConditionsRow.GetInstrumentSerialNumber();
                var cutOff = spectrumConditionsRow.GetCutOff();
                // The stored state is cast to the spectrometer constants enum before being
                // converted for the message.
                var bandpassCorrectedState = ((Constants.BandpassCorrectedState?)spectrumConditionsRow.GetBandpassCorrectedState()).ConvertToSpectro();

                if (spectrumConditionsRow.GetInstrumentType() ==
                    Constants.InstrumentType.MELRENIX)
                {
                    throw new NotImplementedException("BYC-MAC for Local Measurement API v1");
                }

                IReadOnlySpectroMessage readOnlySpectrometerDto;
                // SCI/SCE geometry consumes two consecutive rows: row i is taken as SCI and row
                // i+1 as the second spectrum, and the extra i++ makes the loop resume at i+2.
                if (sgeo == Constants.SpecularGeometryType.D8SciSce)
                {
                    double[] spectrumArraySci = spectrumEncrypter.SpectrumStringToArray(spectrumRow.YData);
                    i++;
                    // Example: with three SciSce rows, rows 0 and 1 form one message; at i=2 the
                    // increment gives 3, which exceeds the last index 2, so the error is logged
                    // and row 2 is dropped.
                    if (i > driver.Spectrum.Spectrum.Count - 1)
                    {
                        log.ErrorFormat(
                            "not enough spectra for SciSce mode: {0} (index={1})", driver.Spectrum.Spectrum.Count, i);
                        continue;
                    }

                    D8Spectrum d8SpectrumRow = driver.Spectrum.Spectrum[i];
                    double[] spectrumArrayD8 = spectrumEncrypter.SpectrumStringToArray(d8SpectrumRow.YData);
                    // Gloss, condition and environment values of the pair are all taken from the
                    // first row; the second row only supplies its Y data.
                    if (averageGloss.HasValue || unitTemperature != null || surfaceTemp != null || humidity.HasValue)
                    {
                        readOnlySpectrometerDto = spectroMessageFactory.CreateSciSceWithGloss(
                            cutOff, aperture, instrType, intrumSerialNumber,
                            spectrumArraySci, spectrumArrayD8, averageGloss,
                            surfaceTemp, unitTemperature, bandpassCorrectedState, humidity);
                    }
                    else
                    {
                        // This branch is reached only when gloss, both temperatures and humidity
                        // are all absent, so the values passed here are null.
                        readOnlySpectrometerDto = spectroMessageFactory.CreateSciSce(
                            cutOff, aperture, instrType, intrumSerialNumber,
                            spectrumArraySci, spectrumArrayD8, surfaceTemp, unitTemperature, bandpassCorrectedState, humidity);
                    }

                }
                else
                {
                    double[] spectrumArray = spectrumEncrypter.SpectrumStringToArray(spectrumRow.YData);
                    // Any one of gloss, temperatures or humidity selects the WithGloss factory,
                    // even when averageGloss itself is null.
                    if (averageGloss.HasValue || unitTemperature != null || surfaceTemp != null || humidity.HasValue)
                    {
                        readOnlySpectrometerDto = spectroMessageFactory.CreateSingleWithGloss(
                            sgeo, cutOff, aperture, instrType, intrumSerialNumber,
                            spectrumArray, averageGloss, surfaceTemp, unitTemperature, bandpassCorrectedState, humidity);
                    }
                    else
                    {
                        readOnlySpectrometerDto = spectroMessageFactory.CreateSingle(
                            sgeo, cutOff, aperture, instrType, intrumSerialNumber,
                            spectrumArray, surfaceTemp, unitTemperature, bandpassCorrectedState, humidity);
                    }
                }

                messageList.Add(readOnlySpectrometerDto);
            }

            // The buffer is emptied after reading so a later Finished event does not report these
            // spectra again.
            driver.Spectrum = new SpectrumBO();
            // The list can be empty, for example when the buffer held no rows; it is still
            // forwarded to the listener.
            FireNewMeasurementEvent(messageList);
        }

        public void Dispose()
        {
        }

        public void SetStandards(IHasStandardSpectra hasStandardSpectra)
        {
            // A null spectra collection is rejected before the driver check; an empty one passes
            // and clears the driver's standards.
            if (hasStandardSpectra.GetStandardSpectra() == null)
            {
                log.Warn("No spectra provided.");
                return;
            }

            if (localMeasurementApiV1StateKeeper.CurrentDriver == null)
            {
                log.Warn("No current driver.");
                return;
            }

            // Drivers that cannot take reference standards are skipped without a log entry.
            if (localMeasurementApiV1StateKeeper.CurrentDriver is ICanSetReferenceStandards driver)
            {
                log.Debug("Setting standards on Simulator because we are in DEBUG mode.");
                var overWhiteStandards = hasStandardSpectra.GetStandardSpectra();
                log.DebugFormat("Setting '{0}' spectra as standards.", overWhiteStandards.Count);

                // Only the spectral data of each standard is copied into a new list for the
                // driver.
                driver.ReferenceStandardSpectralDataList =
                    overWhiteStandards.Select(r => r.SpectralData).ToList();
            }
        }

        public void RegisterOnMeasurementMetaDataChanged(IMeasurementSubscriber viewModel,
            Action<MeasurementMetaData> callback)
        {
            // Shares the ActiveSelectedSpectroViewModel slot with
            // RegisterOnSelectedSpectroChanged, so registering here changes the owner checked by
            // both unregister methods.
            localMeasurementApiV1StateKeeper.ActiveSelectedSpectroViewModel = viewModel;
            localMeasurementApiV1StateKeeper.OnMeasurementMetaDataCallback = callback;
        }

        public void UnRegisterOnMeasurementMetaDataChanged(IMeasurementSubscriber viewModel)
        {
            // Only the owning view model can clear the callback; a mismatched caller leaves
            // everything as is.
            if (localMeasurementApiV1StateKeeper.ActiveSelectedSpectroViewModel != viewModel)
            {
                return;
            }

            localMeasurementApiV1StateKeeper.OnMeasurementMetaDataCallback = null;
            localMeasurementApiV1StateKeeper.ActiveSelectedSpectroViewModel = null;
        }

        public void RegisterOnMeasurementHandler(IMeasurementApiV1Dot1Listener listener)
        {
            // A second listener is rejected until UnregisterOnMeasurementHandler has cleared the
            // first.
            if (localMeasurementApiV1StateKeeper.CurrentListener != null)
            {
                throw new InvalidOperationException(
                    "listener must be unregistered first - there can only be one listener at once by design");
            }

            localMeasurementApiV1StateKeeper.CurrentListener = listener;
        }

        public void UnregisterOnMeasurementHandler()
        {
            // Clears unconditionally; whichever listener was registered stops receiving
            // measurements.
            localMeasurementApiV1StateKeeper.CurrentListener = null;
        }

        public void FireNewMeasurementEvent(IReadOnlyCollection<IReadOnlySpectroMessage> readOnlySpectroMessages)
        {
            // Without a registered listener the messages are discarded.
            localMeasurementApiV1StateKeeper.CurrentListener?.OnMeasurement(readOnlySpectroMessages);
        }
    }
}
