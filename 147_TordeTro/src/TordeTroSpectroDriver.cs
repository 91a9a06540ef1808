/*
 * Drives a reflectance spectrometer over a serial port, sending text commands through HLCommand
 * and decoding the replies with HLParser. At construction the configuration is loaded from an XML
 * file into configurationDs, or rebuilt with defaults. That configuration supplies the port, burst
 * and UV filter settings and the single spectrum conditions row. The serial link opens lazily:
 * Calibrate, Measure, InitLocalTrigger and CheckConnection each call InitInstrument first while
 * IsInitialized is false. Measure and Calibrate share SetZoomLevel, which reads the installed port
 * plate and reconfigures the instrument only when the plate has changed. Each measured 31-value
 * spectrum goes into SpectrumBo and the shared SampleHistory, which DownloadSamples returns for
 * batch downloads.
 */
namespace TordeTro;

using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Threading;
using Selratia.Biz.Datasets;
using Selratia.BusinessObject;
using Selratia.Framework.DependencyInjection;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Constants;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Enums;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Events;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.RequiredInterfaces;
using Selratia.Spectrometer.Legacy.Abstractions;
using Selratia.Spectrometer.Legacy.Model;
using Selratia.Spectrometer.Windows.OnTheWayOut.Abstractions;
using Selratia.Spectrometer.Windows.OnTheWayOut.UI;

/// <summary>
/// TordeTroSpectroDriver.
/// </summary>
public class TordeTroSpectroDriver : DriverBase,ISpectroDriverV2,IHasSpectroDriverConfiguration,ISpectroDriverConnectSync,ISpectroDriverNeedsCalibrationSync
{
  /// <summary>
  /// Identifies the driver everywhere: it sets the logger's driver id, supplies DisplayName and
  /// fills the instrument id of the spectrum conditions row.
  /// </summary>
  public static readonly InstrumentType MasterInstrumentType =
    InstrumentType.SELREREL_LABSCAN_XE;

  private readonly ISpectrometerLogger logger;
  /// <summary>
  /// Holds one configuration row. The code reads it only at index 0, and InitDriver makes sure that
  /// row exists with all required columns set.
  /// </summary>
  private SelreRelScanXEConfigDS configurationDs;
  /// <summary>
  /// The serial connection, created on the first InitInstrument call. It stays null until then,
  /// which is why the finalizer and Dispose check it for null.
  /// </summary>
  private HLCommand hlCommand;
  private readonly ISpectroMessageBoxHelper spectroMessageBoxHelper;
  /// <summary>
  /// Gets master instrument type of driver.
  /// </summary>
  protected override InstrumentType DriverMasterInstrumentType => MasterInstrumentType;

  /// <summary>
  /// Starts at -1, which no plate size matches, so the first SetZoomLevel call always sends the
  /// aperture and zoom commands.
  /// </summary>
  private int lastPortPlateSize = -1;

  public TordeTroSpectroDriver(IObjectFactory objectFactory)
    : base(objectFactory)
  {
    // The logger and message box helper are created before InitDriver runs. Building the driver
    // only loads the configuration and does not open the port.
    logger = objectFactory.Create<ISpectrometerLogger>();
    logger.SetDriverId(MasterInstrumentType.InstrumentId);
    spectroMessageBoxHelper = objectFactory.Create<ISpectroMessageBoxHelper>();

    InitDriver();
  }

  /// <summary>
  /// Closes the serial port if this object is collected without Dispose having released the
  /// connection.
  /// </summary>
  ~TordeTroSpectroDriver()
  {
    if (hlCommand != null)
    {
      hlCommand.Close();
    }
  }

  /// <inheritdoc />
  public override string DriverDisplayName => DisplayName;

  /// <summary>
  /// Display name of this instrument.
  /// </summary>
  public static string DisplayName => MasterInstrumentType.DisplayName;

  public DataSet ConfigurationDS
  {
    get => configurationDs;
    // Copies the incoming rows into the existing dataset instead of replacing the reference, so
    // anything holding configurationDs sees the new values. If the same instance is assigned, the
    // copy is skipped, but the spectrum conditions are still rebuilt.
    set
    {
      if (configurationDs != value)
      {
        configurationDs.Clear();
        configurationDs.Merge(value);
      }
      InitSpectrumConditions();
    }
  }

