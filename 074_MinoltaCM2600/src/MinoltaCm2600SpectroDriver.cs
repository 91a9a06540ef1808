/*
 * Drives a reflectance spectrophotometer over an RS-232 serial port by exchanging comma-separated
 * text commands and answers. Transact writes one command line and polls shared flags until
 * _port_DataReceived, which runs on the port's event thread, has collected the answer into
 * collectString or the per-spectrum result fields, while a one-shot timer marks timeouts and
 * triggers resends. Whether the handler treats incoming lines as a command answer, live spectra or
 * offline records depends on isInMeasurement and isOfflineData, so callers set those flags before
 * calling Transact. A configuration dataset loaded from XML in the constructor supplies the port,
 * geometry, aperture and wavelength count. InitInstrument opens the port lazily before any
 * instrument work, and Dispose closes it again. On top of this sit calibration, single and
 * local-trigger measurement, download of stored targets and samples, and upload of targets with
 * their tolerance and colour-equation settings.
 */
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Spectrometer.Abstractions.Interfaces;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Constants;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Enums;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.RequiredInterfaces;
using Selratia.Spectrometer.Private.Services;
using Selratia.Spectrometer.Legacy.Abstractions;
using Selratia.Spectrometer.Legacy.Model;
using Selratia.Spectrometer.Windows.OnTheWayOut.Abstractions;
using System;
using System.IO;
using Selratia.Biz.Interfaces;
using Selratia.Biz.Datasets;
using Selratia.BusinessObject;
using SpectrumCalc = Selratia.Computation.SpectrumCalc;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Specify.Infrastructure.Persistence.Entities.Enums;
using Selratia.Spectrometer.Windows.OnTheWayOut.UI;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.SequentialGuids;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Events;
using System.ComponentModel;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Text;
using Selratia.Framework;
using System.IO.Ports;
using System.Threading;
using System.Timers;
using ISpectrumConditions = Selratia.Biz.Interfaces.ISpectrumConditions;

namespace MinoltaCM2600
{
   /// <summary>
   /// Combines the base driver with several driver interfaces. Some ISpectroDriver members are
   /// implemented explicitly near the end of the class and simply forward to the base class.
   /// </summary>
   public class MinoltaCm2600SpectroDriver : DriverBase, ISpectroDriverV2, ISpectroDriver, IDisposable, IHasSpectroDriverConfiguration, ISpectroDriverConnectSync, ISpectroDriverNeedsCalibrationSync
   {

      #region Constructor/Destructor
      /// <summary>
      /// Resolves the logger, message box helper and instrument type service from the factory,
      /// wires the timeout timer and loads the configuration. The serial port is not opened here;
      /// that happens on first use through InitInstrument.
      /// </summary>
      public MinoltaCm2600SpectroDriver(IObjectFactory objectFactory)
          : base(objectFactory)
      {
         // Initialize logger with driver-id
         logger = objectFactory.Create<ISpectrometerLogger>();
         // The static MasterInstrumentType is already initialised before any instance constructor
         // runs, so its id is available here.
         logger.SetDriverId(MasterInstrumentType.InstrumentId);

         // Every dialog shown by this driver goes through this helper, including the errors raised
         // inside Transact and ErrorCheck.
         spectroMessageBoxHelper = objectFactory.Create<ISpectroMessageBoxHelper>();
         instrumentTypeService = objectFactory.Create<IInstrumentTypeService>();

         // The following lines must not be removed or changed!
         // It is needed for the dynamic language switching of the message text.
         ResManager = TextRes.ResourceManager;

         // Timer Init
         timerTimeOut.Elapsed += new ElapsedEventHandler(timerTimeOut_Elapsed);

         // InitDriver needs the message helper and the timer handler set above, and it leaves the
         // port closed with the spectrum conditions filled in.
         InitDriver();
      }

      /// <summary>
      /// Releases the serial port if the instance is collected without an explicit Dispose call.
      /// </summary>
      ~MinoltaCm2600SpectroDriver()
      {
         // Dispose only touches the port and IsInitialized, so it can run here without any managed
         // state being required.
         Dispose();
      }
      #endregion

      #region Properties
      /// <summary>
      /// Reports the same static instrument type that the logger id and DisplayName are taken from.
      /// </summary>
      protected override InstrumentType DriverMasterInstrumentType
      {
         get
         {
            return MasterInstrumentType;
         }
      }

      public override string DriverDisplayName
      {
         get
         {
            return DisplayName;
         }

      }

      /// <summary>
      /// Shared by DisplayName, DriverMasterInstrumentType and the logger id, so all three always
      /// name the same instrument.
      /// </summary>
      public static readonly InstrumentType MasterInstrumentType = InstrumentType.KONICA_MINOLTA_CM_2600D_2500D;

      public static string DisplayName
      {
         get
         {
            return MasterInstrumentType.DisplayName;
         }
      }

      /// <summary>
      /// When a different dataset is assigned, its content is merged into the existing instance
      /// rather than the reference being replaced. A ConfigurationControl built on that instance
      /// therefore keeps working against live data.
      /// </summary>
      public System.Data.DataSet ConfigurationDS
      {
         get
         {
            return configurationDs;
         }
         set
         {
            // Assigning the same instance skips the clear and merge. Clearing it first and then
            // merging it into itself would leave it empty.
            if(configurationDs != value)
            {
               configurationDs.Clear();
               configurationDs.Merge(value);
            }
            // Runs on every assignment, even an identical one, so the published spectrum
            // conditions always follow the current SPIN, aperture, wavelength and cutoff settings.
            InitSpectrumConditions();
         }
      }
      /// <summary>
      /// Passed to BusinessLayerHelper when upload picks the stored measurement that best matches
      /// this instrument's conditions.
      /// </summary>
      private readonly IInstrumentTypeService instrumentTypeService;
      #endregion

      #region IT8.7Driver Members
      /// <summary>
      /// Loads the per-driver XML configuration and falls back to defaults whenever the file is
      /// missing, cannot be read, or lacks any of the required columns. It then caches the
      /// local-trigger flag and builds the spectrum conditions.
      /// </summary>
      private void InitDriver()
      {
         // The file name is derived from InstrumentDriverId, so each driver id keeps its own
         // configuration file.
         string configFullFileName = SpectrometerPathService.GetConfigFileFullFileName(InstrumentDriverId);

         // File is there ?
         if(File.Exists(configFullFileName))
         {
            // Create the new Driver-Specific-DataSet
            configurationDs = new MinoltaCM2600ConfigDS();
            // ReadXml throws on a file whose schema does not match the typed dataset. The catch
            // replaces the whole dataset rather than keeping a partly filled one.
            try
            {
               configurationDs.ReadXml(configFullFileName);
            }
            catch
            {
               // Old file format => create default config
               CreateDefaultConfiguration();
            }
         }
         else // Nein
         {
            // ... means updated the new Driver-Specific-DataSet with default values
            CreateDefaultConfiguration();
         }

         // check the content
         MinoltaCM2600ConfigDS.ConfigurationRow configRow = configurationDs.Configuration[0];

         try
         {
            // Any null among these columns counts as an outdated file. The catch covers a file
            // that loaded without a Configuration row, because reading Configuration[0] would then
            // throw.
            if(configRow.IsSPINNull() || configRow.IsLocalTriggerNull() || configRow.IsComPortNull() || configRow.IsApertureNull()
              || configRow.IsWavelengthsNull() || configRow.IsCutoffFilterNull() || configRow.IsIsCM2600Null())
            {
               // old file format detected => set default
               CreateDefaultConfiguration();
            }
         }
         catch
         {
            // old file format detected => set default
            CreateDefaultConfiguration();
         }

         // Sets IsInitialized to false and drops any port. The first operation that needs the
         // instrument then opens it through InitInstrument.
         Dispose();

         // some optimization
         configRow = configurationDs.Configuration[0];
         // The row is fetched again because CreateDefaultConfiguration may have replaced
         // configurationDs with a new dataset.
         isLocalTrigger = configRow.LocalTrigger;

         // Must run after the defaults are settled, because it reads SPIN, aperture, wavelengths
         // and cutoff from the final row.
         InitSpectrumConditions();
      }

      /// <summary>
      /// get the Customer Specific Configuration control.
      /// </summary>
      public ConfigurationControlBase ConfigurationControl
      {
         // A new control is created on every get, bound to the driver's own dataset instance, so
         // edits made in it land in the same object the driver reads.
         get
         {
            // Ignored DataSet Arguments, because it overrides this argument in 
            // "ConfigurationDS.set" method/property.
            return new ConfigurationControl(configurationDs);
         }
      }

      /// <summary>
      /// Calibration Method
      /// </summary>
      public void Calibrate()
      {
         // Save old value of isInMeasurement to restore it after calibration.
         // This is necessary for local trigger; BAMA-641
         bool saveIsInMeasurement = isInMeasurement;
         // Becomes true only when the instrument answers CAL with OK00. Every other path,
         // including a caught exception, ends with the error dialog.
         bool calibrationSuccess = false;
         // With the flag cleared, _port_DataReceived handles replies as plain command answers
         // (state 1) rather than as spectrum lines, even while local-trigger measuring is active.
         isInMeasurement = false;

         try
         {
            if(!IsInitialized)
            {
               InitInstrument();
            }

            // The user is asked to prepare the black calibration step. Cancel restores the
            // measurement flag and returns without any dialog and without closing the port.
            string titleText = TextRes.CAPTION_CALIBRATE_BLACK;
            string messageText = TextRes.MESSAGE_CALIBRATE_BLACK;
            if(spectroMessageBoxHelper.OkCancelQuestionWithCaption(messageText, titleText) == SpectroMessageBoxHelperDialogResult.Cancel)
            {
               isInMeasurement = saveIsInMeasurement;
               return;
            }

            // Stretches the timeout to 20 × 1500 ms = 30 s per attempt, because the reply to this
            // command can take much longer than an ordinary answer.
            calibrationTimeOutMultiplier = 20;
            // First of the two calibration commands, sent only after the black-step prompt was
            // confirmed.
            string answerString = Transact("UZC");

            // ErrorCheck has already shown any warning or error, so this early return shows no
            // further calibration dialog.
            if(!ErrorCheck(answerString))
            {
               calibrationTimeOutMultiplier = 1;
               isInMeasurement = saveIsInMeasurement;
               return;
            }

            titleText = TextRes.CAPTION_CALIBRATE_WHITE;
            messageText = TextRes.MESSAGE_CALIBRATE_WHITE;
            if(spectroMessageBoxHelper.OkCancelQuestionWithCaption(messageText, titleText) == SpectroMessageBoxHelperDialogResult.Cancel)
            {
               calibrationTimeOutMultiplier = 1;
               isInMeasurement = saveIsInMeasurement;
               return;
            }

            // Sent only after the white-step prompt was confirmed, with the 30 s timeout from
            // above still in force.
            answerString = Transact("CAL");
            if(ErrorCheck(answerString))
            {
               calibrationSuccess = true;
            }
            calibrationTimeOutMultiplier = 1;
         }
         catch(System.Exception e)
         {
            logger.LogError(e, e.Message);
            calibrationTimeOutMultiplier = 1;
         }

         // In local-trigger mode the port stays open so the instrument can keep delivering
         // triggered measurements; otherwise the port is released after calibrating.
         if(!(isLocalTrigger))
         {
            Dispose();
         }
         // The result dialog also appears after an exception, which was only logged in the catch.
         if(calibrationSuccess)
         {
            spectroMessageBoxHelper.InformationWithCaption(TextRes.MESSAGE_CALIBRATED, TextRes.CAPTION_CALIBRATE);
         }
         else
         {
            spectroMessageBoxHelper.ErrorWithCaption(TextRes.MESSAGE_ERROR_IN_CALIBRATION, TextRes.CAPTION_CALIBRATE);
         }

         // Restores the flag saved at the start, so a local-trigger session that was active before
         // calibration keeps receiving spectra.
         isInMeasurement = saveIsInMeasurement;
      }

      /// <summary>
      /// Initiate the local trigger
      /// </summary>
      /// <returns></returns>
      public bool InitLocalTrigger()
      {
         // Opens the port and configures the instrument on demand. The second check detects a
         // failed open or setup, because InitInstrument only sets IsInitialized as its last step.
         if(!IsInitialized)
         {
            InitInstrument();
         }
         // A failed initialisation also clears the local-trigger flag, so later received data is
         // not treated as triggered measurements.
         if(!IsInitialized)
         {
            isLocalTrigger = false;
            return false;
         }

         // Switches the instrument into the mode in which it sends measurements without a request;
         // InitInstrument sends the same command when the configuration asks for local trigger.
         string answerString = Transact("SWE");
         if(!ErrorCheck(answerString))
         {
            isLocalTrigger = false;
            return false;
         }

         // From here on, each block of numberOfTransferredSpectra lines that arrives is turned
         // into a spectrum directly inside _port_DataReceived.
         isLocalTrigger = true;
         spectrumReceiveCount = 0;

         // Cancel lock-up, see BAMA-731
         isInMeasurement = true;
         // Clears earlier result strings so that a stale ER prefix on the SCI line cannot be seen
         // by the handler's error check.
         resultMeasurementSci = "";
         resultMeasurementSce = "";
         resultMeasurementSciCutoff = "";
         resultMeasurementSceCutoff = "";
         return true;
      }

