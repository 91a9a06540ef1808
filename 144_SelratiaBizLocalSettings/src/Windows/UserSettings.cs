using System.Linq;
using Selratia.Domain.Tuples;

namespace Selratia.Biz.LocalSettings.Windows;

/// <summary>
///   The classic desktop's settings of the signed-in user (chart ranges, panel states, viewer
///   options), held in a <see cref="UserSettingsDS"/>. One instance serves the whole process.
/// </summary>
public class UserSettings
{
  private static readonly object instanceLock = new object();
  private static UserSettings instance;

  private readonly UserSettingsDS userSettingsDS = new UserSettingsDS();

  /// <summary>
  ///   The process-wide settings object, created on first use.
  /// </summary>
  public static UserSettings Instance
  {
    get
    {
      lock (instanceLock)
      {
        return instance ??= new UserSettings();
      }
    }
  }

  /// <summary>
  ///   The tab last selected in the left-hand view (colour match combi view).
  /// </summary>
  public int TabPageIndexLeft
  {
    get => UserRow.TabPageIndexLeft;
    set => UserRow.TabPageIndexLeft = value;
  }

  /// <summary>
  ///   Whether foldable panels open maximized.
  /// </summary>
  public bool FoldablePanelMaximized
  {
    get => UserRow.FoldablePanelMaximized;
    set => UserRow.FoldablePanelMaximized = value;
  }

  /// <summary>
  ///   Whether dispensing goes on without asking when the machine's densities differ from the colorant set's.
  /// </summary>
  public bool IgnoreDensityMismatch // used by 097_SelratiaDispenser
  {
    get => UserRow.IgnoreDensityMismatch;
    set => UserRow.IgnoreDensityMismatch = value;
  }

  /// <summary>
  ///   The file an export writes to when no file is named for it.
  /// </summary>
  public string ExportFile // used by 051_SelratiaDataImport
  {
    get => UserRow.ExportFile;
    set => UserRow.ExportFile = value;
  }

  /// <summary>
  ///   The user's interface language, from the language code kept in the settings; English when none
  ///   is kept or the code is unknown.
  /// </summary>
  public ColibriLanguage GetColibriLanguage() // used by 046_SelratiaExternalQC
  {
    return ColibriLanguage.FromCodeOrDefault(UserRow.IsLanguageCodeNull() ? null : UserRow.LanguageCode);
  }

  /// <summary>
  ///   Whether a beep sounds after each measurement.
  /// </summary>
  public bool BeepAfterMeasurement // used by 168_SelratiaSpectrometerLegacy, 202_SelratiaSpectrometerLegacyUI
  {
    get => EMeasRow.BeepAfterMeasurement;
    set => EMeasRow.BeepAfterMeasurement = value;
  }

  /// <summary>
  ///   Whether failed readings of an auto-triggered series are skipped without asking.
  /// </summary>
  public bool AutoSkipErrors // used by 168_SelratiaSpectrometerLegacy
  {
    get => EMeasRow.AutoSkipErrors;
    set => EMeasRow.AutoSkipErrors = value;
  }

  /// <summary>
  ///   Milliseconds waited before the first reading of a measuring series.
  /// </summary>
  public int InitialDelay // used by 168_SelratiaSpectrometerLegacy, 202_SelratiaSpectrometerLegacyUI
  {
    get => EMeasRow.InitialDelay;
    set => EMeasRow.InitialDelay = value;
  }

  /// <summary>
  ///   Milliseconds between the readings of a series (0: wait until each reading is accepted).
  /// </summary>
  public int TimeInterval // used by 168_SelratiaSpectrometerLegacy, 202_SelratiaSpectrometerLegacyUI
  {
    get => EMeasRow.TimeInterval;
    set => EMeasRow.TimeInterval = value;
  }

  /// <summary>
  ///   Readings taken per measure command (0: one reading).
  /// </summary>
  public int NumberOfReadings // used by 168_SelratiaSpectrometerLegacy, 202_SelratiaSpectrometerLegacyUI
  {
    get => EMeasRow.NumberOfReadings;
    set => EMeasRow.NumberOfReadings = value;
  }

  /// <summary>
  ///   Whether the measure dialog measures and closes by itself.
  /// </summary>
  public bool AutoTrigger // used by 168_SelratiaSpectrometerLegacy, 202_SelratiaSpectrometerLegacyUI
  {
    get => EMeasRow.AutoTrigger;
    set => EMeasRow.AutoTrigger = value;
  }

