/*
 * Registers a fixed set of settings categories, each pairing a GlobalSettingsTypeEnum value with a
 * display name read from a resource class and the permissions needed to edit that category. Every
 * instance is created by a static field initializer, and its constructor adds it to a shared
 * static dictionary, so FromEnum can map an enum value back to the single instance for it. Four
 * static methods return the instances in groups, and each of the 23 declared instances appears in
 * exactly one group. Permission arrays are either written inline or read from the matching
 * ColibriCommandType entry while this class's static fields are initialized.
 */
using System;
using System.Collections.Generic;
using Selratia.Framework.Architecture;
using Selratia.Localization.Abstractions;
using Selratia.Permissions;

namespace Selratia.Domain.Constants;

public class GlobalSettingsType
{
    /// <summary>
    /// Stored as given and handed out unchanged by GetPermissions, so callers see the same array
    /// that was passed in.
    /// </summary>
    private readonly Permission[] permissions;

    private GlobalSettingsType(GlobalSettingsTypeEnum typeEnum, Func<string> displayNameDelegate,
        Permission[] permissions)
    {
        TypeEnum = typeEnum;
        DisplayNameDelegate = displayNameDelegate;
        this.permissions = permissions;
        // Because registration happens inside the constructor, each static field below registers
        // itself as it is initialized. Two instances with the same enum value would make Add throw
        // during type initialization, and the whole type would then be unusable.
        Dictionary.Add(TypeEnum, this);
    }

    public GlobalSettingsTypeEnum TypeEnum { get; }
    private Func<string> DisplayNameDelegate { get; }

    /// <summary>
    /// The delegate runs on every read, so the text is fetched from the resource class at that
    /// moment and is not fixed when the instance is built.
    /// </summary>
    public string DisplayName => DisplayNameDelegate.Invoke();

    /// <summary>
    /// This field must stay above the instance fields. Static initializers run in declaration
    /// order, and the constructors call Add on this dictionary, which would still be null if it
    /// were declared later.
    /// </summary>
    private static readonly Dictionary<GlobalSettingsTypeEnum, GlobalSettingsType> Dictionary = new();

    public static readonly GlobalSettingsType ColorQualityGeneralSettings = new(
        GlobalSettingsTypeEnum.ColorQualityGeneralSettings,
        () => LiteralsResx.ColorQualityGeneralSettings,
        [Permission.EditColorQualityMasterSettingsAllowed]
    );

    /// <summary>
    /// Unlike the other color quality entries, this one is gated by GlobalSettingsAllowed.
    /// </summary>
    public static readonly GlobalSettingsType ColorQualityVisibilitySettings = new(
        GlobalSettingsTypeEnum.ColorQualityVisibilitySettings,
        () => LiteralsResx.JobVisibilitySettings,
        [Permission.GlobalSettingsAllowed]
    );

    public static readonly GlobalSettingsType ColorQualityDefaultJobInformation = new(
        GlobalSettingsTypeEnum.ColorQualityDefaultJobInformation,
        () => LiteralsResx.ColorQualityDefaultJobInformation,
        [Permission.EditColorQualityMasterSettingsAllowed]
    );

    public static readonly GlobalSettingsType ColorQualityDefaultTarget = new(
        GlobalSettingsTypeEnum.ColorQualityDefaultTarget,
        () => LiteralsResx.ColorQualityDefaultTarget,
        [Permission.EditColorQualityMasterSettingsAllowed]
    );

    public static readonly GlobalSettingsType ColorQualityDefaultCondition = new(
        GlobalSettingsTypeEnum.ColorQualityDefaultCondition,
        () => LiteralsResx.ColorQualityDefaultCondition,
        [Permission.EditColorQualityMasterSettingsAllowed]
    );

    public static readonly GlobalSettingsType ColorQualityDefaultLimit = new(
        GlobalSettingsTypeEnum.ColorQualityDefaultLimit,
        () => LiteralsResx.ColorQualityDefaultLimit,
        [Permission.EditColorQualityMasterSettingsAllowed]
    );