      /// <summary>
      /// Answer the question for the local trigger
      /// </summary>
      /// <returns></returns>
      public bool IsLocalTrigger()
      {
         // Re-reads the flag from configuration, overwriting any in-memory value set by
         // InitLocalTrigger or StopLocalTrigger.
         MinoltaCM2600ConfigDS.ConfigurationRow configRow = configurationDs.Configuration[0];
         isLocalTrigger = configRow.LocalTrigger;
         return isLocalTrigger;
      }

      /// <summary>
      /// Stop the local trigger
      /// </summary>
      public void StopLocalTrigger()
      {
         // Only the driver-side flags are cleared; no command is sent, so the instrument itself is
         // not switched out of its trigger mode here.
         isLocalTrigger = false;
         isInMeasurement = false;
      }

      /// <summary>
      /// request a measurement
      /// </summary>
      /// <returns>true when measurement is correct</returns>
      public bool Measure()
      {
         // If initialisation fails, Dispose releases any half-opened port before the method
         // reports failure.
         if(!IsInitialized)
         {
            InitInstrument();
            if(!IsInitialized)
            {
               Dispose();
               return false;
            }
         }
         try
         {
            bool ready = false;
            string answerString;
            string[] stringData;
            // Polls the status up to 20 times with a 10 ms pause between polls. Each Transact call
            // adds its own waits, so this loop can take noticeably longer than 200 ms.
            for(int i = 0; i < 20; i++)
            {
               answerString = Transact("STR");
               if(code_ERROR == answerString)
               {
                  return false;
               }
               stringData = answerString.Split(',');
               if(stringData.Length > 1)
               {
                  // The instrument counts as ready when the second comma field is "0". For
                  // example, an answer "OK00,0" ends the loop, while "OK00,1" keeps polling.
                  if(stringData[1] == "0")
                  {
                     ready = true;
                     break;
                  }
               }
               // Short pause before the next status request.
               Thread.Sleep(10);
            }
            // After 20 polls without the ready value, an error dialog is shown and no measurement
            // command is sent.
            if(!ready)
            {
               string titleText = TextRes.CAPTION_INIT_INSTRUMENT;
               string messageText = TextRes.ERROR_INSTRUMENT_NOT_READY;
               spectroMessageBoxHelper.ErrorWithCaption(messageText, titleText);
               return false;
            }

            // Resets the receive counter and result strings before the measurement flag is raised,
            // so the handler files the coming lines into the cases for SCI, SCE and their cutoff
            // variants starting at case 0.
            spectrumReceiveCount = 0;
            isInMeasurement = true;
            resultMeasurementSci = "";
            resultMeasurementSce = "";
            resultMeasurementSciCutoff = "";
            resultMeasurementSceCutoff = "";
            // Allows 4 × 1500 ms = 6 s per timeout for the measurement answer; the value is set
            // back to 1 as soon as Transact returns.
            calibrationTimeOutMultiplier = 4;
            // While isInMeasurement is true, the handler stores each answer line as a spectrum and
            // sets collectString from the status prefix of the last one. Transact then waits up to
            // 2 s for all lines to arrive.
            answerString = Transact("MES");
            calibrationTimeOutMultiplier = 1;
            // Cleared right after the answer, so later command replies are handled as normal
            // answers again.
            isInMeasurement = false;

            // Answer checking: collectString holds either an error line starting with ER or the
            // first four characters of the last spectrum line, such as "OK00". Anything not
            // starting with OK is passed to ErrorCheck for the dialog.
            stringData = answerString.Split(',');
            if((stringData.Length == 0) || (!stringData[0].StartsWith("OK")))
            {
               ErrorCheck(answerString);
               return false;
            }

            // Parses the result strings filled by the handler and adds the spectrum to SpectrumBo.
            ExtractSpectrum();
            // Each successful measurement is also kept in the session history, which
            // DownloadHistory later returns.
            SampleHistory.Instance.Add(SpectrumBo);

         }
         catch(System.Exception e)
         {
            logger.LogError(e, e.Message);
            string titleText = TextRes.CAPTION_MEASURE;
            string messageText = TextRes.ERROR_MEASUREMENT + " " + e.Message;
            spectroMessageBoxHelper.ErrorWithCaption(messageText, titleText);
            return false;
         }
         return true;
      }

      /// <summary>
      /// Turns the stored answer lines into reflectance arrays and adds them to SpectrumBo
      /// according to the SPIN setting. It is used both by Measure and by the handler in
      /// local-trigger mode, and it resets spectrumReceiveCount for the next measurement.
      /// </summary>
      void ExtractSpectrum()
      {

         MinoltaCM2600ConfigDS.ConfigurationRow configRow = configurationDs.Configuration[0];

         // Extract the data from the strings.
         double[] extractionSCIData = new double[configRow.Wavelengths];
         // All four arrays have Wavelengths elements. The cutoff arrays are filled only on a
         // CM-2600 and otherwise stay zero and unused.
         double[] extractionSCEData = new double[configRow.Wavelengths];
         double[] extractionSCICutoffData = new double[configRow.Wavelengths];
         double[] extractionSCECutoffData = new double[configRow.Wavelengths];
         // Normal Wavelength Values from 400 nm to 700 nm, every 10nm(31 Values)
         int iFirstWaveLengthIndex = 5;
         // Field indices are chosen so the loop yields exactly Wavelengths values. With 31 the
         // loop reads fields 5 to 35 (31 values); with 36 it reads fields 3 to 38 (36 values);
         // with 16 it reads fields 5, 7, … 35 (16 values).
         int iLastWaveLengthIndex = 35;
         int iWavelengthStep = 1;
         // 36 values start two fields earlier and end three fields later than the 31-value range.
         if(36 == configRow.Wavelengths)
         {
            iFirstWaveLengthIndex = 3;
            iLastWaveLengthIndex = 38;
         }
         // 16 values use every second field of the 31-value range.
         if(16 == configRow.Wavelengths)
         {
            iWavelengthStep = 2;
         }
         // Fields are split on commas. The ranges above assume the leading fields hold status and
         // other information, not spectral data.
         string[] stringData = resultMeasurementSci.Split(',');
         string[] stringData2 = resultMeasurementSce.Split(',');
         int j = 0;
         // j advances once per read field, so it stays in step with the array whose length the
         // index range was chosen to match.
         for(int i = iFirstWaveLengthIndex; i <= iLastWaveLengthIndex; i += iWavelengthStep)
         {
            // Parsed with the invariant culture, so a decimal point is expected regardless of
            // system locale. The division by 100 turns a field such as "45.32" into 0.4532, the
            // inverse of the ×100 scaling used on upload.
            extractionSCIData[j] = double.Parse(stringData[i], System.Globalization.CultureInfo.InvariantCulture) / 100;
            extractionSCEData[j] = double.Parse(stringData2[i], System.Globalization.CultureInfo.InvariantCulture) / 100;
            j++;

         }
         // Only the CM-2600 delivers the two extra cutoff lines that the handler stores in its
         // cases 2 and 3.
         if(configRow.IsCM2600)
         {
            string[] stringData3 = resultMeasurementSciCutoff.Split(',');
            string[] stringData4 = resultMeasurementSceCutoff.Split(',');
            j = 0;
            for(int i = iFirstWaveLengthIndex; i <= iLastWaveLengthIndex; i += iWavelengthStep)
            {
               extractionSCICutoffData[j] = double.Parse(stringData3[i], System.Globalization.CultureInfo.InvariantCulture) / 100;
               extractionSCECutoffData[j] = double.Parse(stringData4[i], System.Globalization.CultureInfo.InvariantCulture) / 100;
               j++;

            }
         }

         // BeginMeasure and EndMeasure wrap the point where SpectrumBo receives the new data, so
         // listeners see the change between the two events.
         FireMeasureStatus(MeasureStatusEventArgs.MeasurementStatus.BeginMeasure);

         // Make a normal Spectrum.
         int iSpin = configRow.SPIN;
         // The cutoff arrays are used only when both this setting and IsCM2600 are true, the same
         // rule InitSpectrumConditions uses for its cutoff value of 400.
         bool ppcfOn = configRow.CutoffFilter;
         // SPIN 0 adds only the SCI data.
         if(0 == iSpin)
         {
            if(configRow.IsCM2600)
            {
               SpectrumBo.AddSpectrum(((ppcfOn == true) ? extractionSCICutoffData : extractionSCIData));
            }
            else
            {
               SpectrumBo.AddSpectrum(extractionSCIData);
            }

         }
         if(1 == iSpin)
         {
            if(configRow.IsCM2600)
            {
               SpectrumBo.AddSpectrum(((ppcfOn == true) ? extractionSCECutoffData : extractionSCEData));
            }
            else
            {
               SpectrumBo.AddSpectrum(extractionSCEData);
            }
         }
         // SPIN 2 adds both arrays as two entries, SCI with index 1 and SCE with index 2, the
         // layout InitSpectrumConditions announces with the combined geometry code.
         if(2 == iSpin)
         {
            if(configRow.IsCM2600)
            {
               if(ppcfOn)
               {
                  // Index 1 with false and index 2 with true is the same pairing used for every
                  // two-spectrum result in this driver, including the download routines.
                  SpectrumBo.AddSpectrum(extractionSCICutoffData, 1, false);
                  SpectrumBo.AddSpectrum(extractionSCECutoffData, 2, true);

               }
               else
               {
                  SpectrumBo.AddSpectrum(extractionSCIData, 1, false);
                  SpectrumBo.AddSpectrum(extractionSCEData, 2, true);
               }
            }
            else
            {
               SpectrumBo.AddSpectrum(extractionSCIData, 1, false);
               SpectrumBo.AddSpectrum(extractionSCEData, 2, true);
            }

         }
         // The counter is reset here, after the spectrum is built, so in local-trigger mode the
         // next triggered block starts again at case 0.
         FireMeasureStatus(MeasureStatusEventArgs.MeasurementStatus.EndMeasure);
         spectrumReceiveCount = 0;
      }

      /// <summary>
      /// Get the Instrument Image
      /// </summary>
      public Image InstrumentImage
      {
         get
         {
            // The name given is the embedded resource name; a missing resource yields a null
            // stream and the property returns null.
            using(Stream imageStream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("MinoltaCM2600.MinoltaCM2600.jpg"))
            {
               if(imageStream != null)
               {
                  // The image is copied into a new Bitmap because an Image loaded from a stream
                  // needs that stream to stay open, while this stream is closed at the end of the
                  // using block.
                  Image img = new Bitmap(Image.FromStream(imageStream));
                  return img;
               }
            }
            return null;
         }
      }

      /// <summary>
      /// Clean up medhod => close com-port, release memory, ...
      /// </summary>
      public void Dispose()
      {
         // Cleared first, so any later instrument access runs InitInstrument again and creates a
         // new port.
         IsInitialized = false;
         if(rs232Port != null)
         {
            if(rs232Port.IsOpen)
            {
               rs232Port.Close();
            }

            // The port is disposed and the field set to null. The driver object can still be used
            // afterwards, because InitInstrument creates a fresh SerialPort each time.
            rs232Port.Dispose();
            rs232Port = null;
         }
      }

      /// <summary>
      /// Check the Specify-Instrument connection => output the serial number, ...
      /// </summary>
      /// <param name="message">Output Message</param>
      /// <returns></returns>
      public bool CheckConnection(out string message, bool suppressMessageBoxes = false)
      {
         // While this flag is true, InitInstrument logs port errors without showing dialogs, so
         // this method can report them through its message instead.
         withinCheckConnection = true;

         if(!IsInitialized)
         {
            InitInstrument();
            if(!IsInitialized)
            {
               message = TextRes.ER_DISCONNECTED;
               return false;
            }
         }
         // The identification answer is split on commas: field 1 decides IsCM2600, field 2 is the
         // version text and field 3 the serial number. A shorter answer makes the indexing below
         // throw.
         string answerString = Transact("IDR");
         string[] stringData = answerString.Split(',');
         MinoltaCM2600ConfigDS.ConfigurationRow configRow = configurationDs.Configuration[0];
         // Same test as the "OK00,03" prefix check in InitInstrument, taken here from the split
         // field.
         configRow.IsCM2600 = ("03" == stringData[1]);
         string scVersion = stringData[2];
         // A dot is placed after the first character, so a field "123" is shown as "1.23".
         scVersion = scVersion.Insert(1, ".");
         // The serial number is also stored in the configuration row, from where the spectrum
         // conditions rows take it.
         string instrumentSerialNo = stringData[3];

         message = TextRes.MESSAGE_CONNECTED;
         message += "\n";
         message += System.String.Concat(TextRes.MESSAGE_PRODUCT_TYPE, " ", DriverDisplayName);
         message += "\n";
         message += System.String.Concat(TextRes.MESSAGE_BODY_NUMBER, " ", instrumentSerialNo);
         message += "\n";
         message += System.String.Concat(TextRes.MESSAGE_ROM_VERSION, " ", scVersion);

         // Only the dataset row in memory is updated here; nothing is written to disk in this
         // method.
         configRow.InstrumentSerialNo = instrumentSerialNo;

         // Reset only on the successful path; the early return for a failed connection leaves the
         // flag set.
         withinCheckConnection = false;
         return true;
      }
      #endregion

