/*
 * Driver for the AlraLioCi64Uv instrument, layered on a shared base class that owns the device
 * handle, its lock and the spectrum-conditions table. At construction it loads a configuration
 * dataset from the driver's XML file, or builds a default one, and derives a single
 * spectrum-conditions row from that configuration's specular component and measurement mode. All
 * settings are read from the first row of the Configuration table. Instrument setup, calibration
 * prompts and licence checks are hooks the base class calls.
 */
using Selratia.BusinessObject;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.SequentialGuids;
using Selratia.Spectrometer.Abstractions;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Constants;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Enums;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Events;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.RequiredInterfaces;
using Selratia.Spectrometer.Legacy.Abstractions;
using Selratia.Spectrometer.Localization.Abstractions;
using Selratia.Spectrometer.Windows.OnTheWayOut.Abstractions;
using Selratia.Spectrometer.Windows.OnTheWayOut.UI;
using Selratia.Permissions;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Reflection;
using AlraLioCi6xBase;
using GalsaTia;

namespace AlraLioCi64UV;
public class AlraLioCi64UVSpectroDriver : AlraLioCi6xBase.AlraLioCi6xBase, ISpectroDriverV2, ISpectroDriver, IDisposable, IHasSpectroDriverConfiguration, ISpectroDriverConnectSync, ISpectroDriverNeedsCalibrationSync
{
  public static readonly InstrumentType MasterInstrumentType = InstrumentType.AlraLioCi64Uv;

  protected override InstrumentType DriverMasterInstrumentType => MasterInstrumentType;

  private Ci64UVConfig configurationDs;

  private readonly ISpectrometerColibriPermissionValidator permissionValidator;

  public AlraLioCi64UVSpectroDriver(IObjectFactory objectFactory)
    : base(objectFactory, MasterInstrumentType, "Ci64UV.dll")
  {
    // The validator is created before anything else, then the configuration is loaded; the
    // configuration must exist before spectrum conditions are built, because that step reads
    // ConfigurationRow.
    permissionValidator = objectFactory.Create<ISpectrometerColibriPermissionValidator>();
    LoadConfiguration();
    InitSpectrumConditionsInternal();
  }

  public void Dispose()
  {
    DisposeBase();
  }

  protected override void InitSpectrumConditions()
  {
    InitSpectrumConditionsInternal();
  }

  private void InitSpectrumConditionsInternal()
  {
    SpectrumConditions.Clear();
    // Null specular or measurement-mode columns fall back to the library defaults rather than to a
    // lookup by id.
    var specularComponent = ConfigurationRow.IsSpecularNull()
      ? GalsaTia.SpecularComponent.Default()
      : CurrentSpecularComponent();
    var measurementMode = ConfigurationRow.IsMeasurementModeNull()
      ? MeasurementMode.Default()
      : CurrentMeasurementMode;
    // Adds exactly one conditions row, since the table was cleared above. The wavelength grid
    // comes from DefaultSpectrumFormat and the aperture from the default measurement area of this
    // instrument type.
    SpectrumConditions.SpectrumConditions.AddSpectrumConditionsRow(
        SequentialGuidCreator.NewGuid(),
        specularComponent.SpectrumType,
        specularComponent.Geometry.Code,
        specularComponent.Specular,
        DefaultSpectrumFormat.FirstValue,
        DefaultSpectrumFormat.Step,
        DefaultSpectrumFormat.ValuesCount,
        "nm",
        "absolute",
        SpectrumOriginType.Measured,
        SupplierName,
        InstrumentDriverId,
        string.Empty,
        string.Empty,
        GetApertureString(MeasurementArea.Default(MasterInstrumentType)),
        measurementMode.CutOff,
        2);
  }

  public override string DriverDisplayName => DisplayName;

  public static string DisplayName => MasterInstrumentType.DisplayName;

  public DataSet ConfigurationDS
  {
    get => configurationDs;
    set
    {
      // Contents are cleared and merged into the existing dataset instead of replacing the
      // reference, so ConfigurationRow and any open ConfigurationControl keep seeing the same
      // instance. Spectrum conditions are rebuilt on every assignment, even when the same object
      // is passed.
      if (configurationDs != value)
      {
        configurationDs.Clear();

        if (value != null)
        {
          configurationDs.Merge(value);
        }
      }

      InitSpectrumConditions();
    }
  }

