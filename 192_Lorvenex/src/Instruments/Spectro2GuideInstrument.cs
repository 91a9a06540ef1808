using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Lorvenex.Data;
using Lorvenex.Data.Communication;
using Lorvenex.Instruments.Core.Wrapper;
using Lorvenex.Instruments.InstrumentCommands;
using Lorvenex.Internal;
using Lorvenex.Conversion.Spectro2Guide;
using Lorvenex.Instruments.COM;
using Microsoft.Extensions.Logging;

namespace Lorvenex.Instruments
{
    /// <summary>
    /// Spektro Guide Instrumentklasse
    /// </summary>
    [ComVisible(true)]
    [Guid("407A86E4-C578-4293-A6DC-F6099CB8223B")]
    [ClassInterface(ClassInterfaceType.None)]
    public class Spectro2GuideInstrument : Instrument, ISpectro2GuideInstrument
    {
        public virtual event EventHandler OnlineEndReached;
        public virtual event EventHandler<Spectro2GuideMeasureValueEventArgs> MeasureEndReached;
        public virtual event EventHandler<Spectro2GuideMeasureValueEventArgs> ZoneNameChanged;
        public virtual event EventHandler<Spectro2GuideOnlineErrorEventArgs> OnlineError;
        public virtual event EventHandler MeasureValueDeleted;
        public virtual event EventHandler MeasureZoneEndReached;
        public virtual event EventHandler IsBusyChanged;

        private bool eventRegistered;
        private bool isInOnlineMode;
        private bool isBusy;

        /// <summary>
        /// Konstruktor
        /// </summary>
        public Spectro2GuideInstrument(InstrumentManager manager, InstrumentEntry entry)
            : base(manager, entry)
        {
            eventRegistered = false;
            isInOnlineMode = false;
            isBusy = false;

            // Registers the country list as a user type so the names can be offered as values;
            // order follows Spectro2GuideCountries.Countries.
            UserType countries = new UserType("Countries");
            foreach (var c in Spectro2GuideCountries.Countries)
            {
                countries.Values.Add(new UserTypeValue(countries, c.Name));
            }
            UserTypes.AddType(countries);
            UserTypes.AddType(EnumOperations.GetUserType<Spectro2GuideOnlineMeasureMode>());

            Portable = new PortableInstrumentCommands(this);
            Diagnostic = new DiagnosticCommands(this);
            DateTime = new InstrumentDateTimeCommands(this);
            WiFi = new InstrumentWiFiCommands(this, 
                Spectro2GuideCountries.Countries);
           
            // The instrument's own commands are added before the command factories' sets, so they
            // are in place before the factory commands are added.
            AddCommands();

            AddCommands(Diagnostic);
            AddCommands(Portable);
            AddCommands(DateTime);
            AddCommands(WiFi);
        }

        /// <summary>
        /// Gets the command factory for portable instrument commands
        /// </summary>
        public virtual PortableInstrumentCommands Portable { get; }

        /// <summary>
        /// Gets the command factory for diagnostic commands
        /// </summary>
        public virtual DiagnosticCommands Diagnostic { get; }

        /// <summary>
        /// Gets the command factory for DateTime commands
        /// </summary>
        public virtual InstrumentDateTimeCommands DateTime { get; }

        /// <summary>
        /// Gets the command factory for WiFi commands
        /// </summary>
        public virtual InstrumentWiFiCommands WiFi { get; }

        /// <summary>
        /// Gets if Instrument is D8 device (used in D8 extension)
        /// </summary>
        public bool IsD8Device =>
            DeviceGroup.Spectro2GuideD8
                .CatalogNumbers.Contains(InstrumentEntry.InstrumentInfo.CatalogNumber);


        /// <summary>
        /// Gets a value indicating whether the instrument is in online mode
        /// </summary>
        public virtual bool IsInOnlineMode
        {
            // The setter is private and always raises a property change, even when the value is
            // unchanged.
            get => isInOnlineMode;
            private set
            {
                isInOnlineMode = value;
                RaisePropertyChanged(nameof(IsInOnlineMode));
            }
        }
        