      #region private routine
      /// <summary>
      /// Rebuilds SpectrumConditionsBo as one row that describes what Measure will produce, using
      /// aperture, geometry, wavelength start and step, value count and cutoff taken from the
      /// configuration row.
      /// </summary>
      private void InitSpectrumConditions()
      {
         MinoltaCM2600ConfigDS.ConfigurationRow configRow = configurationDs.Configuration[0];

         // Aperture text "MAV" maps to "11"; any other value, for example "SAV", keeps "6".
         string aperture = "6";
         if(configRow.Aperture == "MAV")
         {
            aperture = "11";
         }

         // Hier muss zwingend "string" gesetzt werden, da ansonsten WPF Controls auf dieses Problem hinweisen, wenn alte Datenbanken evtl. noch default Messbedingungen enthalten bei denen dies nicht gesetzt ist!!
         string specular = "", geometry = "";

         // Check the Specular-Definition
         switch(configRow.SPIN)
         {
            case 0:
               specular = GeometryType.GEOMETRY_D8.Code;
               geometry = "SPIN";
               break;
            case 1:
               specular = GeometryType.GEOMETRY_D8.Code;
               geometry = "SPEX";
               break;
            case 2:
               specular = GeometryType.GEOMETRY_D8_SCI_SCE.Code;
               geometry = "NA";
               break;
         }

         // With the default 31 values the conditions read 400 nm in 10 nm steps; 36 values start
         // at 380 nm; 16 values use 20 nm steps. These match the field ranges read in
         // ExtractSpectrum.
         int nMinimumFrequenz = 400;
         int nMeasurementInterval = 10;
         if(36 == configRow.Wavelengths)
         {
            nMinimumFrequenz = 380;
         }
         if(16 == configRow.Wavelengths)
         {
            nMeasurementInterval = 20;
         }

         // 400 is written only when cutoff is configured and the connected instrument was detected
         // as a CM-2600; a CM-2500 always reports 0.
         int iCutOff = 0;
         if(configRow.CutoffFilter && configRow.IsCM2600)
         {
            iCutOff = 400;
         }


         // Clears the existing conditions so that exactly one row describes the current
         // configuration after each call.
         SpectrumConditionsBo.Clear();
         // The serial number comes from the configuration row, so rows built before
         // CheckConnection has run carry the stored value rather than one read from the
         // instrument.
         SpectrumConditionsBo.SpectrumConditions.AddSpectrumConditionsRow(
            SequentialGuidCreator.NewGuid(),
            "Reflectance",
            specular,
            geometry,
            nMinimumFrequenz,
            nMeasurementInterval,
            configRow.Wavelengths,
            "nm",
            "absolute",
            (string)SpectrumOriginType.Measured,
            SupplierName,
            InstrumentDriverId,
            configRow.InstrumentSerialNo,
            "",
            aperture,
            iCutOff, 0);
      }

      /// <summary>
      /// Open the COM port, Color Control Error Check, Get Status, Local/Offline Mode, Predefined settings,...
      /// </summary>
      private void InitInstrument()
      {
         // IsInitialized stays false on every early return below, so callers can test it after the
         // call to see whether the instrument is usable.
         IsInitialized = false;
         MinoltaCM2600ConfigDS.ConfigurationRow configRow = configurationDs.Configuration[0];
         // The cached flag is refreshed from configuration on every initialisation.
         isLocalTrigger = configRow.LocalTrigger;

         // Any previous port, for instance one left open after a failed status request, is
         // released before a new one is created for the configured COM port.
         rs232Port?.Dispose();
         // 9600 baud, no parity, 8 data bits and 1 stop bit are fixed here; only the port name
         // comes from configuration.
         rs232Port = new SerialPort(configRow.ComPort, 9600, Parity.None, 8, StopBits.One);
         // The read buffer is set to 1000 bytes.
         rs232Port.ReadBufferSize = 1000;
         // ReadLine inside the handler throws a TimeoutException after 1500 ms without a full
         // line. The handler catches it, logs it and clears dataReceived.
         rs232Port.ReadTimeout = transactionTimeout;
         rs232Port.WriteTimeout = 1000;
         // Every new port gets the handler attached, which is where all answers from the
         // instrument are read.
         rs232Port.DataReceived += new SerialDataReceivedEventHandler(_port_DataReceived);

         try
         {
            if(!rs232Port.IsOpen)
            {
               rs232Port.Open();
            }
         }
         catch(System.Exception e)
         {
            logger.LogError(e, e.Message);
            Dispose();
            if(!withinCheckConnection)
            {
               string titleText = TextRes.ER_NO_COM_PORTS;
               string messageText = TextRes.ER_COULD_NOT_OPEN_PORT + " " + e.Message;

               spectroMessageBoxHelper.ErrorWithCaption(messageText, titleText);
            }
            return;
         }
         // DTR and RTS are raised only after the port opened successfully.
         rs232Port.DtrEnable = true;
         rs232Port.RtsEnable = true;

         // Try to contact instrument.
         string answerString;
         string commandString;
         try
         {
            // Status request used as a first contact test. Transact returns code_ERROR after it
            // has already shown a connection dialog, so this branch returns without a further
            // message.
            answerString = Transact("STR");
            if(answerString == code_ERROR)
            {
               return;
            }
         }
         catch(System.Exception e)
         {
            logger.LogError(e, e.Message);
            Dispose();
            if(!withinCheckConnection)
            {
               string titleText = TextRes.ER_DISCONNECTED;
               string messageText = TextRes.MESSAGE_CHECK_CONNECTION + " " + e.Message;

               spectroMessageBoxHelper.ErrorWithCaption(messageText, titleText);
            }
            return;
         }

         // Update IsCM2600 Flag
         commandString = "IDR";
         // The identification answer decides the instrument variant, which the CPS command and the
         // number of spectrum lines per measurement depend on below.
         answerString = Transact(commandString);
         if(!ErrorCheck(answerString))
         {
            return;
         }

         // A CM-2600 answers with "03" as its second field, right after the OK00 status.
         configRow.IsCM2600 = answerString.StartsWith("OK00,03");

         // LocalTrigger/Online
         if(configRow.LocalTrigger)
         {
            commandString = "SWE";
            answerString = Transact(commandString);
         }
         else
         {
            // Sent when local trigger is off. RTS is then dropped and raised again with 100 ms
            // pauses before the next command.
            commandString = "SWD";
            answerString = Transact(commandString);
            rs232Port.RtsEnable = false;
            System.Threading.Thread.Sleep(waitAfterTransaction);
            rs232Port.RtsEnable = true;
            System.Threading.Thread.Sleep(waitAfterTransaction);
         }

         // Checks the answer to whichever of the two mode commands was sent.
         if(!ErrorCheck(answerString))
         {
            return;
         }

         // SPIN/SPEX, Miscellaneous Settings
         if(configRow.IsCM2600)
         {
            // The second field is "1" only for the aperture setting "SAV". A CM-2500 always
            // receives "CPS,0,1".
            commandString = "CPS,0,3";
            if(configRow.Aperture == "SAV")
            {
               commandString = "CPS,1,3";
            }

            // The CM-2600 returns four spectrum lines per measurement and the CM-2500 two; the
            // handler and Transact wait until this count is reached.
            numberOfTransferredSpectra = NUMBER_OF_TRANSFERRED_SPECTRA_CM2600;
         }
         else
         {
            commandString = "CPS,0,1";
            numberOfTransferredSpectra = NUMBER_OF_TRANSFERRED_SPECTRA_CM2500;
         }



         // Last setup command; only if its answer passes ErrorCheck does the instrument count as
         // initialised.
         answerString = Transact(commandString);
         if(!ErrorCheck(answerString))
         {
            return;
         }

         // Set only here, after every command in the sequence has passed.
         IsInitialized = true;
      }

      /// <summary>
      /// Port Data Received => is the one-stroke data-flow for all receiving bytes (long-term, asynchron call)
      /// </summary>
      /// <param name="sender">serial port</param>
      /// <param name="e"> event arguments</param>
      private void _port_DataReceived(object sender, SerialDataReceivedEventArgs e)
      {
         // 1: normal, 2: in measurement, 3: offline data
         int State = 1;
         // State 2 applies whenever a measurement is running, whether requested by Measure or
         // started by the instrument in local-trigger mode.
         if(isInMeasurement)
         {
            State = 2;
         }
         // Offline data wins over measurement when both flags are set, because state 3 is assigned
         // last.
         if(isOfflineData)
         {
            State = 3;
         }

         try
         {
            // State 2 stores each line in the result field selected by spectrumReceiveCount, one
            // line per event. If one event sees several buffered lines, the remaining ones wait
            // for the next event.
            if(2 == State)
            {
               // Data received when doing measurements
               MinoltaCM2600ConfigDS.ConfigurationRow configRow = configurationDs.Configuration[0];
               // The instrument variant decides how many cases exist. Counts beyond the last case
               // read nothing but still increase the counter.
               if(configRow.IsCM2600)
               {
                  // Lines arrive in a fixed order, so the counter alone decides which field a line
                  // belongs to. Resetting it to 0 before a measurement is required.
                  switch(spectrumReceiveCount)
                  {
                     case 0:
                        // SCI without Cutoff
                        resultMeasurementSci = rs232Port.ReadLine();
                        logger.LogDebug("_port_DataReceived-event: resultMeasurementSCI = " + resultMeasurementSci);
                        break;
                     case 1:
                        // SCE without Cutoff
                        resultMeasurementSce = rs232Port.ReadLine();
                        logger.LogDebug("_port_DataReceived-event: resultMeasurementSCE = " + resultMeasurementSce);
                        break;
                     case 2:
                        // SCI with Cutoff
                        resultMeasurementSciCutoff = rs232Port.ReadLine();
                        logger.LogDebug("_port_DataReceived-event: resultMeasurementSCICutoff = " + resultMeasurementSciCutoff);
                        break;
                     case 3:
                        // SCE with Cutoff
                        resultMeasurementSceCutoff = rs232Port.ReadLine();
                        logger.LogDebug("_port_DataReceived-event: resultMeasurementSCECutoff = " + resultMeasurementSceCutoff);
                        // The first four characters of the last expected line, for example "OK00",
                        // become the status that Measure checks after Transact returns.
                        collectString = resultMeasurementSceCutoff.Substring(0, 4);
                        break;

                  }
               }
               else
               {
                  switch(spectrumReceiveCount)
                  {
                     case 0:
                        // SCI without Cutoff
                        resultMeasurementSci = rs232Port.ReadLine();
                        logger.LogDebug("_port_DataReceived-event: resultMeasurementSCI = " + resultMeasurementSci);
                        break;
                     case 1:
                        // SCE without Cutoff
                        resultMeasurementSce = rs232Port.ReadLine();
                        logger.LogDebug("_port_DataReceived-event: resultMeasurementSCE = " + resultMeasurementSce);
                        collectString = resultMeasurementSce.Substring(0, 4);
                        break;
                  }
               }
               // The counter increases for every handled line, also for an error line, before the
               // error check below may reset it.
               spectrumReceiveCount++;
               dataReceived = true;
               // An error reply arrives as the first line and is therefore stored in
               // resultMeasurementSci. Moving it into collectString lets Transact return it and
               // lets Measure show it through ErrorCheck.
               if(resultMeasurementSci.StartsWith("ER"))
               {
                  string cachedCode = resultMeasurementSci;
                  collectString = resultMeasurementSci;
                  resultMeasurementSci = "";
                  spectrumReceiveCount = 0;
                  if(isLocalTrigger)
                  {
                     ErrorCheck(cachedCode);
                  }
               }
               // If Local Trigger and all Data received fire event to Specify as
               // synchronization method
               if(isLocalTrigger && isInMeasurement && spectrumReceiveCount == numberOfTransferredSpectra)
               {
                  // When the last expected line of a triggered measurement has arrived, the
                  // spectrum is built and stored directly on this event thread. ExtractSpectrum
                  // also resets the counter for the next trigger.
                  ExtractSpectrum();
                  SampleHistory.Instance.Add(SpectrumBo);
               }
            }
            // State 1 appends each line to collectString, so an answer that arrives in several
            // events is joined into one string for Transact.
            if(1 == State)
            {
               // Data received when sending a command without waiting for the answer
               collectString += rs232Port.ReadLine();
               logger.LogDebug("_port_DataReceived-event: Received " + collectString);
               dataReceived = true;
            }
            if(3 == State)
            {
               // Data received when reading offline data
               if(collectString.Length > 0)
               {
                  // The separator is placed only between lines, so splitting on it yields the
                  // header line at index 0 followed by one entry per spectrum line.
                  collectString = collectString + "\u0010" + rs232Port.ReadLine();
               }
               else
               {
                  collectString = rs232Port.ReadLine();
               }
               // The expected line count is adjusted only for these two download commands, based
               // on the header line of the record.
               if(command.StartsWith("SDR") || command.StartsWith("TDR"))
               {
                  // Only the header line is inspected: the counter is still 0 and the joined
                  // string is just that line.
                  if((spectrumReceiveCount == 0) && collectString.StartsWith("OK"))
                  {
                     string[] stringData = collectString.Split(',');
                     // Types "0" and "3" are the ones the download routines treat as containing
                     // both SCI and SCE, so they expect header plus two spectrum lines; every
                     // other type expects header plus one. For example, "OK00,1,…" sets 2.
                     if((stringData[1] == "3") || (stringData[1] == "0"))
                     {
                        numberOfResults = 3;
                     }
                     else
                     {
                        numberOfResults = 2;
                     }
                  }
               }
               // Each handled line counts, including the header.
               spectrumReceiveCount++;
               if(collectString.StartsWith("ER"))
               {
                  dataReceived = true;
               }
               // Transact is released only once the whole record has been collected, or earlier by
               // an ER line.
               if(spectrumReceiveCount >= numberOfResults)
               {
                  dataReceived = true;
               }
            }
         }
         catch(System.Exception ex)
         {
            // An exception, such as a ReadLine timeout, leaves dataReceived false, so Transact
            // keeps waiting until its timer forces a resend.
            logger.LogError(ex, ex.Message);
            dataReceived = false;
            logger.LogDebug("_port_DataReceived: Exception" + ex.Message);
         }
      }

