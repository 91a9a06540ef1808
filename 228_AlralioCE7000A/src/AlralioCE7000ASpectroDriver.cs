/*
 * Drives a serial-port spectrophotometer for the host spectrometer framework. It loads its XML
 * configuration, or falls back to a default one, and opens the port only when first needed. It
 * talks to the instrument through Transact, which sends a short text command and polls until the
 * DataReceived handler has collected a reply containing '>'. Measure, Calibrate and
 * CheckConnection each open the port through InitInstrument, then use SetDeviceConfig to bring the
 * instrument's mode, specular setting and UV filter in line with the configuration, parsing each
 * reply into a StatusMessage. Measurement replies become 40 values, thinned to the configured
 * wavelength count, and calibration results are stored as dated rows that IsCalibrationRequired
 * later checks. Transact, the timeout timer and the port events share one reply buffer and several
 * flags, and every Transact resets them at its start.
 */
namespace AlralioCE7000A
{
  using System;
  using System.Collections.Generic;
  using System.Data;
  using System.Drawing;
  using System.IO;
  using System.IO.Ports;
  using System.Reflection;
  using System.Text;
  using System.Threading;
  using System.Timers;
  using System.Windows.Forms;
  using Selratia.Spectrometer.Abstractions.Constants;
  using Selratia.Spectrometer.Abstractions.OnTheWayOut.Enums;
  using Selratia.Spectrometer.Abstractions.OnTheWayOut.Events;
  using Selratia.Spectrometer.Abstractions.OnTheWayOut.RequiredInterfaces;
  using Selratia.Spectrometer.Legacy.Abstractions;
  using Selratia.Spectrometer.Legacy.Model;
  using Selratia.Spectrometer.Windows.OnTheWayOut.Abstractions;
  using Selratia.Spectrometer.Windows.OnTheWayOut.UI;
  using Selratia.BusinessObject;
  using Selratia.Framework.DependencyInjection;
  using Selratia.Spectrometer.Abstractions.Interfaces;
  using Selratia.Spectrometer.Localization.Abstractions;

  /// <summary>
  /// Holds a single SerialPort and a single configuration dataset; row 0 of its Configuration table
  /// is the active configuration everywhere in this class.
  /// </summary>
  public class AlralioCE7000ASpectroDriver : DriverBase, ISpectroDriver, IDisposable, IHasSpectroDriverConfiguration, ISpectroDriverConnectSync, ISpectroDriverNeedsCalibrationSync
  {
    /// <summary>
    /// The Master Instrument Type for this Driver
    /// </summary>
    public static readonly InstrumentType MasterInstrumentType = InstrumentType.X_RITE_CE7000A;

    protected override InstrumentType DriverMasterInstrumentType
    {
      get { return MasterInstrumentType; }
    }

    private readonly ISpectrometerLogger logger;
    private readonly IInstrumentTypeService instrumentTypeService;
    private AlralioCE7000AConfigDS configurationDs;
    private ConfigurationControl configurationControl;

    /// <summary>
    /// One-shot timer (AutoReset is false) that is re-armed for each command send; when it elapses
    /// during a Transact it raises noAnswerTimedOut.
    /// </summary>
    private System.Timers.Timer timerTimeOut;
    /// <summary>
    /// Accumulates text from PortDataReceived until a '&gt;' arrives; Transact empties it before
    /// each send and reads it once dataReceived is set.
    /// </summary>
    private readonly StringBuilder collectString = new StringBuilder(200);
    /// <summary>
    /// Set by PortDataReceived when collectString contains '&gt;'; Transact's polling loop ends on
    /// it.
    /// </summary>
    private bool dataReceived;
    /// <summary>
    /// Set by the timer callback, checked and cleared by Transact to decide whether to resend.
    /// </summary>
    private bool noAnswerTimedOut;
    /// <summary>
    /// Transact sets this back to 4 on every call, so a command is resent at most 4 times after the
    /// first send.
    /// </summary>
    private int numberOfRetries = 4;
    /// <summary>
    /// True only while Transact is waiting for a reply; it decides whether a '*KEY ' notice is
    /// stripped from the buffer or starts a local measurement.
    /// </summary>
    private bool withinTransact;
    private const int ReadTimeout = 2000;
    private SerialPort serialPort;
    /// <summary>
    /// While true, Transact does not show its error box on failure, so a connection check reports
    /// problems only through its message text.
    /// </summary>
    private bool duringCheckConnection;
    /// <summary>
    /// Last failure text from InitInstrument or Transact; an empty string means no error was
    /// recorded.
    /// </summary>
    private string lastErrorText;
    private readonly ISpectroMessageBoxHelper spectroMessageBoxHelper;
    private readonly ISpectrometerColibriPermissionValidator permissionValidator;

    /// <summary>
    /// Resolves all services from the factory before InitDriver runs, because InitDriver builds the
    /// spectrum conditions and may log.
    /// </summary>
    public AlralioCE7000ASpectroDriver(IObjectFactory objectFactory) : base(objectFactory)
    {
      this.logger = objectFactory.Create<ISpectrometerLogger>();
      this.logger.SetDriverId(MasterInstrumentType.InstrumentId);
      this.spectroMessageBoxHelper = objectFactory.Create<ISpectroMessageBoxHelper>();
      this.permissionValidator = objectFactory.Create<ISpectrometerColibriPermissionValidator>();
      this.instrumentTypeService = objectFactory.Create<IInstrumentTypeService>();
      ResManager = TextRes.ResourceManager;
      this.InitDriver();
    }

    /// <summary>
    /// Loads the configuration file. A missing file, an unreadable file, or a file with no
    /// Configuration rows all lead to CreateDefaultConfiguration. The port is not opened here.
    /// </summary>
    private void InitDriver()
    {
      string configFile = SpectrometerPathService.GetConfigFileFullFileName(this.InstrumentDriverId);
      if (File.Exists(configFile))
      {
        this.configurationDs = new AlralioCE7000AConfigDS();
        try
        {
          this.configurationDs.ReadXml(configFile);
        }
        catch
        {
          this.CreateDefaultConfiguration();
        }
      }
      else
      {
        this.CreateDefaultConfiguration();
      }
      // A dataset read from XML may still lack a Configuration row; the catches cover an empty or
      // missing table so the rest of the class can rely on row 0.
      try
      {
        if (this.configurationDs.Configuration.Count == 0)
        {
          this.CreateDefaultConfiguration();
        }
      }
      catch (IndexOutOfRangeException)
      {
        this.CreateDefaultConfiguration();
      }
      catch (NullReferenceException)
      {
        this.CreateDefaultConfiguration();
      }
      // The instrument counts as uninitialized until InitInstrument has opened the port and
      // exchanged status commands.
      this.IsInitialized = false;
      // No StatusMessage is available yet, so the aperture falls back to "25" in
      // SetSpectrumConditions.
      this.SetSpectrumConditions();
      // The timer is created here, so Transact must not run before InitDriver has completed.
      this.timerTimeOut = new System.Timers.Timer();
      this.timerTimeOut.AutoReset = false;
      this.timerTimeOut.Elapsed += this.TimerTimeOutElapsed;
    }