  /// <summary>
  /// Initialize driver configuration.
  /// </summary>
  private void InitDriver()
  {
    // The configuration file is located by driver id. A missing file or an XML read that throws
    // both fall back to defaults.
    string configFilename = SpectrometerPathService.GetConfigFileFullFileName(
      InstrumentDriverId);
    if (File.Exists(configFilename))
    {
      configurationDs = new SelreRelScanXEConfigDS();
      try
      {
        configurationDs.ReadXml(configFilename);
      }
      catch
      {
        CreateDefaultConfiguration();
      }
    }
    else
    {
      CreateDefaultConfiguration();
    }

    try
    {
      SelreRelScanXEConfigDS.ConfigurationRow row = configurationDs.Configuration[0];
      // A row missing any required column is discarded completely, not patched. An empty table or
      // a null dataset ends up in the catch blocks below and also gets defaults.
      if (row.IsComPortNull() ||
          row.IsNumberOfBursts1d8Null() ||
          row.IsNumberOfBursts1d4Null() ||
          row.IsNumberOfBursts1d2Null() ||
          row.IsNumberOfBursts1d1Null() ||
          row.IsNumberOfBursts13d4Null() ||
          row.IsLocalTriggerNull() ||
          row.IsUVFilterNull())
      {
        CreateDefaultConfiguration();
      }
    }
    catch (IndexOutOfRangeException)
    {
      CreateDefaultConfiguration();
    }
    catch (NullReferenceException)
    {
      CreateDefaultConfiguration();
    }

    // The port stays closed here; the first instrument operation opens it through InitInstrument.
    IsInitialized = false;

    InitSpectrumConditions();
  }

  /// <summary>
  /// Gets configuration control.
  /// </summary>
  public ConfigurationControlBase ConfigurationControl => new ConfigurationControl(
    configurationDs);

  /// <summary>
  /// Get selrerel labscanxe status.
  /// </summary>
  /// <returns>Integer status.</returns>
  private int Status()
  {
    HLParser parser = new HLParser();
    // The plate size is taken from the reply to "D0005": six nibble fields are skipped and the
    // next integer is read.
    string response = hlCommand.Transact("D0005", timeoutInSecs: 20);

    parser.ResponseString = response;
    _ = parser.NibbleItem;
    _ = parser.NibbleItem;
    _ = parser.NibbleItem;
    _ = parser.NibbleItem;
    _ = parser.NibbleItem;
    _ = parser.NibbleItem;
    int plateSize = parser.IntegerItem;
    // A zero plate size means no valid plate was read. The user is asked to change the plate, and
    // Status calls itself again until a nonzero size comes back.
    if (plateSize == 0)
    {
      spectroMessageBoxHelper.InformationWithCaption(TextRes.MESSAGE_CHANGE_PORT_PLATE, TextRes.CAPTION_CHANGE_PORT_PLATE);
      plateSize = Status();
    }

    return plateSize;
  }

  /// <summary>
  /// Calibrate.
  /// </summary>
  public void Calibrate()
  {
    HLParser parser = new HLParser();

    try
    {
      // Initialize instrument if needed.
      if (!IsInitialized)
      {
        InitInstrument();
      }

      // Measure black.
      SpectroMessageBoxHelperDialogResult result =
        spectroMessageBoxHelper.OkCancelQuestionWithCaption(
          TextRes.MESSAGE_CALIBRATE_BLACK,
          TextRes.CAPTION_CALIBRATE_BLACK);
      if (result == SpectroMessageBoxHelperDialogResult.Cancel)
      {
        return;
      }

      // Selects the aperture for the mounted plate before the black reading. The calibration
      // status it returns is not used here.
      SetZoomLevel();

      // "I0" measures black and "I1" measures white. In each reply the first item is skipped and a
      // boolean success flag is read. A false flag or Cancel ends calibration with no message.
      parser.ResponseString = hlCommand.Transact("I0", timeoutInSecs: 60);
      parser.SkipItem(1);

      bool success = parser.BooleanItem;
      if (!success)
      {
        return;
      }

      // Measure white.
      result =
        spectroMessageBoxHelper.OkCancelQuestionWithCaption(
          TextRes.MESSAGE_CALIBRATE_WHITE,
          TextRes.CAPTION_CALIBRATE_WHITE);
      if (result == SpectroMessageBoxHelperDialogResult.Cancel)
      {
        return;
      }

      parser.ResponseString = hlCommand.Transact("I1", timeoutInSecs: 60);
      parser.SkipItem(1);

      success = parser.BooleanItem;
      if (!success)
      {
        return;
      }

      // Finished :-)
      spectroMessageBoxHelper.InformationWithCaption(
        TextRes.MESSAGE_CALIBRATED, caption: TextRes.Calibrate);
    }
    catch (Exception ex)
    {
      logger.LogError(exception: ex, message: ex.Message);
      spectroMessageBoxHelper.ErrorWithCaption(
        TextRes.FATAL_ERROR, caption: TextRes.Calibrate);
    }
  }