    public static readonly GlobalSettingsType ColorQualityDefaultDisplay = new(
        GlobalSettingsTypeEnum.ColorQualityDefaultDisplay,
        () => LiteralsResx.ColorQualityDefaultDisplay,
        [Permission.EditColorQualityMasterSettingsAllowed]
    );

    public static readonly GlobalSettingsType ColorQualityReportTemplateDefaultInformation = new(
        GlobalSettingsTypeEnum.ColorQualityReportTemplateDefaultInformation,
        () => LiteralsResx.ColorQualityReportTemplateDefaultInformation,
        [Permission.EditColorQualityReportTemplateMasterSettingsAllowed]
    );

    public static readonly GlobalSettingsType ColorQualityReportTemplateDefaultHeader = new(
        GlobalSettingsTypeEnum.ColorQualityReportTemplateDefaultHeader,
        () => LiteralsResx.ColorQualityReportTemplateDefaultHeader,
        [Permission.EditColorQualityReportTemplateMasterSettingsAllowed]
    );

    public static readonly GlobalSettingsType ColorQualityReportTemplateDefaultFooter = new(
        GlobalSettingsTypeEnum.ColorQualityReportTemplateDefaultFooter,
        () => LiteralsResx.ColorQualityReportTemplateDefaultFooter,
        [Permission.EditColorQualityReportTemplateMasterSettingsAllowed]
    );

    public static readonly GlobalSettingsType ColorQualityReportTemplateDefaultLayout = new(
        GlobalSettingsTypeEnum.ColorQualityReportTemplateDefaultLayout,
        () => LiteralsResx.ColorQualityReportTemplateDefaultDisplay,
        [Permission.EditColorQualityReportTemplateMasterSettingsAllowed]
    );

    public static readonly GlobalSettingsType EditThicknessDefinitions = new(
        GlobalSettingsTypeEnum.EditThicknessDefinitions,
        () => LiteralsResx.EditThicknessDefinitions,
        [Permission.ThicknessDefinitionEdit]
    );

    public static readonly GlobalSettingsType EditAniloxRollers = new(
        GlobalSettingsTypeEnum.EditAniloxRollers,
        () => LiteralsResx.EditAniloxRollers,
        [Permission.AniloxRollerEdit]
    );

    public static readonly GlobalSettingsType EditAbsorbencyDefinitions = new(
        GlobalSettingsTypeEnum.EditAbsorbencyDefinitions,
        () => LiteralsResx.EditSubstrateAbsorbencyCalibration,
        [Permission.EditSubstrateAbsorbencyCalibration]
    );

    public static readonly GlobalSettingsType EditIngredientCombiLists = new(
        GlobalSettingsTypeEnum.EditIngredientCombiLists,
        () => LiteralsResx.EditIngredientCombiList,
        [Permission.IngredientCombiExcludeListEdit]
    );

    /// <summary>
    /// EditStorageConfiguration and EditCustomProperties are gated by the same permission, so
    /// whoever may edit one may also edit the other.
    /// </summary>
    public static readonly GlobalSettingsType EditStorageConfiguration = new(
        GlobalSettingsTypeEnum.EditStorageConfiguration,
        () => LiteralsResx.EditStorageConfiguration,
        [Permission.EditCustomPropertiesAllowed]
    );

    public static readonly GlobalSettingsType EditCustomProperties = new(
        GlobalSettingsTypeEnum.EditCustomProperties,
        () => LiteralsResx.EditCustomProperties,
        [Permission.EditCustomPropertiesAllowed]
    );

    public static readonly GlobalSettingsType CxfSettings = new(
        GlobalSettingsTypeEnum.CxfSettings,
        () => LiteralsResx.Cxf3Settings,
        [Permission.Cxf3SettingsAllowed]
    );

    public static readonly GlobalSettingsType B01Settings = new(
        GlobalSettingsTypeEnum.B01Settings,
        () => CustomerLiteralsResx.EvmeriaControl,
        [Permission.B01Permission]
    );