    /// <summary>
    /// When already initialized, this only sends a Status command and discards the reply. Otherwise
    /// it rebuilds the port from the configured COM port name and opens it. On failure it sets
    /// lastErrorText and returns with IsInitialized still false, so callers check IsInitialized
    /// afterwards.
    /// </summary>
    private void InitInstrument()
    {
      this.lastErrorText = "";
      if (this.IsInitialized)
      {
        Transact(Ce7000ACommands.Status);
      }
      else
      {
        var configRow = this.configurationDs.Configuration[0];
        // Any earlier port, for example one left after a failed open, is disposed before a new one
        // replaces it, so only one handle to the COM port is held.
        this.serialPort?.Dispose();
        // Fixed link settings of 9600 baud, no parity, 8 data bits and one stop bit, with RTS/CTS
        // handshaking and a 2000 ms read timeout.
        this.serialPort = new SerialPort(configRow.ComPort, 9600, Parity.None, 8, StopBits.One)
        {
          Handshake = Handshake.RequestToSend,
          ReadTimeout = ReadTimeout
        };
        this.serialPort.ErrorReceived += this.PortErrorReceived;
        this.serialPort.DataReceived += this.PortDataReceived;
        this.serialPort.WriteTimeout = 500;
        try
        {
          this.serialPort.Open();
        }
        catch (Exception exc)
        {
          this.logger.LogError(exc, exc.Message);
          this.lastErrorText = string.Format(TextRes.MESSAGE_FAILED_TO_OPEN_PORT, configRow.ComPort);
          return;
        }
        // Gives the newly opened port a short pause, and lets UI messages run, before the first
        // command is sent.
        Thread.Sleep(100);
        Application.DoEvents();
        try
        {
          // Two Status commands are sent in fast mode. A missing answer gives up after the first
          // timeout without a message box, and only an exception thrown by the port is treated as
          // an initialization failure here.
          Transact(Ce7000ACommands.Status, true);
          Transact(Ce7000ACommands.Status, true);
        }
        catch (Exception exc)
        {
          this.logger.LogError(exc, exc.Message);
          this.lastErrorText = TextRes.MESSAGE_FAILED_TO_INITIALIZE;
          return;
        }
        this.IsInitialized = true;
      }
    }

    /// <summary>
    /// Pairs a command text with its reply timeout in milliseconds; Transact uses that value as the
    /// timer interval for each send.
    /// </summary>
    private class DeviceCommand
    {
      public DeviceCommand(string command, int timeout)
      {
        this.Command = command;
        this.Timeout = timeout;
      }

      private string Command { get; }

      public int Timeout { get; }

      public override string ToString()
      {
        return this.Command;
      }

      /// <summary>
      /// Appends CR LF to the command text before it is written to the port.
      /// </summary>
      internal string StringToSend()
      {
        return this.Command + "\r\n";
      }
    }

    /// <summary>
    /// Fixed command set used by the driver. The UV filter commands get a 10000 ms timeout, twice
    /// the 5000 ms of the others.
    /// </summary>
    private static class Ce7000ACommands
    {
      public static readonly DeviceCommand Status = new DeviceCommand("S", 5000);
      public static readonly DeviceCommand Version = new DeviceCommand("V", 5000);
      public static readonly DeviceCommand TransmissionCal = new DeviceCommand("B", 5000);
      public static readonly DeviceCommand ReflectionWhiteCal = new DeviceCommand("C", 5000);
      public static readonly DeviceCommand ReflectionBlackCal = new DeviceCommand("I", 5000);
      public static readonly DeviceCommand SetSci = new DeviceCommand("E0", 5000);
      public static readonly DeviceCommand SetSce = new DeviceCommand("E1", 5000);
      public static readonly DeviceCommand SetReflectionMode = new DeviceCommand("T0", 5000);
      public static readonly DeviceCommand SetTransmissionMode = new DeviceCommand("T1", 5000);
      public static readonly DeviceCommand Measure = new DeviceCommand("M", 5000);
      public static readonly DeviceCommand UvFilterExclude = new DeviceCommand("G", 10000);
      public static readonly DeviceCommand UvFilterUvd65 = new DeviceCommand("UM00000", 10000);
      public static readonly DeviceCommand UvFilterUvm01 = new DeviceCommand("UM01000", 10000);
      public static readonly DeviceCommand UvFilterUvm02 = new DeviceCommand("UM02000", 10000);
    }

    private string Transact(DeviceCommand deviceDeviceCommand)
    {
      return this.Transact(deviceDeviceCommand, false);
    }