      /// <summary>
      /// Sends one command and blocks until the handler signals an answer, resending on each timer
      /// timeout. Up to three attempts are made when the answer is empty, and code_ERROR is
      /// returned after the fifth timeout.
      /// </summary>
      private string Transact(string command)
      {
         // Stored in a field so the handler can tell a download command from other commands while
         // it collects lines.
         this.command = command;

         // This is the retry number of the transaction (2 is 3 times)
         int currentNumberOfTries = 0;

         // This is the number of retry to get the transaction working (4 is 5 times)
         int transactionErrorCode = 0;

         string retValue = "";
         noAnswerTimeOut = false;

         // The interval follows the multiplier set by the caller. For example, 1500 ms × 20 during
         // calibration gives 30 s before a timeout.
         timerTimeOut.Interval = transactionTimeout * calibrationTimeOutMultiplier;
         // With AutoReset off the timer fires once per Start, so each send is matched by exactly
         // one possible timeout.
         timerTimeOut.AutoReset = false;

         collectString = "";

         // Tries 1, 2 and 3 run; a further loop only happens when an answer was signalled but
         // collectString stayed empty.
         while(currentNumberOfTries <= 2)
         {
            currentNumberOfTries++;
            dataReceived = false;
            collectString = "";
            timerTimeOut.Start();

            logger.LogDebug(command);
            // WriteLine adds the port's newline to the command.
            rs232Port.WriteLine(command);
            // The wait loop polls flags written on the port and timer threads every 15 ms.
            while(!dataReceived)
            {
               // The timer set this flag, so no complete answer arrived within the interval and
               // the command is sent again.
               if(noAnswerTimeOut)
               {
                  logger.LogDebug("NoAnswerTimeOut in Transact, Number " + transactionErrorCode.ToString());
                  logger.LogDebug("NoAnswerTimeOut in Transact, Number " + transactionErrorCode.ToString());
                  // The counter is not reset between outer attempts, so it limits the timeouts for
                  // the whole call.
                  transactionErrorCode++;
                  // Trace: the first four timeouts each resend the command; the fifth gives up. At
                  // the default 1500 ms that is about 7.5 s with five sends in total.
                  if(transactionErrorCode > 4)
                  {
                     timerTimeOut.Stop();
                     logger.LogDebug("We give up in transact after " + transactionErrorCode.ToString() + " attempts. " + TextRes.MESSAGE_ERROR_IN_TRANSACT);

                     string titleText = TextRes.ER_COULD_NOT_OPEN_PORT;
                     string messageText = TextRes.MESSAGE_CHECK_CONNECTION;
                     spectroMessageBoxHelper.ErrorWithCaption(messageText, titleText);
                     // code_ERROR is a fixed text, not an instrument answer. Callers compare
                     // against it directly, and ErrorCheck shows it as an unknown code.
                     return code_ERROR;
                  }
                  // The flag is cleared before the timer restarts, so a stale timeout cannot cut
                  // short the new wait.
                  noAnswerTimeOut = false;
                  timerTimeOut.Start();
                  logger.LogDebug(command);
                  rs232Port.WriteLine(command);
               }
               // Sleeping between checks keeps the loop from spinning while the other threads
               // update the flags.
               Thread.Sleep(15);
            }


            // We got the answer, now check if all data is there
            if(command == "MES")
            {
               // An error from the measurement arrives at once and is returned without waiting for
               // spectrum lines.
               if((collectString.StartsWith("ER")) && (collectString.Length > 2))
               {
                  timerTimeOut.Stop();
                  logger.LogDebug("We got in Transact: " + retValue + "(" + retValue.Length.ToString() + " chars)");
                  return collectString;
               }
               // Otherwise waits up to 20 × 100 ms for the remaining spectrum lines, ending early
               // once the counter reaches the expected count.
               for(int i = 0; ((spectrumReceiveCount < numberOfTransferredSpectra) && (i < 20)); i++)
               {
                  Thread.Sleep(waitAfterTransaction);
               }
            }
            // The timer is stopped so a late expiry cannot mark the next transaction as timed out.
            timerTimeOut.Stop();
            retValue = collectString;
            logger.LogDebug("We got in Transact: " + retValue + "(" + retValue.Length.ToString() + " chars)");
            Thread.Sleep(waitAfterTransaction);
            // A non-empty answer ends the call. After a measurement it is empty only if the last
            // spectrum line, which sets collectString, has not arrived yet.
            if(retValue.Length > 0)
            {
               return retValue;
            }
            // Half a second pause before the outer loop resends the command.
            Thread.Sleep(500);
         }
         timerTimeOut.Stop();
         // After three empty answers an empty string is returned; ErrorCheck then reports it as an
         // unknown code.
         return retValue;
      }

      /// <summary>
      /// Runs on a timer thread and only raises the flag that Transact's wait loop polls.
      /// </summary>
      private void timerTimeOut_Elapsed(object sender, ElapsedEventArgs e)
      {
         noAnswerTimeOut = true;
      }

      /// <summary>
      /// Error checking for CM2500/2600
      /// </summary>
      /// <param name="retCode">return code from instrument</param>
      /// <returns>true, if "OK00" is detected</returns>
      private bool ErrorCheck(string retCode)
      {
         // Only answers beginning with OK00 count as success; every other outcome shows exactly
         // one dialog and returns false.
         if(retCode.StartsWith("OK00"))
         {
            return true;
         }

         string strCaption;
         string strMessage;

         // Other OK codes are shown as a warning whose text comes from GetLiteral for that code.
         if(retCode.StartsWith("OK"))
         {
            strCaption = TextRes.CAPTION_WARNING;
            strMessage = GetLiteral(retCode);
            spectroMessageBoxHelper.WarningWithCaption(strMessage, strCaption);
            return false;
         }
         // ER codes get an error dialog, again with text from GetLiteral.
         if(retCode.StartsWith("ER"))
         {
            strCaption = TextRes.CAPTION_ERROR;
            strMessage = GetLiteral(retCode);
            spectroMessageBoxHelper.ErrorWithCaption(strMessage, strCaption);
            return false;
         }

         // Anything else, including an empty answer or code_ERROR, is shown verbatim after the
         // unknown-code text.
         strCaption = TextRes.CAPTION_ERROR;
         strMessage = TextRes.ER_UNKNOWN_CODE + ": " + retCode;
         spectroMessageBoxHelper.ErrorWithCaption(strMessage, strCaption);
         return false;
      }

      /// <summary>
      /// Replaces the whole dataset, so TargetUpload rows from the old dataset are dropped along
      /// with the configuration.
      /// </summary>
      private void CreateDefaultConfiguration()
      {
         configurationDs = new MinoltaCM2600ConfigDS();
         // Creates the single Configuration row that the rest of the driver reads as
         // Configuration[0], with port COM1 and aperture MAV among its default values.
         configurationDs.Configuration.AddConfigurationRow("COM1", 0, true, "MAV", false, false, 1000, "", 31, true);
      }
      #endregion

      #region ISpectroDriverV2 Implementierung

      /// <summary>
      /// A new dictionary is built on each call. Most capabilities carry null, while the three
      /// download and upload entries carry the number 700 as their value.
      /// </summary>
      public IDictionary<DeviceCapability, object> GetDeviceCapabilities()
      {
         var capabilities = new Dictionary<DeviceCapability, object>
             {
                 { DeviceCapability.CALIBRATE, null },
                 { DeviceCapability.Spectrum, null },
                 { DeviceCapability.HAS_TEMPERATURE, null },
                 { DeviceCapability.DownloadSample, 700 },
                 { DeviceCapability.DownloadHistory, null },
                 { DeviceCapability.UploadStandard, 700 },
                 { DeviceCapability.SampleFolderDownload, 700 }
             };
         return capabilities;
      }

      /// <summary>
      /// Only sample download has a folder structure; for the other capabilities the method returns
      /// null.
      /// </summary>
      public FolderBO GetSamplesFolder(DeviceCapability sampleType, CancellationToken cancellationToken = default(CancellationToken))
      {
         FolderBO targetFolder = null;
         // Capabilities not named in the switch also fall through and return null.
         switch(sampleType)
         {
            case DeviceCapability.DownloadSample:
               targetFolder = ReadFolders();
               break;
            case DeviceCapability.DownloadStandard:
               break;
            case DeviceCapability.DownloadHistory:
               break;
         }

         return targetFolder;
      }

      /// <summary>
      /// Always null; this driver offers no target folders.
      /// </summary>
      public FolderBO GetTargetFolders(DeviceCapability sampleType, CancellationToken cancellationToken = default(CancellationToken))
      {
         return null;
      }

      /// <summary>
      /// Builds a fixed folder list without contacting the instrument.
      /// </summary>
      private static FolderBO ReadFolders()
      {
         FolderBO targetFolder = new FolderBO();

         // Read folder
         for(int i = 1; i <= 6; i++)
         {
            string strName = "Condition " + i.ToString();
            // Six rows are created, named "Condition 1" to "Condition 6", each with the value "0".
            targetFolder.AddSpectroMeterFolderRow(strName, "0");
         }

         // Accepting the changes marks the rows as unchanged, so they are not treated as pending
         // additions.
         targetFolder.AcceptChanges();
         return targetFolder;
      }

      /// <summary>
      /// Routes the download by capability, adds Lab and colour preview values to the result, and
      /// closes the port afterwards whatever the outcome.
      /// </summary>
      public SampleBO DownloadSamples(DeviceCapability sampleType, Guid folderId, bool clearAfterDownload, string name, CancellationToken cancellationToken = default(CancellationToken))
      {
         // check data type
         SampleBO result = null;
         switch(sampleType)
         {
            case DeviceCapability.DownloadStandard:
               result = DownloadTargets();
               break;
            case DeviceCapability.DownloadSample:
               result = DownloadSamples(folderId);
               break;
            case DeviceCapability.DownloadHistory:
               result = DownloadHistory();
               break;
         }
         // A capability not in the switch leaves result null; the null-conditional call then skips
         // the preview.
         result?.CalculateLabAndColorPreview();
         // Dispose runs after every download, so the next instrument call reopens the port through
         // InitInstrument.
         Dispose();
         return result;
      }

      /// <summary>
      /// Renaming is not offered; the method always returns false with an empty name.
      /// </summary>
      public bool RenameGroupFolder(string oldName, string newName, out string newNameOnDevice,
                                    CancellationToken cancellationToken = default(CancellationToken))
      {
         newNameOnDevice = string.Empty;
         return false;
      }

      /// <summary>
      /// Returns the measurements gathered during this session, without contacting the instrument.
      /// </summary>
      private static SampleBO DownloadHistory()
      {
         return SampleHistory.Instance.SampleBo;
      }