        /// <summary>
        /// Gets a value indication if instrument is busy measuring
        /// </summary>
        public virtual bool IsBusy
        {
            get => isBusy;

            // Every assignment raises both PropertyChanged and IsBusyChanged, including repeated
            // assignments of the same value, so listeners may see redundant notifications.
            private set
            {
                isBusy = value;
                RaisePropertyChanged(nameof(IsBusy));
                IsBusyChanged?.Invoke(this, new InstrumentEventArgs(this));
            }
        }
        /// <summary>
        /// Performs a measurement
        /// </summary>
        /// <returns>Measurement data</returns>
        Spectro2GuideMeasureData ISpectro2GuideInstrument.PerformMeasure()
        {
            // Explicit interface implementation that measures with default parameters; callers
            // holding the class type use the public overload instead.
            return PerformMeasure(new Spectro2GuideMeasureParam());
        }

        /// <summary>
        /// Konfiguration des Instruments
        /// </summary>
        private void AddCommands()
        {
            SupportedBinaryCommands.Add(new GetStandardInfosCommand(this));
            SupportedBinaryCommands.Add(new GetStandardCommand(this));
            SupportedBinaryCommands.Add(new GetStandardsCommand(this));
            SupportedBinaryCommands.Add(new SetStandardCommand(this));
            SupportedBinaryCommands.Add(new DeleteStandardCommand(this));
            SupportedBinaryCommands.Add(new GetTestSeriesInfosCommand(this));
            SupportedBinaryCommands.Add(new GetTestSeriesCommand(this));
            SupportedBinaryCommands.Add(new SetTestSeriesCommand(this));
            SupportedBinaryCommands.Add(new DeleteTestSeriesCommand(this));
            SupportedBinaryCommands.Add(new PerformMeasureCommand(this));
            SupportedBinaryCommands.Add(new OnlineStartCommand(this));
            SupportedBinaryCommands.Add(new OnlineEndCommand(this));
            SupportedBinaryCommands.Add(new OnlineMeasureCommand(this));
            SupportedBinaryCommands.Add(new OnlineIsActiveCommand(this));
            SupportedBinaryCommands.Add(new SetOnlineStatusCommand(this));
            SupportedBinaryCommands.Add(new OnlineDeleteSampleCommand(this));
            SupportedBinaryCommands.Add(new OnlineDeleteMeasurementCommand(this));
            SupportedBinaryCommands.Add(new GetOrganizerCommand(this));
            SupportedBinaryCommands.Add(new SetOrganizerCommand(this));
            SupportedBinaryCommands.Add(new DeleteOrganizerCommand(this));
            SupportedBinaryCommands.Add(new GetOrganizerInfosCommand(this));
            SupportedBinaryCommands.Add(new MeasureSampleCommand(this));
            SupportedBinaryCommands.Add(new OnlineSetStandardCommand(this));
            SupportedXmlCommands.Add(new XmlMeasureCommand(this));
            SupportedXmlCommands.Add(new ResetCommand(this));
            SupportedXmlCommands.Add(new GetDiagnosisDataCommand(this));
            SupportedXmlCommands.Add(new PerformWhiteCalibrationCommand(this));
            SupportedXmlCommands.Add(new PerformColorCheckCommand(this));
            SupportedXmlCommands.Add(new GetCalibrationStatusCommand(this));
            SupportedCompositeCommands.Add(new GetDefaultStandardCommand(this));
            SupportedCompositeCommands.Add(new SetXmlStandardCommand(this));
            SupportedCompositeCommands.Add(new GetSimpleTestSeriesInfosCommand(this));
            SupportedCompositeCommands.Add(new GetDefaultXmlStandardCommand(this));
            SupportedCompositeCommands.Add(new GetXmlStandardCommand(this));
            SupportedCompositeCommands.Add(new GetSimpleStandardInfosCommand(this));
            SupportedCompositeCommands.Add(new GetXmlTestSeriesCommand(this));
            SupportedCompositeCommands.Add(new XmlOnlineStartCommand(this));
            SupportedCompositeCommands.Add(new GetXmlStandardForMeasureSeriesCommand(this));
        }