    /// <summary>
    /// Sends a command and busy-waits on the calling thread, pumping UI messages, until the reply
    /// containing '&gt;' arrives. Each timeout clears the input, resends and re-arms the timer.
    /// After the 5th timeout, or the first one in fast mode, it returns an empty string with
    /// lastErrorText set. On success it returns the reply cut before the first '&gt;'. Example: a
    /// 5000 ms command with no answer is sent 5 times, for about 25 s, before it fails.
    /// </summary>
    private string Transact(DeviceCommand deviceCommand, bool fastAndNoError)
    {
      this.withinTransact = true;
      int retryCount = 0;
      this.lastErrorText = "";
      this.numberOfRetries = 4;
      this.timerTimeOut.Interval = deviceCommand.Timeout;
      this.logger.LogDebug($"timerTimeOut.Interval now {this.timerTimeOut.Interval}");
      this.timerTimeOut.Enabled = true;
      this.noAnswerTimedOut = false;
      // Buffer and flag are reset before the write, so a reply that starts arriving right after
      // the send is not lost.
      this.collectString.Length = 0;
      this.dataReceived = false;
      this.logger.LogDebug($"Send command: '{deviceCommand}'");
      // Drops stale bytes, such as late answers to an earlier command, so they cannot complete
      // this transaction.
      serialPort.DiscardInBuffer();
      serialPort.WriteLine(deviceCommand.StringToSend());
      while (!this.dataReceived)
      {
        if (this.noAnswerTimedOut)
        {
          retryCount++;
          // retryCount is incremented before this test, so with numberOfRetries at 4 the failure
          // happens on the 5th timeout.
          if ((retryCount > this.numberOfRetries) || fastAndNoError)
          {
            this.lastErrorText = TextRes.MESSAGE_TRANSFER_ERRORS_UNSOLVABLE;
            this.timerTimeOut.Enabled = false;
            if (!this.duringCheckConnection && !fastAndNoError)
            {
              this.spectroMessageBoxHelper.ErrorWithCaption(this.lastErrorText, SpectroLiteralsResx.ERROR);
            }
            this.withinTransact = false;
            return ("");
          }
          // A serial error event may have released the port meanwhile.
          if (this.serialPort == null)
          {
            this.timerTimeOut.Enabled = false;
            this.withinTransact = false;
            return ("");
          }
          // Keeps discarding in 50 ms steps until the port reports no pending bytes, so
          // half-received output from the previous attempt does not mix with the resent reply.
          this.serialPort.DiscardInBuffer();
          Thread.Sleep(50);
          while (this.serialPort.BytesToRead > 0)
          {
            this.serialPort.DiscardInBuffer();
            Thread.Sleep(50);
          }
          this.dataReceived = false;
          this.collectString.Length = 0;
          this.timerTimeOut.Enabled = true;
          this.noAnswerTimedOut = false;
          this.logger.LogDebug($"Resend command ({retryCount}): '{deviceCommand}'");
          this.serialPort.WriteLine(deviceCommand.StringToSend());
        }
        // DoEvents keeps the UI responsive while this thread waits. The DataReceived event and the
        // timer raise their flags on other threads.
        Application.DoEvents();
        Thread.Sleep(20);
      }
      this.timerTimeOut.Enabled = false;
      string returnString = this.collectString.ToString();
      this.logger.LogDebug("Transact returns: " + returnString);
      // Example: a collected reply "OK,1\r\n>" comes back as "OK,1\r\n"; a reply with no '>' is
      // returned whole.
      int index = returnString.IndexOf('>');
      if (index != -1)
      {
        returnString = returnString.Substring(0, index);
      }
      this.withinTransact = false;
      return (returnString);
    }

    /// <summary>
    /// Timeouts outside a Transact are ignored, so a late timer tick cannot affect the next
    /// command.
    /// </summary>
    private void TimerTimeOutElapsed(object sender, ElapsedEventArgs e)
    {
      if (this.withinTransact)
      {
        this.noAnswerTimedOut = true;
        this.logger.LogDebug("NoAnswerTimeOut in Transact");
      }
    }

    /// <summary>
    /// Runs on the port's event thread. It appends the new text and strips or handles every '*KEY '
    /// notice. It marks the reply complete once a '&gt;' remains in the buffer.
    /// </summary>
    private void PortDataReceived(object sender, SerialDataReceivedEventArgs e)
    {
      // Must be performed (take at least 50 ms), because otherwise Array is empty.
      Thread.Sleep(50);

      string receiveString = this.serialPort.ReadExisting();

      this.collectString.Append(receiveString);
      this.logger.LogDebug($"PortDataReceived-event: Received '{receiveString}'");
      // Every '*KEY ' notice is handled in a loop, since one read can hold several, and the buffer
      // is searched again after each removal.
      int indexKey = this.collectString.ToString().IndexOf("*KEY ", StringComparison.Ordinal);
      while (indexKey != -1)
      {
        // A character with code 2 directly before the notice is treated as part of it and removed
        // with it.
        if ((indexKey > 0) && (this.collectString[indexKey - 1] == 2))
        {
          indexKey--;
        }
        // The notice ends at the next '\n', or at the buffer end if none has arrived yet. A '>'
        // right after that newline is removed as well, so the notice's own prompt does not
        // complete a pending Transact.
        int indexNewline = this.collectString.ToString().IndexOf('\n', indexKey + 1);
        if (indexNewline == -1)
        {
          indexNewline = this.collectString.Length - 1;
        }
        else if (indexNewline < (this.collectString.Length - 1))
        {
          if (this.collectString[indexNewline + 1] == '>')
          {
            indexNewline++;
          }
        }
        if (this.withinTransact)
        {
          // Example: buffer "abc*KEY 1\n>rest" gives indexKey 3 and an end index of 10 (the '>'),
          // so 8 characters are removed, leaving "abcrest".
          this.collectString.Remove(indexKey, (indexNewline - indexKey) + 1);
        }
        else
        {
          // Outside a transaction the whole buffer is dropped and a measurement starts on a new
          // thread, so this event handler is not blocked by Measure's own Transact calls.
          this.collectString.Length = 0;
          (new Thread(this.LocalMeasure) { Name = "Local Trigger Measure" }).Start();
        }
        indexKey = this.collectString.ToString().IndexOf("*KEY ", StringComparison.Ordinal);
      }
      if (this.collectString.ToString().Contains(">"))
      {
        this.dataReceived = true;
      }
    }

    /// <summary>
    /// A serial error shows the event's text and releases the port. IsInitialized becomes false, so
    /// the next operation reopens the port through InitInstrument.
    /// </summary>
    private void PortErrorReceived(object sender, SerialErrorReceivedEventArgs e)
    {
      string serialErrorMessage = e.ToString();
      this.spectroMessageBoxHelper.ErrorWithCaption(serialErrorMessage, SpectroLiteralsResx.ERROR);
      this.Dispose();
    }
    
    /// <summary>
    /// Closes and releases the port and clears IsInitialized; calling it again does nothing more,
    /// because the field is already null.
    /// </summary>
    public void Dispose()
    {
      if (this.serialPort != null)
      {
        this.serialPort.Close();
        this.serialPort.Dispose();
        this.serialPort = null;
      }

      this.IsInitialized = false;
    }

    /// <summary>
    /// Replaces the whole dataset with one default Configuration row, so row 0 always exists after
    /// this call.
    /// </summary>
    private void CreateDefaultConfiguration()
    {
      this.configurationDs = new AlralioCE7000AConfigDS();
      this.configurationDs.Configuration.AddConfigurationRow("COM1:", 0, "", 1, 0, 31, 4, 1, 1, null, null, true);
    }

    public override string DriverDisplayName
    {
      get
      {
        return DisplayName;
      }
    }

    public static string DisplayName
    {
      get
      {
        return MasterInstrumentType.DisplayName;
      }
    }

    /// <summary>
    /// The setter copies the given dataset's content into the existing instance, so references to
    /// configurationDs stay valid. It recomputes the spectrum conditions even when the same
    /// instance is passed in.
    /// </summary>
    public DataSet ConfigurationDS
    {
      get
      {
        return this.configurationDs;
      }

      set
      {
        if (this.configurationDs != value)
        {
          this.configurationDs.Clear();
          this.configurationDs.Merge((DataSet)value);
        }

        SetSpectrumConditions();
      }
    }