      /// <summary>
      /// Performs all actions to download all standards from the instrument into the local storage
      /// </summary>
      /// <returns>the downloaded sampleBo</returns>
      public SampleBO DownloadTargets()
      {
         // An empty SampleBO is returned when the instrument cannot be initialised.
         SampleBO returnSampleBo = new SampleBO();
         // Allows 10 × 1500 ms = 15 s per timeout while stored records are read.
         calibrationTimeOutMultiplier = 10;

         // The same field ranges as in ExtractSpectrum: 31 values from fields 5 to 35, 36 from 3
         // to 38, 16 from every second field of 5 to 35.
         int iFirstWaveLengthIndex = 5;
         int iLastWaveLengthIndex = 35;
         int nFrequency = 400;
         int nMeasurementInterval = 10;
         int iWavelengthStep = 1;

         MinoltaCM2600ConfigDS.ConfigurationRow configRow = configurationDs.Configuration[0];

         // Normal Wavelength Values from 400 nm to 700 nm, every 10nm(31 Values)
         if(36 == configRow.Wavelengths)
         {
            nFrequency = 380;
            iFirstWaveLengthIndex = 3;
            iLastWaveLengthIndex = 38;
         }
         if(16 == configRow.Wavelengths)
         {
            nMeasurementInterval = 20;
            iWavelengthStep = 2;
         }

         // The wavelength settings above are computed first; initialisation is attempted only
         // afterwards.
         if(!IsInitialized)
         {
            InitInstrument();
            if(!IsInitialized)
            {
               return returnSampleBo;
            }
         }

         // Targets are read from number 1 upwards, one TDR command per target.
         int iTargetStandardNumber = 1;

         // Working in offline mode
         isOfflineData = true;
         // Expects three lines until the handler has read the header and lowered the count to two
         // where only one spectrum follows.
         numberOfResults = 3;
         spectrumReceiveCount = 0;

         string commandText = "TDR," + iTargetStandardNumber.ToString();
         string answerString = Transact(commandText);
         collectString = "";
         // Work until no more Targets there
         while(answerString.StartsWith("ER10") == false)
         {
            // At least one spectrum there ?
            bool scanSCIDataAvailable = false;
            bool scanSCEDataAvailable = false;

            double[] extractionSCIData = null;
            double[] extractionSCEData = null;

            // extract special information from specifyData
            string[] specifyData = answerString.Split('\u0010');
            // The header line holds the sample type in field 1, the cutoff state in field 2 and
            // the name in field 5.
            string[] stringData = specifyData[0].Split(',');

            string sampleType = stringData[1];
            string spinOrSpeX = stringData[2];
            // Sample download reads its name from field 3 instead; the two header layouts differ.
            string sampleName = stringData[5];

            string upperAp = "";
            string strSpecular = "";
            string strGeometry = "";

            int cutOff = 0;

            // Check the Sample-Type
            switch(sampleType)
            {
               // Types 0 and 3 hold both SCI and SCE; 1 and 4 only SCI; 2 and 5 only SCE. Types 0
               // to 2 map to aperture "11", types 3 to 5 to "6".
               case "0":
                  scanSCIDataAvailable = true;
                  scanSCEDataAvailable = true;
                  upperAp = "11";
                  strSpecular = GeometryType.GEOMETRY_D8_SCI_SCE.Code;
                  strGeometry = "SPIN";
                  break;
               case "1":
                  scanSCIDataAvailable = true;
                  upperAp = "11";
                  strSpecular = GeometryType.GEOMETRY_D8.Code;
                  strGeometry = "SPIN";
                  break;
               case "2":
                  scanSCEDataAvailable = true;
                  upperAp = "11";
                  strSpecular = GeometryType.GEOMETRY_D8.Code;
                  strGeometry = "SPEX";
                  break;
               case "3":
                  scanSCIDataAvailable = true;
                  scanSCEDataAvailable = true;
                  upperAp = "6";
                  strSpecular = GeometryType.GEOMETRY_D8_SCI_SCE.Code;
                  strGeometry = "SPIN";
                  break;
               case "4":
                  scanSCIDataAvailable = true;
                  upperAp = "6";
                  strSpecular = GeometryType.GEOMETRY_D8.Code;
                  strGeometry = "SPIN";
                  break;
               case "5":
                  scanSCEDataAvailable = true;
                  upperAp = "6";
                  strSpecular = GeometryType.GEOMETRY_D8.Code;
                  strGeometry = "SPEX";
                  break;
            }

            // Check the spectrum-state
            switch(spinOrSpeX)
            {
               case "0":
                  cutOff = 0;
                  break;
               // Only state "1" maps to a cutoff of 400; "0", "2" and any other value give 0.
               case "1":
                  cutOff = 400; // CUTOFF_ON
                  break;
               case "2":
                  cutOff = 0;
                  break;
            }

            SpectrumBO spectrumBo = new SpectrumBO();
            int nSensingTimeIntervals = 1;
            // The two-spectrum types are handled by the branch below that adds a pair of spectra.
            if(("0" == sampleType) ||
               ("3" == sampleType))
            {
               nSensingTimeIntervals = 2;
            }

            if(scanSCIDataAvailable)
            {
               // Spectra are parsed only if their own line starts with OK; otherwise the
               // availability flag is cleared and the spectrum is skipped.
               if(specifyData[1].StartsWith("OK"))
               {
                  extractionSCIData = new double[configRow.Wavelengths];
                  // Extract the data from the strings.
                  string[] stringData2 = specifyData[1].Split(',');
                  int j = 0;
                  for(int i = iFirstWaveLengthIndex; i <= iLastWaveLengthIndex; i += iWavelengthStep)
                  {
                     extractionSCIData[j] = double.Parse(stringData2[i], System.Globalization.CultureInfo.InvariantCulture) / 100;
                     j++;
                  }

               }
               else
               {
                  scanSCIDataAvailable = false;
               }
            }
            if(scanSCEDataAvailable)
            {
               string myScanData;
               // When SCI is present the SCE line is the third part of the record, otherwise the
               // second.
               if(scanSCIDataAvailable)
               {
                  myScanData = specifyData[2];
               }
               else
               {
                  myScanData = specifyData[1];
               }
               if(myScanData.StartsWith("OK"))
               {
                  extractionSCEData = new double[configRow.Wavelengths];
                  // Extract the data from the strings.
                  string[] stringData2 = myScanData.Split(',');
                  int j = 0;
                  for(int i = iFirstWaveLengthIndex; i <= iLastWaveLengthIndex; i += iWavelengthStep)
                  {
                     extractionSCEData[j] = double.Parse(stringData2[i], System.Globalization.CultureInfo.InvariantCulture) / 100;
                     j++;
                  }


               }
               else
               {
                  scanSCEDataAvailable = false;
               }
            }
            // Begin and end events bracket each target, so listeners see progress per downloaded
            // record.
            FireMeasureStatus(MeasureStatusEventArgs.MeasurementStatus.BeginMeasure);
            // A single-spectrum record gets a conditions row built from its own type, geometry,
            // aperture and cutoff.
            if(1 == nSensingTimeIntervals)
            {
               // Make a normal Spectrum.

               spectrumBo.SpectrumConditions.AddSpectrumConditionsRow(
                  SequentialGuidCreator.NewGuid(),
                  "Reflectance",
                  strSpecular,
                  strGeometry,
                  nFrequency,
                  nMeasurementInterval,
                  configRow.Wavelengths,
                  "nm",
                  "absolute",
                  (string)SpectrumOriginType.Measured,
                  SupplierName,
                  InstrumentDriverId,
                  configRow.InstrumentSerialNo,
                  "",
                  upperAp,
                  cutOff, 0);
               // Uses the SCI array when it parsed and falls back to SCE otherwise.
               spectrumBo.AddSpectrum(((scanSCIDataAvailable == true) ? extractionSCIData : extractionSCEData));
            }
            else
            {
               // A two-spectrum record is added only when both lines parsed; otherwise its
               // SpectrumBO stays without data.
               if(scanSCIDataAvailable && scanSCEDataAvailable)
               {
                  spectrumBo.SpectrumConditions.AddSpectrumConditionsRow(
                     SequentialGuidCreator.NewGuid(),
                     "Reflectance",
                     GeometryType.GEOMETRY_D8_SCI_SCE.Code,
                     "SPIN",
                     nFrequency,
                     nMeasurementInterval,
                     configRow.Wavelengths,
                     "nm",
                     "absolute",
                     (string)SpectrumOriginType.Measured,
                     SupplierName,
                     InstrumentDriverId,
                     configRow.InstrumentSerialNo,
                     "",
                     upperAp,
                     cutOff, 0);
                  spectrumBo.AddSpectrum(extractionSCIData, 1, false);
                  spectrumBo.AddSpectrum(extractionSCEData, 2, true);
               }
            }

            // The sample index is the target number minus one, so target 1 becomes row 0 of the
            // returned SampleBO.
            returnSampleBo.SetOverWhiteSpectrum(spectrumBo, iTargetStandardNumber - 1);

            // The row at that index is expected to exist after SetOverWhiteSpectrum.
            SampleDS.SampleRow sampleRow = returnSampleBo.Sample[iTargetStandardNumber - 1];
            sampleRow.Name = sampleName;
            sampleRow.CreationDate = DateTime.UtcNow;
            sampleRow.ModificationDate = DateTime.UtcNow;

            FireMeasureStatus(MeasureStatusEventArgs.MeasurementStatus.EndMeasure);

            iTargetStandardNumber++;
            // Counters are reset before the next request so the handler starts a new record from
            // the header line.
            numberOfResults = 3;
            spectrumReceiveCount = 0;

            commandText = "TDR," + iTargetStandardNumber.ToString();
            answerString = Transact(commandText);
         }
         // Cleared only once the loop ends on ER10, so later answers are again handled as normal
         // command replies.
         isOfflineData = false;

         // The timeout multiplier is left at 3 (4.5 s per timeout) until another method sets it
         // again.
         calibrationTimeOutMultiplier = 3;

         return returnSampleBo;
      }