  /// <summary>
  ///   The measure dialog's view (simple, standard, expert).
  /// </summary>
  public int EMeasDetailsMode // used by 202_SelratiaSpectrometerLegacyUI
  {
    get => EMeasRow.EMeasDetailsMode;
    set => EMeasRow.EMeasDetailsMode = value;
  }

  /// <summary>
  ///   Splitter 1 position of the measure control's standard view, layout A.
  /// </summary>
  public int Splitter1StandardA // used by 202_SelratiaSpectrometerLegacyUI
  {
    get => EMeasRow.Splitter1StandardA;
    set => EMeasRow.Splitter1StandardA = value;
  }

  /// <summary>
  ///   Splitter 2 position of the measure control's standard view, layout A.
  /// </summary>
  public int Splitter2StandardA // used by 202_SelratiaSpectrometerLegacyUI
  {
    get => EMeasRow.Splitter2StandardA;
    set => EMeasRow.Splitter2StandardA = value;
  }

  /// <summary>
  ///   Splitter 1 position of the measure control's standard view, layout B.
  /// </summary>
  public int Splitter1StandardB // used by 202_SelratiaSpectrometerLegacyUI
  {
    get => EMeasRow.Splitter1StandardB;
    set => EMeasRow.Splitter1StandardB = value;
  }

  /// <summary>
  ///   Splitter 2 position of the measure control's standard view, layout B.
  /// </summary>
  public int Splitter2StandardB // used by 202_SelratiaSpectrometerLegacyUI
  {
    get => EMeasRow.Splitter2StandardB;
    set => EMeasRow.Splitter2StandardB = value;
  }

  /// <summary>
  ///   Splitter 1 position of the measure control's expert view, layout A.
  /// </summary>
  public int Splitter1ExpertA // used by 202_SelratiaSpectrometerLegacyUI
  {
    get => EMeasRow.Splitter1ExpertA;
    set => EMeasRow.Splitter1ExpertA = value;
  }

  /// <summary>
  ///   Splitter 2 position of the measure control's expert view, layout A.
  /// </summary>
  public int Splitter2ExpertA // used by 202_SelratiaSpectrometerLegacyUI
  {
    get => EMeasRow.Splitter2ExpertA;
    set => EMeasRow.Splitter2ExpertA = value;
  }

  /// <summary>
  ///   Splitter 1 position of the measure control's expert view, layout B.
  /// </summary>
  public int Splitter1ExpertB // used by 202_SelratiaSpectrometerLegacyUI
  {
    get => EMeasRow.Splitter1ExpertB;
    set => EMeasRow.Splitter1ExpertB = value;
  }

  /// <summary>
  ///   Splitter 2 position of the measure control's expert view, layout B.
  /// </summary>
  public int Splitter2ExpertB // used by 202_SelratiaSpectrometerLegacyUI
  {
    get => EMeasRow.Splitter2ExpertB;
    set => EMeasRow.Splitter2ExpertB = value;
  }

  /// <summary>
  ///   Vendor id of the USB device that gets commands before a measurement.
  /// </summary>
  public int UsbVendorId // used by 202_SelratiaSpectrometerLegacyUI
  {
    get => EMeasRow.UsbVendorId;
    set => EMeasRow.UsbVendorId = value;
  }

  /// <summary>
  ///   Product id of that USB device.
  /// </summary>
  public int UsbProductId // used by 202_SelratiaSpectrometerLegacyUI
  {
    get => EMeasRow.UsbProductId;
    set => EMeasRow.UsbProductId = value;
  }

  /// <summary>
  ///   ';'-separated commands sent to that USB device before a measurement.
  /// </summary>
  public string UsbCommands // used by 202_SelratiaSpectrometerLegacyUI
  {
    get => EMeasRow.IsUsbCommandsNull() ? null : EMeasRow.UsbCommands;
    set => EMeasRow.UsbCommands = value;
  }

  /// <summary>
  ///   Serial port (e.g. COM3) that gets commands before a measurement; none when empty.
  /// </summary>
  public string ComPort // used by 202_SelratiaSpectrometerLegacyUI
  {
    get => EMeasRow.IsComPortNull() ? null : EMeasRow.ComPort;
    set => EMeasRow.ComPort = value;
  }

