/*
 * Defines a fixed set of module descriptors, each pairing a module enum value with a name, a
 * localized display name and a module class string. Every static instance registers itself in a
 * private lookup as it is constructed, so the lookup is complete once the class has been
 * initialized. Callers resolve an enum value through FromEnumOrDefault, which falls back to
 * General, or enumerate the registered instances.
 */
using Selratia.Localization.Abstractions;

namespace Selratia.Domain.Constants;

public class ColibriModule
{
  /// <summary>
  /// Only the values that have a static instance below are registered; any other value, such as Biz
  /// or UiWidgets, resolves to General through FromEnumOrDefault.
  /// </summary>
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
    AbsorbencyDefinitionEditor,
    AdministrationModule,
    AdministrationUi,
    BFF,
    BIZ,
    Biz,
    BrandAndDesign,
    Colibri,
    ColibriDomain,
    ColibriDomainModule,
    ColibriOutputProducerUi,
    ColibriUi_Core,
    ColorAgent,
    ColorQualityEditor,
    ColormatchAdministration,
    ContextMenu,
    Dashboard,
    DataBrowser,
    DataExchange,
    Device,
    FILES,
    Global,
    GridViewModel,
    ImportExport,
    IngredientCombi,
    InstrumentDataTransfer,
    Library,
    LibraryApi,
    Maintenance,
    MeasureModule,
    PPU,
    Produce,
    ProductTemplatesEditor,
    ProductionAssessment,
    QtxIo,
    Search,
    Settings,
    SettingsUi,
    SpectroAdminTools,
    Technical,
    ThicknessDefinitionDeviationReport,
    UI,
    UI_EDITOR,
    Ui,
    UiAvalonia,
    UiBackend,
    UiJobManager,
    UiLibrary,
    UiSelratia5,
    UiWidgets,
    WebApp,
    Widgets,
    WpfFramework, // used by the web UI
    ColibriEngine,
    PluginUi,
    DomainUi,
  }

  private ColibriModule(string name, ColibriModuleEnum enumValue, Func<string> displayNameDelegate, string moduleClass)
  {
    Name = name;
    EnumValue = enumValue;
    DisplayNameDelegate = displayNameDelegate;
    // Because each instance registers itself here, a second instance with the same enum value
    // would make Dictionary.Add throw during static initialization.
    Dictionary.Add(EnumValue, this);
    ModuleClass = moduleClass;
  }

  /// <summary>
  /// Must stay declared before the static instances: static initializers run in textual order, so
  /// moving this below them would leave it null when the first constructor registers.
  /// </summary>
  private static readonly Dictionary<ColibriModuleEnum, ColibriModule> Dictionary = [];

  public string Name { get; }

  Func<string> DisplayNameDelegate { get; }
  /// <summary>
  /// The delegate runs on every access, so the text follows the current localized resource value
  /// instead of being cached.
  /// </summary>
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

  public static readonly ColibriModule General = new("General", ColibriModuleEnum.General,
  () => LiteralsResx.General, "colibri-color-tools");

  /// <summary>
  /// Name differs from the enum member here, so ToString yields "CQ &amp; Correct" while EnumValue
  /// is ColorQualityAndCorrect.
  /// </summary>
  public static readonly ColibriModule ColorQualityAndCorrect = new("CQ & Correct", ColibriModuleEnum.ColorQualityAndCorrect,
  () => LiteralsResx.ColorQualityAndCorrect, "colibri-color-quality-and-correct");

  public static readonly ColibriModule ColorHub = new("ColorHub", ColibriModuleEnum.ColorHub,
  () => LiteralsResx.ColorHub, "colibri-hub");

  public static readonly ColibriModule Analytics = new("Analytics", ColibriModuleEnum.Analytics, 
  () => LiteralsResx.AnalyticsMenu, "colibri-analytics");

  /// <summary>
  /// Shares its module class with General, so ModuleClass alone does not tell these two apart.
  /// </summary>
  public static readonly ColibriModule AllModules = new("AllModules", ColibriModuleEnum.AllModules,
  () => LiteralsResx.AllModules, "colibri-color-tools");

  /// <summary>
  /// The module class is empty for this entry.
  /// </summary>
  public static readonly ColibriModule ColorTools = new("ColorTools", ColibriModuleEnum.ColorTools,
  () => LiteralsResx.ColorTools, "");

  /// <summary>
  /// Example: ColorSpec returns the ColorSpec instance, while Device, which has no instance,
  /// returns General.
  /// </summary>
  public static ColibriModule FromEnumOrDefault(ColibriModuleEnum colibriModuleEnum)
  {
    return Dictionary.TryGetValue(colibriModuleEnum, out var d) ? d : General;
  }

  public static IReadOnlyCollection<ColibriModule> GetAllColibriModules()
  {
    // Returns the dictionary's own value collection, a read-only view over the registered
    // instances.
    return Dictionary.Values;
  }

  public override string ToString()
  {
    return Name;
  }
}