      /// <summary>
      /// Performs all actions to download all samples from the instrument into the local storage
      /// One folder is emulated with 6 groups ie. "Condition 1" to "Condition 6 ".
      /// The group number will be downloaded into the desired sampleBo.
      /// </summary>
      /// <param name="folderOid">
      ///   The "OID" containing the group number into the second "short" (mapped from int)
      ///   value of the guid.
      /// </param>
      /// <returns>the downloaded sampleBo</returns>
      public SampleBO DownloadSamples(Guid folderOid)
      {
         // Here a failed initialisation returns null instead of an empty SampleBO; the caller's
         // null-conditional preview call handles both.
         SampleBO returnSampleBo = new SampleBO();
         // Same 15 s per timeout as the target download.
         calibrationTimeOutMultiplier = 10;

         int iFirstWaveLengthIndex = 5;
         int iLastWaveLengthIndex = 35;
         int nFrequency = 400;
         int nMeasurementInterval = 10;
         int iWavelengthStep = 1;

         MinoltaCM2600ConfigDS.ConfigurationRow configRow = configurationDs.Configuration[0];

         // Normal Wavelength Values from 400 nm to 700 nm, every 10nm(31 Values)
         if(36 == configRow.Wavelengths)
         {
            nFrequency = 380;
            iFirstWaveLengthIndex = 3;
            iLastWaveLengthIndex = 38;
         }
         if(16 == configRow.Wavelengths)
         {
            nMeasurementInterval = 20;
            iWavelengthStep = 2;
         }

         if(!IsInitialized)
         {
            InitInstrument();
            if(!IsInitialized)
            {
               // Null is returned when the instrument cannot be initialised.
               return null;
            }
         }

         // Extract the group number from the guid value
         short folderNumber = BitConverter.ToInt16(folderOid.ToByteArray(), 4);
         // ToByteArray stores the second and third Guid groups little-endian at bytes 4–5 and 6–7.
         // For a Guid written 00000000-0002-0003-…, folderNumber is 2 and groupNumber is 3, giving
         // the first request "SDR,2,3,1".
         short groupNumber = BitConverter.ToInt16(folderOid.ToByteArray(), 6);

         int iTargetStandardNumber = 1;

         // Working in offline mode
         isOfflineData = true;
         numberOfResults = 3;
         spectrumReceiveCount = 0;

         // Each request names folder, group and sample number; the loop increases only the sample
         // number.
         string answerString = Transact("SDR," + folderNumber + "," + groupNumber + "," + iTargetStandardNumber);
         collectString = "";
         // Work until no more Samples there
         while(answerString.StartsWith("ER10") == false)
         {
            // At least one spectrum there ?
            bool scanSCIDataAvailable = false;
            bool scanSCEDataAvailable = false;

            double[] extractionSCIData = null;
            double[] extractionSCEData = null;

            // extract special information from data with cutoff
            string[] specifyData = answerString.Split('\u0010');
            string[] stringData = specifyData[0].Split(',');

            string sampleType = stringData[1];
            string spinOrSpeX = stringData[2];
            // The sample name is in field 3 of this header, unlike field 5 in the target download.
            string sampleName = stringData[3];

            string upperAp = "";
            string strSpecular = "";
            string strGeometry = "";

            int cutOff = 0;

            // Check the Sample-Type
            switch(sampleType)
            {
               case "0":
                  scanSCIDataAvailable = true;
                  scanSCEDataAvailable = true;
                  upperAp = "11";
                  strSpecular = GeometryType.GEOMETRY_D8_SCI_SCE.Code;
                  strGeometry = "SPIN";
                  break;
               case "1":
                  scanSCIDataAvailable = true;
                  upperAp = "11";
                  strSpecular = GeometryType.GEOMETRY_D8.Code;
                  strGeometry = "SPIN";
                  break;
               case "2":
                  scanSCEDataAvailable = true;
                  upperAp = "11";
                  strSpecular = GeometryType.GEOMETRY_D8.Code;
                  strGeometry = "SPEX";
                  break;
               case "3":
                  scanSCIDataAvailable = true;
                  scanSCEDataAvailable = true;
                  upperAp = "6";
                  strSpecular = GeometryType.GEOMETRY_D8_SCI_SCE.Code;
                  strGeometry = "SPIN";
                  break;
               case "4":
                  scanSCIDataAvailable = true;
                  upperAp = "6";
                  strSpecular = GeometryType.GEOMETRY_D8.Code;
                  strGeometry = "SPIN";
                  break;
               case "5":
                  scanSCEDataAvailable = true;
                  upperAp = "6";
                  strSpecular = GeometryType.GEOMETRY_D8.Code;
                  strGeometry = "SPEX";
                  break;
            }

            // Check the spectrum-state
            switch(spinOrSpeX)
            {
               case "0":
                  cutOff = 0;
                  break;
               case "1":
                  cutOff = 400; // CUTOFF_ON
                  break;
               case "2":
                  cutOff = 0;
                  break;
            }


            // Parsing and spectrum building follow the target download step for step; this routine
            // does not fire BeginMeasure or EndMeasure events.
            SpectrumBO spectrumBo = new SpectrumBO();
            int nSensingTimeIntervals = 1;
            if(("0" == sampleType) ||
               ("3" == sampleType))
            {
               nSensingTimeIntervals = 2;
            }

            if(scanSCIDataAvailable)
            {
               if(specifyData[1].StartsWith("OK"))
               {
                  extractionSCIData = new double[configRow.Wavelengths];
                  // Extract the data from the strings.
                  string[] stringData2 = specifyData[1].Split(',');
                  int j = 0;
                  for(int i = iFirstWaveLengthIndex; i <= iLastWaveLengthIndex; i += iWavelengthStep)
                  {
                     extractionSCIData[j] = double.Parse(stringData2[i], System.Globalization.CultureInfo.InvariantCulture) / 100;
                     j++;
                  }
               }
               else
               {
                  scanSCIDataAvailable = false;
               }
            }
            if(scanSCEDataAvailable)
            {
               string myScanData;
               if(scanSCIDataAvailable)
               {
                  myScanData = specifyData[2];
               }
               else
               {
                  myScanData = specifyData[1];
               }
               if(myScanData.StartsWith("OK"))
               {
                  extractionSCEData = new double[configRow.Wavelengths];
                  // Extract the data from the strings.
                  string[] stringData2 = myScanData.Split(',');
                  int j = 0;
                  for(int i = iFirstWaveLengthIndex; i <= iLastWaveLengthIndex; i += iWavelengthStep)
                  {
                     extractionSCEData[j] = double.Parse(stringData2[i], System.Globalization.CultureInfo.InvariantCulture) / 100;
                     j++;
                  }
               }
               else
               {
                  scanSCEDataAvailable = false;
               }
            }

            // One conditions row is added per record, either with the record's own geometry or,
            // for the pair, with the combined geometry code and "SPIN".
            if(1 == nSensingTimeIntervals)
            {
               // Make a normal Spectrum.

               spectrumBo.SpectrumConditions.AddSpectrumConditionsRow(
                  SequentialGuidCreator.NewGuid(),
                  "Reflectance",
                  strSpecular,
                  strGeometry,
                  nFrequency,
                  nMeasurementInterval,
                  configRow.Wavelengths,
                  "nm",
                  "absolute",
                  (string)SpectrumOriginType.Measured,
                  SupplierName,
                  InstrumentDriverId,
                  configRow.InstrumentSerialNo,
                  "",
                  upperAp,
                  cutOff, 0);
               spectrumBo.AddSpectrum(((scanSCIDataAvailable == true) ? extractionSCIData : extractionSCEData));
            }
            else
            {
               if(scanSCIDataAvailable && scanSCEDataAvailable)
               {
                  spectrumBo.SpectrumConditions.AddSpectrumConditionsRow(
                     SequentialGuidCreator.NewGuid(),
                     "Reflectance",
                     GeometryType.GEOMETRY_D8_SCI_SCE.Code,
                     "SPIN",
                     nFrequency,
                     nMeasurementInterval,
                     configRow.Wavelengths,
                     "nm",
                     "absolute",
                     (string)SpectrumOriginType.Measured,
                     SupplierName,
                     InstrumentDriverId,
                     configRow.InstrumentSerialNo,
                     "",
                     upperAp,
                     cutOff, 0);
                  spectrumBo.AddSpectrum(extractionSCIData, 1, false);
                  spectrumBo.AddSpectrum(extractionSCEData, 2, true);
               }
            }

            // Sample number n is stored at row n − 1 of the result.
            returnSampleBo.SetOverWhiteSpectrum(spectrumBo, iTargetStandardNumber - 1);

            SampleDS.SampleRow sampleRow = returnSampleBo.Sample[iTargetStandardNumber - 1];
            sampleRow.Name = sampleName;
            sampleRow.CreationDate = DateTime.UtcNow;
            sampleRow.ModificationDate = DateTime.UtcNow;

            iTargetStandardNumber++;
            numberOfResults = 3;
            spectrumReceiveCount = 0;

            answerString = Transact("SDR," + folderNumber + "," + groupNumber + "," + iTargetStandardNumber);
         }
         isOfflineData = false;

         // Leaves 3 × 1500 ms per timeout in place after the download, as the target download
         // does.
         calibrationTimeOutMultiplier = 3;

         return returnSampleBo;
      }

      /// <summary>
      /// Uploads each sample as an instrument target together with its colour equation settings and
      /// returns how many targets were accepted. Only UploadStandard is handled; any other
      /// capability returns 0 without uploading.
      /// </summary>
      public int UploadSamples(SampleBO sampleBo, DeviceCapability sampleType, bool clearBeforeDownload, CancellationToken cancellationToken = default(CancellationToken))
      {
         if(!IsInitialized)
         {
            InitInstrument();
            if(!IsInitialized)
            {
               return 0;
            }
         }

         // Clear the old instrument targets if requested; delete all targets in CM2600
         if(clearBeforeDownload)
         {
            // Deletes the instrument's stored targets before uploading; a failed answer stops the
            // whole upload with 0.
            string answerString = Transact("TAD");
            if(!ErrorCheck(answerString))
            {
               return 0;
            }

            // The local list of target positions is cleared too, so positions are handed out again
            // starting from 1.
            configurationDs.TargetUpload.Clear();
            configurationDs.TargetUpload.AcceptChanges();
         }

         int returnValue = 0;
         if(DeviceCapability.UploadStandard == sampleType)
         {
            // Rows are processed in order, and each gets a target position from
            // CheckTargetUploaded before its data is sent.
            for(int i = 0; i < sampleBo.Sample.Rows.Count; i++)
            {
               SampleImpl sampleImpl = new SampleImpl(sampleBo, sampleBo.Sample[i]);

               // Calibration-Values
               int targetNumber = CheckTargetUploaded(sampleImpl.OID, sampleImpl.Name);

               // Targets
               returnValue += UploadTarget(sampleBo, i, targetNumber);

               // Tolerance - Colorimetric equation Parameter
               UploadColorEquationParameter(sampleBo, i);
            }
         }
         // Counts targets whose header and all spectrum lines were accepted; failures in the
         // colour equation step do not change this count.
         return returnValue;
      }

      /// <summary>
      /// Sends one target as a header command followed by one TDS line per spectrum. It returns 1
      /// only when every answer passes ErrorCheck.
      /// </summary>
      private int UploadTarget(SampleBO sampleBo, int sampleIndex, int targetPosition)
      {
         string targetDataNumber = targetPosition.ToString(System.Globalization.CultureInfo.CurrentCulture);
         // Pads the position to three digits, for example 7 becomes "007".
         while(targetDataNumber.Length < 3)
         {
            targetDataNumber = "0" + targetDataNumber;
         }

         SampleImpl sampleImpl = new SampleImpl(sampleBo, sampleBo.Sample[sampleIndex]);

         ISpectrumMeas theUploadSpectrumMeas;
         ISpectrumConditions theUploadSpectrumConditions = GetTheUploadSpectrumConditions(sampleImpl, out theUploadSpectrumMeas);

         // Spectrum-Values
         bool bDoubleSpectrum = (2 == theUploadSpectrumMeas.OverWhiteSpectrum.Spectrum.Count);
         // Starts at 1, becomes 2 when the chosen conditions store "SPEX" in their Specular field,
         // and 0 for a two-spectrum measurement.
         int intGross = 1;
         if("SPEX" == theUploadSpectrumConditions.SpectrumConditionsRow.Specular)
         {
            intGross = 2;
         }
         // A pair of spectra always uses 0, whatever the specular setting.
         if(bDoubleSpectrum)
         {
            intGross = 0; // damit ist die Ebene der Daten gemeint, es spielt keine Rolle ob CM2500 oder CM2600
         }

         // Small spots add 3. For example, a two-spectrum measurement with aperture "SAV" sends 3,
         // a single SPEX spectrum with a large spot sends 2.
         if(GetSpotSize(theUploadSpectrumConditions.SpectrumConditionsRow) < 8)
         {
            intGross += 3;
         }

         // The header carries position, the gross value and the tolerance block; a rejected header
         // stops the upload of this target.
         string answerString = Transact(GetUploadCommand(intGross, theUploadSpectrumConditions, sampleImpl, targetDataNumber));
         if(!ErrorCheck(answerString))
         {
            return 0;
         }

         StringBuilder sb = new StringBuilder();
         // Spectrum lines are numbered from 2 because the header command uses sequence number 1.
         int scanSeqNo = 2;
         IEnumerator<ISpectrumLegacy> spectrumEnum = theUploadSpectrumMeas.OverWhiteSpectrum.SpectrumEnum;
         while(spectrumEnum.MoveNext())
         {
            sb.Remove(0, sb.Length);
            ISpectrumLegacy spectrumColl = spectrumEnum.Current;
            // Each stored spectrum is converted from its own start and value count to the format
            // named R3601039 before sending.
            double[] newSpectrum =
                SpectrumCalc.SpectrumHelper.ConvertSpectrumFormat(Convert.ToInt32(
                                                                                  spectrumColl.SpectrumConditions.
                                                                                      SpectrumConditionsRow.FirstValue), 10,
                                                                  Convert.ToInt32(
                                                                                  spectrumColl.SpectrumConditions.
                                                                                      SpectrumConditionsRow.ValuesCount),
                                                                  spectrumColl.YData,
                                                                  SpectrumFormat.R3601039);
            // Values are scaled by 100 and written with the invariant culture, so 0.4532 is sent
            // as 45.32, the inverse of the division on download.
            sb.Append("TDS," + scanSeqNo + ",");
            for(int i = 0; i < (newSpectrum.Length - 1); i++)
            {
               // All values except the last are followed by a comma; the last one is appended
               // separately below, so there is no trailing comma.
               sb.Append(Convert.ToString(newSpectrum[i] * 100, System.Globalization.CultureInfo.InvariantCulture));
               sb.Append(",");
            }
            sb.Append(Convert.ToString(newSpectrum[newSpectrum.Length - 1] * 100,
                                       System.Globalization.CultureInfo.InvariantCulture));

            answerString = Transact(sb.ToString());
            if(!ErrorCheck(answerString))
            {
               return 0;
            }

            scanSeqNo++;
         }

         // Reached only after every spectrum line was accepted.
         return 1;
      }