  /// <summary>
  ///   Baud rate of that serial port.
  /// </summary>
  public int ComBaudRate // used by 202_SelratiaSpectrometerLegacyUI
  {
    get => EMeasRow.ComBaudRate;
    set => EMeasRow.ComBaudRate = value;
  }

  /// <summary>
  ///   Parity of that serial port, as the System.IO.Ports.Parity value (0 = None).
  /// </summary>
  public int ComParity // used by 202_SelratiaSpectrometerLegacyUI
  {
    get => EMeasRow.ComParity;
    set => EMeasRow.ComParity = value;
  }

  /// <summary>
  ///   Data bits of that serial port.
  /// </summary>
  public int ComDataBits // used by 202_SelratiaSpectrometerLegacyUI
  {
    get => EMeasRow.ComDataBits;
    set => EMeasRow.ComDataBits = value;
  }

  /// <summary>
  ///   Stop bits of that serial port, as the System.IO.Ports.StopBits value (1 = One).
  /// </summary>
  public int ComStopBits // used by 202_SelratiaSpectrometerLegacyUI
  {
    get => EMeasRow.ComStopBits;
    set => EMeasRow.ComStopBits = value;
  }

  /// <summary>
  ///   Whether DTR is set on that serial port.
  /// </summary>
  public bool ComDtrEnable // used by 202_SelratiaSpectrometerLegacyUI
  {
    get => EMeasRow.ComDtrEnable;
    set => EMeasRow.ComDtrEnable = value;
  }

  /// <summary>
  ///   Whether RTS is set on that serial port.
  /// </summary>
  public bool ComRtsEnable // used by 202_SelratiaSpectrometerLegacyUI
  {
    get => EMeasRow.ComRtsEnable;
    set => EMeasRow.ComRtsEnable = value;
  }

  /// <summary>
  ///   Milliseconds waited after opening that serial port before the commands are sent.
  /// </summary>
  public int ComOpenWaitTime // used by 202_SelratiaSpectrometerLegacyUI
  {
    get => EMeasRow.ComOpenWaitTime;
    set => EMeasRow.ComOpenWaitTime = value;
  }

  /// <summary>
  ///   ';'-separated commands sent to that serial port before a measurement.
  /// </summary>
  public string ComCommands // used by 202_SelratiaSpectrometerLegacyUI
  {
    get => EMeasRow.IsComCommandsNull() ? null : EMeasRow.ComCommands;
    set => EMeasRow.ComCommands = value;
  }

  /// <summary>
  ///   The single row of the measure dialog's settings; made with the schema's defaults on first use.
  /// </summary>
  private UserSettingsDS.EMeasRow EMeasRow // used by 168_SelratiaSpectrometerLegacy, 202_SelratiaSpectrometerLegacyUI
  {
    get
    {
      if (userSettingsDS.EMeas.Count == 0)
      {
        userSettingsDS.EMeas.AddEMeasRow(userSettingsDS.EMeas.NewEMeasRow());
      }
      return userSettingsDS.EMeas[0];
    }
  }

  /// <summary>
  ///   The tab last open in the colorant set editor's upper chart: 0 = spectra, 1 = optical data.
  /// </summary>
  public int CSEChart1 // used by 130_Selratia
  {
    get => ColorantSetEditorRow.CSEChart1;
    set => ColorantSetEditorRow.CSEChart1 = value;
  }

  /// <summary>
  ///   The tab last open in the colorant set editor's lower chart: 0 = spectra, 1 = optical data.
  /// </summary>
  public int CSEChart2 // used by 130_Selratia
  {
    get => ColorantSetEditorRow.CSEChart2;
    set => ColorantSetEditorRow.CSEChart2 = value;
  }

  /// <summary>
  ///   The colorant set editor's spectrum chart settings kept under <paramref name="name"/> (one per
  ///   chart); a chart seen for the first time gets the defaults. The returned object writes straight
  ///   into the settings.
  /// </summary>
  public CSESpectrumChartConfig GetCSESpectrumChartConfig(string name) // used by 130_Selratia
  {
    var row = userSettingsDS.CSESpectrumChartConfig.FirstOrDefault(r => r.Name == name);
    if (row == null)
    {
      row = userSettingsDS.CSESpectrumChartConfig.NewCSESpectrumChartConfigRow();
      row.Name = name;
      userSettingsDS.CSESpectrumChartConfig.AddCSESpectrumChartConfigRow(row);
    }
    return new CSESpectrumChartConfig(row);
  }

