using System.Linq;
using Selratia.Domain.Tuples;

namespace Selratia.Biz.LocalSettings.Windows;

/// <summary>
///   The classic desktop's settings of the signed-in user (chart ranges, panel states, viewer
///   options), held in a <see cref="UserSettingsDS"/>. One instance serves the whole process.
/// </summary>
public class UserSettings : Selratia.Domain.Interfaces.Biz.IClassicUserSettings // IClassicUserSettings: used by the desktop start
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
  public bool IgnoreDensityMismatch
  {
    get => UserRow.IgnoreDensityMismatch;
    set => UserRow.IgnoreDensityMismatch = value;
  }

  /// <summary>
  ///   The file an export writes to when no file is named for it.
  /// </summary>
  public string ExportFile
  {
    get => UserRow.ExportFile;
    set => UserRow.ExportFile = value;
  }

  /// <summary>
  ///   The user's interface language, from the language code kept in the settings; English when none
  ///   is kept or the code is unknown.
  /// </summary>
  public ColibriLanguage GetColibriLanguage()
  {
    return ColibriLanguage.FromCodeOrDefault(UserRow.IsLanguageCodeNull() ? null : UserRow.LanguageCode);
  }

  /// <summary>
  ///   Whether a beep sounds after each measurement.
  /// </summary>
  public bool BeepAfterMeasurement
  {
    get => EMeasRow.BeepAfterMeasurement;
    set => EMeasRow.BeepAfterMeasurement = value;
  }

  /// <summary>
  ///   Whether failed readings of an auto-triggered series are skipped without asking.
  /// </summary>
  public bool AutoSkipErrors
  {
    get => EMeasRow.AutoSkipErrors;
    set => EMeasRow.AutoSkipErrors = value;
  }

  /// <summary>
  ///   Milliseconds waited before the first reading of a measuring series.
  /// </summary>
  public int InitialDelay
  {
    get => EMeasRow.InitialDelay;
    set => EMeasRow.InitialDelay = value;
  }

  /// <summary>
  ///   Milliseconds between the readings of a series (0: wait until each reading is accepted).
  /// </summary>
  public int TimeInterval
  {
    get => EMeasRow.TimeInterval;
    set => EMeasRow.TimeInterval = value;
  }

  /// <summary>
  ///   Readings taken per measure command (0: one reading).
  /// </summary>
  public int NumberOfReadings
  {
    get => EMeasRow.NumberOfReadings;
    set => EMeasRow.NumberOfReadings = value;
  }

  /// <summary>
  ///   Whether the measure dialog measures and closes by itself.
  /// </summary>
  public bool AutoTrigger
  {
    get => EMeasRow.AutoTrigger;
    set => EMeasRow.AutoTrigger = value;
  }

  /// <summary>
  ///   The measure dialog's view (simple, standard, expert).
  /// </summary>
  public int EMeasDetailsMode
  {
    get => EMeasRow.EMeasDetailsMode;
    set => EMeasRow.EMeasDetailsMode = value;
  }

  /// <summary>
  ///   Splitter 1 position of the measure control's standard view, layout A.
  /// </summary>
  public int Splitter1StandardA
  {
    get => EMeasRow.Splitter1StandardA;
    set => EMeasRow.Splitter1StandardA = value;
  }

  /// <summary>
  ///   Splitter 2 position of the measure control's standard view, layout A.
  /// </summary>
  public int Splitter2StandardA
  {
    get => EMeasRow.Splitter2StandardA;
    set => EMeasRow.Splitter2StandardA = value;
  }

  /// <summary>
  ///   Splitter 1 position of the measure control's standard view, layout B.
  /// </summary>
  public int Splitter1StandardB
  {
    get => EMeasRow.Splitter1StandardB;
    set => EMeasRow.Splitter1StandardB = value;
  }

  /// <summary>
  ///   Splitter 2 position of the measure control's standard view, layout B.
  /// </summary>
  public int Splitter2StandardB
  {
    get => EMeasRow.Splitter2StandardB;
    set => EMeasRow.Splitter2StandardB = value;
  }

  /// <summary>
  ///   Splitter 1 position of the measure control's expert view, layout A.
  /// </summary>
  public int Splitter1ExpertA
  {
    get => EMeasRow.Splitter1ExpertA;
    set => EMeasRow.Splitter1ExpertA = value;
  }

  /// <summary>
  ///   Splitter 2 position of the measure control's expert view, layout A.
  /// </summary>
  public int Splitter2ExpertA
  {
    get => EMeasRow.Splitter2ExpertA;
    set => EMeasRow.Splitter2ExpertA = value;
  }

  /// <summary>
  ///   Splitter 1 position of the measure control's expert view, layout B.
  /// </summary>
  public int Splitter1ExpertB
  {
    get => EMeasRow.Splitter1ExpertB;
    set => EMeasRow.Splitter1ExpertB = value;
  }

  /// <summary>
  ///   Splitter 2 position of the measure control's expert view, layout B.
  /// </summary>
  public int Splitter2ExpertB
  {
    get => EMeasRow.Splitter2ExpertB;
    set => EMeasRow.Splitter2ExpertB = value;
  }

  /// <summary>
  ///   Vendor id of the USB device that gets commands before a measurement.
  /// </summary>
  public int UsbVendorId
  {
    get => EMeasRow.UsbVendorId;
    set => EMeasRow.UsbVendorId = value;
  }

  /// <summary>
  ///   Product id of that USB device.
  /// </summary>
  public int UsbProductId
  {
    get => EMeasRow.UsbProductId;
    set => EMeasRow.UsbProductId = value;
  }

  /// <summary>
  ///   ';'-separated commands sent to that USB device before a measurement.
  /// </summary>
  public string UsbCommands
  {
    get => EMeasRow.IsUsbCommandsNull() ? null : EMeasRow.UsbCommands;
    set => EMeasRow.UsbCommands = value;
  }

  /// <summary>
  ///   Serial port (e.g. COM3) that gets commands before a measurement; none when empty.
  /// </summary>
  public string ComPort
  {
    get => EMeasRow.IsComPortNull() ? null : EMeasRow.ComPort;
    set => EMeasRow.ComPort = value;
  }

  /// <summary>
  ///   Baud rate of that serial port.
  /// </summary>
  public int ComBaudRate
  {
    get => EMeasRow.ComBaudRate;
    set => EMeasRow.ComBaudRate = value;
  }

  /// <summary>
  ///   Parity of that serial port, as the System.IO.Ports.Parity value (0 = None).
  /// </summary>
  public int ComParity
  {
    get => EMeasRow.ComParity;
    set => EMeasRow.ComParity = value;
  }

  /// <summary>
  ///   Data bits of that serial port.
  /// </summary>
  public int ComDataBits
  {
    get => EMeasRow.ComDataBits;
    set => EMeasRow.ComDataBits = value;
  }

  /// <summary>
  ///   Stop bits of that serial port, as the System.IO.Ports.StopBits value (1 = One).
  /// </summary>
  public int ComStopBits
  {
    get => EMeasRow.ComStopBits;
    set => EMeasRow.ComStopBits = value;
  }

  /// <summary>
  ///   Whether DTR is set on that serial port.
  /// </summary>
  public bool ComDtrEnable
  {
    get => EMeasRow.ComDtrEnable;
    set => EMeasRow.ComDtrEnable = value;
  }

  /// <summary>
  ///   Whether RTS is set on that serial port.
  /// </summary>
  public bool ComRtsEnable
  {
    get => EMeasRow.ComRtsEnable;
    set => EMeasRow.ComRtsEnable = value;
  }

  /// <summary>
  ///   Milliseconds waited after opening that serial port before the commands are sent.
  /// </summary>
  public int ComOpenWaitTime
  {
    get => EMeasRow.ComOpenWaitTime;
    set => EMeasRow.ComOpenWaitTime = value;
  }

  /// <summary>
  ///   ';'-separated commands sent to that serial port before a measurement.
  /// </summary>
  public string ComCommands
  {
    get => EMeasRow.IsComCommandsNull() ? null : EMeasRow.ComCommands;
    set => EMeasRow.ComCommands = value;
  }

  /// <summary>
  ///   The single row of the measure dialog's settings; made with the schema's defaults on first use.
  /// </summary>
  private UserSettingsDS.EMeasRow EMeasRow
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
  public int CSEChart1
  {
    get => ColorantSetEditorRow.CSEChart1;
    set => ColorantSetEditorRow.CSEChart1 = value;
  }

  /// <summary>
  ///   The tab last open in the colorant set editor's lower chart: 0 = spectra, 1 = optical data.
  /// </summary>
  public int CSEChart2
  {
    get => ColorantSetEditorRow.CSEChart2;
    set => ColorantSetEditorRow.CSEChart2 = value;
  }

  /// <summary>
  ///   The colorant set editor's spectrum chart settings kept under <paramref name="name"/> (one per
  ///   chart); a chart seen for the first time gets the defaults. The returned object writes straight
  ///   into the settings.
  /// </summary>
  public CSESpectrumChartConfig GetCSESpectrumChartConfig(string name)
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
  public QCSettings GetQCSettings()
  {
    return new QCSettings(QCSettingsRow);
  }

  /// <summary>
  ///   The single row of the QC screens' settings; made with the schema's defaults on first use.
  /// </summary>
  private UserSettingsDS.QCSettingsRow QCSettingsRow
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
    new System.Collections.Generic.Dictionary<string, PrintSettings>();

  /// <summary>
  ///   The print settings of one kind of print for the database of <paramref name="connectionString"/>;
  ///   made with the defaults on first use and then kept, so changes made to it stay for the process.
  /// </summary>
  public PrintSettings GetPrintSettings(string connectionString, PrintSettingsType printSettingsType) // Public: used by the classic client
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
  public PrintSettings GetPrintSettingsDispenserRecipe(string connectionString)
  {
    return GetPrintSettings(connectionString, PrintSettingsType.PrintSettingsDispenserRecipe);
  }

  /// <summary>
  ///   The print settings of the dispenser's can label print.
  /// </summary>
  public PrintSettings GetPrintSettingsDispenserLabel(string connectionString)
  {
    return GetPrintSettings(connectionString, PrintSettingsType.PrintSettingsDispenserLabel);
  }

  /// <summary>
  ///   The print settings of the QC print. It names no database, so it is the one kept for the process
  ///   (connection string left empty).
  /// </summary>
  public PrintSettings PrintSettingsQc => GetPrintSettings(string.Empty, PrintSettingsType.PrintSettingsQc);

  /// <summary>
  ///   The print settings of the standard report. It names no database, so it is the one kept for the process
  ///   (connection string left empty).
  /// </summary>
  public PrintSettings PrintSettingsStandardReport => GetPrintSettings(string.Empty, PrintSettingsType.PrintSettingsStandardReport);

  /// <summary>
  ///   The print settings of the recipe report. It names no database, so it is the one kept for the process
  ///   (connection string left empty).
  /// </summary>
  public PrintSettings PrintSettingsRecipeReport => GetPrintSettings(string.Empty, PrintSettingsType.PrintSettingsRecipeReport);

  /// <summary>
  ///   The print settings of the QC report. It names no database, so it is the one kept for the process
  ///   (connection string left empty).
  /// </summary>
  public PrintSettings PrintSettingsQcReport => GetPrintSettings(string.Empty, PrintSettingsType.PrintSettingsQcReport);

  /// <summary>
  ///   The print settings of the QC report's first option.
  /// </summary>
  public PrintSettings GetPrintSettingsQcReportOption1(string connectionString)
  {
    return GetPrintSettings(connectionString, PrintSettingsType.PrintSettingsQcReportOption1);
  }

  /// <summary>
  ///   The print settings of the QC report's second option.
  /// </summary>
  public PrintSettings GetPrintSettingsQcReportOption2(string connectionString)
  {
    return GetPrintSettings(connectionString, PrintSettingsType.PrintSettingsQcReportOption2);
  }

  /// <summary>
  ///   The QC screens' settings (same object as <see cref="GetQCSettings"/>).
  /// </summary>
  public QCSettings QCSettings => GetQCSettings();

  /// <summary>
  ///   The QC trend chart's options; made with the schema's defaults on first use. The returned object
  ///   writes straight into the settings.
  /// </summary>
  public TrendChartConfig GetTrendChartConfig()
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
  public CIELabChart3DConfig GetCIELabChart3DConfig(string name)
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
  public class TrendChartConfig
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
  public class CIELabChart3DConfig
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
  public class CSESpectrumChartConfig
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

  /// <summary>
  ///   The connection string of the database a recipe export writes to (export type DB_TABLE).
  /// </summary>
  public string ExportConnectionString
  {
    get => UserRow.ExportConnectionString;
    set => UserRow.ExportConnectionString = value;
  }

  /// <summary>
  ///   The ADO.NET provider (namespace) of the export database.
  /// </summary>
  public string ExportProvider
  {
    get => UserRow.ExportProvider;
    set => UserRow.ExportProvider = value;
  }

  /// <summary>
  ///   The file a QC job export writes.
  /// </summary>
  public string ExportQCJobFile
  {
    get => UserRow.ExportQCJobFile;
    set => UserRow.ExportQCJobFile = value;
  }

  /// <summary>
  ///   The style sheet a QC job export applies.
  /// </summary>
  public string ExportQCJobStyleSheet
  {
    get => UserRow.ExportQCJobStyleSheet;
    set => UserRow.ExportQCJobStyleSheet = value;
  }

  /// <summary>
  ///   The style sheet that writes the footer of a recipe export.
  /// </summary>
  public string ExportRecipeFooterXslt
  {
    get => UserRow.ExportRecipeFooterXslt;
    set => UserRow.ExportRecipeFooterXslt = value;
  }

  /// <summary>
  ///   The style sheet that writes the header of a recipe export.
  /// </summary>
  public string ExportRecipeHeaderXslt
  {
    get => UserRow.ExportRecipeHeaderXslt;
    set => UserRow.ExportRecipeHeaderXslt = value;
  }

  /// <summary>
  ///   The file a standard export writes.
  /// </summary>
  public string ExportSampleFile
  {
    get => UserRow.ExportSampleFile;
    set => UserRow.ExportSampleFile = value;
  }

  /// <summary>
  ///   The style sheet a standard export applies.
  /// </summary>
  public string ExportSampleStyleSheet
  {
    get => UserRow.ExportSampleStyleSheet;
    set => UserRow.ExportSampleStyleSheet = value;
  }

  /// <summary>
  ///   The style sheet a recipe export applies.
  /// </summary>
  public string ExportStyleSheet
  {
    get => UserRow.ExportStyleSheet;
    set => UserRow.ExportStyleSheet = value;
  }

  /// <summary>
  ///   The client id a recipe export sends to the web service.
  /// </summary>
  public string ExportWebServiceClientId
  {
    get => UserRow.ExportWebServiceClientId;
    set => UserRow.ExportWebServiceClientId = value;
  }

  /// <summary>
  ///   The address of the web service a recipe export posts to.
  /// </summary>
  public string ExportWebServiceUrl
  {
    get => UserRow.ExportWebServiceUrl;
    set => UserRow.ExportWebServiceUrl = value;
  }

  /// <summary>
  ///   The database of a direct QC job import/export.
  /// </summary>
  public string ImpExpQCJobDatabase
  {
    get => UserRow.ImpExpQCJobDatabase;
    set => UserRow.ImpExpQCJobDatabase = value;
  }

  /// <summary>
  ///   The password of a direct QC job import/export.
  /// </summary>
  public string ImpExpQCJobDbPassword
  {
    get => UserRow.ImpExpQCJobDbPassword;
    set => UserRow.ImpExpQCJobDbPassword = value;
  }

  /// <summary>
  ///   The user of a direct QC job import/export.
  /// </summary>
  public string ImpExpQCJobDbUserID
  {
    get => UserRow.ImpExpQCJobDbUserID;
    set => UserRow.ImpExpQCJobDbUserID = value;
  }

  /// <summary>
  ///   The server of a direct QC job import/export.
  /// </summary>
  public string ImpExpQCJobServer
  {
    get => UserRow.ImpExpQCJobServer;
    set => UserRow.ImpExpQCJobServer = value;
  }

  /// <summary>
  ///   The file a recipe import reads.
  /// </summary>
  public string ImportFile
  {
    get => UserRow.ImportFile;
    set => UserRow.ImportFile = value;
  }

  /// <summary>
  ///   Element separator of a text QC job import.
  /// </summary>
  public string ImportQcJobElementSeparator
  {
    get => UserRow.ImportQcJobElementSeparator;
    set => UserRow.ImportQcJobElementSeparator = value;
  }

  /// <summary>
  ///   The file a QC job import reads.
  /// </summary>
  public string ImportQcJobFile
  {
    get => UserRow.ImportQcJobFile;
    set => UserRow.ImportQcJobFile = value;
  }

  /// <summary>
  ///   Line separator of a text QC job import.
  /// </summary>
  public string ImportQcJobLineSeparator
  {
    get => UserRow.ImportQcJobLineSeparator;
    set => UserRow.ImportQcJobLineSeparator = value;
  }

  /// <summary>
  ///   Main elements of a text QC job import.
  /// </summary>
  public string ImportQcJobMainElements
  {
    get => UserRow.ImportQcJobMainElements;
    set => UserRow.ImportQcJobMainElements = value;
  }

  /// <summary>
  ///   The style sheet a QC job import applies.
  /// </summary>
  public string ImportQcJobStyleSheet
  {
    get => UserRow.ImportQcJobStyleSheet;
    set => UserRow.ImportQcJobStyleSheet = value;
  }

  /// <summary>
  ///   Element separator of a text recipe import.
  /// </summary>
  public string ImportRecipeElementSeparator
  {
    get => UserRow.ImportRecipeElementSeparator;
    set => UserRow.ImportRecipeElementSeparator = value;
  }

  /// <summary>
  ///   Line separator of a text recipe import.
  /// </summary>
  public string ImportRecipeLineSeparator
  {
    get => UserRow.ImportRecipeLineSeparator;
    set => UserRow.ImportRecipeLineSeparator = value;
  }

  /// <summary>
  ///   Main elements of a text recipe import.
  /// </summary>
  public string ImportRecipeMainElements
  {
    get => UserRow.ImportRecipeMainElements;
    set => UserRow.ImportRecipeMainElements = value;
  }

  /// <summary>
  ///   Element separator of a text standard import.
  /// </summary>
  public string ImportSampleElementSeparator
  {
    get => UserRow.ImportSampleElementSeparator;
    set => UserRow.ImportSampleElementSeparator = value;
  }

  /// <summary>
  ///   The file a standard import reads.
  /// </summary>
  public string ImportSampleFile
  {
    get => UserRow.ImportSampleFile;
    set => UserRow.ImportSampleFile = value;
  }

  /// <summary>
  ///   Line separator of a text standard import.
  /// </summary>
  public string ImportSampleLineSeparator
  {
    get => UserRow.ImportSampleLineSeparator;
    set => UserRow.ImportSampleLineSeparator = value;
  }

  /// <summary>
  ///   Main elements of a text standard import.
  /// </summary>
  public string ImportSampleMainElements
  {
    get => UserRow.ImportSampleMainElements;
    set => UserRow.ImportSampleMainElements = value;
  }

  /// <summary>
  ///   The style sheet a standard import applies.
  /// </summary>
  public string ImportSampleStyleSheet
  {
    get => UserRow.ImportSampleStyleSheet;
    set => UserRow.ImportSampleStyleSheet = value;
  }

  /// <summary>
  ///   The style sheet a recipe import applies.
  /// </summary>
  public string ImportStyleSheet
  {
    get => UserRow.ImportStyleSheet;
    set => UserRow.ImportStyleSheet = value;
  }

  /// <summary>
  ///   The search-and-correct types offered, as the search configuration stores them.
  /// </summary>
  public string SearchAndCorrectTypes
  {
    get => UserRow.SearchAndCorrectTypes;
    set => UserRow.SearchAndCorrectTypes = value;
  }

  /// <summary>
  ///   Whether the recipe search corrects the found recipes automatically.
  /// </summary>
  public bool AutoCorrect
  {
    get => UserRow.AutoCorrect;
    set => UserRow.AutoCorrect = value;
  }

  /// <summary>
  ///   Whether the recipe search keeps the ingredients fixed when correcting.
  /// </summary>
  public bool AutoFixIngredients
  {
    get => UserRow.AutoFixIngredients;
    set => UserRow.AutoFixIngredients = value;
  }

  /// <summary>
  ///   Whether a recipe export skips recipes exported before.
  /// </summary>
  public bool ExportIgnoreDoublets
  {
    get => UserRow.ExportIgnoreDoublets;
    set => UserRow.ExportIgnoreDoublets = value;
  }

  /// <summary>
  ///   Whether a recipe export includes the production details.
  /// </summary>
  public bool ExportIncludeProductionDetails
  {
    get => UserRow.ExportIncludeProductionDetails;
    set => UserRow.ExportIncludeProductionDetails = value;
  }

  /// <summary>
  ///   Whether recipes are exported in the big data layout.
  /// </summary>
  public bool ExportRecipeBigData
  {
    get => UserRow.ExportRecipeBigData;
    set => UserRow.ExportRecipeBigData = value;
  }

  /// <summary>
  ///   Whether recipes are also exported to the web service.
  /// </summary>
  public bool ExportWebServiceEnabled
  {
    get => UserRow.ExportWebServiceEnabled;
    set => UserRow.ExportWebServiceEnabled = value;
  }

  /// <summary>
  ///   Whether QC jobs are imported/exported directly into a database.
  /// </summary>
  public bool ImpExpQCJobDirectDbAccess
  {
    get => UserRow.ImpExpQCJobDirectDbAccess;
    set => UserRow.ImpExpQCJobDirectDbAccess = value;
  }

  /// <summary>
  ///   Whether imports write their debug output.
  /// </summary>
  public bool ImportDebugMode
  {
    get => UserRow.ImportDebugMode;
    set => UserRow.ImportDebugMode = value;
  }

  /// <summary>
  ///   Whether a recipe import fixes the amounts of the non-colorants.
  /// </summary>
  public bool ImportNonColorantsAsFixed
  {
    get => UserRow.ImportNonColorantsAsFixed;
    set => UserRow.ImportNonColorantsAsFixed = value;
  }

  /// <summary>
  ///   Whether the first line of a text QC job import holds the column names.
  /// </summary>
  public bool ImportQcJobUseFirstLine
  {
    get => UserRow.ImportQcJobUseFirstLine;
    set => UserRow.ImportQcJobUseFirstLine = value;
  }

  /// <summary>
  ///   Whether imported recipes are corrected.
  /// </summary>
  public bool ImportRecipeCorrect
  {
    get => UserRow.ImportRecipeCorrect;
    set => UserRow.ImportRecipeCorrect = value;
  }

  /// <summary>
  ///   Whether the recipe file is deleted after its import.
  /// </summary>
  public bool ImportRecipeDeleteFileAfterImport
  {
    get => UserRow.ImportRecipeDeleteFileAfterImport;
    set => UserRow.ImportRecipeDeleteFileAfterImport = value;
  }

  /// <summary>
  ///   Whether the first line of a text recipe import holds the column names.
  /// </summary>
  public bool ImportRecipeUseFirstLine
  {
    get => UserRow.ImportRecipeUseFirstLine;
    set => UserRow.ImportRecipeUseFirstLine = value;
  }

  /// <summary>
  ///   Whether imported recipes are predicted from the optical data.
  /// </summary>
  public bool ImportRecipeUseOpticalDataForPrediction
  {
    get => UserRow.ImportRecipeUseOpticalDataForPrediction;
    set => UserRow.ImportRecipeUseOpticalDataForPrediction = value;
  }

  /// <summary>
  ///   Whether the first line of a text standard import holds the column names.
  /// </summary>
  public bool ImportSampleUseFirstLine
  {
    get => UserRow.ImportSampleUseFirstLine;
    set => UserRow.ImportSampleUseFirstLine = value;
  }

  /// <summary>
  ///   Timeout of the web service export in seconds (0 = the client default).
  /// </summary>
  public int ExportWebServiceTimeout
  {
    get => UserRow.ExportWebServiceTimeout;
    set => UserRow.ExportWebServiceTimeout = value;
  }

  /// <summary>
  ///   Lines a text QC job import skips at the start.
  /// </summary>
  public int ImportQcJobIgnoreLines
  {
    get => UserRow.ImportQcJobIgnoreLines;
    set => UserRow.ImportQcJobIgnoreLines = value;
  }

  /// <summary>
  ///   Lines per QC job in a fixed-lines import.
  /// </summary>
  public int ImportQcJobNumberOfLines
  {
    get => UserRow.ImportQcJobNumberOfLines;
    set => UserRow.ImportQcJobNumberOfLines = value;
  }

  /// <summary>
  ///   Lines a text recipe import skips at the start.
  /// </summary>
  public int ImportRecipeIgnoreLines
  {
    get => UserRow.ImportRecipeIgnoreLines;
    set => UserRow.ImportRecipeIgnoreLines = value;
  }

  /// <summary>
  ///   Lines per recipe in a fixed-lines import.
  /// </summary>
  public int ImportRecipeNumberOfLines
  {
    get => UserRow.ImportRecipeNumberOfLines;
    set => UserRow.ImportRecipeNumberOfLines = value;
  }

  /// <summary>
  ///   Lines a text standard import skips at the start.
  /// </summary>
  public int ImportSampleIgnoreLines
  {
    get => UserRow.ImportSampleIgnoreLines;
    set => UserRow.ImportSampleIgnoreLines = value;
  }

  /// <summary>
  ///   Lines per standard in a fixed-lines import.
  /// </summary>
  public int ImportSampleNumberOfLines
  {
    get => UserRow.ImportSampleNumberOfLines;
    set => UserRow.ImportSampleNumberOfLines = value;
  }

  /// <summary>
  ///   The most results a recipe search loads.
  /// </summary>
  public int MaxRecords
  {
    get => UserRow.MaxRecords;
    set => UserRow.MaxRecords = value;
  }

  /// <summary>
  ///   Which standards a standard export writes. (kept as its number)
  /// </summary>
  public Selratia.Domain.Constants.EXPORT_SAMPLE_TYPE ExportSampleType
  {
    get => (Selratia.Domain.Constants.EXPORT_SAMPLE_TYPE)UserRow.ExportSampleType;
    set => UserRow.ExportSampleType = (int)value;
  }

  /// <summary>
  ///   Where a recipe export writes (file or database table). (kept as its number)
  /// </summary>
  public Selratia.Domain.Constants.EXPORT_TYPE ExportType
  {
    get => (Selratia.Domain.Constants.EXPORT_TYPE)UserRow.ExportType;
    set => UserRow.ExportType = (int)value;
  }

  /// <summary>
  ///   File format of a QC job import. (kept as its number)
  /// </summary>
  public Selratia.Domain.Constants.IMPORT_FORMATS ImportQcJobFormat
  {
    get => (Selratia.Domain.Constants.IMPORT_FORMATS)UserRow.ImportQcJobFormat;
    set => UserRow.ImportQcJobFormat = (int)value;
  }

  /// <summary>
  ///   File format of a recipe import. (kept as its number)
  /// </summary>
  public Selratia.Domain.Constants.IMPORT_FORMATS ImportRecipeFormat
  {
    get => (Selratia.Domain.Constants.IMPORT_FORMATS)UserRow.ImportRecipeFormat;
    set => UserRow.ImportRecipeFormat = (int)value;
  }

  /// <summary>
  ///   File format of a standard import. (kept as its number)
  /// </summary>
  public Selratia.Domain.Constants.IMPORT_FORMATS ImportSampleFormat
  {
    get => (Selratia.Domain.Constants.IMPORT_FORMATS)UserRow.ImportSampleFormat;
    set => UserRow.ImportSampleFormat = (int)value;
  }

  /// <summary>
  ///   What a QC job import does with existing items. (kept as its number)
  /// </summary>
  public Selratia.Domain.Constants.IMPORT_OPTIONS ImportQcJobOptions
  {
    get => (Selratia.Domain.Constants.IMPORT_OPTIONS)UserRow.ImportQcJobOptions;
    set => UserRow.ImportQcJobOptions = (int)value;
  }

  /// <summary>
  ///   What a recipe import does with existing items. (kept as its number)
  /// </summary>
  public Selratia.Domain.Constants.IMPORT_OPTIONS ImportRecipeOptions
  {
    get => (Selratia.Domain.Constants.IMPORT_OPTIONS)UserRow.ImportRecipeOptions;
    set => UserRow.ImportRecipeOptions = (int)value;
  }

  /// <summary>
  ///   What a standard import does with existing items. (kept as its number)
  /// </summary>
  public Selratia.Domain.Constants.IMPORT_OPTIONS ImportSampleOptions
  {
    get => (Selratia.Domain.Constants.IMPORT_OPTIONS)UserRow.ImportSampleOptions;
    set => UserRow.ImportSampleOptions = (int)value;
  }

  /// <summary>
  ///   Where a QC job import takes the limits from. (kept as its number)
  /// </summary>
  public Selratia.Domain.Constants.ImportQcJobLimitMode ImportQcJobLimitMode
  {
    get => (Selratia.Domain.Constants.ImportQcJobLimitMode)UserRow.ImportQcJobLimitMode;
    set => UserRow.ImportQcJobLimitMode = (int)value;
  }

  /// <summary>
  ///   Where a QC job import takes the standard from. (kept as its number)
  /// </summary>
  public Selratia.Domain.Constants.ImportQcJobStandardMode ImportQcJobStandardMode
  {
    get => (Selratia.Domain.Constants.ImportQcJobStandardMode)UserRow.ImportQcJobStandardMode;
    set => UserRow.ImportQcJobStandardMode = (int)value;
  }

  /// <summary>
  ///   How a recipe import reads the amounts. (kept as its number)
  /// </summary>
  public Selratia.Domain.Constants.IMPORT_AMOUNT_MODE ImportRecipeAmountMode
  {
    get => (Selratia.Domain.Constants.IMPORT_AMOUNT_MODE)UserRow.ImportRecipeAmountMode;
    set => UserRow.ImportRecipeAmountMode = (int)value;
  }

  /// <summary>
  ///   Where a recipe import takes the standard from. (kept as its number)
  /// </summary>
  public Selratia.Domain.Constants.IMPORT_STANDARD_MODE ImportRecipeStandardMode
  {
    get => (Selratia.Domain.Constants.IMPORT_STANDARD_MODE)UserRow.ImportRecipeStandardMode;
    set => UserRow.ImportRecipeStandardMode = (int)value;
  }

  /// <summary>
  ///   The optimization the recipe search corrects with. (kept as its number)
  /// </summary>
  public Selratia.Domain.Constants.OPTIMIZATION_TYPE OptimizationType
  {
    get => (Selratia.Domain.Constants.OPTIMIZATION_TYPE)UserRow.OptimizationType;
    set => UserRow.OptimizationType = (int)value;
  }

  /// <summary>
  ///   The print settings of the recipe print. It names no database, so it is the one kept for the process
  ///   (connection string left empty).
  /// </summary>
  public PrintSettings PrintSettingsRecipe => GetPrintSettings(string.Empty, PrintSettingsType.PrintSettingsRecipe);

  /// <summary>
  ///   The print settings of the standard report's first option for the database of <paramref name="connectionString"/>.
  /// </summary>
  public PrintSettings GetPrintSettingsStandardReportOption1(string connectionString)
  {
    return GetPrintSettings(connectionString, PrintSettingsType.PrintSettingsStandardReportOption1);
  }

  /// <summary>
  ///   The print settings of the standard report's second option for the database of <paramref name="connectionString"/>.
  /// </summary>
  public PrintSettings GetPrintSettingsStandardReportOption2(string connectionString)
  {
    return GetPrintSettings(connectionString, PrintSettingsType.PrintSettingsStandardReportOption2);
  }

  /// <summary>
  ///   The manual recipe dialogs recalculate after every change.
  /// </summary>
  public bool AutoRecalculate
  {
    get => UserRow.AutoRecalculate;
    set => UserRow.AutoRecalculate = value;
  }

  /// <summary>
  ///   The manual recipe dialogs scale the recipe automatically.
  /// </summary>
  public bool AutoScaling
  {
    get => UserRow.AutoScaling;
    set => UserRow.AutoScaling = value;
  }

  /// <summary>
  ///   The recipe input type last chosen in the manual recipe dialogs.
  /// </summary>
  public int ManualRecipeInputType
  {
    get => UserRow.ManualRecipeInputType;
    set => UserRow.ManualRecipeInputType = value;
  }

  /// <summary>
  ///   The standard's colour offsets are shown as LCh (true) or Lab (false).
  /// </summary>
  public bool OffsetType
  {
    get => UserRow.OffsetType;
    set => UserRow.OffsetType = value;
  }

  /// <summary>
  ///   The tab last selected on the right side of the recipe result.
  /// </summary>
  public int TabPageIndexRight
  {
    get => UserRow.TabPageIndexRight;
    set => UserRow.TabPageIndexRight = value;
  }

  /// <summary>
  ///   The menu item the recipe result's first action button runs (Guid.Empty: none chosen yet).
  /// </summary>
  public Guid ActionButton1
  {
    get => UserRow.IsActionButton1Null() ? Guid.Empty : UserRow.ActionButton1;
    set => UserRow.ActionButton1 = value;
  }

  /// <summary>
  ///   The menu item the recipe result's second action button runs (Guid.Empty: none chosen yet).
  /// </summary>
  public Guid ActionButton2
  {
    get => UserRow.IsActionButton2Null() ? Guid.Empty : UserRow.ActionButton2;
    set => UserRow.ActionButton2 = value;
  }

  /// <summary>
  ///   The print settings of the recipe report's first option for the database of <paramref name="connectionString"/>.
  /// </summary>
  public PrintSettings GetPrintSettingsRecipeReportOption1(string connectionString)
  {
    return GetPrintSettings(connectionString, PrintSettingsType.PrintSettingsRecipeReportOption1);
  }

  /// <summary>
  ///   The print settings of the recipe report's second option for the database of <paramref name="connectionString"/>.
  /// </summary>
  public PrintSettings GetPrintSettingsRecipeReportOption2(string connectionString)
  {
    return GetPrintSettings(connectionString, PrintSettingsType.PrintSettingsRecipeReportOption2);
  }

  /// <summary>
  ///   Whether closing the main window asks first.
  /// </summary>
  public bool ConfirmClose
  {
    get => UserRow.ConfirmClose;
    set => UserRow.ConfirmClose = value;
  }

  /// <summary>
  ///   The name of the skin the user chose.
  /// </summary>
  public string Skin
  {
    get => UserRow.Skin;
    set => UserRow.Skin = value;
  }

  /// <summary>
  ///   Whether the status bar shows the test period's remaining days.
  /// </summary>
  public bool ShowTestPeriodInDays
  {
    get => UserRow.ShowTestPeriodInDays;
    set => UserRow.ShowTestPeriodInDays = value;
  }

  /// <summary>
  ///   Whether recipes are calculated by the distributed calculation.
  /// </summary>
  public bool DistributedRecipeCalculationEnabled
  {
    get => UserRow.DistributedRecipeCalculationEnabled;
    set => UserRow.DistributedRecipeCalculationEnabled = value;
  }

  /// <summary>
  ///   Whether the licence expiry warning is still shown (false once the user chose not to see it again).
  /// </summary>
  public bool ConfirmLicenseExpiration
  {
    get => UserRow.ConfirmLicenseExpiration;
    set => UserRow.ConfirmLicenseExpiration = value;
  }

  /// <summary>
  ///   The licence expiry date the user last dismissed the warning for; null when never dismissed.
  /// </summary>
  public System.DateTime? ConfirmLicenseExpirationDate
  {
    get => UserRow.IsConfirmLicenseExpirationDateNull() ? null : UserRow.ConfirmLicenseExpirationDate;
    set
    {
      if (value.HasValue)
      {
        UserRow.ConfirmLicenseExpirationDate = value.Value;
      }
      else
      {
        UserRow.SetConfirmLicenseExpirationDateNull();
      }
    }
  }

  /// <summary>
  ///   The user's default (folder access) group as last chosen; Guid.Empty when none is kept.
  /// </summary>
  public System.Guid DefaultGroup
  {
    get => UserRow.IsDefaultGroupNull() ? System.Guid.Empty : UserRow.DefaultGroup;
    set => UserRow.DefaultGroup = value;
  }

  /// <summary>
  ///   The group whose ingredient visibility applies, as last chosen; Guid.Empty when none is kept.
  /// </summary>
  public System.Guid IngredientVisibilityGroup
  {
    get => UserRow.IsIngredientVisibilityGroupNull() ? System.Guid.Empty : UserRow.IngredientVisibilityGroup;
    set => UserRow.IngredientVisibilityGroup = value;
  }

  /// <summary>
  ///   The quick menu shortcuts kept for the database of <paramref name="connectionString"/>, ordered by number.
  /// </summary>
  public System.Collections.Generic.IList<Selratia.Domain.WinForms.Interfaces.IMenuShortcut> GetMenuShortcuts(string connectionString)
  {
    return userSettingsDS.MenuShortcut
      .Where(r => r.ConnectionString == (connectionString ?? string.Empty))
      .OrderBy(r => r.Number)
      .Select(r => (Selratia.Domain.WinForms.Interfaces.IMenuShortcut)new MenuShortcut(r.Number, r.ConnectionString, r.Active, r.Label, r.Key, r.Type, r.Parameter, r.ParameterLabel))
      .ToList();
  }

  /// <summary>
  ///   Replaces the quick menu shortcuts kept for the database of <paramref name="connectionString"/>.
  /// </summary>
  public void SetMenuShortcuts(string connectionString, System.Collections.Generic.IEnumerable<MenuShortcut> menuShortcuts)
  {
    connectionString ??= string.Empty;
    foreach (var row in userSettingsDS.MenuShortcut.Where(r => r.ConnectionString == connectionString).ToList())
    {
      userSettingsDS.MenuShortcut.RemoveMenuShortcutRow(row);
    }
    foreach (var shortcut in menuShortcuts)
    {
      var row = userSettingsDS.MenuShortcut.NewMenuShortcutRow();
      row.Number = shortcut.Number;
      row.ConnectionString = connectionString;
      row.Active = shortcut.Active;
      row.Label = shortcut.Label ?? string.Empty;
      row.Key = shortcut.Key;
      row.Type = shortcut.Type;
      row.Parameter = shortcut.Parameter ?? string.Empty;
      row.ParameterLabel = shortcut.ParameterLabel ?? string.Empty;
      userSettingsDS.MenuShortcut.AddMenuShortcutRow(row);
    }
  }

  /// <summary>
  ///   The unit prices are entered in (per kilogram or per litre).
  /// </summary>
  public Selratia.Domain.Constants.COST_UNIT CostUnit
  {
    get => (Selratia.Domain.Constants.COST_UNIT)UserRow.CostUnit;
    set => UserRow.CostUnit = (int)value;
  }

  /// <summary>
  ///   Whether a price entered in the price list applies to the ingredient in all colorant sets.
  /// </summary>
  public bool ApplyToAllColorantSets
  {
    get => UserRow.ApplyToAllColorantSets;
    set => UserRow.ApplyToAllColorantSets = value;
  }


  /// <summary>
  ///   The file the settings are kept in: UserSettings.xml in the user's configuration folder.
  /// </summary>
  private static string SettingsFile =>
    System.IO.Path.Combine(Selratia.Domain.WinForms.Services.ColibriPaths.Instance.UserConfigurationPath, "UserSettings.xml");

  /// <summary>
  ///   Made once for the process: takes the settings last saved, when a file of them is there.
  /// </summary>
  private UserSettings()
  {
    LoadFromDatabase();
  }

  /// <summary>
  ///   Writes all settings to the user's settings file (read back when the process next starts).
  /// </summary>
  public void Save()
  {
    System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(SettingsFile));
    userSettingsDS.WriteXml(SettingsFile, System.Data.XmlWriteMode.IgnoreSchema);
  }

  /// <summary>
  ///   Whether the message kept under <paramref name="messageHash"/> is still shown; true until the user
  ///   chose not to see it again.
  /// </summary>
  public bool IsMessageActive(string messageHash)
  {
    var row = userSettingsDS.MessageState.FirstOrDefault(r => r.MessageHash == messageHash);
    return row == null || row.Active;
  }

  /// <summary>
  ///   Keeps whether the message under <paramref name="messageHash"/> is shown.
  /// </summary>
  public void SetMessageState(string messageHash, bool active)
  {
    var row = userSettingsDS.MessageState.FirstOrDefault(r => r.MessageHash == messageHash);
    if (row == null)
    {
      row = userSettingsDS.MessageState.NewMessageStateRow();
      row.MessageHash = messageHash;
      userSettingsDS.MessageState.AddMessageStateRow(row);
    }
    row.Active = active;
  }

  /// <summary>
  ///   Forgets every "do not show again" choice, so all messages are shown again.
  /// </summary>
  public void ClearAllMessageStates()
  {
    userSettingsDS.MessageState.Clear();
  }

  /// <summary>
  ///   The 3D gamut viewer's settings kept under <paramref name="name"/>; a viewer seen for the first
  ///   time gets the defaults. The returned object writes straight into the settings.
  /// </summary>
  public GamutViewer3DConfig GetGamutView3DConfig(string name)
  {
    var row = userSettingsDS.GamutViewer3DConfig.FirstOrDefault(r => r.Name == name);
    if (row == null)
    {
      row = userSettingsDS.GamutViewer3DConfig.NewGamutViewer3DConfigRow();
      row.Name = name;
      userSettingsDS.GamutViewer3DConfig.AddGamutViewer3DConfigRow(row);
    }
    return new GamutViewer3DConfig(row);
  }

  /// <summary>
  ///   One 3D gamut viewer's settings, over its settings row.
  /// </summary>
  public class GamutViewer3DConfig
  {
    private readonly UserSettingsDS.GamutViewer3DConfigRow row;

    internal GamutViewer3DConfig(UserSettingsDS.GamutViewer3DConfigRow row)
    {
      this.row = row;
    }

    public bool UseSpheres { get => row.UseSpheres; set => row.UseSpheres = value; }
    public bool UseLCH { get => row.UseLCH; set => row.UseLCH = value; }
    public bool ShowAb { get => row.ShowAb; set => row.ShowAb = value; }
    public bool ShowLa { get => row.ShowLa; set => row.ShowLa = value; }
    public bool ShowLb { get => row.ShowLb; set => row.ShowLb = value; }
    public bool ShowCylinder { get => row.ShowCylinder; set => row.ShowCylinder = value; }
    public bool ShowChPlane { get => row.ShowChPlane; set => row.ShowChPlane = value; }
    public bool ShowAxis { get => row.ShowAxis; set => row.ShowAxis = value; }
    public bool ShowMesh { get => row.ShowMesh; set => row.ShowMesh = value; }
    public bool ShowWireframe { get => row.ShowWireframe; set => row.ShowWireframe = value; }
    public int SphereSize { get => row.SphereSize; set => row.SphereSize = value; }
    public bool StretchLAxis { get => row.StretchLAxis; set => row.StretchLAxis = value; }
    public bool CameraLight { get => row.CameraLight; set => row.CameraLight = value; }
  }

  /// <summary>
  ///   The user's default group; <see cref="System.Guid.Empty"/> when none is kept.
  /// </summary>
  public System.Guid GetDefaultGroup()
  {
    return DefaultGroup;
  }

  /// <summary>
  ///   Keeps <paramref name="colibriLanguage"/> as the user's interface language and writes the settings.
  /// </summary>
  public void SetLanguageCodeAndSave(ColibriLanguage colibriLanguage)
  {
    UserRow.LanguageCode = colibriLanguage.LanguageCode;
    Save();
  }

  /// <summary>
  ///   Takes the settings last saved again (after a login), dropping what was changed and not saved;
  ///   with no saved settings the defaults stay.
  /// </summary>
  public void LoadFromDatabase()
  {
    if (System.IO.File.Exists(SettingsFile))
    {
      userSettingsDS.Clear();
      userSettingsDS.ReadXml(SettingsFile, System.Data.XmlReadMode.IgnoreSchema);
    }
  }
}