      /// <summary>
      /// Builds the header TDS command: position, gross and cutoff flags, a fixed check flag, the
      /// tolerance type flag, the 16-character name and thirty tolerance fields.
      /// </summary>
      private static string GetUploadCommand(
         int intGross,
         ISpectrumConditions theUploadSpectrumConditions,
         SampleImpl sampleImpl,
         string targetDataNumber)
      {
         string strGross = intGross.ToString(System.Globalization.CultureInfo.InvariantCulture);
         string strAperture = "0";
         // This flag is "1" whenever the chosen conditions have a non-zero cutoff, for example
         // 400.
         if(theUploadSpectrumConditions.SpectrumConditionsRow.CutOff != 0)
         {
            strAperture = "1";
         }

         // The check flag is always sent as "0".
         string strCheckFlag = "0";

         string strNumFirst = "0";
         string strDenFirst = "0";
         string strNumSecond = "0";
         string strDenSecond = "0";
         string strNumThird = "0";
         string strDenThird = "0";
         string strConstant = "0";
         string strTDS = "0";

         // Tolerance values
         if(sampleImpl.Limits.Count > 0)
         {
            // Only the first limit of the sample is used for the tolerance block.
            ILimit aLimit = sampleImpl.Limits[0];
            DELTA_TYPE deltaType = aLimit.DeltaType;
            SampleDS.Sample_LimitsRow aLimitsRow = aLimit.Sample_LimitsRow;

            // strTDS ends up "0" only for CIELab and DE_CIELuv, and only then are the limit values
            // written into the command. For all other delta types the thirty tolerance fields are
            // sent as zeros.
            switch(deltaType)
            {
               case DELTA_TYPE.E2000:
                  strTDS = "1";

                  strNumFirst = MinoltaService.FormatNumberForUpload(aLimitsRow.IsuLNull() ? 0.0 : aLimitsRow.uL);
                  strDenFirst = MinoltaService.FormatNumberForUpload(aLimitsRow.IslLNull() ? 0.0 : aLimitsRow.lL);
                  strNumSecond = MinoltaService.FormatNumberForUpload(aLimitsRow.IsuaNull() ? 0.0 : aLimitsRow.ua);
                  strDenSecond = MinoltaService.FormatNumberForUpload(aLimitsRow.IslaNull() ? 0.0 : aLimitsRow.la);
                  strNumThird = MinoltaService.FormatNumberForUpload(aLimitsRow.IsubNull() ? 0.0 : aLimitsRow.ub);
                  strDenThird = MinoltaService.FormatNumberForUpload(aLimitsRow.IslbNull() ? 0.0 : aLimitsRow.lb);
                  break;

               case DELTA_TYPE.CMC21:
               case DELTA_TYPE.CMC11:

                  strTDS = "1";

                  strNumFirst = MinoltaService.FormatNumberForUpload(aLimitsRow.IsuLNull() ? 0.0 : aLimitsRow.uL);
                  strDenFirst = MinoltaService.FormatNumberForUpload(aLimitsRow.IslLNull() ? 0.0 : aLimitsRow.lL);
                  strNumSecond = MinoltaService.FormatNumberForUpload(aLimitsRow.IsuaNull() ? 0.0 : aLimitsRow.ua);
                  strDenSecond = MinoltaService.FormatNumberForUpload(aLimitsRow.IslaNull() ? 0.0 : aLimitsRow.la);
                  strNumThird = MinoltaService.FormatNumberForUpload(aLimitsRow.IsubNull() ? 0.0 : aLimitsRow.ub);
                  strDenThird = MinoltaService.FormatNumberForUpload(aLimitsRow.IslbNull() ? 0.0 : aLimitsRow.lb);
                  break;

               case DELTA_TYPE.CMC:

                  strTDS = "1";

                  strConstant = MinoltaService.FormatNumberForUpload(aLimitsRow.IsdCMCNull() ? 0.0 : aLimitsRow.dCMC);
                  break;

               case DELTA_TYPE.DE_94: // delta-E 94
                  strTDS = "1";
                  strConstant = MinoltaService.FormatNumberForUpload(aLimitsRow.IsdE_94Null() ? 0.0 : aLimitsRow.dE_94);
                  break;

               case DELTA_TYPE.REF:
                  strTDS = "1";
                  break;

               case DELTA_TYPE.Hunter:
                  strTDS = "1";
                  strConstant = MinoltaService.FormatNumberForUpload(
                     aLimitsRow.IsdE_HunterNull() ? 0.0 : aLimitsRow.dE_Hunter);
                  break;

               case DELTA_TYPE.CIELab:
                  // CIELab supplies the three upper and lower limits plus the dE constant; missing
                  // values are sent as 0.
                  strTDS = "0";
                  strNumFirst = MinoltaService.FormatNumberForUpload(aLimitsRow.IsuLNull() ? 0.0 : aLimitsRow.uL);
                  strDenFirst = MinoltaService.FormatNumberForUpload(aLimitsRow.IslLNull() ? 0.0 : aLimitsRow.lL);
                  strNumSecond = MinoltaService.FormatNumberForUpload(aLimitsRow.IsuaNull() ? 0.0 : aLimitsRow.ua);
                  strDenSecond = MinoltaService.FormatNumberForUpload(aLimitsRow.IslaNull() ? 0.0 : aLimitsRow.la);
                  strNumThird = MinoltaService.FormatNumberForUpload(aLimitsRow.IsubNull() ? 0.0 : aLimitsRow.ub);
                  strDenThird = MinoltaService.FormatNumberForUpload(aLimitsRow.IslbNull() ? 0.0 : aLimitsRow.lb);
                  strConstant = MinoltaService.FormatNumberForUpload(aLimitsRow.IsdE_CIELabNull()
                                                                        ? 0.0
                                                                        : aLimitsRow.dE_CIELab);
                  break;

               case DELTA_TYPE.DE_CIELuv:
                  strTDS = "0";
                  break;

               case DELTA_TYPE.SE :
                  strTDS = "1";

                  strNumFirst = MinoltaService.FormatNumberForUpload(aLimitsRow.IsuLNull() ? 0.0 : aLimitsRow.uL);
                  strDenFirst = MinoltaService.FormatNumberForUpload(aLimitsRow.IslLNull() ? 0.0 : aLimitsRow.lL);
                  strNumSecond = MinoltaService.FormatNumberForUpload(aLimitsRow.IsuaNull() ? 0.0 : aLimitsRow.ua);
                  strDenSecond = MinoltaService.FormatNumberForUpload(aLimitsRow.IslaNull() ? 0.0 : aLimitsRow.la);
                  strNumThird = MinoltaService.FormatNumberForUpload(aLimitsRow.IsubNull() ? 0.0 : aLimitsRow.ub);
                  strDenThird = MinoltaService.FormatNumberForUpload(aLimitsRow.IslbNull() ? 0.0 : aLimitsRow.lb);
                  break;

               case DELTA_TYPE.YL:
               default:
                  strTDS = "1";
                  strNumFirst = MinoltaService.FormatNumberForUpload(aLimitsRow.IsuLNull() ? 0.0 : aLimitsRow.uL);
                  strDenFirst = MinoltaService.FormatNumberForUpload(aLimitsRow.IslLNull() ? 0.0 : aLimitsRow.lL);
                  strNumSecond = MinoltaService.FormatNumberForUpload(aLimitsRow.IsuaNull() ? 0.0 : aLimitsRow.ua);
                  strDenSecond = MinoltaService.FormatNumberForUpload(aLimitsRow.IslaNull() ? 0.0 : aLimitsRow.la);
                  strNumThird = MinoltaService.FormatNumberForUpload(aLimitsRow.IsubNull() ? 0.0 : aLimitsRow.ub);
                  strDenThird = MinoltaService.FormatNumberForUpload(aLimitsRow.IslbNull() ? 0.0 : aLimitsRow.lb);
                  strConstant = MinoltaService.FormatNumberForUpload(aLimitsRow.IsdE_CIELabNull()
                                                                        ? 0.0
                                                                        : aLimitsRow.dE_CIELab);
                  break;
            }
         }
         // Modify the sample name, if it does not comply to the instrument requirements
         string instrumentLocalSampleName = sampleImpl.Name;
         // Accented characters are replaced before the length is fixed, so the padded length is
         // counted on the changed text.
         instrumentLocalSampleName = StringService.RemoveAccents(instrumentLocalSampleName);
         // The name is padded with spaces or cut so that it is exactly 16 characters. For example,
         // "Rot, hell" becomes "Rot. hell" followed by seven spaces.
         while(instrumentLocalSampleName.Length < 16)
         {
            instrumentLocalSampleName = instrumentLocalSampleName + " ";
         }
         // Longer names keep only their first 16 characters.
         if(instrumentLocalSampleName.Length > 16)
         {
            instrumentLocalSampleName = instrumentLocalSampleName.Substring(0, 16);
         }

         // Instruments cannot handle commas
         instrumentLocalSampleName = instrumentLocalSampleName.Replace(',', '.');

         StringBuilder sb = new StringBuilder();
         sb.Append("TDS,1,");
         sb.Append(targetDataNumber);
         sb.Append(",");

         // Conditions recorded from a CM-2500 always get "1,0" for gross and cutoff flag instead
         // of the computed values.
         if(theUploadSpectrumConditions.SpectrumConditionsRow.InstrumentType ==
            InstrumentType.KONICA_MINOLTA_CM_2500C.InstrumentId) // CM-2500
         {
            sb.Append("1,0");
         }
         else
         {
            sb.Append(strGross);
            sb.Append(",");
            sb.Append(strAperture);
         }
         sb.Append(",");
         sb.Append(strCheckFlag);
         sb.Append(",");
         sb.Append(strTDS);
         sb.Append(",");
         sb.Append(instrumentLocalSampleName);
         sb.Append(",");

         // Both branches append exactly thirty fields: here two blocks of seven limit values plus
         // eight zeros, in the other branch thirty zeros.
         if("0" == strTDS)
         {
            sb.Append(strNumFirst);
            sb.Append(",");
            sb.Append(strDenFirst);
            sb.Append(",");
            sb.Append(strNumSecond);
            sb.Append(",");
            sb.Append(strDenSecond);
            sb.Append(",");
            sb.Append(strNumThird);
            sb.Append(",");
            sb.Append(strDenThird);
            sb.Append(",");
            sb.Append(strConstant);
            sb.Append(",");
            sb.Append("0");
            sb.Append(",");
            sb.Append("0");
            sb.Append(",");
            sb.Append("0");
            sb.Append(",");
            sb.Append("0");
            sb.Append(",");
            sb.Append("0");
            sb.Append(",");
            sb.Append("0");
            sb.Append(",");
            sb.Append("0");
            sb.Append(",");
            sb.Append("0");
            sb.Append(",");

            sb.Append(strNumFirst);
            sb.Append(",");
            sb.Append(strDenFirst);
            sb.Append(",");
            sb.Append(strNumSecond);
            sb.Append(",");
            sb.Append(strDenSecond);
            sb.Append(",");
            sb.Append(strNumThird);
            sb.Append(",");
            sb.Append(strDenThird);
            sb.Append(",");
            sb.Append(strConstant);
            sb.Append(",");
            sb.Append("0");
            sb.Append(",");
            sb.Append("0");
            sb.Append(",");
            sb.Append("0");
            sb.Append(",");
            sb.Append("0");
            sb.Append(",");
            sb.Append("0");
            sb.Append(",");
            sb.Append("0");
            sb.Append(",");
            sb.Append("0");
            sb.Append(",");
            sb.Append("0");
         }
         else
         {
            // The same thirty-field length as the other branch, all zero.
            sb.Append("0");
            sb.Append(",");
            sb.Append("0");
            sb.Append(",");
            sb.Append("0");
            sb.Append(",");
            sb.Append("0");
            sb.Append(",");
            sb.Append("0");
            sb.Append(",");
            sb.Append("0");
            sb.Append(",");
            sb.Append("0");
            sb.Append(",");
            sb.Append("0");
            sb.Append(",");
            sb.Append("0");
            sb.Append(",");
            sb.Append("0");
            sb.Append(",");
            sb.Append("0");
            sb.Append(",");
            sb.Append("0");
            sb.Append(",");
            sb.Append("0");
            sb.Append(",");
            sb.Append("0");
            sb.Append(",");
            sb.Append("0");
            sb.Append(",");
            sb.Append("0");
            sb.Append(",");
            sb.Append("0");
            sb.Append(",");
            sb.Append("0");
            sb.Append(",");
            sb.Append("0");
            sb.Append(",");
            sb.Append("0");
            sb.Append(",");
            sb.Append("0");
            sb.Append(",");
            sb.Append("0");
            sb.Append(",");
            sb.Append("0");
            sb.Append(",");
            sb.Append("0");
            sb.Append(",");
            sb.Append("0");
            sb.Append(",");
            sb.Append("0");
            sb.Append(",");
            sb.Append("0");
            sb.Append(",");
            sb.Append("0");
            sb.Append(",");
            sb.Append("0");
            sb.Append(",");
            sb.Append("0");
         }

         // The header does not end in a comma; its last field is the last tolerance value.
         return sb.ToString();
      }

      /// <summary>
      /// Returns 6 for a small aperture and 11 otherwise. For example, "SAV" or "4" give 6, while
      /// "MAV" or an empty value give 11.
      /// </summary>
      private int GetSpotSize(ISpectrumConditionsRow spectrumConditionsRow)
      {
         int intSpotSize = 11;

         if(!spectrumConditionsRow.IsApertureNull())
         {
            string strAperture = spectrumConditionsRow.Aperture;
            // The text test ignores case and matches "SAV" anywhere in the aperture text.
            if(strAperture.ToUpper().Contains("SAV"))
            {
               intSpotSize = 6;
            }
            else
            {
                // A numeric aperture has been set => get the value
               try
               {
                  // Non-numeric text makes Parse throw, which the empty catch turns into the
                  // default 11.
                  if(Int32.Parse(strAperture) < 8)
                  {
                     intSpotSize = 6;
                  }
               }
               catch {}
            }
         }
         return intSpotSize;
      }

      /// <summary>
      /// Picks the stored measurement whose conditions match this instrument's current conditions
      /// best, as rated by BusinessLayerHelper, and returns its conditions with the measurement in
      /// the out parameter.
      /// </summary>
      private ISpectrumConditions GetTheUploadSpectrumConditions(SampleImpl sampleImpl, out ISpectrumMeas theUploadSpectrumMeas)
      {
         IEnumerator<ISpectrumMeas> spectrumMeasEnum = sampleImpl.SpectrumMeasCollection.AllSpectrumMeasEnum;
         ISpectrumConditions uploadSpectrumConditions = null;
         theUploadSpectrumMeas = null;
         // Measurements rated worse than LEVEL_10 are never chosen; if all are worse, both results
         // stay null.
         SPECTRUM_COMPATIBILITY_WARNING bestWarningLevel = SPECTRUM_COMPATIBILITY_WARNING.LEVEL_10;
         while(spectrumMeasEnum.MoveNext())
         {
            ISpectrumMeas spectrumMeas = spectrumMeasEnum.Current;
            ISpectrumConditions spectrumConditions = spectrumMeas.SpectrumConditions;
            // Every measurement is compared with the first row of the driver's own spectrum
            // conditions, which InitSpectrumConditions built from the configuration.
            SPECTRUM_COMPATIBILITY_WARNING warningLevel = BusinessLayerHelper.GetSpectrumConditionsWarningLevel(
               spectrumMeas.SpectrumConditions.SpectrumConditionsRow,
               SpectrumBo.SpectrumConditions[0],
               instrumentTypeService);
            // Because the comparison uses <=, a later measurement with the same level replaces an
            // earlier one, so the last best match wins.
            if(warningLevel <= bestWarningLevel)
            {
               theUploadSpectrumMeas = spectrumMeas;
               uploadSpectrumConditions = spectrumConditions;
               bestWarningLevel = warningLevel;
            }
         }
         return uploadSpectrumConditions;
      }