  // used by 130_Selratia
  private UserSettingsDS.ColorantSetEditorRow ColorantSetEditorRow
  {
    get
    {
      if (userSettingsDS.ColorantSetEditor.Count == 0)
      {
        userSettingsDS.ColorantSetEditor.AddColorantSetEditorRow(userSettingsDS.ColorantSetEditor.NewColorantSetEditorRow());
      }
      return userSettingsDS.ColorantSetEditor[0];
    }
  }

  /// <summary>
  ///   The single row of the user's general settings; made with the schema's defaults on first use.
  /// </summary>
  private UserSettingsDS.UserRow UserRow
  {
    get
    {
      if (userSettingsDS.User.Count == 0)
      {
        userSettingsDS.User.AddUserRow(userSettingsDS.User.NewUserRow());
      }
      return userSettingsDS.User[0];
    }
  }

  /// <summary>
  ///   The QC screens' filter and paging settings. The returned object writes straight into the settings.
  /// </summary>
  public QCSettings GetQCSettings() // used by 204_SelratiaQCModel
  {
    return new QCSettings(QCSettingsRow);
  }

  /// <summary>
  ///   The single row of the QC screens' settings; made with the schema's defaults on first use.
  /// </summary>
  private UserSettingsDS.QCSettingsRow QCSettingsRow // used by 204_SelratiaQCModel
  {
    get
    {
      if (userSettingsDS.QCSettings.Count == 0)
      {
        userSettingsDS.QCSettings.AddQCSettingsRow(userSettingsDS.QCSettings.NewQCSettingsRow());
      }
      return userSettingsDS.QCSettings[0];
    }
  }

  /// <summary>
  ///   The spectrum chart settings kept under <paramref name="name"/> (one per chart); a chart seen
  ///   for the first time gets the defaults. The returned object writes straight into the settings.
  /// </summary>
  public CMSpectrumChartConfig GetCMSpectrumChartConfig(string name)
  {
    var row = userSettingsDS.CMSpectrumChartConfig.FirstOrDefault(r => r.Name == name);
    if (row == null)
    {
      row = userSettingsDS.CMSpectrumChartConfig.NewCMSpectrumChartConfigRow();
      row.Name = name;
      userSettingsDS.CMSpectrumChartConfig.AddCMSpectrumChartConfigRow(row);
    }
    return new CMSpectrumChartConfig(row);
  }

  /// <summary>
  ///   The image viewer settings for images of the given source (camera, scanner, file...); a source
  ///   seen for the first time gets the defaults. The returned object writes straight into the settings.
  /// </summary>
  public ImageViewerSetting GetImageViewerSetting(string source)
  {
    var row = userSettingsDS.ImageViewer.FirstOrDefault(r => r.Source == source);
    if (row == null)
    {
      row = userSettingsDS.ImageViewer.NewImageViewerRow();
      row.Source = source;
      userSettingsDS.ImageViewer.AddImageViewerRow(row);
    }
    return new ImageViewerSetting(row);
  }

  private readonly System.Collections.Generic.Dictionary<string, PrintSettings> printSettings =
    new System.Collections.Generic.Dictionary<string, PrintSettings>(); // used by 097_SelratiaDispenser

  /// <summary>
  ///   The print settings of one kind of print for the database of <paramref name="connectionString"/>;
  ///   made with the defaults on first use and then kept, so changes made to it stay for the process.
  /// </summary>
  private PrintSettings GetPrintSettings(string connectionString, PrintSettingsType printSettingsType) // used by 097_SelratiaDispenser
  {
    var key = (int)printSettingsType + "|" + connectionString;
    if (!printSettings.TryGetValue(key, out var settings))
    {
      settings = new PrintSettings(printSettingsType);
      printSettings[key] = settings;
    }
    return settings;
  }

  /// <summary>
  ///   The print settings of the dispenser's recipe print.
  /// </summary>
  public PrintSettings GetPrintSettingsDispenserRecipe(string connectionString) // used by 097_SelratiaDispenser
  {
    return GetPrintSettings(connectionString, PrintSettingsType.PrintSettingsDispenserRecipe);
  }

  /// <summary>
  ///   The print settings of the dispenser's can label print.
  /// </summary>
  public PrintSettings GetPrintSettingsDispenserLabel(string connectionString) // used by 097_SelratiaDispenser
  {
    return GetPrintSettings(connectionString, PrintSettingsType.PrintSettingsDispenserLabel);
  }