        /// <summary>
        /// Get an complete testseries Object including all measurements and corresponding standard
        /// </summary>
        /// <param name="seriesId">id of testseries to fetch</param>
        /// <returns>complete testseries object</returns>
        public MeasureSeries GetXmlTestSeries(Guid seriesId)
        {
            return GetCommand<GetXmlTestSeriesCommand>().Run(seriesId);
        }

        /// <summary>
        /// Retrieves standard from instrument (marshal is already included)
        /// </summary>
        /// <param name="standardId">id of standard</param>
        /// <param name="absoluteStandard">if this is an absolute standard to measured with specific params</param>
        /// <returns>Standard type from instrument</returns>
        public Standard GetXmlStandard(Guid standardId, bool absoluteStandard)
        {
            return GetCommand<GetXmlStandardCommand>().Run(standardId, absoluteStandard);
        }

        /// <summary>
        /// Get default standard with defined standard settings
        /// </summary>
        /// <returns>default standard</returns>
        public Standard GetDefaultXmlStandard()
        {
            return GetCommand<GetDefaultXmlStandardCommand>().Run();
        }

        /// <summary>
        /// Gets Simple Standard List (instruments own returned type)
        /// </summary>
        /// <returns>List of Tuples(Standard Name, Standard Guid)</returns>
        public IList<Tuple<string, Guid>> GetSimpleStandardInfos()
        {
            return GetCommand<GetSimpleStandardInfosCommand>().Run();
        }

        /// <summary>
        /// Gets Simple TestSeries List (instruments own returned type)
        /// </summary>
        /// <returns>List of Tuples(Standard Name, Standard Guid)</returns>
        public IList<Tuple<string, Guid>> GetSimpleTestSeriesInfos()
        {
            return GetCommand<GetSimpleTestSeriesInfosCommand>().Run();
        }

        /// <summary>
        /// Gets the organizer from the instrument
        /// </summary>
        /// <param name="guid">The GUID of the organizer to fetch</param>
        /// <returns>The organizer with the given guid</returns>
        public virtual Organizer GetOrganizer(Guid guid)
        {
            return GetCommand<GetOrganizerCommand>().Run(guid);
        }

        /// <summary>
        /// Sets the organizer to the instrument
        /// </summary>
        /// <param name="organizer">The organizer to set</param>
        public virtual void SetOrganizer(Organizer organizer)
        {
            GetCommand<SetOrganizerCommand>().Run(organizer);
        }

        /// <summary>
        /// Deletes a specific organizer
        /// </summary>
        /// <param name="guid">The GUID of the organizer to delete</param>
        public virtual void DeleteOrganizer(Guid guid)
        {
            // Passing false as the second argument deletes only the given organizer; the guid is
            // what selects it.
            GetCommand<DeleteOrganizerCommand>().Run(guid, false);
        }

        /// <summary>
        /// Deletes all organizers
        /// </summary>
        /// <returns>The organizer reject reason</returns>
        public virtual byte DeleteAllOrganizers()
        {
            // Guid.Empty with true deletes all organizers; the returned byte is the device's
            // reject reason, which callers should check.
            return GetCommand<DeleteOrganizerCommand>().Run(Guid.Empty, true);
        }

        /// <summary>
        /// Holt die Standardinfo vom Instrument
        /// </summary>
        /// <returns>Standardinfo vom Instrument</returns>
        public virtual TSpectroGuideStandardHeader[] GetStandardInfos()
        {
            return GetCommand<GetStandardInfosCommand>().Run();
        }

        /// <summary>
        /// Holt einen bestimmten Standard vom Instrument
        /// </summary>
        /// <param name="guid">GUID des Standards</param>
        /// <returns>Standardinhalt</returns>
        public virtual TSpectroGuideStandard GetStandard(Guid guid)
        {
            return GetCommand<GetStandardCommand>().Run(guid);
        }

