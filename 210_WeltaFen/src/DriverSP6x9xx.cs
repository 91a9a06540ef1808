/*
 * Serial-line driver base for one spectrometer family. InitInstrument replaces the port, resets
 * the reply counter and checks CTS before IsInitialized is set. Transact and SendCommand check CTS
 * again, write the command and pause after it. Port events reach OnReceiveStatus, which turns a
 * 31-value reply into a spectrum on SpectrumBo and steps a three-reply cycle. A receive error
 * disposes the driver, and ErrorCheck turns return codes into localized message boxes.
 */
using System;
using System.Globalization;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Exceptions;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Events;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.RequiredInterfaces;
using Selratia.Spectrometer.Localization.Abstractions;
using Selratia.Spectrometer.Legacy.Abstractions;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Exceptions;
using System.Threading;

namespace WeltaFen
{
    public abstract class DriverSP6x9xx : DriverBase
    {

        protected DriverSP6x9xx(IObjectFactory objectFactory, InstrumentType instrumentType) : base(objectFactory)
        {
            // The logger is tagged with the instrument id before anything is logged, so this
            // driver's log lines can be told apart.
            Logger = objectFactory.Create<ISpectrometerLogger>();
            Logger.SetDriverId(instrumentType.InstrumentId);

            SpectroMessageBoxHelper = objectFactory.Create<ISpectroMessageBoxHelper>();

            ResManager = TextRes.ResourceManager;
        }

        #region constants

        public class Sp6X9XxConstants
        {
            public static readonly string SpotLarge = "14mm";
            public static readonly string SpotMedium = "8mm";
            public static readonly string SpotSmall = "4mm";
        }

        #endregion

        #region protected members

        protected readonly ISpectrometerLogger Logger;
        protected readonly ISpectroMessageBoxHelper SpectroMessageBoxHelper;

        /// <summary>
        /// Null until InitInstrument runs, replaced on every init and disposed by Dispose.
        /// </summary>
        protected JH.CommBase.ComPort Port;

        /// <summary>
        /// Position in the reply cycle: 0 expects the spectrum line, and 1 and 2 are only counted.
        /// </summary>
        protected int ResponseCount = 0;

        /// <summary>
        /// Serves both as the pause in milliseconds after each write and as the number of 1 ms CTS
        /// polls in CheckConnected, so changing it changes both.
        /// </summary>
        protected const int WaitAfterTransaction = 100;
        protected const int TransactionTimeout = 15 * 1000; // in milliseconds

        #endregion

        #region IDisposable Member

        /// <summary>
        /// Releases the port even when Dispose was never called explicitly.
        /// </summary>
        ~DriverSP6x9xx()
        {
            Logger.LogDebug("~DriverSP6x9xx()");
            Dispose();
        }

        /// <summary>
        /// Declared with new, so it runs only when called through this type or a subtype. Clearing
        /// IsInitialized makes the next command initialize again.
        /// </summary>
        public new void Dispose()
        {
            IsInitialized = false;
            Port?.Dispose();
        }
        #endregion

        #region event handling

        protected void OnTransmissionDone(Object o, EventArgs ea)
        {

        }

        protected void OnReceiveException(Object o, System.EventArgs ea)
        {
            Logger.LogInformation("OnReceiveException");

            if (ea is JH.CommBase.ComPort.ReceiveExceptionEventArgs e)
            {
                var excp = e.exception;
                Logger.LogError(excp, "OnReceiveException " + excp.Message);
                SpectroMessageBoxHelper.ErrorWithCaption(excp.Message, SpectroLiteralsResx.ERROR);
            }

            // Runs whether or not the arguments carried an exception, so any receive error drops
            // the connection.
            Dispose();
        }