    #region LocalTrigger

    // Functionality of local trigger not used.
    public bool InitLocalTrigger()
    {
      return false;
    }

    // Functionality of local trigger not used.
    public bool IsLocalTrigger()
    {
      return (false);
    }

    /// <summary>
    /// Thread entry for a '*KEY ' notice seen outside a transaction. It runs the same path as a
    /// user-started measurement.
    /// </summary>
    private void LocalMeasure()
    {
      this.Measure();
    }

    #endregion LocalTrigger

    #region spectro

    string ISpectroDriver.InstrumentDriverId
    {
      get { return InstrumentDriverId; }
    }

    string ISpectroDriver.SupplierName
    {
      get
      {
        return SupplierName;
      }
    }

    void ISpectroDriver.SaveConfiguration()
    {
      base.SaveConfiguration();
    }

    Selratia.Biz.Datasets.SpectrumConditionsDS ISpectroDriver.SpectrumConditions
    {
      get { return base.SpectrumConditions; }
    }

    event MeasureStatusEventHandler ISpectroDriver.MeasureStatus
    {
      add { base.MeasureStatus += value; }
      remove { base.MeasureStatus -= value; }
    }

    /// <summary>
    /// Checks the connection first, then applies the full configuration, including the UV filter,
    /// to the instrument. It shows a warning only when the resulting status is an error.
    /// </summary>
    public bool SetConfiguration(out string message)
    {
      if (!CheckConnection(out message))
      {
        return false;
      }
      var sm = SetDeviceConfig(true);
      if (sm.ErrorLevel != StatusMessage.ErrorLevelStatus.Error)
      {
        return (true);
      }
      this.BuildAndDisplayStatusInfo(sm);
      return false;
    }

    Selratia.BusinessObject.SpectrumBO ISpectroDriver.Spectrum
    {
      get { return base.Spectrum; }
      set { base.Spectrum = value; }
    }

    /// <summary>
    /// Opens the port if needed, aligns the device configuration, and refuses to measure when the
    /// instrument reports missing black or white calibration. MeasureStatus Started and Completed
    /// are fired only once those checks pass. Returns true only when a reply was received and its
    /// spectrum was processed.
    /// </summary>
    public bool Measure()
    {
      bool returnValue = false;
      if (!this.IsInitialized)
      {
        this.InitInstrument();
      }
      // InitInstrument may fail without text; the box is shown only when lastErrorText holds
      // something.
      if (!this.IsInitialized)
      {
        this.logger.LogInformation(this.lastErrorText);
        if (!string.IsNullOrEmpty(this.lastErrorText))
        {
          this.spectroMessageBoxHelper.ErrorWithCaption(this.lastErrorText, SpectroLiteralsResx.ERROR);
        }
        return false;
      }

      // With false, UV filter commands are sent only if the configuration asks for them on every
      // measurement.
      var sm = this.SetDeviceConfig(false);
      // NeedsCalibration is false in this class, so only the instrument's reported calibration
      // flags can block here unless a subclass overrides it.
      if (!sm.IsBlackCalibrated || !sm.IsWhiteCalibrated || this.NeedsCalibration)
      {
        string message = TextRes.NEEDS_CALIBRATION;
        this.spectroMessageBoxHelper.ErrorWithCaption(message, SpectroLiteralsResx.ERROR);
        return (false);
      }
      if (sm.ErrorLevel == StatusMessage.ErrorLevelStatus.Error)
      {
        this.BuildAndDisplayStatusInfo(sm);
        return false;
      }
      // Conditions are rebuilt from the live status, so the aperture follows the lens the
      // instrument reports.
      this.SetSpectrumConditions(sm);
      FireMeasureStatus(MeasureStatusEventArgs.MeasurementStatus.Started);
      string returnData = Transact(Ce7000ACommands.Measure);
      // An empty reply means Transact has already shown its error. Completed is still fired so
      // listeners leave the started state, and the method returns false.
      if (!string.IsNullOrEmpty(returnData))
      {
        sm = this.GetStatusMessage(returnData);
        if (sm.ErrorLevel != StatusMessage.ErrorLevelStatus.Error)
        {
          this.ExtractSpectrum(returnData);
          returnValue = true;
        }
        else
        {
          this.BuildAndDisplayStatusInfo(sm);
        }
      }
      FireMeasureStatus(MeasureStatusEventArgs.MeasurementStatus.Completed);
      return (returnValue);
    }

    /// <summary>
    /// Shows the status summary as a warning without version text.
    /// </summary>
    private void BuildAndDisplayStatusInfo(StatusMessage sm)
    {
      var message = BuildStatusInfo(sm, "");
      this.spectroMessageBoxHelper.WarningWithCaption(message, SpectroLiteralsResx.WARNING);
    }

