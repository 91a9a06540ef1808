/*
 * Groups folder types under the module they belong to. Each fixed instance pairs a ColibriModule
 * with an ordered array of FolderType values and registers itself under the module's EnumValue.
 * FromModule looks a module up in that registry, and FromFolderType searches the arrays the other
 * way to find which module owns a folder type. The registry is declared before the instances so
 * that it exists when their constructors add to it.
 */
using Selratia.Domain.Abstractions;

namespace Selratia.Domain.Constants;

public class FolderModuleType
{
    private static readonly Dictionary<ColibriModule.ColibriModuleEnum, FolderModuleType> Dictionary = [];

    public static readonly FolderModuleType ColorSpec = new(
        ColibriModule.ColorSpec,
        [
            FolderType.Backing,
            FolderType.Catalog,
            FolderType.StandardTemplate,
            FolderType.Standard,
            FolderType.Brand
        ]);

    public static readonly FolderModuleType ColorMatch = new(
        ColibriModule.ColorMatch,
        [
            FolderType.ColorantSet,
            FolderType.CalibrationBacking,
            FolderType.Template,
            FolderType.Result,
            FolderType.ProductTemplate
        ]);

    public static readonly FolderModuleType ColorQuality = new(
        ColibriModule.ColorQuality,
        [
            FolderType.QcTemplateFolder,
            FolderType.QcJobFolder,
            FolderType.ColorQualityTemplate,
            FolderType.ColorQuality,
            FolderType.ColorQualityReportTemplate
        ]);

    public static readonly FolderModuleType ColorTint = new(
        ColibriModule.ColorTint,
        [
            FolderType.ProductionData,
            FolderType.Can
        ]);

    /// <summary>
    /// ColorViz owns no folder types, so FromFolderType never returns its module.
    /// </summary>
    public static readonly FolderModuleType ColorViz = new(
        ColibriModule.ColorViz,
        []);

    public static readonly FolderModuleType General = new(
        ColibriModule.General,
        [
            FolderType.ReportTemplate
        ]);

    private FolderModuleType(ColibriModule module, FolderType[] orderedFolderTypes)
    {
        Module = module;
        OrderedFolderTypes = orderedFolderTypes;
        // Two instances with the same module EnumValue would make Add throw while the type is
        // being initialized.
        Dictionary.Add(Module.EnumValue, this);
    }

    [DoNotSerializeToUi] public ColibriModule Module { get; }

    public string DisplayName => Module.DisplayName;

    [DoNotSerializeToUi] public FolderType[] OrderedFolderTypes { get; }

    public static IReadOnlyCollection<FolderModuleType> AllFolderModuleTypes()
    {
        return Dictionary.Values;
    }

    public static FolderModuleType FromModule(ColibriModule module)
    {
        // Returns null, not General, for a module with no registered instance.
        return Dictionary.TryGetValue(module.EnumValue, out var result)
            ? result
            : null;
    }

    public static ColibriModule FromFolderType(FolderType folderType)
    {
        // Returns the module of the first entry, in enumeration order, whose array holds the
        // folder type. For example, Can gives ColorTint, and a type found in no array falls back
        // to General's module.
        foreach (var item in Dictionary)
            if (item.Value.OrderedFolderTypes.Contains(folderType))
                return item.Value.Module;

        return General.Module;
    }
}