  /// <summary>
  /// Set zoom level.
  /// </summary>
  /// <returns>A value indicating whether the instrument reports the calibration status as okay.</returns>
  private bool SetZoomLevel()
  {
    HLParser parser = new HLParser();

    // Find port size.
    int portPlateSize = Status();
    // Four-digit uppercase hex. For example, a 1000 plate becomes "03E8", which is sent twice in
    // the zoom command.
    string hexPlateSize = portPlateSize.ToString("X4");
    Thread.Sleep(millisecondsTimeout: 20);

    logger.LogDebug("portPlateSize = {0}", portPlateSize);

    bool calStatusOk = true;
    // When the plate is unchanged, no commands are sent and the method reports true, so Measure
    // goes ahead without calibrating.
    if (lastPortPlateSize != portPlateSize)
    {
      lastPortPlateSize = portPlateSize;

      SelreRelScanXEConfigDS.ConfigurationRow cfgRow =
        configurationDs.Configuration[0];

      int nburst = 3;
      int aperture = 0;

      // Each known plate size picks its burst count from the configuration and a base aperture
      // code: 125→0, 250→4, 500→8, 1000→12, 1750→16. Any other size keeps 3 bursts and aperture 0.
      switch (portPlateSize)
      {
        case 125:
          nburst = cfgRow.NumberOfBursts1d8;
          aperture = 0;
          break;

        case 250:
          nburst = cfgRow.NumberOfBursts1d4;
          aperture = 4;
          break;

        case 500:
          nburst = cfgRow.NumberOfBursts1d2;
          aperture = 8;
          break;

        case 1000:
          nburst = cfgRow.NumberOfBursts1d1;
          aperture = 12;
          break;

        case 1750:
          nburst = cfgRow.NumberOfBursts13d4;
          aperture = 16;
          break;
      }

      // Setup the selected UV filter.
      aperture += cfgRow.UVFilter;

      // Select aperture.
      parser.ResetBuilder();
      // Builds the aperture command from the literal "A" followed by 2, 1, the plate size and the
      // burst count. Its reply is ignored, and the pause gives the instrument time before the zoom
      // command.
      parser.LiteralItem = "A";
      parser.IntegerItem = 2;
      parser.IntegerItem = 1;
      parser.IntegerItem = portPlateSize;
      parser.IntegerItem = nburst;
      hlCommand.Transact(parser.CommandString, timeoutInSecs: 5);
      Thread.Sleep(millisecondsTimeout: 500);

      // Select zoom.
      string hexZoom = cfgRow.UVFilter.ToString("X4");
      // For a 500 plate with UVFilter 1, the aperture is 8+1=9. The command is then "F" + "0009" +
      // "0" + "0001" + "01F4" + "01F4".
      string hexAperture = aperture.ToString("X4");
      parser.ResponseString = hlCommand.Transact("F" + hexAperture +
                                           "0" + hexZoom +
                                           hexPlateSize +
                                           hexPlateSize,
        timeoutInSecs: 60);
      // Seventeen items of the zoom reply are skipped to reach the calibration status flag. A
      // false flag makes Measure run Calibrate.
      parser.SkipItem(17);
      _ = parser.HasMore;
      calStatusOk = parser.BooleanItem;

      Thread.Sleep(calStatusOk ? 200 : 500);
    }

    return calStatusOk;
  }

  /// <summary>
  /// Initialize local trigger.
  /// </summary>
  /// <returns>True if okay. False if error.</returns>
  public bool InitLocalTrigger()
  {
    // Initialize instrument if needed.
    if (!IsInitialized)
    {
      InitInstrument();
    }

    // The handler checks LocalTrigger each time the button is pressed, so changing that setting
    // takes effect without subscribing again.
    hlCommand.OnButtonPressed += OnButtonPressedEventHandler;
    return true;
  }

  /// <summary>
  /// Button pressed event handler.
  /// </summary>
  /// <param name="sender">Event generator.</param>
  /// <param name="e">Event parameter.</param>
  private void OnButtonPressedEventHandler(object sender, EventArgs e)
  {
    if (IsLocalTrigger())
    {
      Measure();
    }
  }