      /// <summary>
      /// Reads the current colour equation settings, replaces illuminant, observer, gross, cutoff
      /// and equation from the sample's first limit, and writes them back. The remaining fields are
      /// copied unchanged from what the instrument returned.
      /// </summary>
      private void UploadColorEquationParameter(SampleBO sampleBo, int sampleIndex)
      {
         if(!IsInitialized)
         {
            InitInstrument();
            if(!IsInitialized)
            {
               return;
            }
         }

         // Read the current colorimetric equation parameters
         string commandString = "ECR,1";
         // The current settings are read first, because fields 6 and 8 to 13 of this answer are
         // sent back unchanged.
         string answerString = Transact(commandString);
         if(!ErrorCheck(answerString))
         {
            return;
         }
         // The answer must have at least 14 comma fields for the indexing below.
         string[] currentParameters = answerString.Split(',');

         SampleImpl sampleImpl = new SampleImpl(sampleBo, sampleBo.Sample[sampleIndex]);
         if(sampleImpl.Limits.Count > 0)
         {
            if(!IsInitialized)
            {
               InitInstrument();
               if(!IsInitialized)
               {
                  return;
               }
            }

            ILimit aLimit = sampleImpl.Limits[0];
            DELTA_TYPE deltaType = aLimit.DeltaType;
            // Observer 2 is sent as "1"; any other observer value as "0".
            string strObserver = aLimit.IlluminantObserver.Observer == 2 ? "1" : "0";

            string strIlluminant;
            // Each known illuminant name maps to its own code; an unknown name falls to the
            // default branch.
            switch(aLimit.IlluminantObserver.Illuminant)
            {
               case "A":
                  strIlluminant = "3";
                  break;
               case "C":
                  strIlluminant = "2";
                  break;
               case "D50":
                  strIlluminant = "1";
                  break;
               case "D65":
                  strIlluminant = "0";
                  break;
               case "F2":
                  strIlluminant = "4";
                  break;
               case "F6":
                  strIlluminant = "5";
                  break;
               case "F7":
                  strIlluminant = "6";
                  break;
               case "F8":
                  strIlluminant = "7";
                  break;
               case "F10":
                  strIlluminant = "8";
                  break;
               case "F11":
                  strIlluminant = "9";
                  break;
               case "F12":
                  strIlluminant = "10";
                  break;
               // The fallback value is the literal string "04".
               default:
                  strIlluminant = "04";
                  break;
            }

            int intGross = 1;
            ISpectrumMeas theUploadSpectrumMeas;
            ISpectrumConditions theUploadSpectrumConditions = GetTheUploadSpectrumConditions(sampleImpl, out theUploadSpectrumMeas);
            // The gross value starts as in UploadTarget: 2 for SPEX, 0 for a pair of spectra.
            if("SPEX" == theUploadSpectrumConditions.SpectrumConditionsRow.Specular)
            {
               intGross = 2;
            }
            if(2 == theUploadSpectrumMeas.OverWhiteSpectrum.Spectrum.Count)
            {
               intGross = 0;
            }
            // Unlike UploadTarget, only the exact text "SAV" adds 3 here; a numeric aperture such
            // as "6" leaves the value unchanged.
            if("SAV" == theUploadSpectrumConditions.SpectrumConditionsRow.Aperture)
            {
               intGross += 3;
            }
            // Formatted with the current culture.
            string strGross = intGross.ToString(System.Globalization.CultureInfo.CurrentCulture);

            // As in the upload header, any non-zero cutoff is sent as "1".
            string strCutOff = "0";
            if(theUploadSpectrumConditions.SpectrumConditionsRow.CutOff != 0)
            {
               strCutOff = "1";
            }

            string strEquation;
            // CIELab, E2000 and every type without its own case are sent as equation "0".
            switch(deltaType)
            {
               case DELTA_TYPE.CIELab:
                  strEquation = "0";
                  break;
               case DELTA_TYPE.DE_CIELuv:
                  strEquation = "1";
                  break;
               case DELTA_TYPE.Hunter:
                  strEquation = "6";
                  break;
               case DELTA_TYPE.SE:
                  strEquation = "4";
                  break;
               case DELTA_TYPE.CMC:
                  strEquation = "3";
                  break;
               case DELTA_TYPE.E2000:
                  strEquation = "0";
                  break;
               case DELTA_TYPE.DE_94:
                  strEquation = "5";
                  break;
               default:
                  strEquation = "0";
                  break;
            }

            // The command lists, in order: a fixed 1, gross, cutoff, illuminant, a fixed "00",
            // observer, field 6 from the read answer, the equation, and fields 8 to 13 from the
            // read answer.
            commandString = "ECS,";
            commandString += "1,";
            commandString = commandString + strGross + ",";
            commandString = commandString + strCutOff + ",";
            commandString = commandString + strIlluminant + ",";
            commandString += "00,";
            commandString = commandString + strObserver + ",";
            // Field 6 of the read answer is kept, so whatever the instrument had there is written
            // back.
            commandString = commandString + currentParameters[6] + ",";
            commandString = commandString + strEquation + ",";
            commandString = commandString + currentParameters[8] + ",";
            commandString = commandString + currentParameters[9] + ",";
            commandString = commandString + currentParameters[10] + ",";
            commandString = commandString + currentParameters[11] + ",";
            commandString = commandString + currentParameters[12] + ",";
            commandString += currentParameters[13];

            // A rejected answer only produces the ErrorCheck dialog; the return value of
            // UploadSamples is not affected.
            answerString = Transact(commandString);
            ErrorCheck(answerString);
         }
      }

      /// <summary>
      /// Returns the instrument position reserved for a sample, creating and saving a new
      /// TargetUpload entry when the sample id is not yet listed. A sample uploaded again reuses
      /// its earlier position.
      /// </summary>
      private int CheckTargetUploaded(Guid sampleOid, string sampleName)
      {
         int targetPosition;
         // Rows are filtered by the sample id text, and only current rows are considered.
         DataView uploadedTargets = new DataView(configurationDs.TargetUpload, "Sample_OID='" + sampleOid.ToString() + "'", "", DataViewRowState.CurrentRows);
         if(uploadedTargets.Count == 0)
         {
            // New positions follow the row count: with 0 rows the first gets 1, with 999 rows the
            // next gets 1000, and with 1000 rows the value wraps to 1 again.
            targetPosition = configurationDs.TargetUpload.Rows.Count % 1000 + 1;
            DataRow targetRow = configurationDs.TargetUpload.NewRow();
            targetRow["Sample_OID"] = sampleOid;
            targetRow["Name"] = sampleName;
            targetRow["Position"] = targetPosition;
            configurationDs.TargetUpload.Rows.Add(targetRow);
            // The new entry is written to the configuration at once, so positions survive a
            // restart of the driver.
            base.SaveConfiguration();
         }
         else
         {
            // With several rows for the same id, the first one in the view decides.
            targetPosition = Convert.ToInt32(uploadedTargets[0].Row["Position"]);
         }
         return targetPosition;
      }

      /// <summary>
      /// Every read sends an identification request and returns field 3 of the answer; the value is
      /// not cached.
      /// </summary>
      public override string SerialNumber
      {
         get
         {
            if(!IsInitialized)
            {
               InitInstrument();
            }
            // If initialisation failed the port may be null, and an answer such as code_ERROR has
            // no field 3; both cases throw.
            return Transact("IDR").Split(',')[3];
         }
      }

          /// <summary>
          /// This driver never reports that calibration is required.
          /// </summary>
          public bool NeedsCalibration => false;
          /// <summary>
          /// The explicit interface members below only forward to the base class implementations.
          /// </summary>
          void ISpectroDriver.SaveConfiguration()
          {
              base.SaveConfiguration();
          }
          string ISpectroDriver.InstrumentDriverId => base.InstrumentDriverId;
          string ISpectroDriver.SupplierName => base.SupplierName;
          SpectrumBO ISpectroDriver.Spectrum { get=> base.Spectrum; set => base.Spectrum=value; }
          SpectrumConditionsDS ISpectroDriver.SpectrumConditions => base.SpectrumConditions;

          /// <summary>
          /// Subscriptions through the interface are stored on the base class event, the same one
          /// that FireMeasureStatus raises.
          /// </summary>
          event MeasureStatusEventHandler ISpectroDriver.MeasureStatus
          {
              add => base.MeasureStatus += value;
              remove => base.MeasureStatus -= value;
          }


      /// <summary>
      /// Carries the driver id set in the constructor, so every log entry names this instrument
      /// type.
      /// </summary>
      private ISpectrometerLogger logger;
      private readonly ISpectroMessageBoxHelper spectroMessageBoxHelper;

      #region variables
      /// <summary>
      /// Holds exactly one Configuration row, which all methods read as index 0, plus the
      /// TargetUpload table of uploaded sample positions.
      /// </summary>
      private MinoltaCM2600ConfigDS configurationDs;
      /// <summary>
      /// Null while the driver is disposed. InitInstrument creates and opens it, Dispose closes and
      /// clears it.
      /// </summary>
      SerialPort rs232Port;
      /// <summary>
      /// Decides whether the handler builds spectra on its own when a full block of lines arrives,
      /// and whether Calibrate leaves the port open.
      /// </summary>
      bool isLocalTrigger;
      /// <summary>
      /// Suppresses the port dialogs in InitInstrument while CheckConnection is running.
      /// </summary>
      bool withinCheckConnection = false;
      /// <summary>
      /// The four result strings are written by the handler in measurement state and parsed by
      /// ExtractSpectrum; Measure and InitLocalTrigger clear them before each measurement.
      /// </summary>
      string resultMeasurementSci = "";
      string resultMeasurementSce = "";
      string resultMeasurementSciCutoff = "";
      string resultMeasurementSceCutoff = "";
      /// <summary>
      /// Shared answer buffer: Transact clears it before each send, the handler fills it, and
      /// Transact returns its content.
      /// </summary>
      string collectString;
      /// <summary>
      /// The command currently being sent, kept so the handler can recognise SDR and TDR downloads.
      /// </summary>
      string command;
      /// <summary>
      /// Raised by the handler when an answer is complete; Transact clears it before each send and
      /// waits for it.
      /// </summary>
      bool dataReceived;
      /// <summary>
      /// Set by the timer thread when the interval passes; Transact clears it before each resend.
      /// </summary>
      bool noAnswerTimeOut;
      /// <summary>
      /// Multiplies transactionTimeout for slow commands: 20 for calibration, 4 for measurement, 10
      /// during downloads, 3 after them, otherwise 1.
      /// </summary>
      int calibrationTimeOutMultiplier = 1;
      /// <summary>
      /// Set by InitInstrument to 4 for a CM-2600 or 2 for a CM-2500, and stays 0 until then.
      /// </summary>
      int numberOfTransferredSpectra = 0;
      /// <summary>
      /// Counts the lines received for the current measurement or download record, and selects the
      /// field each measurement line is stored in.
      /// </summary>
      int spectrumReceiveCount;
      /// <summary>
      /// While true, incoming lines are stored as spectrum data instead of command answers.
      /// </summary>
      bool isInMeasurement;
      /// <summary>
      /// One-shot timer whose Elapsed handler only sets noAnswerTimeOut; it is started and stopped
      /// by Transact.
      /// </summary>
      private readonly System.Timers.Timer timerTimeOut = new System.Timers.Timer();
      /// <summary>
      /// Pause in milliseconds after each completed transaction, also used for the RTS toggle and
      /// as the step of the measurement wait.
      /// </summary>
      int waitAfterTransaction = 100;
      /// <summary>
      /// Base timeout in milliseconds, used both for the port's read timeout and as the timer
      /// interval before the multiplier.
      /// </summary>
      int transactionTimeout = 1500;
      /// <summary>
      /// While true, the handler joins incoming lines into one record for the download routines.
      /// </summary>
      bool isOfflineData;
      /// <summary>
      /// Number of lines that make up one download record; the handler sets it to 2 or 3 from the
      /// record header.
      /// </summary>
      int numberOfResults = 0;
      /// <summary>
      /// Returned by Transact after repeated timeouts; callers compare against it by value.
      /// </summary>
      private const string code_ERROR = "Error";
      /// <summary>
      /// These counts match the number of result cases the handler has for each instrument variant.
      /// </summary>
      const int NUMBER_OF_TRANSFERRED_SPECTRA_CM2500 = 2;
      const int NUMBER_OF_TRANSFERRED_SPECTRA_CM2600 = 4;
      #endregion
      #endregion
   }
}