        /// <summary>
        /// Holt den Standard bei Init=2
        /// </summary>
        public virtual TSpectroGuideStandard GetDefaultStandard()
        {
            return GetCommand<GetDefaultStandardCommand>().Run();
        }

        /// <summary>
        /// Holt die Organizer-Info vom Instrument
        /// </summary>
        /// <returns>Organizer-Info vom Instrument</returns>
        public virtual TSpectroGuideOrganizerHeader[] GetOrganizerInfos()
        {
            return GetCommand<GetOrganizerInfosCommand>().Run();
        }

        /// <summary>
        /// Setzt einen Standard im Gerät
        /// </summary>
        /// <returns>Abweisungscode</returns>
        public virtual byte SetStandard(TSpectroGuideStandard standard)
        {
            return GetCommand<SetStandardCommand>().Run(standard);
        }

        /// <summary>
        /// Setzt einen Standard im Gerät
        /// </summary>
        public virtual void SetStandard(Standard standard)
        {
            GetCommand<SetXmlStandardCommand>().Run(standard);
        }

        /// <summary>
        /// Löscht einen Standard im Gerät
        /// </summary>
        /// <param name="guid">ID des Standards</param>
        /// <returns>Abweisungscode</returns>
        public virtual byte DeleteStandard(Guid guid)
        {
            // Returns the device's reject code; a nonzero value is not turned into an exception
            // here.
            return GetCommand<DeleteStandardCommand>().Run(guid, false);
        }

        /// <summary>
        /// Löscht alle Standards im Gerät
        /// </summary>
        /// <returns>Abweisungscode</returns>
        public virtual byte DeleteAllStandards()
        {
            // Guid.Empty together with the true flag requests deletion of every standard on the
            // device.
            return GetCommand<DeleteStandardCommand>().Run(Guid.Empty, true);
        }

        /// <summary>
        /// Holt die Messaufgabenliste vom Instrument
        /// </summary>
        /// <returns>Messaufgabenliste vom Instrument</returns>
        public virtual TSpectroGuideTestSeriesHeader[] GetTestSeriesInfos()
        {
            return GetCommand<GetTestSeriesInfosCommand>().Run();
        }

        /// <summary>
        /// Holt eine einzelne Messaufgabe vom Instrument
        /// </summary>
        /// <param name="guid">ID der Messaufgabe</param>
        /// <returns>Messaufgabe vom Instrument</returns>
        public virtual Tuple<TSpectroGuideTestSeries, IList<TSpectroGuideSample>> GetTestSeries(Guid guid)
        {
            return GetCommand<GetTestSeriesCommand>().Run(guid);
        }

        /// <summary>
        /// Sendet eine Messaufgabe zum Instrument
        /// </summary>
        /// <param name="testseries">Zu sendende Messaufgabe</param>
        /// <returns>Ablehnungscode</returns>
        public virtual byte SetTestSeries(TSpectroGuideTestSeries testseries)
        {
            return GetCommand<SetTestSeriesCommand>().Run(testseries);
        }

        /// <summary>
        /// Löscht einen einzelne Messaufgabe im Instrument
        /// </summary>
        /// <param name="guid">ID der zu löschenden Messaufgabe</param>
        /// <returns>Rückmeldung des Instruments</returns>
        public virtual byte DeleteTestSeries(Guid guid)
        {
            return GetCommand<DeleteTestSeriesCommand>().Run(guid, false);
        }

        /// <summary>
        /// Löscht alle Messaufgaben im Instrument
        /// </summary>
        /// <returns>Rückmeldung des Instruments</returns>
        public virtual byte DeleteAllTestSeries()
        {
            // Same pattern as the other delete-all calls: empty guid plus true clears all test
            // series.
            return GetCommand<DeleteTestSeriesCommand>().Run(Guid.Empty, true);
        }

        /// <summary>
        /// Holt den Standard einer Messreihe
        /// </summary>
        public Standard GetXmlStandardForMeasureSeries(Guid seriesId)
        {
            return GetCommand<GetXmlStandardForMeasureSeriesCommand>().Run(seriesId);
        }