  /// <summary>
  ///   The print settings of the QC print. It names no database, so it is the one kept for the process
  ///   (connection string left empty).
  /// </summary>
  public PrintSettings PrintSettingsQc => GetPrintSettings(string.Empty, PrintSettingsType.PrintSettingsQc); // used by 077_SelratiaQC

  /// <summary>
  ///   The print settings of the standard report. It names no database, so it is the one kept for the process
  ///   (connection string left empty).
  /// </summary>
  public PrintSettings PrintSettingsStandardReport => GetPrintSettings(string.Empty, PrintSettingsType.PrintSettingsStandardReport); // used by 041_SelratiaReporting

  /// <summary>
  ///   The print settings of the recipe report. It names no database, so it is the one kept for the process
  ///   (connection string left empty).
  /// </summary>
  public PrintSettings PrintSettingsRecipeReport => GetPrintSettings(string.Empty, PrintSettingsType.PrintSettingsRecipeReport); // used by 041_SelratiaReporting

  /// <summary>
  ///   The print settings of the QC report. It names no database, so it is the one kept for the process
  ///   (connection string left empty).
  /// </summary>
  public PrintSettings PrintSettingsQcReport => GetPrintSettings(string.Empty, PrintSettingsType.PrintSettingsQcReport); // used by 077_SelratiaQC

  /// <summary>
  ///   The print settings of the QC report's first option.
  /// </summary>
  public PrintSettings GetPrintSettingsQcReportOption1(string connectionString) // used by 077_SelratiaQC
  {
    return GetPrintSettings(connectionString, PrintSettingsType.PrintSettingsQcReportOption1);
  }

  /// <summary>
  ///   The print settings of the QC report's second option.
  /// </summary>
  public PrintSettings GetPrintSettingsQcReportOption2(string connectionString) // used by 077_SelratiaQC
  {
    return GetPrintSettings(connectionString, PrintSettingsType.PrintSettingsQcReportOption2);
  }

  /// <summary>
  ///   The QC screens' settings (same object as <see cref="GetQCSettings"/>).
  /// </summary>
  public QCSettings QCSettings => GetQCSettings(); // used by 077_SelratiaQC

  /// <summary>
  ///   The QC trend chart's options; made with the schema's defaults on first use. The returned object
  ///   writes straight into the settings.
  /// </summary>
  public TrendChartConfig GetTrendChartConfig() // used by 077_SelratiaQC
  {
    if (userSettingsDS.TrendChartSettings.Count == 0)
    {
      userSettingsDS.TrendChartSettings.AddTrendChartSettingsRow(userSettingsDS.TrendChartSettings.NewTrendChartSettingsRow());
    }
    return new TrendChartConfig(userSettingsDS.TrendChartSettings[0]);
  }

  /// <summary>
  ///   The 3D CIELab chart settings kept under <paramref name="name"/> (one per chart); a chart seen for
  ///   the first time gets the defaults. The returned object writes straight into the settings.
  /// </summary>
  public CIELabChart3DConfig GetCIELabChart3DConfig(string name) // used by 077_SelratiaQC
  {
    var row = userSettingsDS.CIELabChart3DConfig.FirstOrDefault(r => r.Name == name);
    if (row == null)
    {
      row = userSettingsDS.CIELabChart3DConfig.NewCIELabChart3DConfigRow();
      row.Name = name;
      userSettingsDS.CIELabChart3DConfig.AddCIELabChart3DConfigRow(row);
    }
    return new CIELabChart3DConfig(row);
  }

  /// <summary>
  ///   The QC trend chart's options, over its settings row.
  /// </summary>
  public class TrendChartConfig // used by 077_SelratiaQC
  {
    private readonly UserSettingsDS.TrendChartSettingsRow row;

    internal TrendChartConfig(UserSettingsDS.TrendChartSettingsRow row)
    {
      this.row = row;
    }

    public bool GroupByBreakdowns { get => row.GroupByBreakdowns; set => row.GroupByBreakdowns = value; }
    public bool ShowTolerances { get => row.ShowTolerances; set => row.ShowTolerances = value; }
    public bool ShowBorderline { get => row.ShowBorderline; set => row.ShowBorderline = value; }
    public bool MarkDots { get => row.MarkDots; set => row.MarkDots = value; }
    public bool FillTolerances { get => row.FillTolerances; set => row.FillTolerances = value; }
    public int LineStyle { get => row.LineStyle; set => row.LineStyle = value; }
    public bool IsExpanded { get => row.IsExpanded; set => row.IsExpanded = value; }
  }