  /// <summary>
  /// Check if device has local trigger.
  /// </summary>
  /// <returns>True if has one.</returns>
  public bool IsLocalTrigger()
  {
    // Reads the configuration row at index 0, which InitDriver makes sure exists.
    return configurationDs.Configuration[0].LocalTrigger;
  }

  /// <summary>
  /// Measure sample with selrerel labscanxe.
  /// </summary>
  /// <returns>True if okay. False if error.</returns>
  public bool Measure()
  {
    HLParser parser = new HLParser();
    try
    {
      // Initialize instrument if needed.
      if (!IsInitialized)
      {
        InitInstrument();
      }

      // Calibration runs inside Measure when the zoom step reports a bad status. The user is then
      // asked to place the sample again before the "H" measurement.
      if (!SetZoomLevel())
      {
        spectroMessageBoxHelper.InformationWithCaption(
          TextRes.NEED_CALIBRATION, caption: TextRes.MEASURE);
        Calibrate();
        spectroMessageBoxHelper.InformationWithCaption(
          TextRes.PLACE_OBJECT, caption: TextRes.MEASURE);
      }

      // Up to three "H" attempts. An empty reply on attempts 0 and 1 retries silently; on attempt
      // 2 it shows a communication error and stops the loop.
      for (int retry = 0; retry < 3; retry++)
      {
        string response = hlCommand.Transact("H", timeoutInSecs: 60);
        logger.LogInformation(
          "H response length = " + response.Length.ToString());
        parser.ResponseString = response;

        // for some reason the lab scan sometimes accepts a command but ignores it
        if (parser.IsEmpty)
        {
          if (retry <= 1)
          {
            continue;
          }

          spectroMessageBoxHelper.ErrorWithCaption(
            TextRes.COMM_ERROR, caption: TextRes.MEASURE);
          break;
        }

        // The reply holds a skipped item, a success flag, an aperture integer and then 31
        // single-precision reflectance values.
        bool success = parser.SkipItem(1).BooleanItem;

        if (success)
        {
          // The aperture arrives in thousandths of an inch. For example, 250 gives 0.25 × 25.4 =
          // 6.35, stored as "6.35" using the invariant culture.
          int ival = parser.IntegerItem;

          double pd = (ival / 1000.0) * 25.4; // convert inches to mm
          ((SpectrumDS)SpectrumBo).SpectrumConditions[0].Aperture = pd
            .ToString(CultureInfo.InvariantCulture);

          // The number of values needs to match the spectrum conditions.
          double[] spectrum = new double[31];

          for (int i = 0; i < 31; i++)
          {
            spectrum[i] = parser.SingleItem;
          }

          // get sample_spectrum
          // Set negative reflectance value to 0.
          for (int i = 0; i < 31; i++)
          {
            if (spectrum[i] < 0)
            {
              spectrum[i] = 0;
            }
          }

          FireMeasureStatus(MeasureStatusEventArgs.MeasurementStatus.Measuring);

          // The measuring events are fired around adding the spectrum. The sample is also recorded
          // in SampleHistory so that DownloadSamples can return it later.
          SpectrumBo.AddSpectrum(spectrum);

          SampleHistory.Instance.Add(SpectrumBo);

          FireMeasureStatus(MeasureStatusEventArgs.MeasurementStatus.MeasuringDone);
          return true;
        }

        // A reply with a false success flag shows an error and sends "Z" before the next attempt.
        // The "Z" reply is overwritten on the next pass.
        spectroMessageBoxHelper.ErrorWithCaption(TextRes.MEAS_ERROR, TextRes.MEASURE);
        parser.ResponseString = hlCommand.Transact("Z", timeoutInSecs: 2);
      }
    }
    catch (Exception ex)
    {
      logger.LogError(exception: ex, message: ex.Message);
      spectroMessageBoxHelper.ErrorWithCaption(
        TextRes.FATAL_ERROR, caption: TextRes.MEASURE);
    }

    // Reached after the retries run out or after an exception; every successful measurement
    // returns from inside the loop.
    return false;
  }