        public void OnReceiveStatus(Object o, System.EventArgs ea)
        {
            if (!(ea is JH.CommBase.ComPort.ReceiveEventArgs re)) return;
            var reply = re.s;

            Logger.LogDebug($"OnReceiveStatus {reply} ResponseCount:{ResponseCount}");


            switch (ResponseCount)
            {
                case 0:
                    var spec = reply.Split(',');
                    // A reply without exactly 31 fields adds nothing and leaves the counter at 0.
                    // It is logged only while no spectrum has been recorded yet.
                    if (spec.Length != 31)
                    {
                        int num = 0;
                        if (SpectrumBo != null) num = SpectrumBo?.Spectrum?.Count ?? 0; // also check SpectrumBo for null, although asserted by IsInitialized!
                        if (num == 0 /*=> no successful measurement before*/)
                        {
                            // More fields than expected are logged as a device language setting
                            // that writes numbers the parser cannot read.
                            if(spec.Length>31)
                            {
                                Logger.LogWarning("OnReceiveStatus COL-6222 DEUTSCH/FRANCAIS?! -> Zahlen koennen nicht verarbeitet werden! Chiffres bizarres! => Geraet/Spectro:Konfiguration:Sprache/Langue:English ! - result is: " + reply);
                                return;
                            }
                            Logger.LogInformation("OnReceiveStatus no spectral data! Device must be in 'QA' or 'Analyze' to send any spectral data (COL-6222) - result is: " + reply);
                        }
                    }
                    else
                    {
                        // fill spectrum structure...
                        var dtemp = new double[31];
                        for (int i = 0; i < 31; i++)
                        {
                            // The invariant culture reads '.' as the decimal point whatever the PC
                            // locale is. Each value is scaled by 1/100, so "8523" becomes 85.23.
                            dtemp[i] = (double)(Double.Parse(spec[i], CultureInfo.InvariantCulture) / 100);
                        }

                        SpectrumBo.AddSpectrum(dtemp);
                        Logger.LogDebug($"OnReceiveStatus -> spectrum added");
                        // The cycle advances, and progress is reported, only after a full spectrum
                        // is stored.
                        ResponseCount++;
                        FireMeasureStatus(MeasureStatusEventArgs.MeasurementStatus.measurementInProgress);
                    }
                    break;
                // The two replies after the spectrum are counted without inspection, and after the
                // third the cycle restarts at 0.
                case 1:
                    ResponseCount++;
                    break;
                case 2:
                    ResponseCount = 0;
                    break;
                default:
                    ResponseCount = 0;
                    break;
            }
        }

        #endregion

        #region Port Communication
        /// <summary>
        /// Opens the line to the instrument and checks that it is attached and switched on (CTS).
        /// The commands of a driver call this first while IsInitialized is false; a line already
        /// open is closed first, and a new measurement cycle starts at reply 0.
        /// </summary>
        protected void InitInstrument()
        {
            // The old port is released first so the line is not held twice.
            Port?.Dispose();
            Port = new JH.CommBase.ComPort();
            ResponseCount = 0;

            CheckConnected();
            // Reached only if CheckConnected did not throw.
            IsInitialized = true;
        }

        protected string Transact(string cmd)
        {
            CheckConnected();

            string response;
            Logger.LogDebug("Transact: " + cmd);
            response = Port.Transact(cmd);
            Logger.LogDebug("Transact: " + cmd + " -> " + response);
            // The pause gives the instrument time before the next command.
            Thread.Sleep(WaitAfterTransaction);

            return response;
        }

        protected void SendCommand(string cmd)
        {
            CheckConnected();

            Logger.LogDebug("SendCommand: " + cmd);
            Port.SendCommand(cmd);
            Thread.Sleep(WaitAfterTransaction);
        }

        // The following method is used to check if there is really a connection
        private void CheckConnected()
        {
            // Polls CTS up to 100 times with a 1 ms sleep between polls. A null Port ends the loop
            // at once, so the method throws the not-connected exception.
            var IsConnected = false;

            for (int i = 0; i < WaitAfterTransaction; i++)
            {
                if (Port == null)
                    break;

                if (Port.CTS())
                {
                    IsConnected = true;
                    break;
                }

                Thread.Sleep(1);
            }

            if (!IsConnected)
                throw new SpectrometerNotConnectedException(SpectroLiteralsResx.InstrumentNotConnectedOrSwitchOff);
        }
        #endregion

        #region error detection

        /// <summary>
        /// "&lt;00&gt;" means success. Otherwise characters 1 and 2 are upper-cased into a key, so
        /// "&lt;0a&gt;" becomes "Error0A". That key's localized text is shown to the user, and the
        /// method returns false.
        /// </summary>
        protected bool ErrorCheck(string retCode)
        {
            if (retCode == "<00>")
                return true;

            retCode = retCode.Substring(1, 2);
            retCode = retCode.ToUpper();
            retCode = "Error" + retCode;


            Logger.LogError("Error (=driver command not successful -> MsgBox to user): " + retCode);
            SpectroMessageBoxHelper.ErrorWithCaption(GetLiteral(retCode), SpectroLiteralsResx.ERROR);

            return false;
        }

        #endregion
    }
}