  /// <summary>
  ///   One 3D CIELab chart's settings, over its settings row: the A* members apply in absolute mode,
  ///   the D* members in delta mode.
  /// </summary>
  public class CIELabChart3DConfig // used by 077_SelratiaQC
  {
    private readonly UserSettingsDS.CIELabChart3DConfigRow row;

    internal CIELabChart3DConfig(UserSettingsDS.CIELabChart3DConfigRow row)
    {
      this.row = row;
    }

    public bool AUseSpheres { get => row.AUseSpheres; set => row.AUseSpheres = value; }
    public bool AUseLCH { get => row.AUseLCH; set => row.AUseLCH = value; }
    public bool AShowAb { get => row.AShowAb; set => row.AShowAb = value; }
    public bool AShowLa { get => row.AShowLa; set => row.AShowLa = value; }
    public bool AShowLb { get => row.AShowLb; set => row.AShowLb = value; }
    public bool AShowCylinder { get => row.AShowCylinder; set => row.AShowCylinder = value; }
    public bool AShowChPlane { get => row.AShowChPlane; set => row.AShowChPlane = value; }
    public bool AShowAxis { get => row.AShowAxis; set => row.AShowAxis = value; }
    public bool AShowMesh { get => row.AShowMesh; set => row.AShowMesh = value; }
    public bool AShowWireframe { get => row.AShowWireframe; set => row.AShowWireframe = value; }
    public bool DUseSpheres { get => row.DUseSpheres; set => row.DUseSpheres = value; }
    public bool DUseLCH { get => row.DUseLCH; set => row.DUseLCH = value; }
    public bool DShowAb { get => row.DShowAb; set => row.DShowAb = value; }
    public bool DShowLa { get => row.DShowLa; set => row.DShowLa = value; }
    public bool DShowLb { get => row.DShowLb; set => row.DShowLb = value; }
    public bool DShowCylinder { get => row.DShowCylinder; set => row.DShowCylinder = value; }
    public bool DShowChPlane { get => row.DShowChPlane; set => row.DShowChPlane = value; }
    public bool DShowAxis { get => row.DShowAxis; set => row.DShowAxis = value; }
    public bool DShowMesh { get => row.DShowMesh; set => row.DShowMesh = value; }
    public bool DShowWireframe { get => row.DShowWireframe; set => row.DShowWireframe = value; }
    public bool IsDeltaMode { get => row.IsDeltaMode; set => row.IsDeltaMode = value; }
    public int SphereSize { get => row.SphereSize; set => row.SphereSize = value; }
    public bool StretchLAxis { get => row.StretchLAxis; set => row.StretchLAxis = value; }
    public bool CameraLight { get => row.CameraLight; set => row.CameraLight = value; }
  }

  /// <summary>
  ///   Axis range and visible curves of one spectrum chart.
  /// </summary>
  /// <summary>
  ///   One colorant set editor spectrum chart's settings, over its settings row.
  /// </summary>
  public class CSESpectrumChartConfig // used by 130_Selratia
  {
    private readonly UserSettingsDS.CSESpectrumChartConfigRow row;

    internal CSESpectrumChartConfig(UserSettingsDS.CSESpectrumChartConfigRow row)
    {
      this.row = row;
    }

    public double CSESpectrum_Xmin { get => row.CSESpectrum_Xmin; set => row.CSESpectrum_Xmin = value; }
    public double CSESpectrum_Xmax { get => row.CSESpectrum_Xmax; set => row.CSESpectrum_Xmax = value; }
    public double CSESpectrum_Ymin { get => row.CSESpectrum_Ymin; set => row.CSESpectrum_Ymin = value; }
    public double CSESpectrum_Ymax { get => row.CSESpectrum_Ymax; set => row.CSESpectrum_Ymax = value; }
    public bool CSESpectrum_ShowStandardOverWhite { get => row.CSESpectrum_ShowStandardOverWhite; set => row.CSESpectrum_ShowStandardOverWhite = value; }
    public bool CSESpectrum_ShowStandardOverBlack { get => row.CSESpectrum_ShowStandardOverBlack; set => row.CSESpectrum_ShowStandardOverBlack = value; }
    public bool CSESpectrum_ShowPredictedOverWhite { get => row.CSESpectrum_ShowPredictedOverWhite; set => row.CSESpectrum_ShowPredictedOverWhite = value; }
    public bool CSESpectrum_ShowPredictedOverBlack { get => row.CSESpectrum_ShowPredictedOverBlack; set => row.CSESpectrum_ShowPredictedOverBlack = value; }
    public bool CSESpectrum_ShowSelected { get => row.CSESpectrum_ShowSelected; set => row.CSESpectrum_ShowSelected = value; }
    public bool CSESpectrum_IsExpanded { get => row.CSESpectrum_IsExpanded; set => row.CSESpectrum_IsExpanded = value; }
  }