    /// <summary>
    /// From here on, the permissions come from the matching ColibriCommandType entry, so this
    /// category follows whatever that command requires. Reading that entry here also means
    /// ColibriCommandType is initialized while this class initializes.
    /// </summary>
    public static readonly GlobalSettingsType DatabaseDefaultSettings = new(
        GlobalSettingsTypeEnum.DatabaseDefaultSettings,
        () => LiteralsResx.DatabaseDefaults,
        ColibriCommandType.EditDatabaseDefaultSettingsColibriCommand.Permissions
    );

    public static readonly GlobalSettingsType CorrectionWorkflowSettings = new(
        GlobalSettingsTypeEnum.CorrectionWorkflowSettings,
        () => LiteralsResx.ProductionAssessmentSettings,
        ColibriCommandType.EditProductionAssessmentSettingsColibriCommand.Permissions
    );

    public static readonly GlobalSettingsType ProductionRecipeSettings = new(
        GlobalSettingsTypeEnum.ProductionRecipeSettings,
        () => LiteralsResx.ProductionRecipeSettings,
        ColibriCommandType.EditProductionRecipeSettingsColibriCommand.Permissions
    );

    public static readonly GlobalSettingsType GlobalMaintenanceMessageSettings = new(
        GlobalSettingsTypeEnum.GlobalMaintenanceMessageSettings,
        () => LiteralsResx.MaintenanceMessage,
        ColibriCommandType.EditGlobalMaintenanceMessageSettingsColibriCommand.Permissions
    );

    /// <summary>
    /// Returns null rather than a fallback when the value has no registered instance, so callers
    /// must handle null; IngredientGroupType.FromEnum instead falls back to a default.
    /// </summary>
    public static GlobalSettingsType FromEnum(GlobalSettingsTypeEnum typeEnum)
    {
        return Dictionary.TryGetValue(typeEnum, out var globalSettingType) ? globalSettingType : null;
    }

    /// <summary>
    /// Builds a new collection on every call, listing the seven color quality entries in
    /// declaration order.
    /// </summary>
    public static IReadOnlyCollection<GlobalSettingsType> ColorQualitySettingsTypes()
    {
        return
        [
            ColorQualityGeneralSettings,
            ColorQualityVisibilitySettings,
            ColorQualityDefaultJobInformation,
            ColorQualityDefaultTarget,
            ColorQualityDefaultCondition,
            ColorQualityDefaultLimit,
            ColorQualityDefaultDisplay
        ];
    }

    /// <summary>
    /// Follows the same pattern for the four report template entries; the layout entry takes its
    /// name from the ColorQualityReportTemplateDefaultDisplay resource.
    /// </summary>
    public static IReadOnlyCollection<GlobalSettingsType> ColorQualityReportTemplateSettingsTypes()
    {
        return
        [
            ColorQualityReportTemplateDefaultInformation,
            ColorQualityReportTemplateDefaultHeader,
            ColorQualityReportTemplateDefaultFooter,
            ColorQualityReportTemplateDefaultLayout
        ];
    }

    /// <summary>
    /// Groups the four definition-editing entries for color matching.
    /// </summary>
    public static IReadOnlyCollection<GlobalSettingsType> ColorMatchSettingsTypes()
    {
        return
        [
            EditThicknessDefinitions,
            EditAniloxRollers,
            EditAbsorbencyDefinitions,
            EditIngredientCombiLists,
        ];
    }

    /// <summary>
    /// The order here differs from declaration order, and callers get the entries in exactly this
    /// order.
    /// </summary>
    public static IReadOnlyCollection<GlobalSettingsType> ColorToolsSettingsTypes()
    {
        return
        [
            EditCustomProperties,
            EditStorageConfiguration,
            CxfSettings,
            DatabaseDefaultSettings,
            GlobalMaintenanceMessageSettings,
            B01Settings,
            CorrectionWorkflowSettings,
            ProductionRecipeSettings,
        ];
    }

    /// <summary>
    /// Returns the stored array itself, not a copy, so writing to one of its elements changes the
    /// permissions of this instance for every later caller.
    /// </summary>
    public Permission[] GetPermissions()
    {
        return permissions;
    }
}