        /// <summary>
        /// Startet eine xml-Online-Messung
        /// </summary>
        public void OnlineStart(Standard standard, bool measureAbsoluteCheckZones, bool opacityMode, bool measureStandard = false)
        {
            GetCommand<XmlOnlineStartCommand>().Run(standard, measureAbsoluteCheckZones, opacityMode, measureStandard);
        }
        /// <summary>
        /// Sendet das Start-Kommando
        /// </summary>
        /// <param name="param">Start-Parameter</param>
        /// <returns>Standard geladen</returns>
        public virtual byte[] OnlineStart(TSpectroGuideOnlineStartParams param)
        {
            // Event messages are registered once per online session; the flag is cleared again in
            // OnOnlineEnd, so a restart after an end registers them anew.
            if (!eventRegistered)
            {
                // These codes, with the top bit stripped, are the event numbers handled in
                // OnEvent: 0x8000019B to 0x8000019D give 411 to 413 and 0x800001A1 to 0x800001A5
                // give 417 to 421.
                RegisterEventMessage(0x8000019B);
                RegisterEventMessage(0x8000019C);
                RegisterEventMessage(0x8000019D);
                RegisterEventMessage(0x800001A1);
                RegisterEventMessage(0x800001A2);
                RegisterEventMessage(0x800001A3);
                RegisterEventMessage(0x800001A4);
                RegisterEventMessage(0x800001A5);

                eventRegistered = true;
            }

            // Online mode is set before the start command is sent, so it stays true even if the
            // command throws.
            IsInOnlineMode = true;
            return GetCommand<OnlineStartCommand>().Run(param);
        }

        /// <summary>
        /// Sendet das Standard-Kommando
        /// </summary>
        /// <param name="param">Standard-Parameter</param>
        /// <returns>Standard geladen</returns>
        public virtual byte[] OnlineSetStandard(TSpectroGuideOnlineSetStandardParams param)
        {
            return GetCommand<OnlineSetStandardCommand>().Run(param);
        }

        /// <summary>
        /// Sendet das Messe-starten-Kommando
        /// </summary>
        public virtual void OnlineMeasure()
        {
            // Busy is set before sending so listeners see it at once; it is cleared by the
            // device's end, zone or error events in OnEvent.
            IsBusy = true;
            GetCommand<OnlineMeasureCommand>().Run();
        }

        /// <summary>
        /// Sendet das Setze-Status-Kommando
        /// </summary>
        /// <param name="canEndCheckZone">Kann der Prüfzonendurchlauf noch abgebrochen werden</param>
        /// <param name="canEndSeries">Kann die Messung noch beendet werden</param>
        /// <param name="newSampleStarted">Ist ein neues Muster im Anlauf</param>
        /// <param name="currentName">Aktueller Name im Handscanner</param>
        /// <param name="caption">Aktueller Text als Überschrift im Messlauf</param>
        public virtual void SetOnlineStatus(
            bool canEndCheckZone, bool canEndSeries, bool newSampleStarted, string currentName, string caption)
        {
            // Create is used so the structure's fields are set up before the values are filled in.
            TSpectroGuideSetStatusParameter param = TSpectroGuideSetStatusParameter.Create();
            param.Name = currentName;
            param.canEndCheckZone = canEndCheckZone;
            param.canEndSeries = canEndSeries;
            param.newSampleStarted = newSampleStarted;
            param.Caption = caption;
            GetCommand<SetOnlineStatusCommand>().Run(param);
        }

        /// <summary>
        /// Löscht ein bestimmtes Muster im Gerät
        /// </summary>
        /// <param name="sampleGuid">GUID des zu löschenden Musters</param>
        /// <returns>Fehlerbit, falls Muster nicht vorhanden ist</returns>
        public virtual byte[] OnlineDeleteSample(Guid sampleGuid)
        {
            // Only the header guid is filled; the device identifies the sample by that guid.
            TSpectroGuideSample param = TSpectroGuideSample.Create();
            param.header.Guid = sampleGuid;
            return GetCommand<OnlineDeleteSampleCommand>().Run(param);
        }

