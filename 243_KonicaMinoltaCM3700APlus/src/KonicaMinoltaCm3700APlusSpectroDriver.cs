/*
 * Drives one spectrometer model by wrapping the shared base driver and placing a permission check
 * in front of measuring, calibrating, connection checks and local triggering. Settings live in a
 * typed DataSet that is read from an XML file at construction, or replaced by a single default row
 * when the file is missing, empty or unreadable. Every selection accessor reads the first row of
 * that set and falls back to instrument defaults for null columns. The spectrum conditions are
 * rebuilt from that row at construction and on every assignment of ConfigurationDS.
 * CheckInstrumentConfiguration sends the stored settings to the device through CmSdk and gathers
 * any error text into a single message.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using Selratia.Framework.DependencyInjection;
using Selratia.Permissions;
using Selratia.Spectrometer.Abstractions;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.RequiredInterfaces;
using Selratia.Spectrometer.Legacy.Abstractions;
using Selratia.Spectrometer.Localization.Abstractions;
using Selratia.Spectrometer.Windows.OnTheWayOut.Abstractions;
using Selratia.Spectrometer.Windows.OnTheWayOut.UI;
using JetBrains.Annotations;
using KonicaMinoltaCm36xxBase;
using KonicaMinoltaCmSdk;

namespace KonicaMinoltaCM3700APlus
{
  [UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
  public sealed class KonicaMinoltaCm3700APlusSpectroDriver : KonicaMinoltaCm36xxBase.KonicaMinoltaCm36xxBase, ISpectroDriverV2, ISpectroDriver, IDisposable, IHasSpectroDriverConfiguration, ISpectroDriverNeedsCalibrationSync
  {
    public static readonly InstrumentType MasterInstrumentType = InstrumentType.KONICA_MINOLTA_CM_3700APlus;

    /// <summary>
    /// Holds the single configuration row. Load and default creation replace this instance, while
    /// the ConfigurationDS setter merges new data into it instead.
    /// </summary>
    private Cm3700APlusConfig configurationDs;
    /// <summary>
    /// Serves both as the UV filter value in a new default row and as the base from which
    /// GetUvCutOff subtracts the selected amount.
    /// </summary>
    private const int DefaultUvAmount = 100;

    private readonly ISpectrometerColibriPermissionValidator permissionValidator;
    private const string LicenseNotAvailable = "License not Available";

    protected override InstrumentType DriverMasterInstrumentType => KonicaMinoltaCm3700APlusSpectroDriver.MasterInstrumentType;

    /// <summary>
    /// Configuration must be loaded before InitSpectrumConditions, because that method reads the
    /// configuration row. The permission validator is created last, so nothing called earlier in
    /// the constructor may use IsUsageAllowed.
    /// </summary>
    public KonicaMinoltaCm3700APlusSpectroDriver(IObjectFactory objectFactory) : base(objectFactory, MasterInstrumentType)
    {
      LoadConfiguration();
      InitSpectrumConditions();
      this.permissionValidator = objectFactory.Create<ISpectrometerColibriPermissionValidator>();
    }

    public override string DriverDisplayName => DisplayName;

    public static string DisplayName => MasterInstrumentType.DisplayName;

    /// <summary>
    /// Measure, Calibrate, CheckConnection and InitLocalTrigger each call this every time they run,
    /// so a permission change takes effect without recreating the driver.
    /// </summary>
    public bool IsUsageAllowed() => this.permissionValidator.HasColibriPermission(Permission.KmCm3700APlus);

    public override bool Measure()
    {
      if (!IsUsageAllowed())
      {
        SpectroMessageBoxHelper.ErrorWithCaption(LicenseNotAvailable, SpectroLiteralsResx.ERROR);
        return false;
      }
      return base.Measure();
    }

    public override void Calibrate()
    {
      if (!IsUsageAllowed())
      {
        SpectroMessageBoxHelper.ErrorWithCaption(LicenseNotAvailable, SpectroLiteralsResx.ERROR);
        return;
      }
      base.Calibrate();
    }

    /// <summary>
    /// When permission is denied, the result is reported only through message, and no box is shown
    /// whatever suppressMessageBoxes says.
    /// </summary>
    public override bool CheckConnection(out string message, bool suppressMessageBoxes = false)
    {
      if (!IsUsageAllowed())
      {
        message = LicenseNotAvailable;
        return false;
      }
      return base.CheckConnection(out message, suppressMessageBoxes);
    }

    public override bool InitLocalTrigger()
    {
      if (!IsUsageAllowed())
      {
        SpectroMessageBoxHelper.ErrorWithCaption(LicenseNotAvailable, SpectroLiteralsResx.ERROR);
        return false;
      }
      return base.InitLocalTrigger();
    }

    /// <summary>
    /// Clears the table and then adds exactly one row. For transmittance types the area is forced
    /// to Lav and the cut-off to the no-filter value. A missing serial number is written as an
    /// empty string.
    /// </summary>
    protected override void InitSpectrumConditions()
    {
      Logger.LogDebug("Init spectrum conditions.");
      this.SpectrumConditions.Clear();
      MeasurementType measurementType = this.SelectedMeasurementType();
      ToColibriEnumsConverter.GetGeometryTypeAndSpecularComponent(measurementType, this.SelectedMeasurementConditionScie(), out GeometryType geometryType, out SpecularType specularType);
      MeasurementSpectrumFormat spectrumFormat = this.SelectedMeasurementSpectrumFormat();
      bool flag = measurementType.IsATransmittanceType();
      int uvCutOff = GetUvCutOff(this.SelectedUvFilterValue(), flag);
      this.SpectrumConditions.SpectrumConditions.AddSpectrumConditionsRow(Selratia.Framework.SequentialGuids.SequentialGuidCreator.NewGuid(), measurementType.SpectrumType, geometryType.Code, specularType.SpecularTypeCode, spectrumFormat.FirstValue, spectrumFormat.Step, spectrumFormat.ValuesCount, "nm", "absolute", SpectrumOriginType.Measured, this.SupplierName, this.InstrumentType.InstrumentId, this.InstrumentSerialNumber.HasValue ? new int?(this.InstrumentSerialNumber.Value).ToString() : string.Empty, string.Empty, flag ? MeasurementArea.Lav.Id : this.SelectedMeasurementArea().Id /* we need to ensure lav is written */, uvCutOff, 2);
    }


    /// <summary>
    /// Worked values: a transmittance type gives the M0 cut-off, a selected amount of 0 gives the
    /// M2 cut-off, 30 gives 70, and 100 gives 0.
    /// </summary>
    private static int GetUvCutOff(int selectedUvAmount, bool isATransmittanceType)
    {
      return isATransmittanceType ? Selratia.Spectrometer.Abstractions.Constants.FilterTypeCombined.M0.CutOff.Value : // no filter
        selectedUvAmount == 0 ? Selratia.Spectrometer.Abstractions.Constants.FilterTypeCombined.M2.CutOff.Value : 
          DefaultUvAmount - selectedUvAmount; // The values on the device are given in [%] from 0-100.
    }
    
    /// <summary>
    /// Assigning a different set clears the existing one and merges the new contents into it, so
    /// the field keeps its own Cm3700APlusConfig instance. Assigning null only clears it. Assigning
    /// the same instance skips both steps. In every case the spectrum conditions are rebuilt
    /// afterwards.
    /// </summary>
    [UsedImplicitly]//used in XML merger
    public DataSet ConfigurationDS
    {
      get { return this.configurationDs; }
      set
      {
        if (!ReferenceEquals(this.configurationDs, value))
        {
          this.configurationDs?.Clear();
          if (value != null)
            this.configurationDs?.Merge(value);
        }

        InitSpectrumConditions();
      }

    }

    /// <summary>
    /// The file path depends on InstrumentDriverId. A missing file or a file with no rows leads to
    /// the default configuration, and so does any exception while reading, which is logged at
    /// information level.
    /// </summary>
    private void LoadConfiguration()
    {
      try
      {
        Logger.LogDebug("Loading configuration.");
        string configFileFullFileName = SpectrometerPathService.GetConfigFileFullFileName(InstrumentDriverId);
        configurationDs = new Cm3700APlusConfig();
        if (File.Exists(configFileFullFileName))
        {
          Logger.LogDebug("Loading configuration from file.");
          configurationDs.ReadXml(configFileFullFileName);
        }
        if (configurationDs == null || configurationDs.Configuration.Count < 1)
          CreateDefaultConfiguration();        
      }
      catch (Exception ex)
      {
        Logger.LogInformation("Reading configuration file failed. Creating a new one.", ex);
        CreateDefaultConfiguration();
      }
    }

    private void CreateDefaultConfiguration()
    {
      Logger.LogDebug("Creating default configuration.");
      configurationDs = new Cm3700APlusConfig();
      // The default row uses "Auto" for the port, which ComPort turns into 0, and a UV filter
      // value of 100.
      configurationDs.Configuration.AddConfigurationRow("Auto", MeasurementArea.Default(InstrumentType).Id, CalibrationInterval.Default(), CalibrationDate.DefaultLastCalibrationDate(), MeasurementConditionScie.Default(InstrumentType).Id, MeasurementType.Default(InstrumentType).Id, DefaultUvAmount, MeasurementSpectrumFormat.Default(InstrumentType).Id); // The values on the device are given in [%] from 0-100.
    }

    /// <summary>
    /// The &amp;= operator does not short-circuit, so every SDK call still runs after an earlier
    /// one fails and all error texts are collected. They appear together in a single box at the
    /// end. Enabling sample temperature counts toward the result but adds no text.
    /// </summary>
    protected override bool CheckInstrumentConfiguration()
    {
      bool allSucceeded = true;
      int comPort = this.ComPort();
      System.Text.StringBuilder messageBuilder = new System.Text.StringBuilder();

      MeasurementType measurementType = this.SelectedMeasurementType();
      allSucceeded &= this.CmSdk.SetMeasurementTypeIfNotAlreadySet(out string setMeasTypeErrorMessage, measurementType.MeasType, comPort);
      AppendLineIfNotEmpty(messageBuilder, setMeasTypeErrorMessage);

      // Setting these parameters in transmission mode, would abort all communication.
      if (!measurementType.IsATransmittanceType())
      {
        allSucceeded &= this.CmSdk.SetSampleTemperatureEnable(true, comPort);
        MeasurementArea measurementArea = this.SelectedMeasurementArea();
        MeasurementConditionScie specularComponent = this.SelectedMeasurementConditionScie();

        allSucceeded &= this.CmSdk.SetFinderEnable(out string setFinderErrorMessage, this.DesiredFinderState(), comPort);
        AppendLineIfNotEmpty(messageBuilder, setFinderErrorMessage);

        allSucceeded &= this.CmSdk.SetSpecularComponentIfNotAlreadySet(out string setSpecularComponentErrorMessage, specularComponent.MeasCondScie, comPort);
        AppendLineIfNotEmpty(messageBuilder, setSpecularComponentErrorMessage);

        int uvFilterPosition = GetUvFilterPosition();
        allSucceeded &= this.CmSdk.SetUvFilterIfNotAlreadySet(out string setUvFilterError, uvFilterPosition, comPort);
        AppendLineIfNotEmpty(messageBuilder, setUvFilterError);

        allSucceeded &= this.CmSdk.SetMeasurementAreaIfNotAlreadySet(out string setMeasAreaError, measurementArea.MeasArea, comPort);
        AppendLineIfNotEmpty(messageBuilder, setMeasAreaError);
      }
      else
      {
        // In transmittance mode only the finder state is sent, along with the measurement type
        // above.
        allSucceeded &= this.CmSdk.SetFinderEnable(out string setFinderErrorMessage, this.DesiredFinderState(), comPort);
        AppendLineIfNotEmpty(messageBuilder, setFinderErrorMessage);
      }

      if (!allSucceeded)
        SpectroMessageBoxHelper.ErrorWithCaption(messageBuilder.ToString(), SpectroLiteralsResx.ERROR);
      return allSucceeded;
    }
    
    /// <summary>
    /// The stored value times ten, clamped to the range 0 to 999. For example, 50 gives 500, 100
    /// gives 1000 and is clamped to 999, and -5 gives 0.
    /// </summary>
    private int GetUvFilterPosition()
    {
      int selectedUvFilter = this.SelectedUvFilterValue();
      int uvFilterPosition = selectedUvFilter * 10; // According to the manual
      if (uvFilterPosition < 0)
        return  0; // filter out
      if (uvFilterPosition > 999)
        return  999; // filter in
      return uvFilterPosition;
    }
    
    /// <summary>
    /// Each read builds a new control bound to the current configuration set, or to a new empty set
    /// if the field is null.
    /// </summary>
    [UsedImplicitly]//used in XML merger
    public ConfigurationControlBase ConfigurationControl {
      get
    {
      var configuration = configurationDs ?? new Cm3700APlusConfig();
      return new ConfigurationControl(configuration);
    }
    }

    public Image InstrumentImage
    {
      get
      {
        var myAssembly = Assembly.GetExecutingAssembly();
        // The image is copied into a new Bitmap, because an image from Image.FromStream depends on
        // its stream, which the using block disposes. Returns null if the embedded resource is not
        // found.
        using (var myStream = myAssembly.GetManifestResourceStream("KonicaMinoltaCM3700APlus.CM3700APlus.jpg"))
          return myStream != null ? new Bitmap(Image.FromStream(myStream)) : null;
      }
    }

    public void Dispose()
    {
      DisposeBase();
    }

    /// <summary>
    /// Every selection accessor below reads row 0 through this property.
    /// </summary>
    private Cm3700APlusConfig.ConfigurationRow ConfigurationRow => this.configurationDs?.Configuration[0] ?? new Cm3700APlusConfig().Configuration.First();

    protected override MeasurementType SelectedMeasurementType()
    {
      // A null column gives the instrument default. Otherwise the stored id is resolved for this
      // instrument type. The three accessors that follow use the same pattern.
      return this.ConfigurationRow.IsMeasurementTypeNull() ? MeasurementType.Default(this.InstrumentType) : MeasurementType.FromIdOrDefault(ConfigurationRow.MeasurementType, this.InstrumentType);
    }

    private MeasurementConditionScie SelectedMeasurementConditionScie()
    {
      return this.ConfigurationRow.IsSpecularComponentNull() ? MeasurementConditionScie.Default(this.InstrumentType) : MeasurementConditionScie.FromIdOrDefault(ConfigurationRow.SpecularComponent, this.InstrumentType);
    }

    protected override MeasurementArea SelectedMeasurementArea()
    {
      return this.ConfigurationRow.IsMeasurementAreaNull() ? MeasurementArea.Default(this.InstrumentType) : MeasurementArea.FromIdOrDefault(ConfigurationRow.MeasurementArea, this.InstrumentType);
    }

    protected override MeasurementSpectrumFormat SelectedMeasurementSpectrumFormat()
    {
      return this.ConfigurationRow.IsSpectrumFormatNull() ? MeasurementSpectrumFormat.Default(this.InstrumentType) : MeasurementSpectrumFormat.FromIdOrDefault(ConfigurationRow.SpectrumFormat, this.InstrumentType);
    }

    /// <summary>
    /// A null value gives 0, which GetUvCutOff maps to the M2 cut-off and GetUvFilterPosition maps
    /// to position 0.
    /// </summary>
    private int SelectedUvFilterValue()
    {
      return this.ConfigurationRow.IsUvFilterNull() ? 0 : this.ConfigurationRow.UvFilter;
    }

    protected override bool IsGlossMeasurementEnabled()
    {
      return false;
    }

    /// <summary>
    /// A null column or "Auto" gives 0. Otherwise the first three characters are dropped and the
    /// rest is parsed, so "COM4" gives 4. A suffix that cannot be parsed gives 0, because TryParse
    /// sets its output to zero on failure.
    /// </summary>
    protected override int ComPort()
    {
      var comPortFromConfig = this.ConfigurationRow.IsComPortNull() ? "Auto" : this.ConfigurationRow.ComPort;
      if (comPortFromConfig == "Auto")
        return 0;

      var comPortNumberAsString = comPortFromConfig.Substring(3);
      int.TryParse(comPortNumberAsString, out var comPortNumber);
      return comPortNumber;
    }

    protected override void UpdateConfigurationFile()
    {
      // Only the in-memory row is stamped and accepted; this method writes nothing to disk.
      this.ConfigurationRow.LastCalibrationDate = CalibrationDate.UtcNow();
      this.ConfigurationRow.AcceptChanges();
    }

    protected override void UpdateGuiCalibrationRequired()
    {
      // The getter builds a new control, so this update acts on that new instance.
      var gui = ConfigurationControl as ConfigurationControl;
      gui?.UpdateGuiCalibrationRequired();
    }
    
    public override bool NeedsCalibration => IsCalibrationRequired(ConfigurationRow);

    /// <summary>
    /// A null row or a null interval always counts as needing calibration. Otherwise the decision
    /// uses the last calibration date together with the interval.
    /// </summary>
    public static bool IsCalibrationRequired(Cm3700APlusConfig.ConfigurationRow configurationRow)
    {
      if (configurationRow == null || configurationRow.IsCalibrationIntervalNull())
        return true;

      return CalibrationDate.NeedsCalibration(configurationRow.LastCalibrationDate, configurationRow.CalibrationInterval);
    }

    protected override bool SupportsEnvironmentalData => true;
  }

}