  /// <summary>
  /// Instrument Image.
  /// </summary>
  public Image InstrumentImage
  {
    get
    {
      using Stream manifestResourceStream = System.Reflection.Assembly
        .GetExecutingAssembly()
        .GetManifestResourceStream("TordeTro.LabScanXE.jpg");
      // Image.FromStream needs its stream to stay open, but the using block disposes it. Copying
      // the image into a new Bitmap keeps it usable after that. If the resource is absent, the
      // property returns null.
      return manifestResourceStream != null
        ? new Bitmap(Image.FromStream(manifestResourceStream))
        : null;
    }
  }

  /// <summary>
  /// Interface method. Implementation of System.IDisposable.
  /// </summary>
  public void Dispose()
  {
    // Setting IsInitialized to false makes the next instrument operation reopen the port through
    // InitInstrument.
    IsInitialized = false;

    if (hlCommand != null)
    {
      hlCommand.Dispose();
    }
  }

  /// <summary>
  /// Check instrument connection.
  /// </summary>
  /// <param name="message">Out: message from device.</param>
  /// <param name="suppressMessageBoxes">If message from this device will suppress. Default is false. Driver will ignore this
  /// parameter for now.</param>
  /// <returns>True if connected. False if error.</returns>
  public bool CheckConnection(out string message, bool suppressMessageBoxes = false)
  {
    HLParser parser = new HLParser();
    string type;
    string version;
    string serialNo;
    try
    {
      // Initialize instrument if needed.
      if (!IsInitialized)
      {
        InitInstrument();
      }
    }
    catch (Exception ex)
    {
      // A failure to open the port is returned as text instead of thrown, so the caller gets false
      // plus a message.
      message = "Error in CheckConnection(). " + ex.Message;
      return false;
    }

    // In the "#0000" reply, five items are skipped before the type and ROM version strings. In the
    // "#0001" reply, five items are skipped before the serial number.
    parser.ResponseString = Transact("#0000", 2);

    // If no connection, command 1 returns nothing.
    if (string.IsNullOrEmpty(parser.ResponseString))
    {
      message = TextRes.ERROR_TIMEOUT;
      return false;
    }

    parser.ResetParser();
    parser.SkipItem(5);
    type = parser.StringItem;
    version = parser.StringItem;

    parser.ResponseString = Transact("#0001", 2);
    parser.ResetParser();
    parser.SkipItem(5);
    serialNo = parser.StringItem;

    // Init connection
    parser.ResponseString = Transact("XFFFFFFFF00000000", 2);
    parser.ResetBuilder();

    message = TextRes.MESSAGE_CONNECTED + "\n";
    message = message + type + "\n";
    message = message + TextRes.MESSAGE_ROM_VERSION + " ";
    message = message + version + "\n";
    message = message + TextRes.MESSAGE_SERIAL_NUMBER + " ";
    message = message + serialNo;
    // The serial number goes into the configuration row, which InitSpectrumConditions later copies
    // into the spectrum conditions.
    configurationDs.Configuration[0].InstrumentSerialNo = serialNo;

    return true;
  }

  /// <summary>
  /// Initialize spectrum conditions.
  /// </summary>
  private void InitSpectrumConditions()
  {
    // The conditions table is cleared first, so it always holds exactly one row: 45/0 reflectance,
    // starting at 400 with 10 nm steps and 31 values.
    SelreRelScanXEConfigDS.ConfigurationRow row = configurationDs.Configuration[0];

    ((DataSet)SpectrumConditionsBo).Clear();
    ((SpectrumConditionsDS)SpectrumConditionsBo).SpectrumConditions.AddSpectrumConditionsRow(
      Selratia.Framework.SequentialGuids.SequentialGuidCreator.NewGuid(),
      "Reflectance",
      GeometryType.GEOMETRY_45_0.Code,
      "SPEX",
      400,
      10,
      31,
      "nm",
      "absolute",
      (string)SpectrumOriginType.Measured,
      SupplierName,
      MasterInstrumentType.InstrumentId,
      row.InstrumentSerialNo,
      "",
      "25.4",
      0,
      2);
  }

  /// <summary>
  /// Initialize instrument.
  /// </summary>
  private void InitInstrument()
  {
    IsInitialized = false;

    if (hlCommand == null)
    {
      hlCommand = new HLCommand();
    }
    else
    {
      // An existing connection is closed before Open, so each call reopens the port from the
      // current ComPort setting at 9600 baud.
      hlCommand.Close();
    }

    hlCommand.Open(configurationDs.Configuration[0].ComPort, 9600);
    try
    {
      // An identity query proves the link works. If it throws, Dispose resets the state and the
      // exception is passed on to the caller.
      Transact("#0000", 2);
    }
    catch (Exception)
    {
      Dispose();
      throw;
    }

    IsInitialized = true;
  }