        /// <summary>
        /// Löscht ein bestimmtes Muster im Gerät
        /// </summary>
        /// <param name="sample">Muster-Objekt</param>
        /// <returns>Fehlerbit, falls Muster nicht vorhanden ist</returns>
        public virtual byte[] OnlineDeleteSample(TSpectroGuideSample sample)
        {
            return GetCommand<OnlineDeleteSampleCommand>().Run(sample);
        }

        /// <summary>
        /// Löscht ein bestimmtes Messung im Gerät
        /// </summary>
        /// <param name="measurementGuid">GUID des zu löschenden Musters</param>
        /// <returns>Fehlerbit, falls Muster nicht vorhanden ist</returns>
        public virtual byte[] OnlineDeleteMeasurement(Guid measurementGuid)
        {
            // Uses a sample structure as the carrier, with the measurement guid placed in the
            // sample header.
            TSpectroGuideSample param = TSpectroGuideSample.Create();
            param.header.Guid = measurementGuid;
            return GetCommand<OnlineDeleteMeasurementCommand>().Run(param);
        }

        /// <summary>
        /// Löscht ein bestimmtes Messung im Gerät
        /// </summary>
        /// <param name="sample">Muster-Objekt</param>
        /// <returns>Fehlerbit, falls Muster nicht vorhanden ist</returns>
        public virtual byte[] OnlineDeleteMeasurement(TSpectroGuideSample sample)
        {
            return GetCommand<OnlineDeleteMeasurementCommand>().Run(sample);
        }

        /// <summary>
        /// Prüft, ob ein Online-Modus aktiv ist
        /// </summary>
        /// <returns>Kommandoergebnis</returns>
        public virtual bool OnlineIsActive()
        {
            return GetCommand<OnlineIsActiveCommand>().Run();
        }

        /// <summary>
        /// Sendet das Beenden-Kommando
        /// </summary>
        public virtual void OnlineEnd()
        {
            GetCommand<OnlineEndCommand>().Run();
        }

        /// <summary>
        /// Verarbeitet ein von außen ausgelöstes Ereignis des Instruments
        /// </summary>
        /// <param name="parameter">Event-Parameter</param>
        protected override void OnEvent(InstrumentEventParameter parameter)
        {
            base.OnEvent(parameter);

            // Events that arrive outside an online session are handled only by the base class.
            if (!eventRegistered)
                return;

            // evtl. Userbyte in Eventcode maskieren
            uint eventCode = parameter.Parameter & 0x7FFFFFFF;
            switch (eventCode)
            {
                // Unlike every other case, 411 marks the instrument busy; the log text reads
                // OnOnlineEnd even though OnOnlineEnd is not called here.
                case 411:
                    IsBusy = true;
                    Logger.LogInformation("event OnOnlineEnd '{0}'", this);
                    break;

                // Each remaining event first clears busy and then forwards; codes not listed are
                // ignored.
                case 412:
                    IsBusy = false;
                    OnMeasureEnd(parameter);
                    break;

                case 413:
                    IsBusy = false;
                    OnOnlineEnd();
                    break;

                case 417:
                    IsBusy = false;
                    OnZoneNameChanged(parameter);
                    break;

                case 418:
                    IsBusy = false;
                    OnMeasureZoneEnd(parameter);
                    break;

                case 419:
                    IsBusy = false;
                    OnSampleDeleted(parameter);
                    break;
                case 420:
                    IsBusy = false;
                    OnMeasurementDeleted(parameter);
                    break;

                case 421:
                    IsBusy = false;
                    OnOnlineError(parameter);
                    break;
            }
        }