  protected override string AutoCalibration(IList<string> steps)
  {
    foreach (var step in steps)
    {
      string stepMessage;
      if (step == "DeviceDisplay")
      {
        // IndexOf finds the first match. With ["White","DeviceDisplay"], White is prompted and
        // calibrated, then DeviceDisplay (index 1 == Count-1) is calibrated under the lock without
        // a prompt, and the device-calibration text is returned instead of the completion text.
        if (steps.IndexOf(step) == steps.Count - 1)
        {
          lock (XdsSpectroLock)
          {
            if (!XdsSpectro.CalibrateStep(step))
            {
              return XdsSpectro.LastErrorString;
            }
          }
          return TextRes.DEVICE_CALIBRATION;
        }
        else
        {
          stepMessage = TextRes.DEVICE_CALIBRATION;
        }
      }
      else if (step == "White")
      {
        stepMessage = TextRes.WHITE_CALIBRATION;
      }
      else if (step == "Black")
      {
        stepMessage = TextRes.BLACK_CALIBRATION;
      }
      else if (step.StartsWith("UV"))
      {
        stepMessage = TextRes.UvCalibration;
      }
      else
      {
        stepMessage = step;
      }

      // Every other step asks the user first; Cancel stops at once, leaving earlier steps already
      // calibrated.
      if (SpectroMessageBoxHelper.OkCancelQuestionWithCaption(stepMessage, SpectroLiteralsResx.Calibration)
        == SpectroMessageBoxHelperDialogResult.Cancel)
      {
        return TextRes.CALIBRATION_ABORTED;
      }

      // A failed step returns the device's last error text and skips the remaining steps. An empty
      // list skips the loop and reports completion.
      if (!XdsSpectro.CalibrateStep(step))
      {
        return XdsSpectro.LastErrorString;
      }
    }

    if (steps.Count == 1 && steps[0] == "DeviceDisplay")
    {
      return null;
    }

    return TextRes.CALIBRATION_COMPLETE;
  }

  public ConfigurationControlBase ConfigurationControl
  {
    get
    {
      // Built on the live dataset, so edits made in the control change this driver's configuration
      // directly.
      return new ConfigurationControl(
        configurationDs, SpectroMessageBoxHelper);
    }
  }

  public Image InstrumentImage
  {
    get
    {
      // The decoded image is copied into a new Bitmap, so it stays usable after the using block
      // disposes the resource stream. If the resource is absent, the result is null.
      using var stream = Assembly.GetExecutingAssembly()
        .GetManifestResourceStream("AlraLioCi64UV.Ci64UV.PNG");
      return stream is null ? null : new Bitmap(Image.FromStream(stream));
    }
  }

  private void LoadConfiguration()
  {
    var configFileFullName = SpectrometerPathService.GetConfigFileFullFileName(InstrumentDriverId);
    configurationDs = new Ci64UVConfig();
    if (File.Exists(configFileFullName))
    {
      configurationDs.ReadXml(configFileFullName);
    }
    // A file that is missing, or that loads with no Configuration rows, leaves the driver with a
    // single default row, so ConfigurationRow always has a row at construction.
    if (configurationDs == null || configurationDs.Configuration.Count < 1)
    {
      CreateDefaultConfiguration();
    }
  }

  private void CreateDefaultConfiguration()
  {
    configurationDs = new Ci64UVConfig();
    // The default is USB connection, the default specular component and measurement mode, and
    // "Colibri" as upload project.
    configurationDs.Configuration.AddConfigurationRow(
      GalsaTia.SpecularComponent.Default().Id,
      "USB",
      MeasurementMode.Default().Id,
      "Colibri");
  }

  protected override bool InitInstrument(out string message)
  {
    // Connect, reset averaging, open the measure menu, then set the mode, all under one lock. The
    // first failure returns false with its message; success returns an empty message.
    lock (XdsSpectroLock)
    {
      if (!TryConnect(true))
      {
        message = TextRes.CANNOT_CONNECT;
        return false;
      }

      if (!RemoveAveraging())
      {
        message = TextRes.CannotResetAveragingMode;
        return false;
      }

      GoToMeasureMenu();

      if (!SetMeasurementMode())
      {
        message = string.Format(TextRes.UvMeasurementModeError, CurrentMeasurementMode);
        return false;
      }

      message = string.Empty;
      return true;
    }
  }

  private bool SetMeasurementMode()
  {
    lock (XdsSpectroLock)
    {
      // Sends the current mode's device code under the option name the measurement-mode type
      // supplies, and returns whether the device accepted it.
      return XdsSpectro.SetOption(
        MeasurementMode.CorrespondingXdsOptionName(),
        CurrentMeasurementMode.XdsCode);
    }
  }

  private Ci64UVConfig.ConfigurationRow ConfigurationRow => configurationDs.Configuration[0];

  protected override string ConnectionMethod() => ConfigurationRow.ConnectionMethod;

  protected override GalsaTia.SpecularComponent CurrentSpecularComponent()
    => GalsaTia.SpecularComponent.FromIdOrDefault(ConfigurationRow.Specular);

  /// <summary>
  /// A null upload project is reported as an empty string.
  /// </summary>
  protected override string CurrentProjectName()
    => ConfigurationRow.IsUploadProjectNull() ? string.Empty : ConfigurationRow.UploadProject;

  private MeasurementMode CurrentMeasurementMode
    => MeasurementMode.FromIdOrDefault(ConfigurationRow.MeasurementMode);

  /// <summary>
  /// Returns true when use is blocked. The licence error box is shown only when
  /// suppressMessageBoxes is false.
  /// </summary>
  protected override bool UsageNotAllowed(bool suppressMessageBoxes = false)
  {
    if (IsUsageAllowed())
    {
      return false;
    }

    if (!suppressMessageBoxes)
    {
      SpectroMessageBoxHelper.ErrorWithCaption(TextRes.LicenseNotAvailable, SpectroLiteralsResx.ERROR);
    }

    return true;
  }

  public bool IsUsageAllowed() => permissionValidator.HasColibriPermission(Permission.AlralioCi64Uv);

  /// <summary>
  /// This instrument never reports that calibration is due.
  /// </summary>
  public bool NeedsCalibration => false;
}