  public class CMSpectrumChartConfig
  {
    private readonly UserSettingsDS.CMSpectrumChartConfigRow row;

    internal CMSpectrumChartConfig(UserSettingsDS.CMSpectrumChartConfigRow row)
    {
      this.row = row;
    }

    public double CMSpectrum_Xmin { get => row.CMSpectrum_Xmin; set => row.CMSpectrum_Xmin = value; }
    public double CMSpectrum_Xmax { get => row.CMSpectrum_Xmax; set => row.CMSpectrum_Xmax = value; }
    public double CMSpectrum_Ymin { get => row.CMSpectrum_Ymin; set => row.CMSpectrum_Ymin = value; }
    public double CMSpectrum_Ymax { get => row.CMSpectrum_Ymax; set => row.CMSpectrum_Ymax = value; }
    public bool CMSpectrum_ShowSubstrateWhite { get => row.CMSpectrum_ShowSubstrateWhite; set => row.CMSpectrum_ShowSubstrateWhite = value; }
    public bool CMSpectrum_ShowSubstrateBlack { get => row.CMSpectrum_ShowSubstrateBlack; set => row.CMSpectrum_ShowSubstrateBlack = value; }
    public bool CMSpectrum_ShowPredictedOverWhite { get => row.CMSpectrum_ShowPredictedOverWhite; set => row.CMSpectrum_ShowPredictedOverWhite = value; }
    public bool CMSpectrum_ShowPredictedOverBlack { get => row.CMSpectrum_ShowPredictedOverBlack; set => row.CMSpectrum_ShowPredictedOverBlack = value; }
    public bool CMSpectrum_ShowStandardOverWhite { get => row.CMSpectrum_ShowStandardOverWhite; set => row.CMSpectrum_ShowStandardOverWhite = value; }
    public bool CMSpectrum_ShowStandardOverBlack { get => row.CMSpectrum_ShowStandardOverBlack; set => row.CMSpectrum_ShowStandardOverBlack = value; }
    public bool CMSpectrum_ShowPhysicalOverWhite { get => row.CMSpectrum_ShowPhysicalOverWhite; set => row.CMSpectrum_ShowPhysicalOverWhite = value; }
    public bool CMSpectrum_ShowPhysicalOverBlack { get => row.CMSpectrum_ShowPhysicalOverBlack; set => row.CMSpectrum_ShowPhysicalOverBlack = value; }
    public bool CMSpectrum_ShowBackground { get => row.CMSpectrum_ShowBackground; set => row.CMSpectrum_ShowBackground = value; }
    public bool CMSpectrum_ShowLegend { get => row.CMSpectrum_ShowLegend; set => row.CMSpectrum_ShowLegend = value; }
    public bool CMSpectrum_HighlightSelected { get => row.CMSpectrum_HighlightSelected; set => row.CMSpectrum_HighlightSelected = value; }
    public bool CMSpectrum_ShowAll { get => row.CMSpectrum_ShowAll; set => row.CMSpectrum_ShowAll = value; }
    public bool CMSpectrum_IsExpanded { get => row.CMSpectrum_IsExpanded; set => row.CMSpectrum_IsExpanded = value; }
    public bool CMSpectrum_AutoZoom { get => row.CMSpectrum_AutoZoom; set => row.CMSpectrum_AutoZoom = value; }
    public int CMSpectrum_LegendPosition { get => row.CMSpectrum_LegendPosition; set => row.CMSpectrum_LegendPosition = value; }
  }

  /// <summary>
  ///   How the image viewer shows images of one source.
  /// </summary>
  public class ImageViewerSetting
  {
    private readonly UserSettingsDS.ImageViewerRow row;

    internal ImageViewerSetting(UserSettingsDS.ImageViewerRow row)
    {
      this.row = row;
    }

    public bool Colored { get => row.Colored; set => row.Colored = value; }
  }
}