        /// <summary>
        /// Methode zum Aufrufen nach Empfang des Online-Ende-Ereignisses
        /// </summary>
        protected virtual void OnOnlineEnd()
        {
            Logger.LogInformation("event OnOnlineEnd '{0}'", this);
            // Online mode is cleared before unregistering, so it is false even if unregistering
            // fails.
            IsInOnlineMode = false;

            if (eventRegistered)
            {
                try
                {
                    UnregisterEventMessage(0x8000019B);
                    UnregisterEventMessage(0x8000019C);
                    UnregisterEventMessage(0x8000019D);
                    UnregisterEventMessage(0x800001A1);
                    UnregisterEventMessage(0x800001A2);
                    UnregisterEventMessage(0x800001A3);
                    UnregisterEventMessage(0x800001A4);
                    UnregisterEventMessage(0x800001A5);
                }
                catch (LORVENEXCommunicationException)
                {
                    // Wenn das Ende-Ereignis von Impact z.B. automatisch kam, konnte die Messung nach OnlineEnd schon beendet sein.
                    // Es war nicht mehr möglich, die Registrierung eines Events wieder aufzuheben.
                    // Also in diesem Fall, die Exception ignorieren.
                }

                // The flag is cleared even when unregistering threw, so the next OnlineStart
                // registers all events again.
                eventRegistered = false;
            }

            // Raised after the state is reset, so handlers may start a new session at once.
            OnlineEndReached?.Invoke(this, new InstrumentEventArgs(this));
        }

        /// <summary>
        /// Methode zum Aufrufen nach Empfang des Messende-Ereignisses
        /// </summary>
        /// <param name="data">Empfangsdaten</param>
        protected virtual void OnMeasureEnd(InstrumentEventParameter data)
        {
            Logger.LogInformation("event OnMeasureEnd '{0}'", this);
            // The event payload is read as a binary TSpectroGuideSample; its layout must match
            // that structure.
            MeasureEndReached?.Invoke(this, new Spectro2GuideMeasureValueEventArgs(
                StructuresOperations.FromBinary<TSpectroGuideSample>(data.ResultData)));
        }

        /// <summary>
        /// Methode zum Aufrufen nach Empfang des Messwert-Name-Geändert-Ereignisses
        /// </summary>
        /// <param name="data">Empfangsdaten</param>
        protected virtual void OnZoneNameChanged(InstrumentEventParameter data)
        {
            Logger.LogInformation("event OnNameChanged '{0}'", this);
            ZoneNameChanged?.Invoke(this, new Spectro2GuideMeasureValueEventArgs(
                StructuresOperations.FromBinary<TSpectroGuideSample>(data.ResultData)));
        }

        /// <summary>
        /// Methode zum Aufrufen nach Empfang des Messzonenende-Ereignisses
        /// </summary>
        /// <param name="data">Empfangsdaten</param>
        protected virtual void OnMeasureZoneEnd(InstrumentEventParameter data)
        {
            Logger.LogInformation("event OnMeasureZoneEnd '{0}'", this);
            // MeasureZoneEndReached is a plain EventHandler, so handlers receive the sample only
            // by casting the arguments.
            MeasureZoneEndReached?.Invoke(this, new Spectro2GuideMeasureValueEventArgs(
                StructuresOperations.FromBinary<TSpectroGuideSample>(data.ResultData)));
        }

        /// <summary>
        /// Methode zum Aufrufen nach Empfang des Muster-Löschen-Ereignisses
        /// </summary>
        /// <param name="data">Empfangsdaten</param>
        protected virtual void OnSampleDeleted(InstrumentEventParameter data)
        {
            // Only logged; no event is raised for a deleted sample.
            Logger.LogInformation("event OnSampleDeleted '{0}'", this);
        }

        /// <summary>
        /// Methode zum Aufrufen nach Empfang des Messung-Löschen-Ereignisses
        /// </summary>
        /// <param name="data">Empfangsdaten</param>
        protected virtual void OnMeasurementDeleted(InstrumentEventParameter data)
        {
            Logger.LogInformation("event OnMeasurementDeleted '{0}'", this);
            MeasureValueDeleted?.Invoke(this, new EventArgs());
        }
        /// <summary>
        /// Methode zum Aufrufen nach Empfang des Online-Error-Ereignisses
        /// </summary>
        /// <param name="data">Empfangsdaten</param>
        protected virtual void OnOnlineError(InstrumentEventParameter data)
        {
            Logger.LogInformation("event OnOnlineError '{0}'", this);
            // The first four bytes of the payload hold the error code; a payload shorter than four
            // bytes makes BitConverter throw.
            var retVal = BitConverter.ToInt32(data.ResultData, 0);
            var text = ReturnCodes.Lookup(retVal);
            OnlineError?.Invoke(this, new Spectro2GuideOnlineErrorEventArgs(retVal, text));
        }