    private void ExtractSpectrum(string response)
    {
      try
      {
        var configRow = this.configurationDs.Configuration[0];
        var spectrum = GetSpectrum(response.Split(new[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries),
          1, configRow.Wavelengths);
        CopySpectrumConditionsToSpectrum(SpectrumBo);
        SpectrumBo.AddSpectrum(spectrum, 1, true);
        SampleHistory.Instance.Add(SpectrumBo);
      }
      catch (Exception exc)
      {
        this.logger.LogError(exc, "Exception in ExtractSpectrum, failed to interpret SpectrumAnswer" + response);
        string message = TextRes.MESSAGE_FAILED_TO_EXTRACT_SPECTRUM;
        this.spectroMessageBoxHelper.ErrorWithCaption(message, SpectroLiteralsResx.ERROR);
      }
    }

    /// <summary>
    /// Picks noOfWavelength values from the 40-value spectrum. For 31 it takes indices 4..34, for
    /// 16 it takes every second index from 4 to 34, and for any other count it takes consecutive
    /// values starting at index 2. Example: 36 wavelengths read indices 2..37.
    /// </summary>
    private static double[] GetSpectrum(string[] response, int lineArrayOffset, int noOfWavelength)
    {
      double[] fullSpectrum = GetFullSpectrum(response, lineArrayOffset);
      double[] spectrum = new double[noOfWavelength];
      int firstElement = 2;
      int stepSize = 1;
      switch (noOfWavelength)
      {
        case 31:
          firstElement = 4;
          stepSize = 1;
          break;
        case 16:
          firstElement = 4;
          stepSize = 2;
          break;
      }
      // Only 40 spectral elements from Ce7000A.
      for (int i = 0, indexFullSpectrum = firstElement; i < noOfWavelength; i++, indexFullSpectrum += stepSize)
      {
        spectrum[i] = (fullSpectrum[indexFullSpectrum]);
      }
      return (spectrum);
    }

    /// <summary>
    /// Fills exactly 40 values from successive comma-separated lines, starting at lineArrayOffset,
    /// dividing each by 100. Example: "85.25" becomes 0.8525.
    /// </summary>
    private static double[] GetFullSpectrum(string[] response, int lineArrayOffset)
    {
      double[] spectrum = new double[40];
      for (int i = 0; i < spectrum.Length;)
      {
        var numbersOnOneLine = response[lineArrayOffset].Split(',');
        foreach (var numberText in numbersOnOneLine)
        {
          var spectrumValueText = numberText.Trim();
          spectrum[i] = Double.Parse(spectrumValueText, System.Globalization.CultureInfo.InvariantCulture) / 100.0;
          i++;
        }
        lineArrayOffset++;
      }
      return (spectrum);
    }

    /// <summary>
    /// Always false here; Measure also checks the instrument's own calibration flags.
    /// </summary>
    public virtual bool NeedsCalibration
    {
      get
      {
        return false;
      }
    }

    /// <summary>
    /// Runs the interactive calibration, then accepts and saves the dataset changes so the
    /// calibration dates persist. Any open configuration control is told the connection is fine.
    /// </summary>
    public void Calibrate()
    {
      this.InternalCalibrate();
      this.configurationDs.AcceptChanges();
      this.SaveConfiguration();
      if (this.configurationControl != null)
      {
        this.configurationControl.PostCheckConnection(true);
      }
    }

    /// <summary>
    /// Unlike Measure, this always calls InitInstrument, which just sends Status when the port is
    /// already open. In reflection mode the user is asked for black and then white calibration,
    /// otherwise only for transmission calibration. Cancelling either question stops without
    /// changing the stored calibration state.
    /// </summary>
    private void InternalCalibrate()
    {
      this.InitInstrument();
      if (!this.IsInitialized)
      {
        this.logger.LogInformation(this.lastErrorText);
        if (!string.IsNullOrEmpty(this.lastErrorText))
        {
          this.spectroMessageBoxHelper.ErrorWithCaption(this.lastErrorText, SpectroLiteralsResx.ERROR);
        }
        return;
      }

      var sm = this.SetDeviceConfig(true);
      if (sm.ErrorLevel == StatusMessage.ErrorLevelStatus.Error)
      {
        this.BuildAndDisplayStatusInfo(sm);
        return;
      }
      this.SetSpectrumConditions(sm);
      string retText;
      // A ReflTransMode of 1 means reflection throughout this class; every other value is handled
      // as transmission.
      bool reflection = (this.configurationDs.Configuration[0].ReflTransMode == 1);
      if (reflection)
      {
        var message = TextRes.MESSAGE_CALIBRATE_BLACK;

        if (this.spectroMessageBoxHelper.OkCancelQuestionWithCaption(message, SpectroLiteralsResx.Question) == SpectroMessageBoxHelperDialogResult.Cancel)
        {
          return;
        }

        retText = this.Transact(Ce7000ACommands.ReflectionBlackCal);
        sm = this.GetStatusMessage(retText);
        // A failed black calibration records an uncalibrated state but does not stop the white
        // step; the white result then decides the final outcome.
        if (!sm.IsBlackCalibrated || (sm.ErrorLevel == StatusMessage.ErrorLevelStatus.Error))
        {
          this.logger.LogDebug("Error at black calibration");
          message = TextRes.MESSAGE_CALIBRATE_BLACK_FAILURE;
          this.spectroMessageBoxHelper.ErrorWithCaption(message, SpectroLiteralsResx.ERROR);
          this.SetCalibrationStatus(sm, false);
        }
      }

      this.logger.LogDebug("UserControl asked for Calibration");
      {
        var message = TextRes.MESSAGE_CALIBRATE_WHITE;

        if (this.spectroMessageBoxHelper.OkCancelQuestionWithCaption(message, SpectroLiteralsResx.Question) == SpectroMessageBoxHelperDialogResult.Cancel)
        {
          return;
        }
      }
      // Transmission uses a single TransmissionCal command in place of the black and white pair.
      retText = this.Transact(reflection ? Ce7000ACommands.ReflectionWhiteCal : Ce7000ACommands.TransmissionCal);
      sm = this.GetStatusMessage(retText);
      if ((sm.ErrorLevel == StatusMessage.ErrorLevelStatus.Error) || !sm.IsWhiteCalibrated)
      {
        this.logger.LogDebug("Error at white calibration");
        string message = TextRes.MESSAGE_CALIBRATE_WHITE_FAILURE;
        this.spectroMessageBoxHelper.ErrorWithCaption(message, SpectroLiteralsResx.ERROR);
        this.SetCalibrationStatus(sm, false);
        return;
      }
      // Success requires both flags from the reply after the white step, so a black calibration
      // that failed earlier still leads to the general failure message below.
      if (sm.IsBlackCalibrated && sm.IsWhiteCalibrated && (sm.ErrorLevel != StatusMessage.ErrorLevelStatus.Error))
      {
        this.SetCalibrationStatus(sm, true);
        this.spectroMessageBoxHelper.InformationWithCaption(TextRes.MESSAGE_CALIBRATE_OK, SpectroLiteralsResx.Information);
        return;
      }
      this.spectroMessageBoxHelper.ErrorWithCaption(TextRes.MESSAGE_CALIBRATION_FAILED, SpectroLiteralsResx.ERROR);
    }

    /// <summary>
    /// Finds or creates the calibration row for the current mode, lens, filter and specular
    /// setting, with lens and specular fixed to 0 in transmission. It copies the reported lens and
    /// door into the configuration row and stamps the row with the current UTC time, or
    /// DateTime.MinValue when not calibrated.
    /// </summary>
    private void SetCalibrationStatus(StatusMessage sm, bool calibrated)
    {
      var configRow = this.configurationDs.Configuration[0];
      AlralioCE7000AConfigDS.CalibrationDataRow calibrationRow;
      bool reflection = (this.configurationDs.Configuration[0].ReflTransMode == 1);
      if (reflection)
      {
        // The lookup uses the lens reported by the instrument, not the one stored in the
        // configuration row, which is updated only below.
        calibrationRow = this.configurationDs.CalibrationData.FindByReflectionLensFilterSpecularComponent(
        configRow.ReflTransMode, (int)sm.Lens, configRow.Filter,
        configRow.SpecularComponent);
      }
      else
      {
        // Transmission
        calibrationRow = this.configurationDs.CalibrationData.FindByReflectionLensFilterSpecularComponent(
        configRow.ReflTransMode, 0, configRow.Filter, 0);
      }
      // A new row starts with DateTime.MinValue; the date is set at the end of this method in both
      // cases.
      if (calibrationRow == null)
      {
        if (reflection)
        {
          calibrationRow = this.configurationDs.CalibrationData.AddCalibrationDataRow(
            configRow.ReflTransMode,
            configRow.SpecularComponent,
            configRow.Filter,
            (int)sm.Lens,
            (int)sm.Door,
            DateTime.MinValue);
        }
        else
        {
          // Transmission
          calibrationRow = this.configurationDs.CalibrationData.AddCalibrationDataRow(
            configRow.ReflTransMode,
            0,
            configRow.Filter,
            0,
            (int)sm.Door,
            DateTime.MinValue);
        }
      }
      configRow.Lens = (int)sm.Lens;
      configRow.Door = (int)sm.Door;
      calibrationRow.LastCalibrationDate = calibrated ? DateTime.UtcNow : DateTime.MinValue;
    }

    /// <summary>
    /// suppressMessageBoxes is not read; message boxes are suppressed anyway while the check runs.
    /// Any open configuration control is told the outcome.
    /// </summary>
    public bool CheckConnection(out string message, bool suppressMessageBoxes = false)
    {
      var returnValue = this.CheckConnection2(out message);
      if (this.configurationControl != null)
      {
        this.configurationControl.PostCheckConnection(returnValue);
      }
      return (returnValue);
    }

    private bool CheckConnection2(out string message)
    {
      // This flag suppresses Transact's error box during a connection check; it is always reset on
      // the way out.
      this.duringCheckConnection = true;
      try
      {
        this.InitInstrument();
        if (!this.IsInitialized)
        {
          if (string.IsNullOrEmpty(this.lastErrorText))
          {
            this.lastErrorText = TextRes.MESSAGE_DEVICE_NOT_CONNECTED;
          }
          message = (this.lastErrorText);
          return false;
        }
        // The result is false only when the device status is at error level; a missing calibration
        // alone still passes.
        bool isOk = true;
        var sm = this.SetDeviceConfig(true);
        // The version reply goes into the status text; an empty reply omits the version line.
        string version = this.Transact(Ce7000ACommands.Version);
        if (sm.ErrorLevel == StatusMessage.ErrorLevelStatus.Error)
        {
          isOk = false;
        }
        message = (BuildStatusInfo(sm, version));
        this.logger.LogDebug("Check Connection Done");
        this.logger.LogDebug(message);
        // Records a missing calibration in the dataset so IsCalibrationRequired reports it. A
        // successful check does not refresh the date.
        if (!(sm.IsBlackCalibrated && sm.IsWhiteCalibrated))
        {
          this.SetCalibrationStatus(sm, false);
        }
        return isOk;
      }
      finally
      {
        this.duringCheckConnection = false;
      }
    }

    /// <summary>
    /// Reads the current status, queues only the commands needed to reach the configured mode,
    /// specular component and UV filter, and sends them in order. It stops at the first reply with
    /// an error level and returns the last StatusMessage, which is the initial status when nothing
    /// had to be sent.
    /// </summary>
    private StatusMessage SetDeviceConfig(bool forceSetConfiguration)
    {
      var configRow = this.configurationDs.Configuration[0];
      IList<DeviceCommand> deviceCommands = new List<DeviceCommand>();
      string resCurrSetup = this.Transact(Ce7000ACommands.Status);
      var currentSetupStatus = this.GetStatusMessage(resCurrSetup);
      if (configRow.ReflTransMode == 1)
      {
        if (currentSetupStatus.MeasurementMode != StatusMessage.MeasModeType.Reflection)
        {
          deviceCommands.Add(Ce7000ACommands.SetReflectionMode);
        }
        // Only specular values 0 (SetSci) and 1 (SetSce) send a command; other values leave the
        // device unchanged.
        if (((int)currentSetupStatus.SpecularComponent != configRow.SpecularComponent))
        {
          switch (configRow.SpecularComponent)
          {
            case 0:
              deviceCommands.Add(Ce7000ACommands.SetSci);
              break;
            case 1:
              deviceCommands.Add(Ce7000ACommands.SetSce);
              break;
          }
        }
      }
      else
      {
        //transmission
        if (currentSetupStatus.MeasurementMode != StatusMessage.MeasModeType.Transmission)
        {
          deviceCommands.Add(Ce7000ACommands.SetSci);
          deviceCommands.Add(Ce7000ACommands.SetTransmissionMode);
        }
      }
      if ((configRow.SetUvFilterOnEveryMeasurement) || forceSetConfiguration)
      {
        // The filter is changed only when the device reports the filter as In or Partial.
        // Configured filter values other than 400, 380, 420 and 360 send nothing.
        if ((currentSetupStatus.UvFilter == StatusMessage.UvFilterType.In) || (currentSetupStatus.UvFilter == StatusMessage.UvFilterType.Partial))
        {
          switch (configRow.Filter)
          {
            case 400:
              deviceCommands.Add(Ce7000ACommands.UvFilterExclude);
              break;
            case 380:
              deviceCommands.Add(Ce7000ACommands.UvFilterUvd65);
              break;
            case 420:
              deviceCommands.Add(Ce7000ACommands.UvFilterUvm01);
              break;
            case 360:
              deviceCommands.Add(Ce7000ACommands.UvFilterUvm02);
              break;
          }
        }
      }
      foreach (var deviceCommand in deviceCommands)
      {
        resCurrSetup = this.Transact(deviceCommand);
        currentSetupStatus = this.GetStatusMessage(resCurrSetup);
        if (currentSetupStatus.ErrorLevel == StatusMessage.ErrorLevelStatus.Error)
        {
          break;
        }
      }
      return (currentSetupStatus);
    }

    /// <summary>
    /// Builds one spectrum-conditions row from the configuration and, if given, the reported lens.
    /// Without a StatusMessage the aperture is "25". The stored conditions are replaced only when
    /// none exist yet or the new row is not fully compatible with the stored one.
    /// </summary>
    private void SetSpectrumConditions(StatusMessage sm = null)
    {
      var configRow = this.configurationDs.Configuration[0];
      string aperture;
      if (sm != null)
      {
        var customLensToApertureTranslation = configRow.IsCustomLensToApertureTranslationNull() ? null : configRow.CustomLensToApertureTranslation;
        var aperture2 = StatusMessage.GetApertureFromLensType(sm.Lens, customLensToApertureTranslation);
        switch (aperture2)
        {
          case StatusMessage.Aperture.XSAV:
            aperture = "8";
            break;
          case StatusMessage.Aperture.SAV:
            aperture = "10";
            break;
          case StatusMessage.Aperture.MAV:
            aperture = "15";
            break;
          case StatusMessage.Aperture.LAV:
            aperture = "25";
            break;
          default:
            // An aperture outside the four known ones is logged and replaced by "25", so a
            // measurement still gets conditions.
            logger.LogError("Wrong Aperture {0} from Lens {1} (CustomLensToApertureTranslation=\"{2}\"). Set aperture to default.", aperture2, sm.Lens, customLensToApertureTranslation ?? String.Empty);
            aperture = "25";
            break;
        }
      }
      else
      {
        aperture = "25";
      }
      bool reflection = configRow.ReflTransMode == 1;
      string geometry;
      string component;
      if (reflection)
      {
        geometry = GeometryType.GEOMETRY_D8.Code;
        switch (configRow.SpecularComponent)
        {
          case 0:
            component = "SPIN";
            break;
          case 1:
            component = "SPEX";
            break;
          default:
            component = "SPIN";
            break;
        }
      }
      else
      {
        geometry = GeometryType.GEOMETRY_TRANSMISSION.Code;
        component = "NA";
      }
      // Defaults. There are others but they do not matter.
      int startWavelength = 400;
      // Example: 31 wavelengths give start 400 and offset 10; 36 give start 380; 16 give start 400
      // with offset 20.
      int endWavelengthOffset = 10;
      if (36 == configRow.Wavelengths)
      {
        startWavelength = 380;
      }
      else if (16 == configRow.Wavelengths)
      {
        endWavelengthOffset = 20;
      }
      var sc = new Selratia.Biz.Datasets.SpectrumConditionsDS();
      sc.SpectrumConditions.AddSpectrumConditionsRow(Selratia.Framework.SequentialGuids.SequentialGuidCreator.NewGuid(), reflection ? "Reflectance" : "Transmission", geometry,
        component, startWavelength, endWavelengthOffset, configRow.Wavelengths, "nm", "absolute", (string)SpectrumOriginType.Measured,
        MasterInstrumentType.InstrumentSupplier, MasterInstrumentType.InstrumentId,
        configRow.SerialNumber, "", aperture, this.GetFilterSpectrumConditionValues(), 2);
      // Any warning level other than LEVEL_0 counts as a change, so small differences also replace
      // the stored conditions.
      var change = (((Selratia.Biz.Datasets.SpectrumConditionsDS)SpectrumConditionsBo).SpectrumConditions.Count == 0) ||
        (BusinessLayerHelper.GetSpectrumConditionsWarningLevel(sc.SpectrumConditions[0], ((Selratia.Biz.Datasets.SpectrumConditionsDS)SpectrumConditionsBo).SpectrumConditions[0], instrumentTypeService) != Selratia.Domain.Constants.SPECTRUM_COMPATIBILITY_WARNING.LEVEL_0);
      if (change)
      {
        SpectrumConditionsBo.Clear();
        SpectrumConditionsBo.Merge((DataSet)sc);
      }
    }

    /// <summary>
    /// Only a configured filter of 400 is passed on to the spectrum conditions; every other setting
    /// is reported as 0.
    /// </summary>
    private int GetFilterSpectrumConditionValues()
    {
      var configRow = this.configurationDs.Configuration[0];
      int filter = 0;
      if (configRow.Filter == 400)
      {
        filter = 400;
      }
      return (filter);
    }

    /// <summary>
    /// Maps each error code to its localized text; a code without a case throws, which makes
    /// BuildStatusInfo fail as well.
    /// </summary>
    private static string GetErrorTypeLiteral(StatusMessage.ErrorCodeType error)
    {
      switch (error)
      {
        case StatusMessage.ErrorCodeType.NoError:
          return (TextRes.NO_ERROR);
        case StatusMessage.ErrorCodeType.WhiteCalibrationFailure:
          return (TextRes.WHITE_CALIBRATION_REQUIRED);
        case StatusMessage.ErrorCodeType.BlackCalibrationFailure:
          return (TextRes.BLACK_CALIBRATION_REQUIRED);
        case StatusMessage.ErrorCodeType.SpecularComponentError:
          return (TextRes.SPECULAR_COMPONENT_ERROR);
        case StatusMessage.ErrorCodeType.UvFilterError:
          return (TextRes.UV_FILTER_ERROR);
        case StatusMessage.ErrorCodeType.LensError:
          return (TextRes.LENS_ERROR);
        case StatusMessage.ErrorCodeType.DoorError:
          return (TextRes.DOOR_ERROR);
        case StatusMessage.ErrorCodeType.DoorLensMismatchError:
          return (TextRes.DOOR_LENS_MISMATCH_ERROR);
        case StatusMessage.ErrorCodeType.DoorLensMismatchTransmissionError:
          return (TextRes.DOOR_LENS_MISMATCH_TRANSMISSION_ERROR);
        case StatusMessage.ErrorCodeType.FloatingPointDivisionByZero:
          return (TextRes.FLOATINGPOINT_DIVISION_BY_ZERO);
        case StatusMessage.ErrorCodeType.FloatingPointUnderflow:
          return (TextRes.FLOATINGPOINT_UNDERFLOW);
        case StatusMessage.ErrorCodeType.FloatingPointOverflow:
          return (TextRes.FLOATINGPOINT_OVERFLOW);
        case StatusMessage.ErrorCodeType.FloatingPointInvalidOperand:
          return (TextRes.FLOATINGPOINT_INVALID_OPERAND);
        case StatusMessage.ErrorCodeType.LightLimitTooLow:
          return (TextRes.LIGHT_LIMIT_TOO_LOW);
        case StatusMessage.ErrorCodeType.LightLimitTooHigh:
          return (TextRes.LIGHT_LIMIT_TOO_HIGH);
        case StatusMessage.ErrorCodeType.DarkLimitTooLow:
          return (TextRes.DARK_LIMIT_TOO_LOW);
        case StatusMessage.ErrorCodeType.DarkLimitTooHigh:
          return (TextRes.DARK_LIMIT_TOO_HIGH);
        case StatusMessage.ErrorCodeType.RatioTest400NmError:
          return (TextRes.RATIOTEST_400_NM_ERROR);
        case StatusMessage.ErrorCodeType.RepeatabilityTestError:
          return (TextRes.REPEATABILITY_TEST_ERROR);
        case StatusMessage.ErrorCodeType.General:
          return (TextRes.GENERAL_ERROR);
      }
      throw new ArgumentOutOfRangeException("error", error, null);
    }

    /// <summary>
    /// Builds a multi-line CR LF text: connection line, instrument type, optional version, door and
    /// lens positions, then, if the level is not NoError, the level line and one line per error
    /// code.
    /// </summary>
    private static string BuildStatusInfo(StatusMessage sm, string version)
    {
      string statusInfoString = TextRes.CONNECTION_OK + "\r\n";
      statusInfoString += TextRes.MESSAGE_INSTRUMENTTYPE + " " + MasterInstrumentType.DisplayName + "\r\n";
      if (version != "")
      {
        statusInfoString += TextRes.MESSAGE_VERSION + " " + version + "\r\n";
      }
      if (StatusMessage.DoorType.Error == sm.Door)
      {
        statusInfoString += string.Format(TextRes.CURRENT_DOOR_POSITION, TextRes.DOOR_ERROR) + "\r\n";
      }
      else
      {
        statusInfoString += string.Format(TextRes.CURRENT_DOOR_POSITION, (int)sm.Door) + "\r\n";
      }
      if (StatusMessage.LensType.Error == sm.Lens)
      {
        statusInfoString += string.Format(TextRes.CURRENT_LENS_POSITION, TextRes.LENS_ERROR) + "\r\n";
      }
      else
      {
        statusInfoString += string.Format(TextRes.CURRENT_LENS_POSITION, (int)sm.Lens) + "\r\n";
      }
      statusInfoString += "\r\n";
      if (sm.ErrorLevel != StatusMessage.ErrorLevelStatus.NoError)
      {
        if (sm.ErrorLevel == StatusMessage.ErrorLevelStatus.Warning)
        {
          statusInfoString += TextRes.INSTRUMENT_STATUS_WARNING + "\r\n";
        }
        else if (sm.ErrorLevel == StatusMessage.ErrorLevelStatus.Error)
        {
          statusInfoString += TextRes.INSTRUMENT_STATUS_ERROR + "\r\n";
        }

        foreach (var error in sm.ErrorCode)
        {
          statusInfoString += GetErrorTypeLiteral(error) + "\r\n";
        }
        statusInfoString += "\r\n";
      }
      return (statusInfoString);
    }

    /// <summary>
    /// Parses a raw reply into a StatusMessage, passing the custom door and lens aperture
    /// translations, or null when those columns are unset.
    /// </summary>
    private StatusMessage GetStatusMessage(string ret)
    {
      var configRow = this.configurationDs.Configuration[0];
      return new StatusMessage(ret, configRow.IsCustomDoorToApertureTranslationNull() ? null : configRow.CustomDoorToApertureTranslation, configRow.IsCustomLensToApertureTranslationNull() ? null : configRow.CustomLensToApertureTranslation);
    }

    /// <summary>
    /// Each get builds a new control on the live configuration dataset and keeps the latest one, so
    /// CheckConnection and Calibrate notify only that one.
    /// </summary>
    public ConfigurationControlBase ConfigurationControl
    {
      get
      {
        this.configurationControl = new ConfigurationControl(this.configurationDs, this.permissionValidator, this.spectroMessageBoxHelper);
        return (this.configurationControl);
      }
    }

    public Image InstrumentImage
    {
      get
      {
        using (var imageStream = Assembly.GetExecutingAssembly().GetManifestResourceStream("AlralioCE7000A.CE7000A.jpg"))
        {
          if (imageStream != null)
          {
            // The stream is disposed when this block ends, so the image is copied into a
            // Bitmap that does not need it.
            return new Bitmap(Image.FromStream(imageStream));
          }
          else
          {
            // The method returns null when the embedded resource is not found.
            return null;
          }
        }
      }
    }

    /// <summary>
    /// Decides from stored data alone whether calibration is due. In reflection it is due when the
    /// matching row is missing or undated, or when CalibrationInterval is positive and more hours
    /// than that have passed. Transmission applies the same tests and then also requires that this
    /// filter's calibration is the most recent one among all UV filter rows.
    /// </summary>
    public static bool IsCalibrationRequired(AlralioCE7000AConfigDS configDs)
    {
      var configRow = configDs.Configuration[0];
      AlralioCE7000AConfigDS.CalibrationDataRow calibrationRow;
      bool result;
      if (configDs.Configuration[0].ReflTransMode == 1)
      {
        // Reflection
        calibrationRow = configDs.CalibrationData.FindByReflectionLensFilterSpecularComponent
          (configRow.ReflTransMode, configRow.Lens, configRow.Filter, configRow.SpecularComponent);
        result = (calibrationRow == null) || (calibrationRow.IsLastCalibrationDateNull()) ||
          ((configRow.CalibrationInterval > 0) && DateTime.UtcNow.Subtract(calibrationRow.LastCalibrationDate).TotalHours > configRow.CalibrationInterval);
      }
      else
      {
        // Transmission
        calibrationRow = configDs.CalibrationData.FindByReflectionLensFilterSpecularComponent
          (configRow.ReflTransMode, 0, configRow.Filter, 0);
        // In transmission a missing or undated row means calibration is due right away.
        if ((calibrationRow == null) || (calibrationRow.IsLastCalibrationDateNull()))
        {
          return (true);
        }

        if (configRow.CalibrationInterval > 0)
        {
          if (DateTime.UtcNow.Subtract(calibrationRow.LastCalibrationDate).TotalHours > configRow.CalibrationInterval)
          {
            return (true);
          }
        }

        // Searches the transmission rows for every UV filter enum value, cast to int as the filter
        // key, and keeps the latest calibration time.
        long calibrationDateTicksLastWhiteCalibration = long.MinValue;
        foreach (ConfigurationValues.UvFilterType uvFilter in Enum.GetValues(typeof(ConfigurationValues.UvFilterType)))
        {
          AlralioCE7000AConfigDS.CalibrationDataRow calibrationRowWhite = configDs.CalibrationData.FindByReflectionLensFilterSpecularComponent
            (configRow.ReflTransMode, 0, (int)uvFilter, 0);
          if ((calibrationRowWhite != null) && (!calibrationRowWhite.IsLastCalibrationDateNull()))
          {
            calibrationDateTicksLastWhiteCalibration =
              Math.Max(calibrationDateTicksLastWhiteCalibration, calibrationRowWhite.LastCalibrationDate.Ticks);
          }
        }
      // Example: filter 400 calibrated first and filter 380 calibrated later; with 400 configured,
      // the ticks differ, so calibration is required.
      result = calibrationDateTicksLastWhiteCalibration != calibrationRow.LastCalibrationDate.Ticks;
      }
      return (result);
    }

    #endregion spectro
  }
}
