using Selratia.Domain.Abstractions.Factory;

namespace Selratia.Biz.LocalSettings;

/// <summary>
///   Container for print setting (delivery report, list of samples, etc)
/// </summary>
public class PrintSettings
{
  /// <summary>
  /// This is set only in the constructor, so the kind of print a settings object belongs to cannot
  /// change afterwards.
  /// </summary>
  private readonly PrintSettingsType printSettingsType;

  /// <summary>
  ///   Flag indicating wheter the printer dialog should be shown
  /// </summary>
  public bool ShowPrinterDialog = true;
  /// <summary>
  ///   Flag indicating wheter the settings dialog should be shown
  /// </summary>
  public bool ShowSettingsDialog = true;
  /// <summary>
  ///   Flag indicating wheter the print preview should be shown
  /// </summary>
  public bool ShowPrintPreview = true;

  /// <summary>
  ///   Flag indicating wheter inactive samples should be add
  /// </summary>
  public bool PrintInactiveSamples;

  /// <summary>
  ///   Flag indicating wheter only the latest sample should be printed
  /// </summary>
  public bool PrintOnlyLastSample;

  /// <summary>
  ///   Flag indicating wheter the print is in landscape mode (A4 rotated)
  /// </summary>
  public bool Landscape;

  /// <summary>
  ///   Name of the target printer
  /// </summary>
  public string PrinterName = string.Empty;

  /// <summary>
  ///   Path of the logo
  /// </summary>
  public string LogoPath = string.Empty;

  /// <summary>
  /// The standard font for the print
  /// </summary>
  public IColibriFont DefaultFontNew = CreateDefaultFont();

  /// <summary>
  ///   Top margin
  /// </summary>
  public int TopMargin = 10; 
  
  /// <summary>
  ///   Left margin
  /// </summary>
  public int LeftMargin = 20; 
  
  /// <summary>
  ///   Right margin
  /// </summary>
  public int RightMargin = 10; 
  
  /// <summary>
  ///   Bottom margin
  /// </summary>
  public int BottomMargin = 10;

  /// <summary>
  ///   Number of copies for the print job
  /// </summary>
  public short Copies = 1;

  /// <summary>
  ///   List of printed sections
  /// </summary>
  public readonly List<PrintBuildingBlock> PrintBuildingBlocks = new List<PrintBuildingBlock>();

  /// <summary>
  ///   Object id of the graphical format in case of graphical report printing
  /// </summary>
  public Guid ReportTemplateOid = Guid.Empty;

  /// <summary>
  ///   Name
  /// </summary>
  public string Name = string.Empty;

  /// <summary>
  ///   Flag indicating wheter the over is active or not
  /// </summary>
  public bool Active = true;

  /// <summary>
  ///   CTor
  /// </summary>
  public PrintSettings(PrintSettingsType printSettingsType)
  {
    this.printSettingsType = printSettingsType;
  }

  /// <summary>
  /// Resets the current font for the print back to default font (ASC SERV).
  /// </summary>
  public void ResetDefaultFontNewToDefault()
  {
    // This replaces the font with a new instance from the helper, so it throws under the dummy
    // helper just as construction does.
    DefaultFontNew = CreateDefaultFont();
  }

  /// <summary>
  /// Returns the printSettingsType.
  /// </summary>
  public PrintSettingsType PrintSettingsType
  {
    get { return printSettingsType; }
  }

  /// <summary>
  /// Creates and returns the standard/default ASC/SERV font.
  /// </summary>
  private static IColibriFont CreateDefaultFont()
  {
    // The helper is resolved on every call rather than cached, so each new object gets whatever
    // IFontHelper is registered at that moment.
    var fontHelper = ServiceLocator.ObjectFactory.Create<IFontHelper>();

    return fontHelper.CreateDefaultFont();
  }
}