  private string Transact(string cmd, int timeout)
  {
    return hlCommand.Transact(cmd, timeout);
  }

  /// <summary>
  /// Create configuration with default values.
  /// </summary>
  private void CreateDefaultConfiguration()
{
  // Replaces the whole dataset, dropping any partly loaded rows, and adds one row with default
  // values starting with port COM1.
  configurationDs = new SelreRelScanXEConfigDS();
  configurationDs.Configuration.AddConfigurationRow(
    "COM1",
    false,
    1000,
    "",
    5,
    10,
    10,
    10,
    20,
    0,
    false);
}

  public IDictionary<DeviceCapability, object> GetDeviceCapabilities()
  {
    // Each capability is advertised with a null value.
    var capabilities = new Dictionary<DeviceCapability, object>();
    capabilities.Add(DeviceCapability.Drift, null);
    capabilities.Add(DeviceCapability.RenameGroup, null);
    capabilities.Add(DeviceCapability.ClearGroup, null);
    capabilities.Add(DeviceCapability.DownloadBatch, null);
    return capabilities;
  }

  public FolderBO GetSamplesFolder(
    DeviceCapability sampleType,
    CancellationToken cancellationToken = default(CancellationToken)
  )
  {
    return null;
  }

  public FolderBO GetTargetFolders(
    DeviceCapability sampleType,
    CancellationToken cancellationToken = default(CancellationToken)
  )
  {
    return null;
  }

  public SampleBO DownloadSamples(
    DeviceCapability sampleType,
    Guid folderId,
    bool clearAfterDownload,
    string name,
    CancellationToken cancellationToken = default(CancellationToken)
  )
  {
    // Only DownloadBatch yields data, namely the accumulated SampleHistory. Every other type ends
    // with a new empty SampleBO.
    SampleBO sampleBo = null;
    switch (sampleType)
    {
      case DeviceCapability.DownloadBatch:
        sampleBo = DownloadHistory();
        break;
      case DeviceCapability.UploadCalibration:
        break;
      case DeviceCapability.UploadVerificationSample:
        break;
    }

    if (sampleBo == null)
    {
      sampleBo = new SampleBO();
    }

    // The Lab and color preview is computed for both the history sample and the empty fallback.
    sampleBo.CalculateLabAndColorPreview(false);
    return sampleBo;
  }

  public bool RenameGroupFolder(
    string oldName,
    string newName,
    out string newNameOnDevice,
    CancellationToken cancellationToken = default(CancellationToken)
  )
  {
    newNameOnDevice = string.Empty;
    return false;
  }

  /// <summary>
  /// Download history from history handler.
  /// </summary>
  /// <returns>SampleBO from history.</returns>
  private static SampleBO DownloadHistory()
  {
    return SampleHistory.Instance.SampleBo;
  }

  public int UploadSamples(
    SampleBO sampleBo,
    DeviceCapability sampleType,
    bool clearBeforeDownload,
    CancellationToken cancellationToken = default(CancellationToken)
  )
  {
    throw new NotImplementedException();
  }

  /// <summary>
  /// Interface implementation.
  /// </summary>
  string ISpectroDriver.InstrumentDriverId => InstrumentDriverId;
  string ISpectroDriver.SupplierName => SupplierName;

  /// <summary>
  /// Interface implementation. Spectrometer spectrum takes driver spectrum
  /// from DriverBase.
  /// </summary>
  SpectrumBO ISpectroDriver.Spectrum
  {
    // These explicit interface members forward to the DriverBase members of the same name.
    get { return Spectrum; }
    set { Spectrum = value; }
  }

  /// <summary>
  /// Interface method implementation.
  /// </summary>
  void ISpectroDriver.SaveConfiguration()
  {
    SaveConfiguration();
  }

  /// <summary>
  /// Interface implementation. Spectrometer spectrum conditions takes driver
  /// spectrum conditions from DriverBase.
  /// </summary>
  SpectrumConditionsDS ISpectroDriver.SpectrumConditions =>
    SpectrumConditions;

  /// <summary>
  /// Interface implementation.
  /// </summary>
  event MeasureStatusEventHandler ISpectroDriver.MeasureStatus
  {
    add { MeasureStatus += value; }
    remove { MeasureStatus -= value; }
  }

  /// <summary>
  /// Gets NeedsCalibration.
  /// </summary>
  public bool NeedsCalibration => false;
}
