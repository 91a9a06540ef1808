using Selratia.Localization.Abstractions;

namespace Selratia.Domain.Constants;

public class ColibriModule
{
  public enum ColibriModuleEnum
  {
    ColorSpec,
    ColorMatch,
    ColorQuality,
    ColorTint,
    ColorViz,
    General,
    AllModules,
    ColorTools,
    ColorQualityAndCorrect,
    ColorHub,
    Analytics,
    Evaluation,
    AbsorbencyDefinitionEditor, // used by 149_SelratiaUI
    AdministrationModule, // used by 149_SelratiaUI
    AdministrationUi, // used by 149_SelratiaUI
    BFF, // used by 149_SelratiaUI
    BIZ, // used by 149_SelratiaUI
    Biz, // used by 149_SelratiaUI
    BrandAndDesign, // used by 149_SelratiaUI
    Colibri, // used by 149_SelratiaUI
    ColibriDomain, // used by 149_SelratiaUI
    ColibriDomainModule, // used by 149_SelratiaUI
    ColibriOutputProducerUi, // used by 149_SelratiaUI
    ColibriUi_Core, // used by 149_SelratiaUI
    ColorAgent, // used by 149_SelratiaUI
    ColorQualityEditor, // used by 149_SelratiaUI
    ColormatchAdministration, // used by 149_SelratiaUI
    ContextMenu, // used by 149_SelratiaUI
    Dashboard, // used by 149_SelratiaUI
    DataBrowser, // used by 149_SelratiaUI
    DataExchange, // used by 149_SelratiaUI
    Device, // used by 149_SelratiaUI
    FILES, // used by 149_SelratiaUI
    Global, // used by 149_SelratiaUI
    GridViewModel, // used by 149_SelratiaUI
    ImportExport, // used by 149_SelratiaUI
    IngredientCombi, // used by 149_SelratiaUI
    InstrumentDataTransfer, // used by 149_SelratiaUI
    Library, // used by 149_SelratiaUI
    LibraryApi, // used by 149_SelratiaUI
    Maintenance, // used by 149_SelratiaUI
    MeasureModule, // used by 149_SelratiaUI
    PPU, // used by 149_SelratiaUI
    Produce, // used by 149_SelratiaUI
    ProductTemplatesEditor, // used by 149_SelratiaUI
    ProductionAssessment, // used by 149_SelratiaUI
    QtxIo, // used by 149_SelratiaUI
    Search, // used by 149_SelratiaUI
    Settings, // used by 149_SelratiaUI
    SettingsUi, // used by 149_SelratiaUI
    SpectroAdminTools, // used by 149_SelratiaUI
    Technical, // used by 149_SelratiaUI
    ThicknessDefinitionDeviationReport, // used by 149_SelratiaUI
    UI, // used by 149_SelratiaUI
    UI_EDITOR, // used by 149_SelratiaUI
    Ui, // used by 149_SelratiaUI
    UiAvalonia, // used by 149_SelratiaUI
    UiBackend, // used by 149_SelratiaUI
    UiJobManager, // used by 149_SelratiaUI
    UiLibrary, // used by 149_SelratiaUI
    UiSelratia5, // used by 149_SelratiaUI
    UiWidgets, // used by 149_SelratiaUI
    WebApp, // used by 149_SelratiaUI
    Widgets, // used by 149_SelratiaUI
    WpfFramework, // used by 149_SelratiaUI,
    ColibriEngine, // used by 149_SelratiaUI
    PluginUi, // used by 149_SelratiaUI
    DomainUi, // used by 217_SelratiaUiForms
  }

  private ColibriModule(string name, ColibriModuleEnum enumValue, Func<string> displayNameDelegate, string moduleClass)
  {
    Name = name;
    EnumValue = enumValue;
    DisplayNameDelegate = displayNameDelegate;
    // Registration happens during static field initialization, so each enum value may be
    // constructed only once; a second instance with the same enum throws on Add.
    Dictionary.Add(EnumValue, this);
    ModuleClass = moduleClass;
  }

  /// <summary>
  /// Declared after the instance fields above, yet still initialized before them by the static
  /// field initializer order? No: the list fields are declared earlier in text, so this field must
  /// stay declared before the first instance creation would run.
  /// </summary>
  private static readonly Dictionary<ColibriModuleEnum, ColibriModule> Dictionary = [];

  public string Name { get; }

  Func<string> DisplayNameDelegate { get; }
  public string DisplayName => DisplayNameDelegate();
  public ColibriModuleEnum EnumValue { get; }
  public string ModuleClass { get; }

  public static readonly ColibriModule ColorSpec = new("ColorSpec", ColibriModuleEnum.ColorSpec,
  () => LiteralsResx.ColorSpec, "colibri-color-spec");

  public static readonly ColibriModule ColorMatch = new("ColorMatch", ColibriModuleEnum.ColorMatch,
  () => LiteralsResx.ColorMatch, "colibri-color-match");

  public static readonly ColibriModule Evaluation = new("Evaluation", ColibriModuleEnum.Evaluation,
    () => LiteralsResx.Evaluation, "colibri-evaluation");

  public static readonly ColibriModule ColorQuality = new("ColorQuality", ColibriModuleEnum.ColorQuality,
  () => LiteralsResx.ColorQuality, "colibri-color-quality");

  public static readonly ColibriModule ColorTint = new("ColorTint", ColibriModuleEnum.ColorTint,
  () => LiteralsResx.ColorTint, "colibri-color-tint");

  public static readonly ColibriModule ColorViz = new("ColorViz", ColibriModuleEnum.ColorViz,
  () => LiteralsResx.ColorViz, "colibri-color-viz");

  /// <summary>
  /// General and AllModules share the same module class string, so ModuleClass does not identify a
  /// module uniquely.
  /// </summary>
  public static readonly ColibriModule General = new("General", ColibriModuleEnum.General,
  () => LiteralsResx.General, "colibri-color-tools");

  public static readonly ColibriModule ColorQualityAndCorrect = new("CQ & Correct", ColibriModuleEnum.ColorQualityAndCorrect,
  () => LiteralsResx.ColorQualityAndCorrect, "colibri-color-quality-and-correct");

  public static readonly ColibriModule ColorHub = new("ColorHub", ColibriModuleEnum.ColorHub,
  () => LiteralsResx.ColorHub, "colibri-hub");

  public static readonly ColibriModule Analytics = new("Analytics", ColibriModuleEnum.Analytics, 
  () => LiteralsResx.AnalyticsMenu, "colibri-analytics");

  public static readonly ColibriModule AllModules = new("AllModules", ColibriModuleEnum.AllModules,
  () => LiteralsResx.AllModules, "colibri-color-tools");

  /// <summary>
  /// ColorTools has an empty module class.
  /// </summary>
  public static readonly ColibriModule ColorTools = new("ColorTools", ColibriModuleEnum.ColorTools,
  () => LiteralsResx.ColorTools, "");

  /// <summary>
  /// Enum values with no registered instance fall back to General rather than throwing.
  /// </summary>
  public static ColibriModule FromEnumOrDefault(ColibriModuleEnum colibriModuleEnum)
  {
    return Dictionary.TryGetValue(colibriModuleEnum, out var d) ? d : General;
  }

  /// <summary>
  /// Order follows registration order, which is declaration order of the static fields, not enum
  /// order.
  /// </summary>
  public static IReadOnlyCollection<ColibriModule> GetAllColibriModules()
  {
    return Dictionary.Values;
  }

  public override string ToString()
  {
    return Name;
  }
}