        /// <summary>
        /// Performs a measure 
        /// </summary>
        /// <returns>Measurement</returns>
        public virtual Spectro2GuideMeasureData PerformMeasure(Spectro2GuideMeasureParam param)
        {
            return GetCommand<PerformMeasureCommand>().Run(param);
        }

        /// <summary>
        /// Performs measure and returns instruments own MeasureValue Object
        /// </summary>
        /// <returns>supported MeasureValue Object</returns>
        public virtual MeasureValue XmlMeasure()
        {
            return GetCommand<XmlMeasureCommand>().Run();
        }

        /// <summary>
        /// Sends Command to extract diagnostic data from Device
        /// </summary>
        /// <returns>Diagnosis-Data within managed Object</returns>
        public virtual Spectro2GuideDiagnosisData GetDiagnosisData()
        {
            return GetCommand<GetDiagnosisDataCommand>().Run();
        }

        /// <summary>
        /// Resets the device physically with power down and up again
        /// </summary>
        /// <param name="factoryReset">if true, factory reset options for Spectro2Guide Device will be in XmlOption</param>
        /// <param name="calibrationReset">if true,  factory calibration was reset</param>
        /// <returns>Successful or Not</returns>
        public virtual bool Reset(bool factoryReset, bool calibrationReset)
        {
            return GetCommand<ResetCommand>().Run(factoryReset, calibrationReset);
        }

        /// <summary>
        /// Performs a complete measure with complete Payload (analytics)
        /// </summary>
        public virtual TSpectroGuideSample MeasureSample(TSpectroGuideStandard guid)
        {
            return GetCommand<MeasureSampleCommand>().Run(guid);
        }


        /// <summary>
        /// Lazy: each standard is fetched from the device only when enumerated, and enumerating
        /// twice queries the device twice.
        /// </summary>
        public IEnumerable<Standard> GetStandards()
        {
            foreach (TSpectroGuideStandardHeader spectroGuideStandardHeader in GetStandardInfos())
            {
                yield return GetStandard(spectroGuideStandardHeader.Guid).ToStandard(
                    InstrumentEntry.InstrumentInfo.CatalogNumber, InstrumentEntry.InstrumentInfo.SerialNumber);
            }
        }

        protected internal TSpectroGuideStandard GetStandardForMeasureSeries(Guid id)
        {
            var series = GetTestSeries(id);
            // A series with an absolute standard carries its settings inline, so no separate
            // standard is read from the device.
            if (series.Item1.header.HasAbsolutStandard())
            {
                // Only the settings are filled; every other member of the returned standard keeps
                // its default.
                return new TSpectroGuideStandard()
                {
                    settings = series.Item1.absoluteStandard
                };
            }
            else
            {
                return this.GetStandard(series.Item1.header.StandardGuid);
            }
        }

        /// <summary>
        /// Performs a White Calibration with an white tile, outside of a white port
        /// </summary>
        public virtual void PerformWhiteCalibration()
        {
            GetCommand<PerformWhiteCalibrationCommand>().Run();
        }

        /// <summary>
        /// Performs Color Check
        /// </summary>
        public virtual void PerformColorCheck()
        {
            GetCommand<PerformColorCheckCommand>().Run();
        }
        /// <summary>
        /// Gets Calibration Status
        /// </summary>
        /// <returns>status info</returns>
        public virtual Spectro2GuideCalibrationStatusInfo GetCalibrationStatus()
        {
            return GetCommand<GetCalibrationStatusCommand>().Run();
        }
    }
}
